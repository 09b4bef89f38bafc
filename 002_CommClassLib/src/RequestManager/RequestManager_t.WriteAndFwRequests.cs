/*
 * Builds pc2device_frame requests to a device (register reads, register and settings writes, login
 * and password changes, oscillogram access, passport updates, firmware flash update steps and
 * Modbus functions) and hands each to req_complete for sending. Each builder only fills to_device,
 * type, addr, param, data and size. req_complete acts only when Mode is ready. It refuses frames
 * to other addresses while the PC-connected device is in boot mode, then stamps id, timeout,
 * repeat count and CRC. A frame for a device listed as lost is stored as current_req but not sent;
 * any other frame is queued on Client and Mode switches to processing, so later requests are
 * dropped until Mode is set back to ready. erase_fw_flash_req repeats this sending sequence itself
 * with a longer timeout, and progress_changed forwards worker progress and translation test
 * results.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using CommClassLib.Utils;
using System.ComponentModel;
using CommClassLib.Comm_client;


namespace CommClassLib.RequestManager
{
    public partial class RequestManager_t
    {
        //request device item info form of software
        public void read_UID_req(byte _to_device)
        {
            // In this read form type stays 0 and the register code travels in addr; size 0 means
            // the frame carries no payload.
            Comm_client.comm_client.pc2device_frame frame = new Comm_client.comm_client.pc2device_frame();

            frame.to_device = _to_device;
            frame.type = 0;
            frame.addr = (ushort)t_cmd_read_regs.UID;
            frame.size = 0;

            req_complete(frame);
        }

        //rrequest device 61850 test mode state
        public void read_61850_test_mode_state_req(byte _to_device)
        {
            Comm_client.comm_client.pc2device_frame frame = new Comm_client.comm_client.pc2device_frame();

            frame.to_device = _to_device;
            frame.type = 0;
            // Same read pattern as read_UID_req, with only the register code in addr changed.
            frame.addr = (ushort)t_cmd_read_regs.CMD_READ_R_61850_TEST_MODE_STATE;
            frame.size = 0;

            req_complete(frame);
        }

        //request device isubscribed to 61850 datasets
        public void write_61850_subscr_req(byte _to_device, byte[] _data, int index, int count)
        {
            Comm_client.comm_client.pc2device_frame frame = new Comm_client.comm_client.pc2device_frame();

            frame.to_device = _to_device;
            // Write requests put the register code in type, the start index in addr and the item
            // count in param. The casts keep only the low 16 bits, so an index of 70000 would be
            // sent as 4464.
            frame.type = (byte)t_cmd_write_regs.ITEMS_SUBSCR_REQUEST_ADDR;
            frame.addr = (ushort)index;
            frame.param = (ushort)count;
            frame.data = _data;

            // A null payload is sent with size 0 rather than failing. size is a ushort, so arrays
            // longer than 65535 bytes wrap around.
            if (_data != null)
            {
                frame.size = (ushort)_data.Length;
            }
            else
            {
                frame.size = 0;
            }

            req_complete(frame);
        }

        //write session info request (34->0x24)
        public void write_session_info_req(byte _to_device, byte[] _data, int index)
        {
            Comm_client.comm_client.pc2device_frame frame = new Comm_client.comm_client.pc2device_frame();

            frame.to_device = _to_device;
            // Same layout as write_61850_subscr_req but param is left unset, so it keeps the
            // frame's default value.
            frame.type = (byte)t_cmd_write_regs.SESSION_INFO_ADDR;
            frame.addr = (ushort)index;
            frame.data = _data;

            if (_data != null)
            {
                frame.size = (ushort)_data.Length;
            }
            else
            {
                frame.size = 0;
            }

            req_complete(frame);
        }

        //change device  password request (34->0x25)
        public void write_dev_psswrd_req(byte _to_device, char[] _pass)
        {
            Comm_client.comm_client.pc2device_frame frame = new Comm_client.comm_client.pc2device_frame();

            frame.to_device = _to_device;
            frame.type = (byte)t_cmd_write_regs.DEV_PASSWORD_WRITE_ADDR;
            frame.addr = 0;

            // When _pass is null, data and size keep the new frame's defaults and the request is
            // still sent.
            if (_pass != null)
            {
                frame.data = new byte[_pass.Length];
            
                for (int i = 0; i < _pass.Length; i++)
                {
                    // Each char is cast to byte, which keeps only the low 8 bits of its UTF-16
                    // code unit; for example 'A' (65) becomes 0x41.
                    frame.data[i] =(byte)_pass[i];
                }
                frame.size = (ushort)frame.data.Length;
            }
        
            req_complete(frame);
        }

        //login device request (34->0x2b)
        public void write_dev_login_req(byte _to_device,char[] _login)
        {
            Comm_client.comm_client.pc2device_frame frame = new Comm_client.comm_client.pc2device_frame();

            frame.to_device = _to_device;
            frame.type = (byte)t_cmd_write_regs.DEV_LOGIN_ADDR;
            frame.addr = 0;

            if (_login != null)
            {
                // Same char-to-byte conversion as the password request, so only characters 0–255
                // are carried unchanged.
                frame.data = new byte[_login.Length];

                for (int i = 0; i < _login.Length; i++)
                {
                    frame.data[i]=(byte)_login[i];
                }
                frame.size = (ushort)frame.data.Length;
            }

            req_complete(frame);
        }

        //set default password request(0->0x10)
        public void set_default_dev_psswrd_req(byte toDevice)
        {
            Comm_client.comm_client.pc2device_frame frame = new Comm_client.comm_client.pc2device_frame();

            frame.to_device = toDevice;
            // Uses a read-register code in the type field, with addr 0 and no payload.
            frame.type = (byte)t_cmd_read_regs.SET_DEFAULT_PSWRD;
            frame.addr = 0;

            req_complete(frame);
        }

        //change password request(byte _lvl) (28->0x28)
        public void change_dev_psswrd_req(byte _to_device, char[] _pass,byte _lvl)
        {
            Comm_client.comm_client.pc2device_frame frame = new Comm_client.comm_client.pc2device_frame();

            frame.to_device = _to_device;
            frame.type = (byte)t_cmd_write_regs.DEV_PASSWRD_CHANGE;
            // The access level travels in addr; the new password bytes are built in the same way
            // as in write_dev_psswrd_req.
            frame.addr = _lvl;    

            if (_pass != null)
            {
                frame.data = new byte[_pass.Length];

                for (int i = 0; i < _pass.Length; i++)
                {
                    frame.data[i] = (byte)_pass[i];
                }
                frame.size = (ushort)frame.data.Length;
            }
            req_complete(frame);
        }

        //close session request(to_device is set equal 128) (27)
        public void close_session_req(byte _to_device)
        {
            Comm_client.comm_client.pc2device_frame frame = new Comm_client.comm_client.pc2device_frame();

            // The destination comes from device.CommonDevInfo.DevCnnctd2PCAddr, not from
            // _to_device, so this frame always passes the boot-mode address check in req_complete.
            frame.to_device = device.CommonDevInfo.DevCnnctd2PCAddr;
            frame.type = (byte)t_cmd_read_regs.CMD_READ_R_SESSION_CLOSE_REQUEST;

            req_complete(frame);
        }

        /// <summary>
        /// Writes item info registers at index. write2fram is sent in param as 0xff when true and
        /// 0x00 when false; the null and size handling is the same as in the other write builders.
        /// </summary>
        public void write_dev_info_req(byte _to_device, byte[] _data, int index, bool write2fram)
        {
            Comm_client.comm_client.pc2device_frame frame = new Comm_client.comm_client.pc2device_frame();

            frame.to_device = _to_device;
            frame.type = (byte)t_cmd_write_regs.ITEMS_INFO_REGS_ADDR;
            frame.addr = (ushort)index;

            if (write2fram)
            {
                frame.param = 0xff;
            }
            else
            {
                frame.param = 0x00;
            }

            frame.data = _data;

            if (_data != null)
            {
                frame.size = (ushort)_data.Length;
            }
            else
            {
                frame.size = 0;
            }

            req_complete(frame);
        }

        /// <summary>
        /// This settings overload passes addr and param through unchanged; the caller supplies the
        /// array index in param.
        /// </summary>
        public void write_dev_settings_req(byte _to_device, byte[] _data,ushort addr,ushort param)
        
        {
            Comm_client.comm_client.pc2device_frame frame = new Comm_client.comm_client.pc2device_frame();

            frame.to_device = _to_device;
            frame.type = (byte)t_cmd_write_regs.SETT_REGS_ADDR;
            frame.addr = addr;

            frame.param = param;//array index

            frame.data = _data;

            if (_data != null)
            {
                frame.size = (ushort)_data.Length;
            }
            else
            {
                frame.size = 0;
            }

            req_complete(frame);
        }

        /// <summary>
        /// Differs from the ushort overload only in casting an int index. For index 0–65535 both
        /// overloads produce the same frame, and C# picks this overload when an int is passed.
        /// </summary>
        public void write_dev_settings_req(byte _to_device, byte[] _data, int index, ushort param)

        {
            Comm_client.comm_client.pc2device_frame frame = new Comm_client.comm_client.pc2device_frame();

            frame.to_device = _to_device;
            frame.type = (byte)t_cmd_write_regs.SETT_REGS_ADDR;
            frame.addr = (ushort)index;

            frame.param = param;//array index

            frame.data = _data;

            if (_data != null)
            {
                frame.size = (ushort)_data.Length;
            }
            else
            {
                frame.size = 0;
            }

            req_complete(frame);
        }

        /// <summary>
        /// Hardware register write using the same 0xff/0x00 write2fram flag in param as
        /// write_dev_info_req.
        /// </summary>
        public void write_dev_hwrp_req(byte _to_device, byte[] _data, int index, bool write2fram)
        {
            Comm_client.comm_client.pc2device_frame frame = new Comm_client.comm_client.pc2device_frame();

            frame.to_device = _to_device;
            frame.type = (byte)t_cmd_write_regs.HWRP_REGS_ADDR;
            frame.addr = (ushort)index;

            if (write2fram)
            {
                frame.param = 0xff;
            }
            else
            {
                frame.param = 0x00;
            }

            frame.data = _data;

            if (_data != null)
            {
                frame.size = (ushort)_data.Length;
            }
            else
            {
                frame.size = 0;
            }

            req_complete(frame);
        }

        /// <summary>
        /// This settings overload takes a bool instead of a ushort param and encodes it as
        /// 0xff/0x00, the same as the info and hwrp writes.
        /// </summary>
        public void write_dev_settings_req(byte _to_device, byte[] _data, int index, bool write2fram)
        
        {
            Comm_client.comm_client.pc2device_frame frame = new Comm_client.comm_client.pc2device_frame();

            frame.to_device = _to_device;
            frame.type = (byte)t_cmd_write_regs.SETT_REGS_ADDR;
            frame.addr = (ushort)index;

            if (write2fram)
            {
                frame.param = 0xff;
            }
            else
            {
                frame.param = 0x00;
            }

            frame.data = _data;

            if (_data != null)
            {
                frame.size = (ushort)_data.Length;
            }
            else
            {
                frame.size = 0;
            }

            req_complete(frame);
        }

        /// <summary>
        /// Carries only addr and param; no payload is set, so data and size keep the frame
        /// defaults.
        /// </summary>
        public void write_log_message_req(byte _to_device,ushort addr, ushort param)
        {
            Comm_client.comm_client.pc2device_frame frame = new Comm_client.comm_client.pc2device_frame();

            frame.to_device = _to_device;
            frame.type = (byte)t_cmd_write_regs.LOG_JOURNAL_INFO;
            frame.addr = addr;

            frame.param = param;
            req_complete(frame);
        }

        //-------------------------------------------------
        //new устройство ФПА
        //-------------------------------------------------
        public void read_fpa_active_scren(byte _to_device, byte param)
        {
            // Reads the LCD control register with param as the sub-selector and an explicitly
            // empty payload.
            Comm_client.comm_client.pc2device_frame frame = new Comm_client.comm_client.pc2device_frame();

            frame.to_device = _to_device;
            frame.type = 0;
            frame.addr = (ushort)t_cmd_read_regs.CMD_READ_R_LCD_CNTRL;

            frame.param = param;
            frame.size = 0;
            frame.data = null;

            req_complete(frame);
        }

        public void read_fpa_scren_info(byte _to_device, byte param, byte id)
        {
            // Same register as read_fpa_active_scren, plus a one-byte payload holding the screen
            // id.
            Comm_client.comm_client.pc2device_frame frame = new Comm_client.comm_client.pc2device_frame();

            frame.to_device = _to_device;
            frame.type = 0;
            frame.addr = (ushort)t_cmd_read_regs.CMD_READ_R_LCD_CNTRL;

            frame.param = param;
            frame.size = 1;
            frame.data = new byte[] { id };

            req_complete(frame);

        }
        /// <summary>
        /// The oscillogram builders share one read register and use param as the sub-operation: 0
        /// header, 1 pause, 2 open, 3 read data, 4 close. Here msec becomes 4 bytes.
        /// </summary>
        public void PauseOsc(byte devAddr, int msec)
        {
            Comm_client.comm_client.pc2device_frame frame = new Comm_client.comm_client.pc2device_frame();

            frame.to_device = devAddr;
            frame.type = 0;
            frame.addr = (ushort)t_cmd_read_regs.CMD_READ_R_OSC;
            frame.param = 1;
            frame.data = BitConverter.GetBytes(msec);
            // The bytes are reversed on big-endian hosts, so the payload is always little-endian;
            // for example 1000 ms is sent as E8 03 00 00.
            if (!BitConverter.IsLittleEndian) Array.Reverse(frame.data);
            frame.size = (ushort)frame.data.Length;

            req_complete(frame);
        }

        public void ReadOscHeader(byte devAddr)
        {
            Comm_client.comm_client.pc2device_frame frame = new Comm_client.comm_client.pc2device_frame();

            frame.to_device = devAddr;
            frame.type = 0;
            frame.addr = (ushort)t_cmd_read_regs.CMD_READ_R_OSC;
            // Header read: param 0 and no payload.
            frame.param = (ushort)0;

            req_complete(frame);
        }

        public void OpenOscFile(byte devAddr, int age)
        {
            Comm_client.comm_client.pc2device_frame frame = new Comm_client.comm_client.pc2device_frame();

            frame.to_device = devAddr;
            frame.type = 0;
            frame.addr = (ushort)t_cmd_read_regs.CMD_READ_R_OSC;
            frame.param = 2;
            // age is sent as 4 little-endian bytes, using the same reversal rule as PauseOsc.
            frame.data = BitConverter.GetBytes(age);
            if (!BitConverter.IsLittleEndian) Array.Reverse(frame.data);
            frame.size = (ushort)frame.data.Length;

            req_complete(frame);
        }

        public void CloseOscFile(byte devAddr)
        {
            Comm_client.comm_client.pc2device_frame frame = new Comm_client.comm_client.pc2device_frame();

            frame.to_device = devAddr;
            frame.type = 0;
            frame.addr = (ushort)t_cmd_read_regs.CMD_READ_R_OSC;
            // Close: param 4 with no payload.
            frame.param = 4;


            req_complete(frame);
        }

        public void ReadOscData(byte devAddr, int inx)
        {
            Comm_client.comm_client.pc2device_frame frame = new Comm_client.comm_client.pc2device_frame();

            frame.to_device = devAddr;
            frame.type = 0;
            frame.addr = (ushort)t_cmd_read_regs.CMD_READ_R_OSC;
            frame.param = 3;
            // inx is the data index, sent as 4 little-endian bytes; for example index 2 is sent as
            // 02 00 00 00.
            frame.data = BitConverter.GetBytes(inx);
            if (!BitConverter.IsLittleEndian) Array.Reverse(frame.data);
            frame.size = (ushort)frame.data.Length;

            req_complete(frame);
        }

        public void UpdateSettingsPassport()
        {
           
            Comm_client.comm_client.pc2device_frame frame = new Comm_client.comm_client.pc2device_frame();

            // Sent to fixed address 128 as a passport service-function write of the DATE_OF_CHANGE
            // item.
            frame.to_device = 128;
            frame.type = (byte)t_cmd_write_regs.CMD_WRITE_W_SERVICE_FUNCTIONS;
            frame.addr = (ushort)t_wr_srv_func_type.SRV_FUNC_TYPE_PASSPORT;
            frame.param = (ushort)t_wr_srv_func_pass_cmd_srv.DATE_OF_CHANGE;


            // The timestamp is local time formatted by the current culture, so its text and byte
            // length vary with regional settings.
            string _time = DateTime.Now.ToString();
            // The text is encoded with the KOI8-R code page, one byte per character, before it
            // becomes the payload.
            var _tmpBarr = Encoding.GetEncoding("koi8r").GetBytes(_time);

            frame.data = _tmpBarr;
            frame.size = (ushort)_tmpBarr.Length;
            
            req_complete(frame);

        }
        #region Firmware Passport
        public void ReadFirmwarePasport()
        {
            Comm_client.comm_client.pc2device_frame frame = new Comm_client.comm_client.pc2device_frame();

            // The destination is a fixed t_DevAddr value, and the frame requests the full passport
            // with no payload.
            frame.to_device = (byte)t_DevAddr.AddrПрограммныйКомплекс_1Mdb;
            frame.type = (byte)t_cmd_read_regs.CMD_READ_R_SERVICE_FUNCTIONS;
            frame.addr = (ushort)t_rd_srv_func_type.SRV_FUNC_TYPE_PASSPORT;
            frame.param = (ushort)t_rd_srv_func_pass_cmd_srv.FULL_PASSPORT;
            frame.size = 0;
            frame.data = null;

            req_complete(frame);
        }

        public void UpdateFirmwarePassport(string s)
        {
            Comm_client.comm_client.pc2device_frame frame = new Comm_client.comm_client.pc2device_frame();

            frame.to_device = 128;
            frame.type = (byte)t_cmd_write_regs.CMD_WRITE_W_SERVICE_FUNCTIONS;
            frame.addr = (ushort)t_wr_srv_func_type.SRV_FUNC_TYPE_PASSPORT;
            frame.param = (ushort)t_wr_srv_func_pass_cmd_srv.COMMENTS;

            // The comment text is encoded with KOI8-R like the date item, and its byte count goes
            // into the ushort size field.
            var _tmpBarr = Encoding.GetEncoding("koi8r").GetBytes(s);

            frame.data = _tmpBarr;
            frame.size = (ushort)_tmpBarr.Length;
            
            req_complete(frame);
        }

#endregion


        //request device flash memory addresses  (38->0x87)
        public void read_fw_flash_addr_req(byte _to_device, byte _type, byte _area)
        {
            Comm_client.comm_client.pc2device_frame frame = new Comm_client.comm_client.pc2device_frame();

            frame.to_device = _to_device;
            // The flash type goes in addr and the area in param; the reply handling for the
            // returned addresses is outside this builder.
            frame.type = (byte)t_cmd_write_regs.DEV_FW_CMD;
            frame.addr = _type;
            frame.param = _area;

            req_complete(frame);
        }

        //request device flash erase  (38->0x84)
        public void erase_fw_flash_req(byte _to_device, uint[] _addr, uint[] _size)
        {
            // Runs only when Mode is ready; otherwise nothing is sent and no event is raised.
            // Unlike req_complete, it does not run the boot-mode address check or the LostDevices
            // check.
            if (Mode == t_mode.ready)
            {
                Comm_client.comm_client.pc2device_frame frame = new Comm_client.comm_client.pc2device_frame();

                frame.to_device = _to_device;
                frame.type = (byte)t_cmd_write_regs.DEV_FW_ERASE_FLASH_CMD;
                frame.addr = 0;
                frame.param = 0;

                // The payload is all addresses followed by all sizes, 4 bytes each. A null array
                // throws at .Length, and the two arrays may differ in length.
                int _size_of = _addr.Length * 4 + _size.Length * 4;

                frame.data = new byte[_size_of];

                for (int i = 0; i < _addr.Length; i++)
                {
                    var _tmp = BitConverter.GetBytes(_addr[i]);
                    // BitConverter uses host byte order here, with no little-endian reversal. For
                    // _addr {0x08004000, 0x08008000}, the addresses fill bytes 0–7.
                    Array.Copy(_tmp, 0, frame.data, i * 4, _tmp.Length);
                }

                for (int i = 0; i < _size.Length; i++)
                {
                    var _tmp = BitConverter.GetBytes(_size[i]);
                    // Sizes start right after the last address. With two addresses and sizes
                    // {0x4000, 0x4000}, they fill bytes 8–15, giving a 16-byte payload.
                    Array.Copy(_tmp, 0, frame.data, _addr.Length * 4 + i * 4, _tmp.Length);
                }

                frame.size = (ushort)frame.data.Length;
                frame.id = get_new_id();
                frame.Checked = true;
                // Erasing gets a 5000 ms timeout instead of req_complete's 3500 ms, with the same
                // 2 repeats.
                frame.TimeOut = 5000;
                frame.CountRepeat = 2;
                // PutCRC is called only after id and every other field are set, in the same order
                // req_complete uses.
                frame.PutCRC();

                // Same hand-off as req_complete: record the current request, block further
                // requests by entering processing, and reset the repeat counter, then queue on
                // Client.
                current_req = frame;
                Mode = t_mode.processing;
                req_repeat_cntr = 0;

                Client.add_request(frame);
            }
        }

        //request device flash read  (38->0x80)
        public void read_fw_flash_req(byte _to_device, uint _addr, uint _size)
        {
            Comm_client.comm_client.pc2device_frame frame = new Comm_client.comm_client.pc2device_frame();

            frame.to_device = _to_device;
            frame.type = (byte)t_cmd_write_regs.DEV_FW_READ_FLASH_CMD;
            frame.addr = 0;
            frame.param = 0;

            // The read address and length are packed into a struct and marshalled, so the byte
            // layout is whatever t_fw_read_args declares.
            t_fw_read_args args = new t_fw_read_args();
            args.ReadAddr = _addr;
            args.ReadSize = _size;

            frame.data = CommonUtils.MarshallStructToArray(args);
            frame.size = (ushort)frame.data.Length;

            req_complete(frame);
        }

        //request device flash memory size  (38->0x85)
        public void read_fw_flash_size_req(byte _to_device, byte _type, byte _area)
        {
            Comm_client.comm_client.pc2device_frame frame = new Comm_client.comm_client.pc2device_frame();

            frame.to_device = _to_device;
            frame.type = (byte)t_cmd_write_regs.DEV_FW_SIZE_FLASH_CMD;
            frame.addr = _type;
            frame.param = _area;

            req_complete(frame);
        }

        //write request device flash write (38->0x81)
        public void write_fw_flash_req(byte _to_device, byte[] _data, ushort _offset, bool _need_decrypt)
        {
            Comm_client.comm_client.pc2device_frame frame = new Comm_client.comm_client.pc2device_frame();

            frame.to_device = _to_device;
            frame.type = (byte)t_cmd_write_regs.DEV_FW_WRITE_FLASH_CMD;
            // The write offset is limited to 16 bits in addr; param selects whether the device
            // decrypts the chunk.
            frame.addr = _offset;

            if (_need_decrypt)
            {
                frame.param = (ushort)t_param_fw_flash_write.Decrypt_EN;
            }
            else
            {
                frame.param = (ushort)t_param_fw_flash_write.Decrypt_DIS;
            }

            frame.data = _data;

            if (_data != null)
            {
                frame.size = (ushort)_data.Length;
            }
            else
            {
                frame.size = 0;
            }

            req_complete(frame);
        }

        //write  request device verify by string (38->0x8d)
        public void verify_by_string_fw_flash_req(byte _to_device, byte[] _data, uint _addr)
        {
            Comm_client.comm_client.pc2device_frame frame = new Comm_client.comm_client.pc2device_frame();

            frame.to_device = _to_device;
            frame.type = (byte)t_cmd_write_regs.DEV_FW_WRITE_VFY_BY_STR_DATA_CMD;
            // The 32-bit address is split in two: the low 16 bits go in addr and the high 16 bits
            // in param. For 0x08012345, addr is 0x2345 and param is 0x0801.
            frame.addr = (ushort)_addr;
            frame.param = (ushort)((_addr & 0xFFFF0000) >> 16);

            frame.data = _data;
            if (_data != null)
            {
                frame.size = (ushort)_data.Length;
            }
            else
            {
                frame.size = 0;
            }

            req_complete(frame);
        }

        //write request device flash write offset  (38->0x82)
        public void write_fw_flash_wr_addr_req(byte _to_device, uint addr)
        {
            Comm_client.comm_client.pc2device_frame frame = new Comm_client.comm_client.pc2device_frame();

            frame.to_device = _to_device;
            frame.type = (byte)t_cmd_write_regs.DEV_FW_WRITE_ADDR_CMD;
            frame.addr = 0;
            frame.param = 0;

            // The write address is sent as 4 bytes in host byte order, without the endianness
            // correction used by the oscillogram builders.
            frame.data = BitConverter.GetBytes(addr);
            frame.size = (ushort)frame.data.Length;

            req_complete(frame);
        }

        //request device get firmware exe area (38->0x88)
        public void get_fw_exe_area_req(byte _to_device)
        {
            Comm_client.comm_client.pc2device_frame frame = new Comm_client.comm_client.pc2device_frame();

            frame.to_device = _to_device;
            frame.type = (byte)t_cmd_write_regs.DEV_FW_GET_EXE_AREA_CMD;
            frame.addr = 0;
            frame.param = 0;

            req_complete(frame);
        }

        //write request device key setup  for firmware decryptions  (38->0x86)
        public void write_fw_key_req(byte _to_device, uint[] Key)
        {
            Comm_client.comm_client.pc2device_frame frame = new Comm_client.comm_client.pc2device_frame();

            frame.to_device = _to_device;
            frame.type = (byte)t_cmd_write_regs.DEV_FW_KEY_CMD;
            frame.addr = 0;
            frame.param = 0;

            if (Key != null)
            {
                // Each key word becomes 4 bytes in host byte order, so a 4-word key gives a
                // 16-byte payload. A null Key leaves data and size at the frame defaults.
                frame.data = new byte[Key.Length * 4];

                for (int i = 0; i < Key.Length; i++)
                {
                    var _tmp_key = BitConverter.GetBytes(Key[i]);
                    Array.Copy(_tmp_key, 0, frame.data, i * 4, 4);
                }

                frame.size = (ushort)frame.data.Length;
            }

            req_complete(frame);
        }

        //write request device updating is complete (38->0x8a)
        public void fw_complete_req(byte _to_device)
        {
            Comm_client.comm_client.pc2device_frame frame = new Comm_client.comm_client.pc2device_frame();
            frame.to_device = _to_device;
            // Only destination and type are set; addr, param and data keep the new frame's
            // defaults.
            frame.type = (byte)t_cmd_write_regs.DEV_FW_COMPLITE_CMD;

            req_complete(frame);
        }

        //write request device firmware verify  (38->0x89)
        public void verify_fw_req(byte _to_device)
        {
            Comm_client.comm_client.pc2device_frame frame = new Comm_client.comm_client.pc2device_frame();

            frame.to_device = _to_device;
            // 137 is 0x89, the code given in the comment above, written as a literal instead of an
            // enum member.
            frame.type = 137;

            req_complete(frame);
        }

        public void RunLoopTest(byte addr, ushort channel = 0)
        {
            Comm_client.comm_client.pc2device_frame frame = new Comm_client.comm_client.pc2device_frame();
            frame.to_device = addr;
            // Modbus-function write whose sub-function is in addr; channel goes in param and
            // defaults to 0.
            frame.type = (byte)t_cmd_write_regs.CMD_WRITE_W_MODBUS_FUNC;
            frame.addr = (ushort)t_wr_modbusn_addr.WR_MODBUSN_USTIROVKA;
            frame.param = channel;
            req_complete(frame);

        }

        public void AllowSubstitution(byte addr)
        {
            Comm_client.comm_client.pc2device_frame frame = new Comm_client.comm_client.pc2device_frame();
            frame.to_device = addr;
            frame.type = (byte)t_cmd_write_regs.CMD_WRITE_W_MODBUS_FUNC;
            // Same Modbus-function frame as RunLoopTest with the substitution sub-function and
            // param fixed at 0.
            frame.addr = (ushort)t_wr_modbusn_addr.WR_MODBUSN_SUBSTITUTION;
            frame.param = 0x00;
            req_complete(frame);
        }

        public void req_complete(Comm_client.comm_client.pc2device_frame _frame)
        {
            // Requests made while Mode is not ready are dropped silently, with no queueing and no
            // event.
            if (Mode == t_mode.ready)
            {

                //если устройство в режиме максимальной защиты и запрос не на связь с аккредитованным модемом
                if (device.CommonDevInfo.isDevCnnctd2PCInBootMode && _frame.to_device != 0 && _frame.to_device!=device.CommonDevInfo.DevCnnctd2PCAddr)
                {
                    //запрет
                    CancelAction();
                    // Reached when the PC-connected device is in boot mode and the destination is
                    // neither 0 nor that device's address. CancelAction runs, the event (if anyone
                    // subscribed) reports the refusal, and the frame is not sent.
                    if (OnEventOccured != null)
                    {
                        this.OnEventOccured(Utils.t_ReqManagerMssg.req2dev_when_cnnctd_dev_in_bootmode);
                    }

                    return;
                }

                // A fresh id is stamped on each send, so reusing a frame object still yields a new
                // request id.
                _frame.id = get_new_id();
                // Default delivery: 3500 ms per attempt with 2 repeats; use the overload below for
                // other values.
                _frame.TimeOut = 3500;
                _frame.CountRepeat = 2;
                // The CRC is computed after id, timeout and repeat count are set, as the last step
                // before sending.
                _frame.PutCRC();

                // For a device in LostDevices the frame is stored as current_req but never queued.
                // Mode stays ready, so the next request is accepted immediately.
                if (device.LostDevices.IsLost(_frame.to_device))
                {
                    _frame.Checked = false;
                    current_req = _frame;
                }
                else
                {
                    _frame.Checked = true;
                    current_req = _frame;
                    // Switching to processing is what makes later calls fall through the ready
                    // check until Mode is reset.
                    Mode = t_mode.processing;
                    req_repeat_cntr = 0;

                    Client.add_request(_frame);
                    // While a PC-to-device translation test runs, the send time is recorded so the
                    // test result can measure this request.
                    if (PC2DEVTranslTestInProgress())
                    {
                        _current_transl_test_result.StartCurrTranslTime = DateTime.Now;
                    }
                }
            }
        }

        /// <summary>
        /// Same steps as the two-argument req_complete, but the caller chooses the timeout and
        /// repeat count.
        /// </summary>
        public void req_complete(Comm_client.comm_client.pc2device_frame _frame, int timeout, int repeatsCount)
        {
            if (Mode == t_mode.ready)
            {

                //если устройство в режиме максимальной защиты и запрос не на связь с аккредитованным модемом
                if (device.CommonDevInfo.isDevCnnctd2PCInBootMode && _frame.to_device != 0 && _frame.to_device != device.CommonDevInfo.DevCnnctd2PCAddr)
                {
                    //запрет
                    CancelAction();
                    if (OnEventOccured != null)
                    {
                        this.OnEventOccured(Utils.t_ReqManagerMssg.req2dev_when_cnnctd_dev_in_bootmode);
                    }

                    return;
                }

                _frame.id = get_new_id();
                _frame.TimeOut = timeout;
                _frame.CountRepeat = repeatsCount;
                _frame.PutCRC();

                if (device.LostDevices.IsLost(_frame.to_device))
                {
                    _frame.Checked = false;
                    current_req = _frame;
                }
                else
                {
                    _frame.Checked = true;
                    current_req = _frame;
                    Mode = t_mode.processing;
                    req_repeat_cntr = 0;

                    Client.add_request(_frame);
                    if (PC2DEVTranslTestInProgress())
                    {
                        _current_transl_test_result.StartCurrTranslTime = DateTime.Now;
                    }
                }
            }

        }

        private void progress_changed(object sender, ProgressChangedEventArgs e)
        {
            // The percentage is stored for every handler type; only the translation test handler
            // does anything further.
            CurrentProgress = e.ProgressPercentage;

            switch (Worker.DoWorkHandler)
            {
                case t_req_worker_handler_type.DEV_2_PC_TRANSL_TEST:
                    {
                        // When no PC-to-device test is active, the whole transl_test_results list
                        // is reported; otherwise only the current result is reported, wrapped in a
                        // one-item list.
                        if (!PC2DEVTranslTestInProgress())
                        {
                            TranslTestStateChanged(this.Worker.ReqHolder, this.transl_test_results);
                        }
                        else
                        {
                            List<t_TranslTestResults> _result = new List<t_TranslTestResults>();
                            _result.Add(_current_transl_test_result);

                            TranslTestStateChanged(this.Worker.ReqHolder, _result);
                        }
                        break;
                    }
            }
        }
    }
}
