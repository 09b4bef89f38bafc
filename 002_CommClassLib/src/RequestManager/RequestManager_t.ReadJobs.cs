/*
 * Runs the read and mode-change jobs of RequestManager_t on its shared Worker: firmware, settings,
 * state, block properties, network specification, device info, indication lists, FRAM and
 * sessions, plus suspend and operate commands and the start of a transmission test. Most entry
 * methods return at once while Worker.IsBusy. Otherwise they record the handler type and request
 * holder on Worker, install their DoWork handler through ReloadWorker and start it with an
 * optional argument. Each handler sends requests, blocks in WaitForAnsw after each one, may
 * inspect the shared answer_req, and updates _progress_desc, Worker progress and view_manager.
 * Multi-device handlers walk the address list from GetAddrListFromNwrkSpec.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Linq;
using CommClassLib.Comm_client;
using CommClassLib.Device;
using CommClassLib.Utils;
using CommClassLib.Reflection;
using CommClassLib.ViewManager;

namespace CommClassLib.RequestManager
{
	public partial class RequestManager_t
	{
		#region Get Information

        /// <summary>
        /// DoWork handler for a single-device firmware read. e.Argument must be a boxed byte
        /// address, or the unboxing cast throws. When Mode is not t_mode.ready it returns at once,
        /// without sending anything or reporting progress.
        /// </summary>
        private void get_one_dev_firmware_ver(object sender, DoWorkEventArgs e)
        {
            byte to_device = (byte)e.Argument;
            if (Mode == t_mode.ready)
                {
                // The progress text joins the CbntNtwrkSpecification description, built from the
                // type and subtype decoded from the address, with the block number from
                // GetBlockNum. Most handlers below repeat this pattern.
                _progress_desc = "Получение номера прошивки от устройства " + Device.Device_t.CbntNtwrkSpecification.GetCbntNtwrkDevDescription(
                    (t_cbnt_ntwrk_dev_type)Device.Device_t.CBNT_NTWRK_DEV_TYPE_GET(to_device), 
                    Device.Device_t.GetDeviceSubTypeFromDevAdd(to_device)) + " №" + Device.Device_t.GetBlockNum(to_device) ;
                // Requests the CONTEXT_ADDR_FIRMWARE_VER context at offset 0. WaitForAnsw blocks
                // until the exchange finishes, so the settings view is refreshed only after the
                // reply has been handled.
                read_dev_context_req(to_device, (byte)t_DatagramAddr.CONTEXT_ADDR_FIRMWARE_VER, 0);
                WaitForAnsw();
                view_manager.NeedRefreshView(t_view_man_refresh_view_type.view_man_refresh_view_type_settings);
                Worker.ReportProgress(100);
            }
        }

        /// <summary>
        /// Starts get_all_dev_firmware_ver for the given holder. A call made while Worker is busy
        /// is dropped silently, with no queueing and no error.
        /// </summary>
        [attrMethodReqManagerActionType(t_req_worker_handler_type.ALL_DEV_FIRMWARE_VER_READ)]
        public void GetAllDevFirmwareVer(t_request_manager_req_holder_type holder)
        {
            if (!Worker.IsBusy)
            {
                Worker.DoWorkHandler = t_req_worker_handler_type.ALL_DEV_FIRMWARE_VER_READ;

                Worker.ReqHolder = holder;
                // ReloadWorker installs the handler before the run starts. No argument is passed,
                // because the handler takes its addresses from the network specification.
                ReloadWorker(new DoWorkEventHandler(get_all_dev_firmware_ver));
                Worker.RunWorkerAsync();
            }
        }

        /// <summary>
        /// Reads firmware versions from every address in the network specification, one request at
        /// a time.
        /// </summary>
        private void get_all_dev_firmware_ver(object sender, DoWorkEventArgs e)
        {
            ushort i = 0;
            byte requested_device = 0;
            int percentage = 0;
            bool _continue = true;
            // Fetches the network specification from the master address first. The shared
            // answer_req then holds this reply, and it is checked before the address list is used.
            read_cbnt_ntwrk_spec_req(device.MstrDevID.DevAddr);
            WaitForAnsw();
            // The job continues only on an OK answer carrying the CBNT_NTWRK_DEV_SPEC_RESP
            // address. Otherwise the handler ends without reporting progress or refreshing the
            // view.
            if ((answer_req.type == (byte)t_ResponseCommand.OK) &&
                (answer_req.addr == (byte)t_DatagramAddr.CBNT_NTWRK_DEV_SPEC_RESP))
            {
                List<byte> cbnt_spec_list = GetAddrListFromNwrkSpec();
                if (cbnt_spec_list.Count > 0)
                    {
                    // Указываем, хотим ли мы его остановить:     
                    while ((!Worker.CancellationPending) && _continue)
                        {
                        // When Mode is not ready the loop spins without advancing i. It waits here
                        // until Mode returns to ready or cancellation is requested.
                        if (Mode == t_mode.ready)
                            {
                            if (i < cbnt_spec_list.Count)
                                {
                                requested_device = cbnt_spec_list[i];
                                // An address for which device.IsFirmwareWasRead returns true gets
                                // no request, but it still advances i and the progress.
                                if (!device.IsFirmwareWasRead(requested_device))
                                    {
                                    _progress_desc = "Получение номера прошивки от устройства " + Device.Device_t.CbntNtwrkSpecification.GetCbntNtwrkDevDescription(
                                        (t_cbnt_ntwrk_dev_type)Device.Device_t.CBNT_NTWRK_DEV_TYPE_GET(requested_device),
                                        Device.Device_t.GetDeviceSubTypeFromDevAdd(requested_device)) + " №" + Device.Device_t.GetBlockNum(requested_device);
                                    read_dev_context_req(requested_device, (byte)t_DatagramAddr.CONTEXT_ADDR_FIRMWARE_VER, 0);
                                    WaitForAnsw();
                                    }
                                // Progress is computed before i++, so it counts the devices
                                // finished before this one. With 4 addresses the reports are 0,
                                // 25, 50 and 75, and the final 100 comes after the loop.
                                percentage = (int)(((float)i / (float)cbnt_spec_list.Count) * 100);
                                Worker.ReportProgress(percentage);
                                i++;
                                }
                            else _continue = false;
                            }
                        }
                    // Reached both when the list is exhausted and when cancellation stops the
                    // loop, so a partial run also refreshes the view and reports 100.
                    view_manager.NeedRefreshView(t_view_man_refresh_view_type.view_man_refresh_view_type_settings);
                    Worker.ReportProgress(100);
                    }
                }
        }

        /// <summary>
        /// Starts get_dev_settings for the given holder. The call is ignored while Worker is busy.
        /// </summary>
        [attrMethodReqManagerActionType(t_req_worker_handler_type.DEV_SETTINGS_READ)]
        public void GetDevSettings(t_request_manager_req_holder_type holder)
        {
            if (!Worker.IsBusy)
            {
                Worker.DoWorkHandler = t_req_worker_handler_type.DEV_SETTINGS_READ;

                // Показываем, что работаем на выделенном холдере
                Worker.ReqHolder = holder;

                ReloadWorker(new DoWorkEventHandler(get_dev_settings));

                // Запускаем асинхронную операцию
                Worker.RunWorkerAsync();
            }
        }

        /// <summary>
        /// Reads configuration from every device in two passes. The first pass fetches structure
        /// versions for devices not yet known; the second reads the CONTEXT_ADDR_CONFIG context
        /// from each address in order.
        /// </summary>
        public void get_dev_settings(object sender, DoWorkEventArgs e)//получение настроек от устройства
        {
            ushort i = 0;
            byte requested_device = 0;
            int percentage = 0;
            bool _continue = true;
            // Unlike get_all_dev_firmware_ver, this handler does not check the specification
            // answer. The address list is whatever GetAddrListFromNwrkSpec returns after the
            // exchange.
            read_cbnt_ntwrk_spec_req(device.MstrDevID.DevAddr);
            WaitForAnsw();
            List<byte> cbnt_spec_list = GetAddrListFromNwrkSpec();
            for (int nInd = 0; nInd < cbnt_spec_list.Count; nInd++)
            {
                // Only addresses missing from DictBlockStructureVersion are queried, so versions
                // already held are not requested again.
                if (!device.DictBlockStructureVersion.ContainsKey(cbnt_spec_list[nInd]))
                {
                    read_dev_structures_ver_req(cbnt_spec_list[nInd]);
                    WaitForAnsw();
                    // On a non-OK answer, a StructuresVersion built from the address alone is
                    // stored for that device in place of data from the device.
                    if (answer_req.type != (byte)t_ResponseCommand.OK)
                    {
                        device.SetStructureVersion(cbnt_spec_list[nInd], new Device.Device_t.StructuresVersion(cbnt_spec_list[nInd]));
                    }
                    // The struct-versions view is refreshed after each queried device, not once at
                    // the end.
                    view_manager.NeedRefreshView(t_view_man_refresh_view_type.view_man_refresh_view_type_struct_versions_read);
                }
            }
            if (cbnt_spec_list.Count > 0)
            {
                // Указываем, хотим ли мы его остановить:     
                while ((!Worker.CancellationPending) && _continue)
                {
                    // As in the firmware loop, a non-ready Mode leaves i unchanged, and the loop
                    // waits for ready or cancellation.
                    if (Mode == t_mode.ready)
                    {
                        if (i < cbnt_spec_list.Count)
                        {
                            requested_device = cbnt_spec_list[i];
                            _progress_desc = "Получение настроек от устройства " + Device.Device_t.CbntNtwrkSpecification.GetCbntNtwrkDevDescription(
                                (t_cbnt_ntwrk_dev_type)Device.Device_t.CBNT_NTWRK_DEV_TYPE_GET(requested_device),
                                Device.Device_t.GetDeviceSubTypeFromDevAdd(requested_device)) + " №" + Device.Device_t.GetBlockNum(requested_device);
                            // Requests the CONTEXT_ADDR_CONFIG context at offset 0. Each request
                            // completes in WaitForAnsw before the next address is tried.
                            read_dev_context_req(requested_device, (byte)t_DatagramAddr.CONTEXT_ADDR_CONFIG, 0);
                            WaitForAnsw();
                            percentage = (int)(((float)i / (float)cbnt_spec_list.Count) * 100);
                            i++;
                        }
                        else _continue = false;
                    }
                }

                // The settings view is refreshed once after the loop, whether it ended on the last
                // address or on cancellation.
                view_manager.NeedRefreshView(t_view_man_refresh_view_type.view_man_refresh_view_type_settings);
            }
        }

        /// <summary>
        /// Starts get_dev_state_advanced for one device. to_device becomes the boxed byte argument
        /// that the handler unboxes.
        /// </summary>
        [attrMethodReqManagerActionType(t_req_worker_handler_type.DEV_STATE_ADVANCED_READ)]
        public void GetDevStateAdvanced(byte to_device, t_request_manager_req_holder_type holder)
        {
            if (!Worker.IsBusy)
            {
                Worker.DoWorkHandler = t_req_worker_handler_type.DEV_STATE_ADVANCED_READ;

                // Показываем, что работаем на выделенном холдере
                Worker.ReqHolder = holder;

                ReloadWorker(new DoWorkEventHandler(get_dev_state_advanced));

                // Запускаем асинхронную операцию
                Worker.RunWorkerAsync(to_device);
            }
        }

        /// <summary>
        /// Single-device state read. When Mode is ready it requests CONTEXT_ADDR_STATE at offset 0,
        /// waits for the answer, refreshes the settings view and reports 100; otherwise it does
        /// nothing.
        /// </summary>
        private void get_dev_state_advanced(object sender, DoWorkEventArgs e)
        {
            byte to_device = (byte)e.Argument;
            if (Mode == t_mode.ready)
            {
                _progress_desc = "Получение состояния от устройства " + Device.Device_t.CbntNtwrkSpecification.GetCbntNtwrkDevDescription(
                    (t_cbnt_ntwrk_dev_type)Device.Device_t.CBNT_NTWRK_DEV_TYPE_GET(to_device),
                    Device.Device_t.GetDeviceSubTypeFromDevAdd(to_device)) + " №" + Device.Device_t.GetBlockNum(to_device) ;
                read_dev_context_req(to_device, (byte)t_DatagramAddr.CONTEXT_ADDR_STATE, 0);
                WaitForAnsw();
                view_manager.NeedRefreshView(t_view_man_refresh_view_type.view_man_refresh_view_type_settings);

                Worker.ReportProgress(100);
            }


        }

        /// <summary>
        /// Starts get_event_lst_save_to_file_write for to_device, passing the address as the worker
        /// argument. The call is ignored while Worker is busy.
        /// </summary>
        [attrMethodReqManagerActionType(t_req_worker_handler_type.DEV_EVENT_LST_SAVE_TO_FILE_WRITE)]
        public void GetEventLstSaveToFileWrite(byte to_device)
        {
            if (!Worker.IsBusy)
            {
                Worker.DoWorkHandler = t_req_worker_handler_type.DEV_STATE_ADVANCED_READ;

                ReloadWorker(new DoWorkEventHandler(get_event_lst_save_to_file_write));

                // Запускаем асинхронную операцию
                Worker.RunWorkerAsync(to_device);
            }
        }


        /// <summary>
        /// When Mode is ready, sends write_log_message_req with parameters 1 and 0 to the unboxed
        /// address, waits for the answer and reports 100. No view refresh follows this exchange.
        /// </summary>
        private void get_event_lst_save_to_file_write(object sender, DoWorkEventArgs e)
        {
            byte to_device = (byte)e.Argument;
            if (Mode == t_mode.ready)
            {
                _progress_desc = "Отправка запроса устройству " + Device.Device_t.CbntNtwrkSpecification.GetCbntNtwrkDevDescription(
                    (t_cbnt_ntwrk_dev_type)Device.Device_t.CBNT_NTWRK_DEV_TYPE_GET(to_device),
                    Device.Device_t.GetDeviceSubTypeFromDevAdd(to_device)) + " №" + Device.Device_t.GetBlockNum(to_device);
                write_log_message_req(to_device, 1, 0);
                WaitForAnsw();

                Worker.ReportProgress(100);
            }


        }

        /// <summary>
        /// Starts get_dev_all_state_advanced for the given holder. The call is ignored while Worker
        /// is busy.
        /// </summary>
        [attrMethodReqManagerActionType(t_req_worker_handler_type.DEV_ALL_STATE_ADVANCED_READ)] 
        public void GetAllDevStateAdvanced(t_request_manager_req_holder_type holder)
        {
            if (!Worker.IsBusy)
            {
                Worker.DoWorkHandler = t_req_worker_handler_type.DEV_ALL_STATE_ADVANCED_READ;
                Worker.ReqHolder = holder;

                ReloadWorker(new DoWorkEventHandler(get_dev_all_state_advanced));

                // Запускаем асинхронную операцию
                Worker.RunWorkerAsync();
            }
        }

        /// <summary>
        /// Reads the CONTEXT_ADDR_STATE context from every address in the network specification,
        /// reporting progress per device and refreshing the settings view at the end.
        /// </summary>
        private void get_dev_all_state_advanced(object sender, DoWorkEventArgs e) //получение скоростей и доборок
        {
            ushort i = 0;
            byte requested_device = 0;
            int percentage = 0;
            bool _continue = true;
            // The specification reply is not checked here. An empty address list skips the whole
            // loop, and the handler then ends without any progress report.
            read_cbnt_ntwrk_spec_req(device.MstrDevID.DevAddr);
            WaitForAnsw();
            List<byte> cbnt_spec_list = GetAddrListFromNwrkSpec();
            if (cbnt_spec_list.Count > 0)
            {
                // Указываем, хотим ли мы его остановить:     
                while ((!Worker.CancellationPending) && _continue)
                {
                    if (Mode == t_mode.ready)
                    {
                        if (i < cbnt_spec_list.Count)
                        {
                            requested_device = cbnt_spec_list[i];
                            _progress_desc = "Получение состояния от устройства " + Device.Device_t.CbntNtwrkSpecification.GetCbntNtwrkDevDescription(
                                (t_cbnt_ntwrk_dev_type)Device.Device_t.CBNT_NTWRK_DEV_TYPE_GET(requested_device),
                                Device.Device_t.GetDeviceSubTypeFromDevAdd(requested_device)) + " №" + Device.Device_t.GetBlockNum(requested_device) ;
                            read_dev_context_req(requested_device, (byte)t_DatagramAddr.CONTEXT_ADDR_STATE, 0);
                            WaitForAnsw();
                            // Example: 5 addresses give reports of 0, 20, 40, 60 and 80, followed
                            // by 100 after the loop.
                            percentage = (int)(((float)i / (float)cbnt_spec_list.Count) * 100);
                            Worker.ReportProgress(percentage);
                            i++;
                        }
                        else _continue = false;
                    }
                }
                view_manager.NeedRefreshView(t_view_man_refresh_view_type.view_man_refresh_view_type_settings);
                Worker.ReportProgress(100);
            }
        }

        /// <summary>
        /// Starts get_dev_dev_properties for one device, passing the address as the worker
        /// argument.
        /// </summary>
        [attrMethodReqManagerActionType(t_req_worker_handler_type.READ_BLOCK_PROPERTIES)]
        public void GetDevProperties(byte to_device, t_request_manager_req_holder_type holder)
        {
            if (!Worker.IsBusy)
            {
                Worker.DoWorkHandler = t_req_worker_handler_type.READ_BLOCK_PROPERTIES;

                // Показываем, что работаем на выделенном холдере
                Worker.ReqHolder = holder;

                ReloadWorker(new DoWorkEventHandler(get_dev_dev_properties));

                // Запускаем асинхронную операцию
                Worker.RunWorkerAsync(to_device);
            }
        }

        /// <summary>
        /// Reads the CONTEXT_ADDR_BLOCK_PROPERTIES context from one device when Mode is ready. A
        /// non-ready Mode makes it return without a request or progress report.
        /// </summary>
        private void get_dev_dev_properties(object sender, DoWorkEventArgs e)//получение свойств устройства
        {
            byte to_device = (byte)e.Argument;
            if (Mode == t_mode.ready)
            {
                _progress_desc = "Получение свойств от устройства " + Device.Device_t.CbntNtwrkSpecification.GetCbntNtwrkDevDescription(
                    (t_cbnt_ntwrk_dev_type)Device.Device_t.CBNT_NTWRK_DEV_TYPE_GET(to_device),
                    Device.Device_t.GetDeviceSubTypeFromDevAdd(to_device)) + " №" + Device.Device_t.GetBlockNum(to_device) ;
                read_dev_context_req(to_device, (byte)t_DatagramAddr.CONTEXT_ADDR_BLOCK_PROPERTIES, 0);
                WaitForAnsw();
                view_manager.NeedRefreshView(t_view_man_refresh_view_type.view_man_refresh_view_type_settings);

                Worker.ReportProgress(100);
            }


        }

        /// <summary>
        /// Starts get_dev_all_properties for the given holder. The call is ignored while Worker is
        /// busy.
        /// </summary>
        [attrMethodReqManagerActionType(t_req_worker_handler_type.READ_ALL_BLOCK_PROPERTIES)]
        public void GetAllDevAllProrerties(t_request_manager_req_holder_type holder)
        {
            if (!Worker.IsBusy)
            {
                Worker.DoWorkHandler = t_req_worker_handler_type.READ_ALL_BLOCK_PROPERTIES;
Worker.ReqHolder = holder;

                ReloadWorker(new DoWorkEventHandler(get_dev_all_properties));

                // Запускаем асинхронную операцию
                Worker.RunWorkerAsync();
            }
        }

        /// <summary>
        /// Follows the same walk as get_dev_all_state_advanced, but requests
        /// CONTEXT_ADDR_BLOCK_PROPERTIES from every address.
        /// </summary>
        private void get_dev_all_properties(object sender, DoWorkEventArgs e) //получение всех свойств устройства
        {
            ushort i = 0;
            byte requested_device = 0;
            int percentage = 0;
            bool _continue = true;
            read_cbnt_ntwrk_spec_req(device.MstrDevID.DevAddr);
            WaitForAnsw();
            List<byte> cbnt_spec_list = GetAddrListFromNwrkSpec();
            if (cbnt_spec_list.Count > 0)
            {
                // Указываем, хотим ли мы его остановить:     
                while ((!Worker.CancellationPending) && _continue)
                {
                    // A non-ready Mode keeps the loop spinning on the same index until Mode
                    // becomes ready or the job is cancelled.
                    if (Mode == t_mode.ready)
                    {
                        if (i < cbnt_spec_list.Count)
                        {
                            requested_device = cbnt_spec_list[i];
                            _progress_desc = "Получение свойств от устройства " + Device.Device_t.CbntNtwrkSpecification.GetCbntNtwrkDevDescription(
                                (t_cbnt_ntwrk_dev_type)Device.Device_t.CBNT_NTWRK_DEV_TYPE_GET(requested_device),
                                Device.Device_t.GetDeviceSubTypeFromDevAdd(requested_device)) + " №" + Device.Device_t.GetBlockNum(requested_device);
                            read_dev_context_req(requested_device, (byte)t_DatagramAddr.CONTEXT_ADDR_BLOCK_PROPERTIES, 0);
                            WaitForAnsw();
                            percentage = (int)(((float)i / (float)cbnt_spec_list.Count) * 100);
                            Worker.ReportProgress(percentage);
                            i++;
                        }
                        else _continue = false;
                    }
                }
                view_manager.NeedRefreshView(t_view_man_refresh_view_type.view_man_refresh_view_type_settings);
                Worker.ReportProgress(100);
            }
        }

        /// <summary>
        /// Starts get_spec_with_mstr_uid. The progress description set here shows until the handler
        /// replaces it with its own text.
        /// </summary>
        [attrMethodReqManagerActionType(t_req_worker_handler_type.CBNT_NTWRK_SPEC_GET)]
        public void GetSpec_With_MstrUID(byte _to_device, t_request_manager_req_holder_type holder)
        {
            if (!Worker.IsBusy)
            {
                Worker.DoWorkHandler = t_req_worker_handler_type.CBNT_NTWRK_SPEC_GET;

                Worker.ReqHolder = holder;
                ReloadWorker(new DoWorkEventHandler(get_spec_with_mstr_uid));
                _progress_desc = "Получение спецификации сети ";
                Worker.RunWorkerAsync(_to_device);
            }
        }

        /// <summary>
        /// Reads the master device UID, then the network specification from the requested device,
        /// and finally gives each COMMON-type device its default utility description.
        /// </summary>
        private void get_spec_with_mstr_uid(object sender, DoWorkEventArgs e)
        {
            // Будем хранить процент выполненной работы
            int percentage = 0;
            byte requested_device = (byte)e.Argument;

            // Сперва получим UID ведущего устройства
            _progress_desc = "Получение состояния устройства " + 
                Device.Device_t.CbntNtwrkSpecification.GetCbntNtwrkDevDescription(
                (t_cbnt_ntwrk_dev_type)Device.Device_t.CBNT_NTWRK_DEV_TYPE_GET(device.MstrDevID.DevAddr), 
                Device.Device_t.GetDeviceSubTypeFromDevAdd(device.MstrDevID.DevAddr)) + " №" + Device.Device_t.GetBlockNum(device.MstrDevID.DevAddr);
            Worker.ReportProgress(percentage);
            read_UID_req(device.MstrDevID.DevAddr);
            WaitForAnsw();
            // The post-increment reports the old value. Both the first and second reports show 0,
            // and percentage enters the loop as 1.
            Worker.ReportProgress(percentage++);

            // The condition percentage < 2 lets at most one specification request complete. The
            // request is sent in the first ready pass, which raises percentage from 1 to 2; passes
            // made while Mode is not ready send nothing and just loop.
            while (!Worker.CancellationPending && percentage < 2)
            {
                if (Mode == t_mode.ready)
                {
                    // A device listed in device.LostDevices is replaced by address 0, and the
                    // specification request goes to address 0 instead.
                    if (device.LostDevices.IsLost(requested_device))
                    {
                        requested_device = 0;
                    }

                    _progress_desc = "Получение спецификации сети с устройства "
                        + Device.Device_t.CbntNtwrkSpecification.GetCbntNtwrkDevDescription(
                        (t_cbnt_ntwrk_dev_type)Device.Device_t.CBNT_NTWRK_DEV_TYPE_GET(requested_device),
                        Device.Device_t.GetDeviceSubTypeFromDevAdd(requested_device))
                        + " №" + Device.Device_t.GetBlockNum(requested_device);
                    read_cbnt_ntwrk_spec_req(requested_device);
                    WaitForAnsw();
                    Worker.ReportProgress(percentage++);
                }
            }
            // 100 is reported whether the loop ended by completing the request or by cancellation.
            percentage = 100;
            Worker.ReportProgress(percentage);

            // Also runs after a cancellation, using whatever specification is held then. Each
            // COMMON address gets a DataStorageKey and the default description for its subtype.
            var lst_common_devices_addr = GetAddrListFromNwrkSpec(t_cbnt_ntwrk_dev_type.COMMON);
            foreach (var addr in lst_common_devices_addr)
            {
                DataStorageKey dstKey = new DataStorageKey(addr);
                device.CommonDevUtilityDescriptions.Set(dstKey, Device.Device_t.CommonDevUtilityDesc.GetDefaultDesc(Device.Device_t.GetDeviceSubTypeFromDevAdd(addr)));
            }
        }
        #endregion

        #region Block Info

        /// <summary>
        /// Starts dev_info_read for the given holder, with _to_device as the worker argument.
        /// </summary>
        [attrMethodReqManagerActionType(t_req_worker_handler_type.DEV_INFO_READ)]
        public void GetDevInfo(byte _to_device, t_request_manager_req_holder_type holder)
        {
            if (!Worker.IsBusy)
            {
                // Устанавливаем новый обработчик запроса
                Worker.DoWorkHandler = t_req_worker_handler_type.DEV_INFO_READ;
                
                // Показываем, что работаем на выделенном холдере
                Worker.ReqHolder = holder;
                ReloadWorker(new DoWorkEventHandler(dev_info_read));

                // Запускаем асинхронную операцию
                Worker.RunWorkerAsync(_to_device);

            }
        }

        /// <summary>
        /// Runs its body at most once: the return inside the loop ends the handler after the first
        /// pass. The read is skipped entirely if Mode is not ready at that moment or cancellation
        /// is already pending.
        /// </summary>
        private void dev_info_read(object sender, DoWorkEventArgs e)
        {
            while (!Worker.CancellationPending)
            {
                if (Mode == t_mode.ready)
                {
                    // Запрашиваем информацию об устройстве
                    read_dev_info_req(device.CommonDevInfo.DevCnnctd2PCAddr);
                    WaitForAnsw();
                }
                return;
            }
        }

        /// <summary>
        /// Starts write_dev_info with both values packed into a DevInfoWriteParams, since
        /// RunWorkerAsync carries a single object.
        /// </summary>
        [attrMethodReqManagerActionType(t_req_worker_handler_type.DEV_INFO_WRITE)]
        public void SetDevInfo(byte _to_device, bool _spec_need_block)
        {
            if (!Worker.IsBusy)
            {
                ReloadWorker(new DoWorkEventHandler(write_dev_info));

                DevInfoWriteParams args = new DevInfoWriteParams();
                args.to_device = _to_device;
                args.spec_need_block = _spec_need_block;
                Worker.RunWorkerAsync(args);
            }
        }

        /// <summary>
        /// Starts clear_dev_info with clear_all boxed as the worker argument.
        /// </summary>
        [attrMethodReqManagerActionType(t_req_worker_handler_type.DEV_INFO_CLEAR)]
        public void ClearDevInfo(bool clear_all)
        {
            if (!Worker.IsBusy)
            {
                ReloadWorker(new DoWorkEventHandler(clear_dev_info));
                Worker.RunWorkerAsync(clear_all);
            }
        }

        /// <summary>
        /// Sends MIN_BLOCK_INFO_CLEAR to each address from GetAddrListFromNwrkSpec in order,
        /// waiting for every answer. The answers are not checked.
        /// </summary>
        public void clear_dev_info(object sender, DoWorkEventArgs e)
        {
            byte[] _addr = GetAddrListFromNwrkSpec().ToArray();
            byte i = 0;
            int lenght = _addr.Length;
            // e.Argument must be a boxed bool. true sends subcommand 0x0000, and false sends
            // 0x0001.
            ushort sub_num = ((bool)e.Argument == true) ? (ushort)0x0000 : (ushort)0x0001;

            while ((!Worker.CancellationPending) && (i < lenght))
            {
                // This local hides the device field inside the loop body and holds only the
                // current address.
                byte device = _addr[i];
                command_req(device, (byte)t_RequestCommand.MIN_BLOCK_INFO_CLEAR, sub_num);
                WaitForAnsw();

                i++;
            }

            // The message box appears after the loop, whether all addresses were cleared or the
            // job was cancelled part way.
            MessageBox.Show("Был очищен бланк ввода в работу.");
        }

        /// <summary>
        /// Writes device.cbnt_info, marshalled to bytes, to every address in the specification in
        /// chunks of at most 48 bytes. It can enter setup mode first, and it puts all devices on
        /// operate at the end.
        /// </summary>
        private void write_dev_info(object sender, DoWorkEventArgs e)
        {

            var tmp = (DevInfoWriteParams)e.Argument;
            byte to_device = tmp.to_device;
            // The CRC is stored into cbnt_info before marshalling, so the byte array sent to the
            // devices carries the updated crc value. Swapping these two lines would send the
            // previous crc.
            device.cbnt_info.crc = CrcTool.CRC16ArrTable(device.cbnt_info);
            byte[] data = CommonUtils.MarshallStructToArray(device.cbnt_info);
            byte[] _addr = GetAddrListFromNwrkSpec().ToArray();
            byte _device = _addr[0];
            byte i = 0;
            int lenght = _addr.Length;
            int percentage = 0;

            // When spec_need_block is set, only to_device is switched with
            // MIN_BLOCK_ENTER_SETUP_MODE, not every address written below. The answer to this
            // command is not checked.
            if (tmp.spec_need_block)
            {
                // Перейдем в настроечный режим
                command_req(to_device, (byte)t_RequestCommand.MIN_BLOCK_ENTER_SETUP_MODE, 0);
                WaitForAnsw();
            }

            while ((!Worker.CancellationPending) && (i < lenght))
            {
                // processed, done and is_last restart for each address, so every device receives
                // the whole array from offset 0.
                int processed = 0;
                int done = 0;
                bool is_last = false;
                _device = _addr[i];
                _progress_desc = "Запись бланка вводу в работу в устройство " + Device.Device_t.CbntNtwrkSpecification.GetCbntNtwrkDevDescription(
                    (t_cbnt_ntwrk_dev_type)Device.Device_t.CBNT_NTWRK_DEV_TYPE_GET(_device), 
                    Device.Device_t.GetDeviceSubTypeFromDevAdd(_device)) + " №" + Device.Device_t.GetBlockNum(_device);
                while ((!Worker.CancellationPending) && (processed < data.Length))
                {
                    // A non-ready Mode makes this inner loop spin with no write until Mode becomes
                    // ready or the job is cancelled.
                    if (Mode == t_mode.ready)
                    {
                        // Chunking example for 100 bytes. At offset 0, 100 > 48 gives 48 bytes; at
                        // 48, 100 > 96 gives 48; at 96 the last 4 bytes go out with is_last true.
                        // An array of exactly 96 bytes ends on a 48-byte chunk flagged last,
                        // because 96 > 96 is false.
                        if (data.Length > (processed + 48))
                        {
                            done = 48;
                            is_last = false;
                        }
                        else
                        {
                            done = data.Length - processed;
                            is_last = true;
                        }

                        // Progress counts the processed bytes of the current array, so it restarts
                        // from 0 for each address.
                        percentage = (int)(((float)processed / (float)data.Length) * 100);
                        Worker.ReportProgress(percentage);

                        byte[] _data = new byte[done];
                        Array.Copy(data, processed, _data, 0, done);

                        // Retries the same chunk until an ANSW_LONG answer whose param is
                        // MIN_BLOCK_INFO arrives. Each failed attempt asks the user whether to
                        // repeat.
                        while (!Worker.CancellationPending)
                        {
                            write_dev_info_req(_device, _data, processed, is_last);
                            WaitForAnsw();
                            if ((answer_req.type == (byte)t_ResponseCommand.ANSW_LONG) && (answer_req.param == (byte)t_DatagramAddr.MIN_BLOCK_INFO))
                            {
                                break;
                            }
                            else
                            {
                                // Answering No calls CancelAction and leaves the retry loop. The
                                // loops around it continue only while Worker.CancellationPending
                                // is false.
                                if (MessageBox.Show("Ошибка записи бланка ввода в работу! Повторить запрос?", "Ошибка", MessageBoxButtons.YesNo) == DialogResult.No)
                                {
                                    CancelAction();
                                    break;
                                }
                            }
                        }
                        // processed advances even when the user declined the retry, so a refused
                        // chunk is not resent.
                        processed += done;
                    }
                }
                i++;
            }
            // All devices are put on operate after the loops, including after a cancelled write.
            _wrkr_put_on_operate_all_devices();
            percentage = 100;
            Worker.ReportProgress(percentage);
        }

        /// <summary>
        /// Starts dev_indilist_read for one device. The progress description is built here because
        /// the handler never sets one.
        /// </summary>
        [attrMethodReqManagerActionType(t_req_worker_handler_type.DEV_INDILIST_READ)]
        public void GetIndiListsFromDev(byte _to_device, t_request_manager_req_holder_type holder)
        {
            if (!Worker.IsBusy)
            {
                Worker.DoWorkHandler = t_req_worker_handler_type.DEV_INDILIST_READ;
                Worker.ReqHolder = holder;
                _progress_desc = "Получение состояния индикации. Устройство № " + Device.Device_t.CbntNtwrkSpecification.GetCbntNtwrkDevDescription(
                    (t_cbnt_ntwrk_dev_type)Device.Device_t.CBNT_NTWRK_DEV_TYPE_GET(_to_device),
                    Device.Device_t.GetDeviceSubTypeFromDevAdd(_to_device)) + " №" + Device.Device_t.GetBlockNum(_to_device);
                ReloadWorker(new DoWorkEventHandler(dev_indilist_read));
                Worker.RunWorkerAsync(_to_device);
            }
        }

        /// <summary>
        /// Starts dev_indilist_read with no argument, which the handler treats as a request for
        /// every address in the specification.
        /// </summary>
        [attrMethodReqManagerActionType(t_req_worker_handler_type.DEV_INDILIST_FROM_ALL_READ)]
        public void GetIndiListsFromAll(t_request_manager_req_holder_type holder)
        {
            if (!Worker.IsBusy)
            {
                Worker.DoWorkHandler = t_req_worker_handler_type.DEV_INDILIST_READ;
                Worker.ReqHolder = holder;
                _progress_desc = "Получение состояния индикации";
                ReloadWorker(new DoWorkEventHandler(dev_indilist_read));
                Worker.RunWorkerAsync();
            }
        }

        /// <summary>
        /// Reads the message list and then the error list from each selected device.
        /// </summary>
        private void dev_indilist_read(object sender, DoWorkEventArgs e)
        {
            List<byte> cbnt_ntwrk_spec = new List<byte>();
            // A null argument selects all addresses from GetAddrListFromNwrkSpec, and a boxed byte
            // selects that single device. Any other type leaves the list empty, so no request is
            // sent.
            if (e.Argument == null)
            {
                // Выведем список ошибок и сообщений из всех устройств
                cbnt_ntwrk_spec = GetAddrListFromNwrkSpec();
            }
            else
            {
                if (e.Argument.GetType() == typeof(byte))
                {
                    cbnt_ntwrk_spec.Add((byte)e.Argument);
                }
            }

            if (cbnt_ntwrk_spec.Count > 0)
            {
                // проинициализация контекста
                int i = 0;
                while (!Worker.CancellationPending)
                {
                    // Unlike the other multi-device loops, a non-ready Mode ends this loop instead
                    // of waiting, so devices not yet reached are skipped.
                    if ((i < cbnt_ntwrk_spec.Count) && (Mode == t_mode.ready))
                    {
                        byte requested_dev = cbnt_ntwrk_spec[i];
                        read_dev_mess_list_req(requested_dev);
                        WaitForAnsw();

                        read_dev_err_list_req(requested_dev);
                        WaitForAnsw();


                        // Example: 3 devices report 0, 33 and 66 here, because the int cast
                        // truncates 33.33 and 66.67. The 100 is reported below.
                        int percentage = (int)(((float)i / (float)(cbnt_ntwrk_spec.Count)) * 100);
                        Worker.ReportProgress(percentage);

                        i++;
                    }
                    else break;
                }
            }
            // 100 is reported on every path, including an empty list and an early break.
            Worker.ReportProgress(100);
        }

        /// <summary>
        /// Starts read_fram. The device address, start address and length travel as a
        /// List&lt;object&gt; in that order, and the handler unboxes them by position as byte, uint
        /// and uint.
        /// </summary>
        [attrMethodReqManagerActionType(t_req_worker_handler_type.DEV_FRAM_READ)]
        public void ReadFRAM(t_request_manager_req_holder_type holder, byte _to_dev, uint _addr, uint _length)
        {
            if (!Worker.IsBusy)
            {
                Worker.DoWorkHandler = t_req_worker_handler_type.DEV_FRAM_READ;
                Worker.ReqHolder = holder;

                ReloadWorker(new DoWorkEventHandler(read_fram));
                _progress_desc = "Чтение FRAM";

                List<object> read_args = new List<object>();
                read_args.Add(_to_dev);
                read_args.Add(_addr);
                read_args.Add(_length);

                Worker.RunWorkerAsync(read_args);
            }
        }

        /// <summary>
        /// Reads _length bytes of FRAM from _to_dev, starting at _addr, in requests of at most 480
        /// bytes. It stops after three failed answers in total.
        /// </summary>
        private void read_fram(object sender, DoWorkEventArgs e)
        {
            List<object> args = (e.Argument as List<object>);
            byte _to_dev = (byte)args[0];
            uint _addr = (uint)args[1];
            uint _length = (uint)args[2];

            int fails = 0;
            uint processed = 0;
            uint max_pck_len = 480;
            // fails counts every bad answer over the whole read, not consecutive ones, and a later
            // success does not reset it.
            while ((!Worker.CancellationPending) && (processed < _length) && (fails < 3))
            {
                uint to_read = 0;
                // Example: a _length of 1000 gives requests of 480, 480 and 40 bytes, provided
                // each answer returns the full amount.
                if ((_length - processed) < max_pck_len)
                    to_read = _length - processed;
                else to_read = max_pck_len;

                read_dev_FRAM_req(_to_dev, _addr + processed, to_read);
                WaitForAnsw();
                if ((answer_req.type == (byte)t_ResponseCommand.OK) && (answer_req.addr == (byte)t_DatagramAddr.CONTEXT_ADDR_FRAM))
                {
                    // processed advances by the length of the returned data, not by to_read, so
                    // after a short answer the next request starts where that data ended. An
                    // answer with no data leaves processed unchanged and repeats the same request
                    // without counting as a failure.
                    processed += (uint)(answer_req.GetData().Length);
                    int percentage = (int)(((float)processed / (float)_length) * 100);
                    Worker.ReportProgress(percentage);
                }
                else fails++;
            }
            // 100 is reported even when the read stopped on three failures or on cancellation.
            Worker.ReportProgress(100);
        }
        #endregion

        #region Mode Change

        /// <summary>
        /// Starts suspend_all with ReqHolder NONE. The call is ignored while Worker is busy.
        /// </summary>
        [attrMethodReqManagerActionType(t_req_worker_handler_type.SUSPEND_ALL)]
        public void SuspendAll()
        {
            if (!Worker.IsBusy)
            {
                Worker.DoWorkHandler = t_req_worker_handler_type.SUSPEND_ALL;
                Worker.ReqHolder = t_request_manager_req_holder_type.NONE;
                ReloadWorker(new DoWorkEventHandler(suspend_all));
                Worker.RunWorkerAsync();
            }
        }

        /// <summary>
        /// If _wrkr_suspend_all_devices returns false, OnEventOccured subscribers receive
        /// out_of_order_err; the null check skips the event when nobody listens. Progress 100 is
        /// reported either way.
        /// </summary>
        private void suspend_all(object sender, DoWorkEventArgs e)
        {
            if (!_wrkr_suspend_all_devices())
            {
                if (OnEventOccured != null)
                    OnEventOccured(t_ReqManagerMssg.out_of_order_err);
            }
            Worker.ReportProgress(100);
        }

        /// <summary>
        /// Starts put_on_operate_all with ReqHolder NONE. The call is ignored while Worker is busy.
        /// </summary>
        [attrMethodReqManagerActionType(t_req_worker_handler_type.PUT_ON_OPERATE_MODE_ALL)]
        public void PutAllOnOperate()
        {
            if (!Worker.IsBusy)
            {
                Worker.DoWorkHandler = t_req_worker_handler_type.PUT_ON_OPERATE_MODE_ALL;
                Worker.ReqHolder = t_request_manager_req_holder_type.NONE;
                ReloadWorker(new DoWorkEventHandler(put_on_operate_all));
                Worker.RunWorkerAsync();
            }
        }

        /// <summary>
        /// Uses the same pattern as suspend_all, raising put_on_operate_err when
        /// _wrkr_put_on_operate_all_devices returns false.
        /// </summary>
        private void put_on_operate_all(object sender, DoWorkEventArgs e)
        {
            if (!_wrkr_put_on_operate_all_devices())
            {
                if (OnEventOccured != null)
                    OnEventOccured(t_ReqManagerMssg.put_on_operate_err);
            }
            Worker.ReportProgress(100);
        }

        #endregion

        #region Sessions and Translation

        /// <summary>
        /// Starts get_session_info for the given holder. The call is ignored while Worker is busy.
        /// </summary>
        [attrMethodReqManagerActionType(t_req_worker_handler_type.DEV_SESSION_INFO_READ)]
        public void GetSessionInfo(t_request_manager_req_holder_type _holder)
        {
            if (!Worker.IsBusy)
            {
                Worker.DoWorkHandler = t_req_worker_handler_type.DEV_SESSION_INFO_READ;
                Worker.ReqHolder = _holder;
                ReloadWorker(new DoWorkEventHandler(get_session_info));
                Worker.RunWorkerAsync();
            }
        }

        /// <summary>
        /// Requests login list entries with indices 0 through 9 from the address in
        /// DevCnnctd2PCAddr, one WaitForAnsw per request. Only the final 100 is reported.
        /// </summary>
        private void get_session_info(object sender, DoWorkEventArgs e)
        {
            ushort i = 0;
            int percentage = 0;

            // Запрашиваем десять последних сессий:
            for (i = 0; i < 10; i++)
            {
                read_login_list_req(device.CommonDevInfo.DevCnnctd2PCAddr, i);
                percentage = (int)(((float)i / (float)10) * 100);
                WaitForAnsw();
            }
            percentage = 100;
            Worker.ReportProgress(percentage);
        }


        /// <summary>
        /// Starts the transmission test. The in-progress flag is set and a fresh results list
        /// replaces the previous one before the worker runs, so pc2dev_transl_test_routine starts
        /// with an empty list.
        /// </summary>
        [attrMethodReqManagerActionType(t_req_worker_handler_type.DEV_2_PC_TRANSL_TEST)]
        public void PC2DEVTranslTestStart(t_request_manager_req_holder_type _holder, uint _bytes, List<byte> _addr_lst)
        {
            if (!Worker.IsBusy)
            {
                Worker.DoWorkHandler = t_req_worker_handler_type.DEV_2_PC_TRANSL_TEST;
                Worker.ReqHolder = _holder;
                transl_test_in_progress = true;
                transl_test_results = new List<t_TranslTestResults>();
                ReloadWorker(new DoWorkEventHandler(pc2dev_transl_test_routine));
                _progress_desc = "Тест трансляций протокола dev<->pc";

                // _bytes and _addr_lst are packed into one transl_test_worker_arg because
                // RunWorkerAsync takes a single argument.
                transl_test_worker_arg arg = new transl_test_worker_arg();
                arg._bytes = _bytes;
                arg._addr_lst = _addr_lst;
                Worker.RunWorkerAsync(arg);
            }
        }

        /// <summary>
        /// Only clears transl_test_in_progress. It neither cancels Worker nor checks its state.
        /// </summary>
        public void PC2DEVTranslTestStop()
        {
            transl_test_in_progress = false;
        }

        /// <summary>
        /// Returns the flag that PC2DEVTranslTestStart sets and PC2DEVTranslTestStop clears.
        /// </summary>
        public bool PC2DEVTranslTestInProgress()
        {
            return transl_test_in_progress;
        }
        #endregion
    }
}
