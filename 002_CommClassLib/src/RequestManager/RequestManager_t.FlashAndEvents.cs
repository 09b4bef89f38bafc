/*
 * Runs firmware flash writing, firmware header reading and writing, flash erasing, and event, log
 * and clock retrieval on the shared background Worker. Each public starter does nothing if Worker
 * is busy. Otherwise it records the handler type, installs its DoWork method through ReloadWorker
 * and starts it with an argument that the handler unpacks. Most handlers are phase loops: on each
 * pass while Mode is ready they send one request, block in WaitForAnsw, inspect the shared
 * answer_req and advance only on the expected answer type. Handlers read device fields such as
 * device.FirmwareInProcess after answers arrive, and they report progress through
 * Worker.ReportProgress and the shared _progress_desc text.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using CommClassLib;
using CommClassLib.Bootload;
using CommClassLib.Device;
using CommClassLib.Interfaces;
using CommClassLib.Utils;
using CommClassLib.Reflection;
using CommClassLib.Containers;
using CommClassLib.ViewManager;
using static CommClassLib.Comm_client.comm_client;
using System.Security.Cryptography;

namespace CommClassLib.RequestManager
{
    public partial class RequestManager_t
    {
        /// <summary>
        /// Writes a firmware record to device flash in phases: query the executing area, read the
        /// flash address, send the record key, set the sector start address, then stream the
        /// sector's strings. After the last sector the phase becomes 6 and the loop ends.
        /// </summary>
        private void _write_flash_fw(object sender, DoWorkEventArgs e)
        {
            List<object> _args = e.Argument as List<object>;
            byte _dev = 0;
            byte[] _fw_array;
            byte _area = 0;
            int _progress_desc = 0;
            int _current_sektor_index = 0;
            int _current_string_in_current_sektor = 0;
            byte _saga_phase = 0;
            // The argument list holds the device address and area as boxed bytes and an FWRecord
            // at index 2. Unboxing needs exactly byte, so a boxed int here throws
            // InvalidCastException.
            _dev = (byte)_args[0];           
            // Phase 1 runs only after phase 0 has replaced this value with the writable area from
            // FirmwareInProcess, so the argument value never reaches a request.
            _area = (byte)_args[1];
            FWRecord _fw_record = (FWRecord)_args[2];

            // The device state is read first unless the PC-connected device is already in boot
            // mode.
            if (!device.CommonDevInfo.isDevCnnctd2PCInBootMode)
            {
                _wrkr_read_dev_state();

            }

            // Writing happens only if all devices were suspended. If suspension fails, the handler
            // returns without sending any flash request or a final progress report.
            if (_wrkr_suspend_all_devices())
            {

                // A wrong or missing answer leaves the phase unchanged, so the same request goes
                // out again on the next pass, with no retry limit, until it succeeds or the worker
                // is cancelled. While Mode is not ready the loop spins without sending anything.
                while (!Worker.CancellationPending && _saga_phase <= 5)
                {
                    if (Mode == t_mode.ready)
                    {
                        switch (_saga_phase)
                        {
                            case 0:
                                // Asks which area is executing. Answer type 0x88 lets the writable
                                // area be taken from FirmwareInProcess.
                                get_fw_exe_area_req(_dev);
                                WaitForAnsw();
                                if (answer_req.type == 0x88)
                                {
                                    _area = device.FirmwareInProcess.GetAreaToWrite();

                                    _saga_phase++;
                                }
                                break;
                            case 1:
                                // Reads flash address information with 1 and the chosen area.
                                // Answer type 0x87 moves on.
                                read_fw_flash_addr_req(_dev, 1, _area);
                                WaitForAnsw();
                                if (answer_req.type == 0x87)
                                {
                                    _saga_phase++;
                                }
                                break;
                            case 2:
                                // Sends the record's key. Only an ack answer whose param is ok
                                // advances.
                                write_fw_key_req(_dev, _fw_record.Key);
                                WaitForAnsw();
                                if (answer_req.type == (int)_request_ansvers.ack && (ack)answer_req.param == ack.ok)
                                {
                                    _saga_phase++;
                                }
                                break;

                            case 3:
                                // Phase 3 sends nothing and passes straight on to the sector
                                // address step.
                                _saga_phase++;
                                break;

                            case 4:
                                // Sets the flash write address to the current sector's start.
                                // Phase 5 returns here once for each new sector.
                                write_fw_flash_wr_addr_req(_dev, _fw_record.Firmware[_current_sektor_index].StartAddr);
                                WaitForAnsw();
                                if (answer_req.type == 0xAA && (ack)answer_req.param == ack.ok)
                                {
                                    _saga_phase++;
                                }
                                break;

                            case 5:




                                // Strings of the current sector go out up to three at a time: the
                                // current string plus the next two when they exist, packed into
                                // one byte buffer. Once the string index reaches the list count,
                                // the else branch moves to the next sector.
                                if (_current_string_in_current_sektor < _fw_record.Firmware[_current_sektor_index].FW_StringList.Count)
                                {
                                    uint[] _to_erdma_dword_array = _fw_record.Firmware[_current_sektor_index].FW_StringList[_current_string_in_current_sektor].FWString;
                                    uint[] _to_erdma_dword_array_next = null;
                                    uint[] _to_erdma_dword_array_after_next = null;

                                    // The buffer size in dwords is the sum of the packed strings'
                                    // lengths. For strings of 4, 4 and 2 dwords it is 10, giving a
                                    // 40-byte buffer.
                                    int _fw_string_len_cnt = _to_erdma_dword_array.Length;

                                    if ((_current_string_in_current_sektor + 1) < _fw_record.Firmware[_current_sektor_index].FW_StringList.Count)
                                    {
                                        _to_erdma_dword_array_next = _fw_record.Firmware[_current_sektor_index].FW_StringList[_current_string_in_current_sektor + 1].FWString;
                                        _fw_string_len_cnt += _to_erdma_dword_array_next.Length;
                                    }

                                    if ((_current_string_in_current_sektor + 2) < _fw_record.Firmware[_current_sektor_index].FW_StringList.Count)
                                    {
                                        _to_erdma_dword_array_after_next = _fw_record.Firmware[_current_sektor_index].FW_StringList[_current_string_in_current_sektor + 2].FWString;
                                        _fw_string_len_cnt += _to_erdma_dword_array_after_next.Length;
                                    }

                                    // Only the first packed string's offset is sent, and the
                                    // following strings lie directly after it in the buffer. The
                                    // later cast to ushort keeps only the low 16 bits.
                                    uint next_string_addr_diff = _fw_record.Firmware[_current_sektor_index].FW_StringList[_current_string_in_current_sektor].FW_StringOffSet;
                                    _fw_array = new byte[_fw_string_len_cnt * 4];

                                    int current_len = 0;
                                    for (int i = 0; i < _to_erdma_dword_array.Length; i++)
                                    {
                                        // BitConverter uses the machine's byte order, which is
                                        // little-endian on common hardware, so each dword is laid
                                        // out in that order.
                                        byte[] dword = BitConverter.GetBytes(_to_erdma_dword_array[i]);
                                        Array.Copy(dword, 0, _fw_array, 0 + current_len, 4);
                                        current_len += 4;
                                    }

                                    if (_to_erdma_dword_array_next != null)
                                    {
                                        for (int i = 0; i < _to_erdma_dword_array_next.Length; i++)
                                        {
                                            byte[] dword = BitConverter.GetBytes(_to_erdma_dword_array_next[i]);
                                            Array.Copy(dword, 0, _fw_array, 0 + current_len, 4);
                                            current_len += 4;
                                        }

                                    }

                                    if (_to_erdma_dword_array_after_next != null)
                                    {
                                        for (int i = 0; i < _to_erdma_dword_array_after_next.Length; i++)
                                        {
                                            byte[] dword = BitConverter.GetBytes(_to_erdma_dword_array_after_next[i]);
                                            Array.Copy(dword, 0, _fw_array, 0 + current_len, 4);
                                            current_len += 4;
                                        }

                                    }


                                    // The final argument is true here and false in the header
                                    // writer, which uses the same request method.
                                    write_fw_flash_req(_dev, _fw_array, (ushort)next_string_addr_diff, true);
                                    WaitForAnsw();
                                    if (answer_req.type == (int)_request_ansvers.ack && (ack)answer_req.param == ack.ok)
                                    {
                                        // Progress is the position of the first string sent within
                                        // its sector: index 6 of 12 strings reports 50. It starts
                                        // again from 0 for each sector.
                                        _progress_desc = (int)((float)_current_string_in_current_sektor / (float)_fw_record.Firmware[_current_sektor_index].FW_StringList.Count * 100.0f);
                                        Worker.ReportProgress(_progress_desc);
                                        // The index advances by one per string packed, so a batch
                                        // of three moves it by three. On a failed answer it stays
                                        // put, and the same batch is rebuilt and re-sent.
                                        _current_string_in_current_sektor++;

                                        if (_to_erdma_dword_array_next != null)
                                        {
                                            _current_string_in_current_sektor++;
                                        }

                                        if (_to_erdma_dword_array_after_next != null)
                                        {
                                            _current_string_in_current_sektor++;
                                        }

                                    }
                                }
                                else
                                {
                                    // At sector end the next sector restarts at string 0 and
                                    // returns to phase 4 for its start address. The bound is
                                    // Header.SectorCount, so that count must not exceed the number
                                    // of Firmware entries, or indexing throws.
                                    _current_sektor_index++;
                                    if (_current_sektor_index < _fw_record.Header.SectorCount)
                                    {
                                        _current_string_in_current_sektor = 0;
                                        _saga_phase = 4;
                                    }
                                    else
                                    {
                                        // Phase 6 ends the loop, which runs only while the phase
                                        // is at most 5.
                                        _saga_phase++;
                                    }
                                }

                                break;

                            default:
                                Worker.ReportProgress(100);
                                break;
                        }
                    }



                }
            }
        }
        /// <summary>
        /// Writes marshalled header structures into the two header areas of flash. The arguments
        /// are the device address as a boxed byte at index 0, a t_header_struct array at index 2
        /// and a boxed int chunk multiplier at index 3. The first structure goes to the Header1
        /// address; after area 1 finishes, the second goes to Header2. Phase 255 ends the loop.
        /// </summary>
        private void _write_flash_header(object sender, DoWorkEventArgs e)
        {
            List<object> _args = e.Argument as List<object>;
            byte _dev = 0;
            byte[] _fw_array = null;
            byte _area = 1;
            int _progress_desc = 0;
            int _num_of_bytes_to_write = 0;
            int _num_of_bytes_to_write_in_one_cycle = 0;
            int _saga_phase = 0;
            bool _last_package = false;
            uint _fw_addr = 0;

            int header_count = 0;
            _dev = (byte)_args[0];
            _area = 1;
            // The as cast yields null for any other argument type, and the Length check in phase 0
            // would then throw.
            t_header_struct[] _hstructarray = _args[2] as t_header_struct[];
            // The chunk size is _divider_f × 16 bytes. It must be positive, since a size of 0
            // never advances the write position.
            int _divider_f = (int)_args[3];

            if (!device.CommonDevInfo.isDevCnnctd2PCInBootMode)
            {
                _wrkr_read_dev_state();
            }

            if (_wrkr_suspend_all_devices())
            {
                while (!Worker.CancellationPending && _saga_phase <= 4)
                {
                    if (Mode == t_mode.ready)
                    {
                        switch (_saga_phase)
                        {
                            case 0:
                                // Each entry into phase 0 marshals the next structure, so the area
                                // 2 round writes the array's second element. With no element left
                                // the phase jumps to 255 and writing stops. Arrays longer than two
                                // still stop after area 2.
                                if (_hstructarray.Length > header_count)
                                {
                                    _fw_array = CommonUtils.MarshallStructToArray(_hstructarray[header_count++]);
                                    _saga_phase++;
                                }
                                else
                                {
                                    _saga_phase = 255;
                                }
                                break;
                            case 1:
                                // Reads flash address information with 0 and the current area.
                                // Answer type 0x87 moves on.
                                read_fw_flash_addr_req(_dev, 0, _area);
                                WaitForAnsw();
                                if (answer_req.type == 0x87)
                                {
                                    _saga_phase++;
                                }
                                break;

                            case 2:
                                // Phase 2 sends nothing and passes on to setting the write
                                // address.
                                _saga_phase++;
                                break;
                            case 3:
                                // Area 1 targets Header1FlashAddrStart and area 2 targets
                                // Header2FlashAddrStart, both read from FirmwareInProcess.
                                if (_area == 1)
                                {
                                    _fw_addr = device.FirmwareInProcess.Header1FlashAddrStart;
                                }
                                else
                                {
                                    _fw_addr = device.FirmwareInProcess.Header2FlashAddrStart;
                                }

                                write_fw_flash_wr_addr_req(_dev, _fw_addr);

                                WaitForAnsw();
                                if (answer_req.type == 0xAA && (ack)answer_req.param == ack.ok)
                                {
                                    _saga_phase++;
                                }
                                break;

                            case 4:
                                // Example with _divider_f 2 (32-byte chunks) and a 70-byte header:
                                // the writes cover bytes 0–31, then 32–63, then a last package of
                                // 6 bytes. A header that is an exact multiple of the chunk size
                                // ends with a full chunk flagged as last.
                                if (_num_of_bytes_to_write < _fw_array.Length)
                                {
                                    if (_fw_array.Length > (_num_of_bytes_to_write + (_divider_f * 16)))
                                    {
                                        _num_of_bytes_to_write_in_one_cycle = _divider_f * 16;
                                        _last_package = false;
                                    }
                                    else
                                    {
                                        _num_of_bytes_to_write_in_one_cycle = _fw_array.Length - _num_of_bytes_to_write;
                                        _last_package = true;
                                    }

                                    // Progress is the confirmed byte count over the header size,
                                    // reported before the chunk is sent, so this step never
                                    // reports 100.
                                    _progress_desc = (int)((float)_num_of_bytes_to_write / (float)_fw_array.Length * 100.0f);
                                    Worker.ReportProgress(_progress_desc);

                                    byte[] to_erase = new byte[(_num_of_bytes_to_write_in_one_cycle)];

                                    // The last package is grown to a full chunk and filled with
                                    // 0xFF before the real bytes are copied over its front. A
                                    // 6-byte tail with 32-byte chunks therefore goes out as 6 data
                                    // bytes followed by 26 bytes of 0xFF.
                                    if (_last_package)
                                    {
                                        Array.Resize(ref to_erase, (_divider_f * 16));
                                        for (int i = 0; i < to_erase.Length; i++)
                                        {
                                            to_erase[i] = 0xff;
                                        }
                                    }
                                    Array.Copy(_fw_array, _num_of_bytes_to_write, to_erase, 0, _num_of_bytes_to_write_in_one_cycle);
                                    // The offset sent is the byte position within the header, not
                                    // a flash address, because the start address was set in phase
                                    // 3. The cast keeps only the low 16 bits.
                                    write_fw_flash_req(_dev, to_erase, (ushort)_num_of_bytes_to_write, false);
                                    WaitForAnsw();
                                    if (answer_req.type == 0xAA && (ack)answer_req.param == ack.ok)
                                    {
                                        // Only an 0xAA answer with ok advances the position. Any
                                        // other answer makes the next pass resend the same chunk.
                                        _num_of_bytes_to_write += _num_of_bytes_to_write_in_one_cycle;
                                    }
                                 
                                }
                                else
                                {
                                    // After area 1, the state resets for area 2 and returns to
                                    // phase 0 to marshal the next structure. After area 2 the
                                    // phase goes to 255.
                                    if (_area == 1)
                                    {
                                        _area = 2;
                                        _saga_phase = 0;
                                        _num_of_bytes_to_write = 0;
                                    }
                                    else
                                    {
                                        _saga_phase = 255;
                                    }                     
                                }

                                break;

                            default:
                                Worker.ReportProgress(100);
                                break;
                        }
                    }



                }
            }
        }



        /// <summary>
        /// Starts _read_fw_info with the device address as its boxed byte argument. Does nothing
        /// while the worker is busy.
        /// </summary>
        [attrMethodReqManagerActionType(t_req_worker_handler_type.DEV_FW_INFO_READ)]
        public void ReadFWInfo(byte _to_dev)
        {

            if (!Worker.IsBusy)
            {
                _progress_desc = "Чтение заголовка ВПО, устройство " + _to_dev;
                Worker.DoWorkHandler = t_req_worker_handler_type.DEV_FW_INFO_READ;
                ReloadWorker(_read_fw_info);
                Worker.RunWorkerAsync(_to_dev);
            }
        }
        /// <summary>
        /// Reads both firmware headers from a device without suspending other devices. Progress
        /// reports of 20, 40, 60 and 100 mark the phases. FWInfoReaded is set only after both
        /// header reads answer 0x80.
        /// </summary>
        private void _read_fw_info(object sender, DoWorkEventArgs e)
        {
            List<object> _args = e.Argument as List<object>;
            // The argument is unboxed directly as the device address byte.
            byte _dev = (byte)e.Argument;


            byte _area = 0;
            byte _exe_area = 0;
            uint _header_flash_addr_start = 0;

            // Both headers are read with the marshalled size of Header1, so Header2 is read with
            // the same length.
            uint _len = (uint)Marshal.SizeOf(device.FirmwareInProcess.Header1);
            byte _saga_phase = 0;

            if (!device.CommonDevInfo.isDevCnnctd2PCInBootMode)
            {
                _wrkr_read_dev_state();
            }



            // A phase that gets a wrong answer repeats its requests on the next pass, without a
            // retry limit, until it succeeds or the worker is cancelled.
            while (!Worker.CancellationPending && _saga_phase <= 4)
            {
                if (Mode == t_mode.ready)
                {
                    switch (_saga_phase)
                    {
                        case 0:

                            _saga_phase++;
                            break;
                        case 1:
                            get_fw_exe_area_req(_dev);
                            WaitForAnsw();
                            if (answer_req.type == 0x88)
                            {
                                // Keeps the executing area found in FirmwareInProcess after the
                                // 0x88 answer.
                                _exe_area = device.FirmwareInProcess.CrrntExeArea;
                                _area = 0;
                                Worker.ReportProgress(20);
                                _saga_phase++;
                            }
                            break;
                        case 2:
                            // Requests flash address information for areas 1 and 2, and both must
                            // answer 0x87. If the second request fails, the next pass asks for
                            // area 1 again as well.
                            read_fw_flash_addr_req(_dev, _area, 1);
                            WaitForAnsw();
                            if (answer_req.type == 0x87)
                            {
                                read_fw_flash_addr_req(_dev, _area, 2);
                                WaitForAnsw();
                                if (answer_req.type == 0x87)
                                {
                                    _saga_phase++;
                                    Worker.ReportProgress(40);

                                }


                            }

                            break;

                        case 3:
                            if (_area == 0)
                            {
                                if (_exe_area == 1)
                                {
                                    _header_flash_addr_start = device.FirmwareInProcess.Header1FlashAddrStart;
                                }
                                else
                                {
                                    _header_flash_addr_start = device.FirmwareInProcess.Header2FlashAddrStart;
                                }
                            }
                            device.FirmwareInProcess.BytesReaded = 0;
                            _saga_phase++;
                            Worker.ReportProgress(60);
                            break;

                        case 4:
                            // Header1 is read first, then Header2, each from its own start address
                            // and each with BytesReaded reset to 0. If the Header2 read fails, the
                            // next pass reads Header1 again too.
                            device.FirmwareInProcess.BytesReaded = 0;
                            _header_flash_addr_start = device.FirmwareInProcess.Header1FlashAddrStart;
                            read_fw_flash_req(_dev, _header_flash_addr_start, _len);
                            WaitForAnsw();
                            if (answer_req.type == 0x80)
                            {
                                device.FirmwareInProcess.BytesReaded = 0;
                                _header_flash_addr_start = device.FirmwareInProcess.Header2FlashAddrStart;
                                read_fw_flash_req(_dev, _header_flash_addr_start, _len);
                                WaitForAnsw();
                                if (answer_req.type == 0x80)
                                {
                                    Worker.ReportProgress(100);
                                    device.FirmwareInProcess.FWInfoReaded = true;
                                    _saga_phase++;
                                }
                            }



                            break;

                    }
                }


            }
        }

        /// <summary>
        /// Starts _erase_fw_info, wrapping the device address and the parallel address and size
        /// arrays in an _fw_erase_args. The progress text names the device by network type, subtype
        /// and block number derived from its address.
        /// </summary>
        [attrMethodReqManagerActionType(t_req_worker_handler_type.DEV_FW_INFO_ERASE)]
        public void EraseFWInfo(byte _to_dev, UInt32[] Addr, UInt32[] Size)
        {
            if (!Worker.IsBusy)
            {
                Worker.DoWorkHandler = t_req_worker_handler_type.DEV_FW_INFO_ERASE;
                _progress_desc = "Стирание ВПО, устройство " +
                    Device_t.CbntNtwrkSpecification.GetCbntNtwrkDevDescription(
                        (t_cbnt_ntwrk_dev_type)Device.Device_t.CBNT_NTWRK_DEV_TYPE_GET(_to_dev), Device_t.GetDeviceSubTypeFromDevAdd(_to_dev)) +
                    " №" + Device_t.GetBlockNum(_to_dev);

                ReloadWorker(_erase_fw_info);

                _fw_erase_args erase_args = new _fw_erase_args(_to_dev, Addr, Size);
                Worker.RunWorkerAsync((object)erase_args);
            }
        }
        /// <summary>
        /// Erases flash regions on a device and stores success as a boolean in e.Result. The
        /// argument must be exactly an _fw_erase_args; any other type leaves the result false. The
        /// erase counts as successful when the answer's param equals 0x05.
        /// </summary>
        private void _erase_fw_info(object sender, DoWorkEventArgs e)
        {
            bool _res = false;

            if (e.Argument.GetType() == typeof(_fw_erase_args))
            {


                _fw_erase_args args = e.Argument as _fw_erase_args;

                // Copies of the address and size arrays are made. The suspend path sends these
                // copies, while the direct path sends the caller's arrays.
                UInt32[] _Addr = new UInt32[args.Addr.Length];
                Array.Copy(args.Addr, _Addr, args.Addr.Length);
                UInt32[] _Size = new UInt32[args.Size.Length];
                Array.Copy(args.Size, _Size, args.Size.Length);

                bool cnntctd2pc_flag = false;
                // Address 0, or the address of the PC-connected device, selects the directly
                // attached device. That device is switched to boot mode and erased without
                // suspending the others.
                if (args._dev == 0 || args._dev == device.CommonDevInfo.DevCnnctd2PCAddr)
                {
                    cnntctd2pc_flag = true;
                }

                if (!device.CommonDevInfo.isDevCnnctd2PCInBootMode)
                {
                    _wrkr_read_dev_state();
                }

                if (cnntctd2pc_flag)
                {
                    device.CommonDevInfo.Cnnctd2PCDevInBootModeSet(true);
                    erase_fw_flash_req(args._dev, args.Addr, args.Size);
                    WaitForAnsw();
                    if (answer_req.param == 0x05)
                    {
                        _res = true;
                    }

                }
                else
                {
                    // Any other device is erased only after all devices are suspended. If
                    // suspension fails, no erase is sent and the result stays false.
                    if (_wrkr_suspend_all_devices())
                    {
                        erase_fw_flash_req(args._dev, _Addr, _Size);
                        WaitForAnsw();
                        {
                            if (answer_req.param == 0x05)
                            {
                                _res = true;
                            }
                        }
                    }
                }

                if (_res)
                {
                    // After a successful erase, progress climbs through 0, 10, … 90 in ten steps,
                    // each followed by Wait(300), before the result is returned.
                    for (int i = 0; i < 10; i++)
                    {
                        Worker.ReportProgress(i * 10);
                        Wait(300);
                    }
                }
            }

            e.Result = (object)_res;

        }

        /// <summary>
        /// Collects events from every device in the network specification. With no worker argument,
        /// journal 0 is read. This overload leaves NeedRejectByDate, RejectDate and EvRejected as
        /// they were.
        /// </summary>
        [attrMethodReqManagerActionType(t_req_worker_handler_type.DEV_GET_EVENTS_FROM_ALL)]
        public void GetEventsFromAllDevices()
        {
            if (!Worker.IsBusy)
            {
                Worker.DoWorkHandler = t_req_worker_handler_type.DEV_GET_EVENTS_FROM_ALL;
                ReloadWorker(get_events_from_all_dev);
                Worker.RunWorkerAsync();
            }
        }

        /// <summary>
        /// Sets the date-rejection settings and clears EvRejected before starting. They are set
        /// even when the worker is busy and nothing starts.
        /// </summary>
        public void GetEventsFromAllDevices(DateTime rejectDate, bool needReject)
        {
            NeedRejectByDate = needReject;
            RejectDate = rejectDate;
            EvRejected = false;

            if (!Worker.IsBusy)
            {
                Worker.DoWorkHandler = t_req_worker_handler_type.DEV_GET_EVENTS_FROM_ALL;
                ReloadWorker(get_events_from_all_dev);
                Worker.RunWorkerAsync();
            }
        }

        /// <summary>
        /// Works like the previous overload but passes the journal type as the worker argument.
        /// </summary>
        [attrMethodReqManagerActionType(t_req_worker_handler_type.DEV_GET_EVENTS_FROM_ALL_DATE_REJECT)]
        public void GetEventsFromAllDevicesNumJournal(DateTime rejectDate, bool needReject, t_dev_events_journal_type Dev_Events_Journal_Type)
        {
            NeedRejectByDate = needReject;
            RejectDate = rejectDate;
            EvRejected = false;

            if (!Worker.IsBusy)
            {
                Worker.DoWorkHandler = t_req_worker_handler_type.DEV_GET_EVENTS_FROM_ALL;
                ReloadWorker(get_events_from_all_dev);
                Worker.RunWorkerAsync(Dev_Events_Journal_Type);
            }
        }

        /// <summary>
        /// Reads the network specification from the master device, takes the device addresses from
        /// it and pulls events from each device in turn. The running events count is also the start
        /// index of the next request, so each answer continues where the last one ended. A device
        /// is left when EvRejected is set or after its fourth non-event answer. After the last
        /// device the cycle ends and the views refresh.
        /// </summary>
        private void get_events_from_all_dev(object sender, DoWorkEventArgs e)
        {


            ushort events_count = 0;
            byte current_device_index = 0;
            byte current_device = 0;
            int progress_desc = 0;
            int _request_error_cnt = 0;
            bool _continue_cycle = true;
            // A null argument means journal 0. Otherwise the boxed journal enum is converted to
            // its byte value.
            byte _journal_num = e.Argument != null ? (byte)((t_dev_events_journal_type)e.Argument) : (byte)0;

            _progress_desc = "Получение спецификации сети с устройства  " + Device_t.CbntNtwrkSpecification.GetCbntNtwrkDevDescription(
                        (t_cbnt_ntwrk_dev_type)Device.Device_t.CBNT_NTWRK_DEV_TYPE_GET(device.MstrDevID.DevAddr), Device_t.GetDeviceSubTypeFromDevAdd(device.MstrDevID.DevAddr)) +
                    " №" + Device_t.GetBlockNum(device.MstrDevID.DevAddr);
            read_cbnt_ntwrk_spec_req(device.MstrDevID.DevAddr);

            WaitForAnsw();
            // The first address is taken at once, so an empty address list throws
            // ArgumentOutOfRangeException.
            List<byte> _list = GetAddrListFromNwrkSpec();
            current_device = _list[current_device_index];

            _progress_desc = "Получение событий от устройства " + Device_t.CbntNtwrkSpecification.GetCbntNtwrkDevDescription(
                        (t_cbnt_ntwrk_dev_type)Device.Device_t.CBNT_NTWRK_DEV_TYPE_GET(current_device), Device_t.GetDeviceSubTypeFromDevAdd(current_device)) +
                    " №" + Device_t.GetBlockNum(current_device);
            // The first request is sent before the loop. Each loop pass then inspects the answer
            // to the previous request and sends the next one.
            get_events_req(current_device, events_count, (t_dev_events_journal_type)_journal_num);
            WaitForAnsw();

            while (!Worker.CancellationPending && _continue_cycle)
            {
                if (Mode == t_mode.ready)
                {
                    switch (answer_req.type)
                    {
                        case 0x96:
                            if (!EvRejected)
                            {
                                // Progress assumes 1000 events per device: 250 events read reports
                                // 25, and more than 1000 reports above 100.
                                progress_desc = (int)((float)events_count / 1000.0f * 100.0f);
                                Worker.ReportProgress(progress_desc);

                                byte[] tmp = answer_req.GetData();
                                // The number of events parsed from this answer advances the start
                                // index. An answer with zero events leaves the index unchanged, so
                                // the same index is requested again.
                                int EventsCount = device.GetEventsCountFromByteArray(tmp);

                                events_count += (ushort)EventsCount;

                            }
                            else
                            {
                                // write_log_message_req with 0, 0 is sent to the device just
                                // finished before moving on.
                                write_log_message_req(current_device, 0, 0);
                                WaitForAnsw();
                                // When another address remains, the error count and events count
                                // restart for it and the events view is refreshed. On the last
                                // device the cycle stops.
                                if (current_device_index < _list.Count - 1)
                                {
                                    _request_error_cnt = 0;
                                    current_device_index++;
                                    current_device = _list[current_device_index];

                                    _progress_desc = "Получение событий от устройства " + Device_t.CbntNtwrkSpecification.GetCbntNtwrkDevDescription(
                                        (t_cbnt_ntwrk_dev_type)Device.Device_t.CBNT_NTWRK_DEV_TYPE_GET(current_device), Device_t.GetDeviceSubTypeFromDevAdd(current_device)) +
                                        " №" + Device_t.GetBlockNum(current_device);

                                    view_manager.NeedRefreshView(t_view_man_refresh_view_type.view_man_refresh_view_type_events);
                                    events_count = 0;
                                }
                                else
                                {
                                    _continue_cycle = false;
                                }
                            }
                            break;
                        default:
                            // The counter resets only when moving to the next device, never on a
                            // good answer. So the fourth non-event answer from one device,
                            // consecutive or not, moves on: counts 0, 1 and 2 pass, and 3
                            // triggers.
                            if (_request_error_cnt++ > 2)
                            {
                                write_log_message_req(current_device, 0, 0);
                                WaitForAnsw();
                                if (current_device_index < _list.Count - 1)
                                {
                                    _request_error_cnt = 0;
                                    current_device_index++;
                                    current_device = _list[current_device_index];

                                    _progress_desc = "Получение событий от устройства " + Device_t.CbntNtwrkSpecification.GetCbntNtwrkDevDescription(
                                        (t_cbnt_ntwrk_dev_type)Device.Device_t.CBNT_NTWRK_DEV_TYPE_GET(current_device), Device_t.GetDeviceSubTypeFromDevAdd(current_device)) +
                                        " №" + Device_t.GetBlockNum(current_device);

                                    view_manager.NeedRefreshView(t_view_man_refresh_view_type.view_man_refresh_view_type_events);
                                    events_count = 0;
                                }
                                else
                                {
                                    _continue_cycle = false;
                                }
                            }

                            break;

                    }
                    // The next request goes out on every ready pass, including the pass that
                    // stopped the cycle. Its answer stays in answer_req.
                    get_events_req(current_device, events_count, (t_dev_events_journal_type)_journal_num);
                    WaitForAnsw();
                }
            }

            view_manager.NeedRefreshView(t_view_man_refresh_view_type.view_man_refresh_view_type_events);

            // Besides the general events view, journals 0, 1 and 2 each refresh their own view;
            // other journal values refresh none.
            switch (_journal_num)
            {
                case 0:
                    view_manager.NeedRefreshView(t_view_man_refresh_view_type.view_man_refresh_view_type_techno_events);
                    break;
                case 1:
                    view_manager.NeedRefreshView(t_view_man_refresh_view_type.view_man_refresh_view_type_operating_events);
                    break;
                case 2:
                    view_manager.NeedRefreshView(t_view_man_refresh_view_type.view_man_refresh_view_type_warning_events);
                    break;
            }


            progress_desc = 100;
            Worker.ReportProgress(progress_desc);
        }




        /// <summary>
        /// Starts get_logs_from_dev with the device address boxed as a byte.
        /// </summary>
        [attrMethodReqManagerActionType(t_req_worker_handler_type.DEV_GET_LOGS_FROM_DEV)]
        public void GetLogFromDevice(byte addr_dev)
        {
            if (!Worker.IsBusy)
            {
                Worker.DoWorkHandler = t_req_worker_handler_type.DEV_GET_LOGS_FROM_DEV;
                ReloadWorker(get_logs_from_dev);
                Worker.RunWorkerAsync(addr_dev);
            }
        }
        /// <summary>
        /// Requests logs numbered from 1 upward. There is no cancellation check, so the loop ends
        /// only on an answer type other than 0x00, or on data byte 10 being zero in an answer
        /// longer than 10 bytes.
        /// </summary>
        private void get_logs_from_dev(object sender, DoWorkEventArgs e)
        {
            byte current_device = (byte)e.Argument;

            int _log_cntr = 0;

            while (true)
            {
                _log_cntr++;

                _progress_desc = "Получение лога № " + _log_cntr + " от устройства " +
                         Device_t.CbntNtwrkSpecification.GetCbntNtwrkDevDescription(
                             (t_cbnt_ntwrk_dev_type)Device.Device_t.CBNT_NTWRK_DEV_TYPE_GET(current_device),
                             Device_t.GetDeviceSubTypeFromDevAdd(current_device)) +
                         " №" + Device_t.GetBlockNum(current_device);

                get_logs_req(current_device, (ushort)_log_cntr);
                WaitForAnsw();
                // Progress wraps every 100 logs, so log 105 reports 5. The 100 is passed as user
                // state to the progress handler.
                Worker.ReportProgress(_log_cntr % 100, 100);
                if (answer_req.type != 0x00 || (answer_req.data.Length > 10 && answer_req.data[10] == 0))
                {
                    break;
                }
            }

            Worker.ReportProgress(100);
        }


        /// <summary>
        /// _by_index selects get_events_by_index, otherwise get_events. The struct's _value is
        /// false, so no test events are read, and journal 0 is used.
        /// </summary>
        [attrMethodReqManagerActionType(t_req_worker_handler_type.DEV_GET_EVENTS)]
        public void GetEvents(byte _to_device, bool _by_index)
        {
            if (!Worker.IsBusy)
            {
                Worker.DoWorkHandler = t_req_worker_handler_type.DEV_GET_EVENTS;
                if (_by_index)
                {
                    ReloadWorker(get_events_by_index);
                }
                else
                {
                    ReloadWorker(get_events);
                }

                _progress_desc = "Получение событий от устройства " + Device_t.CbntNtwrkSpecification.GetCbntNtwrkDevDescription(
                         (t_cbnt_ntwrk_dev_type)Device.Device_t.CBNT_NTWRK_DEV_TYPE_GET(_to_device), Device_t.GetDeviceSubTypeFromDevAdd(_to_device)) +
                     " №" + Device_t.GetBlockNum(_to_device);

                AddrBoolStruct _args;
                _args._addr = _to_device;
                _args._value = false;
                _args._jrn_num = 0;

                Worker.RunWorkerAsync(_args);
            }
        }

        /// <summary>
        /// Works like the previous overload but first sets the date-rejection settings, which
        /// change even when the worker is busy and nothing starts.
        /// </summary>
        public void GetEvents(byte _to_device, bool _by_index, DateTime rejectDate, bool needReject)
        {
            EvRejected = false;
            NeedRejectByDate = needReject;
            RejectDate = rejectDate;

            if (!Worker.IsBusy)
            {
                Worker.DoWorkHandler = t_req_worker_handler_type.DEV_GET_EVENTS;
                if (_by_index)
                {
                    ReloadWorker(get_events_by_index);
                }
                else
                {
                    ReloadWorker(get_events);
                }

                _progress_desc = "Получение событий от устройства " + Device_t.CbntNtwrkSpecification.GetCbntNtwrkDevDescription(
                         (t_cbnt_ntwrk_dev_type)Device.Device_t.CBNT_NTWRK_DEV_TYPE_GET(_to_device), Device_t.GetDeviceSubTypeFromDevAdd(_to_device)) +
                     " №" + Device_t.GetBlockNum(_to_device);

                AddrBoolStruct _args;
                _args._addr = _to_device;
                _args._value = false;
                _args._jrn_num = 0;

                Worker.RunWorkerAsync(_args);
            }
        }

        /// <summary>
        /// Always reads by index with _value true, so get_events_by_index also reads the test
        /// events after the regular ones.
        /// </summary>
        public void GetAllEvents(byte _to_device)
        {
            if (!Worker.IsBusy)
            {
                Worker.DoWorkHandler = t_req_worker_handler_type.DEV_GET_EVENTS;

                ReloadWorker(get_events_by_index);

                _progress_desc = "Получение событий от устройства " + Device_t.CbntNtwrkSpecification.GetCbntNtwrkDevDescription(
                         (t_cbnt_ntwrk_dev_type)Device.Device_t.CBNT_NTWRK_DEV_TYPE_GET(_to_device), Device_t.GetDeviceSubTypeFromDevAdd(_to_device)) +
                     " №" + Device_t.GetBlockNum(_to_device);

                AddrBoolStruct _args;
                _args._addr = _to_device;
                _args._value = true;
                _args._jrn_num = 0;

                Worker.RunWorkerAsync(_args);
            }
        }


        /// <summary>
        /// Works like the rejection overload above, with the chosen journal passed in _jrn_num.
        /// </summary>
        [attrMethodReqManagerActionType(t_req_worker_handler_type.DEV_GET_EVENTS_FROM_DEV_DATE_REJECT)]
        public void GetEventsJournal(byte _to_device, bool _by_index, DateTime rejectDate, bool needReject, t_dev_events_journal_type journal_num)
        {
            EvRejected = false;
            NeedRejectByDate = needReject;
            RejectDate = rejectDate;

            if (!Worker.IsBusy)
            {
                Worker.DoWorkHandler = t_req_worker_handler_type.DEV_GET_EVENTS;
                if (_by_index)
                {
                    ReloadWorker(get_events_by_index);
                }
                else
                {
                    ReloadWorker(get_events);
                }

                _progress_desc = "Получение событий от устройства " + Device_t.CbntNtwrkSpecification.GetCbntNtwrkDevDescription(
                         (t_cbnt_ntwrk_dev_type)Device.Device_t.CBNT_NTWRK_DEV_TYPE_GET(_to_device), Device_t.GetDeviceSubTypeFromDevAdd(_to_device)) +
                     " №" + Device_t.GetBlockNum(_to_device);

                AddrBoolStruct _args;
                _args._addr = _to_device;
                _args._value = false;
                _args._jrn_num = (byte)journal_num;

                Worker.RunWorkerAsync(_args);
            }
        }

        /// <summary>
        /// Reads events by start index from one device, then optionally reads test events. Each
        /// pass checks the answer to the previous request, updates the index and sends the next
        /// request. Both loops stop once the index exceeds 1000, on cancellation, or after five
        /// non-matching answers; the main loop also stops when EvRejected is set. The device then
        /// gets write_log_message_req with 0, 0 and the events view refreshes.
        /// </summary>
        private void get_events_by_index(object sender, DoWorkEventArgs e)
        {
            ushort events_count = 0;

            // Only an exact AddrBoolStruct is processed. Any other type ends the handler without
            // requests or a final progress report, and a null argument throws at GetType.
            if (e.Argument.GetType() == typeof(AddrBoolStruct))
            {
                AddrBoolStruct _args = (AddrBoolStruct)e.Argument;
                byte _dev_addr = _args._addr;
                bool _test_events = _args._value;

                int progress_desc = 0;
                int _request_error_cnt = 0;
                bool _continue_cycle = true;
                byte _journal_num = e.Argument != null ? (byte)(((AddrBoolStruct)e.Argument)._jrn_num) : (byte)0;

                get_events_req(_dev_addr, events_count, (t_dev_events_journal_type)_journal_num);
                WaitForAnsw();

                // The 1000 bound is checked before each pass, so an answer that brings the index
                // to 1003 ends the loop after it.
                while (events_count <= 1000 && !Worker.CancellationPending && _continue_cycle)
                {
                    if (Mode == t_mode.ready)
                    {
                        switch (answer_req.type)
                        {
                            case 0x96:
                                if (!EvRejected)
                                {
                                    progress_desc = (int)((float)events_count / 1000.0f * 100.0f);
                                    Worker.ReportProgress(progress_desc);

                                    byte[] tmp = answer_req.GetData();
                                    int EventsCount = device.GetEventsCountFromByteArray(tmp);

                                    events_count += (ushort)EventsCount;
                                }
                                else
                                {
                                    _continue_cycle = false;
                                }
                                break;

                            default:
                                // Because of the post-increment, counts 0 through 3 pass and the
                                // fifth non-event answer stops the loop. Good answers do not reset
                                // the count.
                                if (_request_error_cnt++ > 3)
                                {
                                    _continue_cycle = false;
                                }
                                break;
                        }
                        get_events_req(_dev_addr, events_count, (t_dev_events_journal_type)_journal_num);
                        WaitForAnsw();
                    }
                }

                if (_test_events)
                {
                    events_count = 0;
                    _continue_cycle = true;
                    _request_error_cnt = 0;
                    // The first pass here sees the answer left by the last regular events request.
                    // Unless that answer is 0x97, it counts as one error before the first test
                    // request goes out.
                    while (events_count <= 1000 && !Worker.CancellationPending && _continue_cycle)
                    {
                        if (Mode == t_mode.ready)
                        {
                            switch (answer_req.type)
                            {
                                case 0x97:
                                    progress_desc = (int)((float)events_count / 1000.0f * 100.0f);
                                    Worker.ReportProgress(progress_desc);

                                    byte[] tmp = answer_req.GetData();
                                    int EventsCount = device.GetEventsCountFromByteArray(tmp, false);

                                    // Each test answer advances the index by its parsed count plus
                                    // one, so an answer parsed as zero still moves the index
                                    // forward by one.
                                    events_count += (ushort)(EventsCount + 1);

                                    break;

                                default:
                                    if (_request_error_cnt++ > 3)
                                    {
                                        _continue_cycle = false;
                                    }
                                    break;
                            }
                            get_test_events_req(_dev_addr, events_count);
                            WaitForAnsw();
                        }
                    }
                }

                write_log_message_req(_dev_addr, 0, 0);
                WaitForAnsw();

                view_manager.NeedRefreshView(t_view_man_refresh_view_type.view_man_refresh_view_type_events);
                progress_desc = 100;
                Worker.ReportProgress(progress_desc);

            }

        }
        /// <summary>
        /// Reads events through a fixed sequence: read the communication context, send command 0x02
        /// with 0, start the read cycle, keep requesting while answers are events, then send
        /// write_log_message_req. WaitForAnsw runs at the top of every pass, so each request is
        /// sent in one pass and its answer judged in the next. This loop has no Mode check.
        /// </summary>
        private void get_events(object sender, DoWorkEventArgs e)
        {
            byte saga_phase = 0;
            // Accepts either an AddrBoolStruct, as sent by the GetEvents starters, or a boxed byte
            // address.
            byte current_device = e.Argument is AddrBoolStruct ? ((AddrBoolStruct)e.Argument)._addr : (byte)e.Argument;

            int progress_desc = 0;

            while (saga_phase <= 4 && !Worker.CancellationPending)
            {
                WaitForAnsw();
                switch (saga_phase)
                {
                    case 0:
                        read_dev_com_context_req(current_device);
                        saga_phase++;
                        progress_desc++;
                        break;
                    case 1:
                        command_req(current_device, 0x02, 0);
                        saga_phase++;
                        progress_desc++;
                        break;
                    case 2:
                        //start cycle of reading events from device
                        get_events_req((t_dev_events_journal_type)(current_device));
                        progress_desc++;
                        saga_phase++;
                        break;
                    case 3:
                        // An event answer requests more and cycles progress through 1–99. An 0xAA
                        // answer with done ends the cycle. An 0xAA answer with any other param
                        // neither requests nor advances, so the next pass just waits again. Any
                        // other answer ends the cycle.
                        switch (answer_req.type)
                        {
                            //Event
                            case 0x96:
                                get_events_req((t_dev_events_journal_type)(current_device));
                                if (++progress_desc > 99)
                                {
                                    progress_desc = 1;
                                }
                                break;
                            //Ok
                            case 0xAA:
                                if ((ack)answer_req.param == ack.done)
                                {
                                    saga_phase++;
                                }
                                break;
                            default:
                                saga_phase++;
                                break;
                        }
                        break;
                    default:
                        // Phase 4 sends write_log_message_req and waits for its answer here. Phase
                        // 5 then fails the loop test.
                        write_log_message_req(current_device, 0, 0);
                        WaitForAnsw();
                        saga_phase++;
                        break;
                }
            }
            progress_desc = 100;
            Worker.ReportProgress(progress_desc);
        }



        /// <summary>
        /// Records the request holder on the worker, along with the handler type, before starting
        /// read_dev_clock with the whole struct.
        /// </summary>
        [attrMethodReqManagerActionType(t_req_worker_handler_type.DEV_CLOCK_READ)]
        public void ReadDevClock(DevAddAndReqHolderStruct ctrl_struct)
        {
            if (!Worker.IsBusy)
            {
                Worker.DoWorkHandler = t_req_worker_handler_type.DEV_CLOCK_READ;
                Worker.ReqHolder = ctrl_struct.holder;
                ReloadWorker(read_dev_clock);
                Worker.RunWorkerAsync(ctrl_struct);
            }
        }

        /// <summary>
        /// Sends clock read requests to the struct's address until an answer of type 0x02 arrives
        /// or the fourth try fails. Either outcome sets _ok_flag, which ends the outer loop. While
        /// Mode is not ready the outer loop spins without sending anything.
        /// </summary>
        private void read_dev_clock(object sender, DoWorkEventArgs e)
        {
            DevAddAndReqHolderStruct _DevAddAndReqHolderStruct = (DevAddAndReqHolderStruct)e.Argument;
            byte _error_couner = 0;

            bool _ok_flag = false;

            while (!Worker.CancellationPending && !_ok_flag)
            {
                if (Mode == t_mode.ready)
                {
                    while (true)
                    {
                        read_dev_clock_req(_DevAddAndReqHolderStruct.add);
                        WaitForAnsw();
                        if (answer_req.type == 0x02)
                        {
                            _error_couner = 0;
                            _ok_flag = true;
                            break;
                        }

                        if (++_error_couner > 3)
                        {
                            _ok_flag = true;
                            break;
                        }
                    }

                }
            }

        }



    }
}
