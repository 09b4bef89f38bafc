/*
 * Turns answer frames from the IEC 61850 board and the 101/104 converter into fields of the shared
 * device model, and starts background jobs that send requests to them. Each public entry method
 * checks that Worker is idle, sets its DoWorkHandler and ReqHolder, loads a DoWork handler with
 * ReloadWorker, then calls RunWorkerAsync. The handler builds frames through Request or
 * req_complete and often blocks in WaitForAnsw. Meanwhile
 * Converter_101_104_CommClientDevAnswerProcessing stores each answer in answer_req, fills the
 * device from it, and for checked frames calls AnswReceived and sets Mode back to ready. The
 * shared state is device, answer_req, current_req and Mode, and most parsers end by asking
 * view_manager to refresh the matching view.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Net.Http.Headers;
using System.Text;
using CommClassLib.Utils;
using CommClassLib.Device;
using CommClassLib.ViewManager;
using CommClassLib.Reflection;
using CommClassLib.IEC61850.DataTypes;
using CommClassLib.Comm_client;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using CommClassLib.Bootload;


namespace CommClassLib.RequestManager
{
	public partial class RequestManager_t
	{
		/// <summary>
		/// Reads the frame as consecutive 4-byte unsigned integers in the platform byte order used
		/// by BitConverter. Length/4 truncates, so a 10-byte frame gives two values, from offsets 0
		/// and 4, and its last two bytes are dropped.
		/// </summary>
		private void Controller_61850_log_mcuComm_req_answ_processing(byte[] _frame_data)
		{
			// A null or empty frame keeps the previous array, but the monitoring view is still
			// asked to refresh.
			if (_frame_data != null && _frame_data.Length > 0)
			{
				device.Logs_61850.MCU_Comm_xchange_state = new uint[_frame_data.Length / 4];
				for (int i = 0; i < device.Logs_61850.MCU_Comm_xchange_state.Length; i++)
				{
					device.Logs_61850.MCU_Comm_xchange_state[i] = BitConverter.ToUInt32(_frame_data, i * 4);
				}
			}

			this.view_manager.NeedRefreshView(t_view_man_refresh_view_type.view_man_refresh_view_type_monitoring);
		}
		/// <summary>
		/// Only the first byte is used, as the test flag. A null or empty frame leaves IsTest
		/// unchanged, and the refresh still happens.
		/// </summary>
		private void Controller_61850_test_state_read_req_answ_processing(byte[] _frame_data)
		{
            if (_frame_data != null && _frame_data.Length > 0)
            {
                device.ACSProtocols_61850.IsTest = _frame_data[0];
            }

			this.view_manager.NeedRefreshView(t_view_man_refresh_view_type.view_man_refresh_view_type_61850_test_mode);
        }
        /// <summary>
        /// Builds the version text from the bytes before the first zero byte, casting each byte
        /// straight to a char rather than decoding a multibyte encoding. For example, 0x31 0x2E
        /// 0x30 0x00 0x41 gives "1.0", and everything after the terminator is ignored.
        /// </summary>
        private void Controller_61850_fw_version_read_req_answ_processing(byte[] _frame_data)
        {
            if (_frame_data != null && _frame_data.Length > 0)
            {
                string _fw = "";
                for (int i = 0; i < _frame_data.Length; i++)
                {
                    if (_frame_data[i] == 0x00)
                        break;

                    char c = (char)_frame_data[i];
                    _fw += Convert.ToString(c);
                }
                device.ACSProtocols_61850.fw_version = _fw;
            }

            this.view_manager.NeedRefreshView(t_view_man_refresh_view_type.view_man_refresh_view_type_61850_fw_version_from_string);
        }
        /// <summary>
        /// The whole frame is marshaled into a new server61850_dbg_monitor value, which replaces
        /// sub_monitor; then the monitoring view is refreshed.
        /// </summary>
        private void Controller_61850_debug_read_req_answ_processing(byte[] _frame_data)
		{
			int srvr_61850_size = Marshal.SizeOf(device.ACSProtocols_61850.sub_monitor);
			device.ACSProtocols_61850.sub_monitor = (Device_t.server61850_dbg_monitor)CommonUtils.MarshallArrayToStruct(_frame_data, typeof(Device_t.server61850_dbg_monitor));

 			this.view_manager.NeedRefreshView(t_view_man_refresh_view_type.view_man_refresh_view_type_monitoring);
        }
		private void Controller_61850_subs_read_req_answ_processing(byte[] _frame_data, int index)
		{
			int srvr_61850_size = Marshal.SizeOf(device.Subs_61850[0]);
			// Only slots 0 to 31 are written. An answer for any other index is dropped without
			// notice, and no view refresh is requested here.
			if (index >= 0 && index < 32)
				device.Subs_61850[index] = (t_userSub)CommonUtils.MarshallArrayToStruct(_frame_data, typeof(t_userSub));
		}
		/// <summary>
		/// One frame carries up to 16 back-to-back t_subCommands records, each of marshaled size,
		/// and they are written into SubTab_61850_cmd starting at position index.
		/// </summary>
		private void Controller_61850_subs_cmd_read_req_answ_processing(byte[] _frame_data, int index)
		{
			int srvr_61850_size = Marshal.SizeOf(device.SubTab_61850_cmd[0]);

			if (_frame_data != null && index >= 0 && index < 256)
			{
				int _tab_len = device.SubTab_61850_cmd.Count();
				byte[] _data = new byte[srvr_61850_size];
				for (int i = 0; i < 16; i++)
				{
					int _offset = i * srvr_61850_size;
					// Stops at the first record that does not fit fully in the frame or would land
					// past the table end. For example, with a record size of 8, a 40-byte frame
					// and index 250 in a 256-entry table, records 0 to 4 fill positions 250 to
					// 254, and i=5 stops because 40+8 exceeds 40.
					if (_offset + srvr_61850_size > _frame_data.Length || (index + i) >= _tab_len)
						break;
					// The same _data buffer is reused for each record; every copy overwrites it
					// fully before it is marshaled.
					Array.Copy(_frame_data, _offset, _data, 0, srvr_61850_size);
					device.SubTab_61850_cmd[(index) + i] = (t_subCommands)CommonUtils.MarshallArrayToStruct(_data, typeof(t_subCommands));
				}
			}

		}
		/// <summary>
		/// Each settings type is parsed twice, once into Settings_61850 and once into
		/// Settings_61850_rd, each by its own call, so both hold what was read. Publisher, config,
		/// reports and comtrade use their own TryParse instead of marshaling. An unknown type
		/// changes nothing.
		/// </summary>
		private void bi2_settings_read_req_answ_processing(byte[] _frame_data, Device_t.BI2_settings_types _type)
		{
			int scrv_61850_size = 0;
			switch (_type)
			{
				case Device_t.BI2_settings_types.SETTINGS_TYPE_NETWORK:
					scrv_61850_size = Marshal.SizeOf(device.Settings_61850.network);
					device.Settings_61850.network = (Device_t.t_board_networkSettings)CommonUtils.MarshallArrayToStruct(_frame_data, typeof(Device_t.t_board_networkSettings));
					device.Settings_61850_rd.network = (Device_t.t_board_networkSettings)CommonUtils.MarshallArrayToStruct(_frame_data, typeof(Device_t.t_board_networkSettings));
					break;
				case Device_t.BI2_settings_types.SETTINGS_TYPE_NTP:
					scrv_61850_size = Marshal.SizeOf(device.Settings_61850.ntp);
					// The NTP layout is chosen only by frame length. A frame the size of
					// t_ntp_settings is read as the current format, a frame the size of
					// t_ntp_settings_v1 is converted, and any other length leaves both copies
					// unchanged.
					if (scrv_61850_size == _frame_data.Length)
					{
						device.Settings_61850.ntp = (Device_t.t_ntp_settings)CommonUtils.MarshallArrayToStruct(_frame_data, typeof(Device_t.t_ntp_settings));
						device.Settings_61850_rd.ntp = (Device_t.t_ntp_settings)CommonUtils.MarshallArrayToStruct(_frame_data, typeof(Device_t.t_ntp_settings));
						// в том случае, если NTP устаревшей версии
						device.Settings_61850.ntp_v1.ntp_ip_addr = null;
					}
					else if (Marshal.SizeOf(device.Settings_61850.ntp_v1) == _frame_data.Length)
					{
						// In the legacy branch the v1 fields are copied into the current struct,
						// and the reserve address becomes four zero bytes. The _rd copy is then
						// assigned from Settings_61850.ntp rather than parsed again.
						device.Settings_61850.ntp_v1 = (Device_t.t_ntp_settings_v1)CommonUtils.MarshallArrayToStruct(_frame_data, typeof(Device_t.t_ntp_settings_v1));
						// переносим настройки устаревшего формата новый
						device.Settings_61850.ntp.ntp_ip_addr = device.Settings_61850.ntp_v1.ntp_ip_addr;
						device.Settings_61850.ntp.ntp_ip_addr_reserve = new byte[4];
						device.Settings_61850.ntp.ntp_updtIntervalSec = device.Settings_61850.ntp_v1.ntp_updtIntervalSec;
						device.Settings_61850.ntp.timezone = device.Settings_61850.ntp_v1.timezone;

						device.Settings_61850_rd.ntp = device.Settings_61850.ntp;
					}
					break;
				case Device_t.BI2_settings_types.SETTINGS_TYPE_COMMON_IEC61850:
					scrv_61850_size = Marshal.SizeOf(device.Settings_61850.common);
					device.Settings_61850.common = (Device_t.t_server61850_settings)CommonUtils.MarshallArrayToStruct(_frame_data, typeof(Device_t.t_server61850_settings));
					device.Settings_61850_rd.common = (Device_t.t_server61850_settings)CommonUtils.MarshallArrayToStruct(_frame_data, typeof(Device_t.t_server61850_settings));
					break;
				case Device_t.BI2_settings_types.SETTINGS_TYPE_PUB_IEC61850:
					device.Settings_61850.publisher.TryParse(_frame_data);
					device.Settings_61850_rd.publisher.TryParse(_frame_data);
					break;
				case Device_t.BI2_settings_types.SETTINGS_TYPE_CONFIG:
					device.Settings_61850.config.TryParse(_frame_data);
					device.Settings_61850_rd.config.TryParse(_frame_data);
					break;
				case Device_t.BI2_settings_types.SETTINGS_TYPE_KEYS_STATE:
					scrv_61850_size = Marshal.SizeOf(device.Settings_61850.keys_state);
					device.Settings_61850.keys_state = (Device_t.t_server61850_keys_state)CommonUtils.MarshallArrayToStruct(_frame_data, typeof(Device_t.t_server61850_keys_state));
					device.Settings_61850_rd.keys_state = (Device_t.t_server61850_keys_state)CommonUtils.MarshallArrayToStruct(_frame_data, typeof(Device_t.t_server61850_keys_state));
					break;
				case Device_t.BI2_settings_types.SETTINGS_TYPE_RCB_IEC61850:
					device.Settings_61850.reports.TryParse(_frame_data);
					device.Settings_61850_rd.reports.TryParse(_frame_data);
					break;
				case Device_t.BI2_settings_types.SETTINGS_TYPE_COMTRADE:
					device.Settings_61850.comtrade_settings.TryParse(_frame_data);
					device.Settings_61850_rd.comtrade_settings.TryParse(_frame_data);
					break;
				case Device_t.BI2_settings_types.SETTINGS_TYPE_IEC101:
					scrv_61850_size = Marshal.SizeOf(device.Settings_61850.slave60870_101);
					device.Settings_61850.slave60870_101 = (Device_t.t_slave60870_101_settings)CommonUtils.MarshallArrayToStruct(_frame_data, typeof(Device_t.t_slave60870_101_settings));
					device.Settings_61850_rd.slave60870_101 = (Device_t.t_slave60870_101_settings)CommonUtils.MarshallArrayToStruct(_frame_data, typeof(Device_t.t_slave60870_101_settings));
					break;
				case Device_t.BI2_settings_types.SETTINGS_TYPE_RS485:
					scrv_61850_size = Marshal.SizeOf(device.Settings_61850.rs485);
					device.Settings_61850.rs485 = (Device_t.t_rs485_settings)CommonUtils.MarshallArrayToStruct(_frame_data, typeof(Device_t.t_rs485_settings));
					device.Settings_61850_rd.rs485 = (Device_t.t_rs485_settings)CommonUtils.MarshallArrayToStruct(_frame_data, typeof(Device_t.t_rs485_settings));
					break;
				case Device_t.BI2_settings_types.SETTINGS_TYPE_IEC104:
					scrv_61850_size = Marshal.SizeOf(device.Settings_61850.slave60870_104);
					device.Settings_61850.slave60870_104 = (Device_t.t_slave60870_104_settings)CommonUtils.MarshallArrayToStruct(_frame_data, typeof(Device_t.t_slave60870_104_settings));
					device.Settings_61850_rd.slave60870_104 = (Device_t.t_slave60870_104_settings)CommonUtils.MarshallArrayToStruct(_frame_data, typeof(Device_t.t_slave60870_104_settings));
					break;
                case Device_t.BI2_settings_types.SETTINGS_TYPE_DEVICE_SPEC:
                    scrv_61850_size = Marshal.SizeOf(device.Settings_61850.spec);
                    device.Settings_61850.spec = (Device_t.t_specification_settings)CommonUtils.MarshallArrayToStruct(_frame_data, typeof(Device_t.t_specification_settings));
                    device.Settings_61850_rd.spec = (Device_t.t_specification_settings)CommonUtils.MarshallArrayToStruct(_frame_data, typeof(Device_t.t_specification_settings));
                    break;

                default:
					break;
			}
		}
		/// <summary>
		/// Only report control blocks are handled: the single entry selected by param is parsed
		/// into both settings copies, and every other type is ignored.
		/// </summary>
		private void Controller_61850_settings_partial_req(byte[] _frame_data, Device_t.BI2_settings_types _type, UInt16 param)
		{
			if (param >= 0)
			{
				switch (_type)
				{
                    case Device_t.BI2_settings_types.SETTINGS_TYPE_RCB_IEC61850:
                        device.Settings_61850.reports.TryParseSingle(_frame_data, param);
                        device.Settings_61850_rd.reports.TryParseSingle(_frame_data, param);
                        break;
					default:
						break;
				}
			}
		}
      
        /// <summary>
        /// Does exactly the same as Controller_61850_settings_partial_req: a single report entry
        /// picked by param goes into both settings copies.
        /// </summary>
        private void Controller_61850_read_sсreen_fpa(byte[] _frame_data, Device_t.BI2_settings_types _type, UInt16 param)
        {
            if (param >= 0)
            {
                switch (_type)
                {
                    case Device_t.BI2_settings_types.SETTINGS_TYPE_RCB_IEC61850:
                        device.Settings_61850.reports.TryParseSingle(_frame_data, param);
                        device.Settings_61850_rd.reports.TryParseSingle(_frame_data, param);
                        break;
                    default:
                        break;
                }
            }
        }

        private void Controller_61850_events_req_answ_processing(byte[] data, byte addr)
        {
            // The events are decoded by the device, and nothing happens, not even a view refresh,
            // when none are found.
            List<Device_t.t_Event_simple> events = device.GetEventsFromByteArray(data, false);
            if (events.Count > 0)
            {
                string _title = DevUtils.Addr2String(addr);
                int evnt_num = 0;

                // evnt_num becomes the largest Num among the events already held, or 0 when the
                // list is empty, and that value is passed to each DevEvent created in this batch.
                foreach (DevEvent node in device.Events)
                {
                    evnt_num = Math.Max(evnt_num, node.Num);
                }

                foreach (Device_t.t_Event_simple node in events)
                {
                    // копируем в расширенный тип
                    Device_t.t_Event _tmp_evnt = Device_t.CopyStructEvent(node);
                    // The journal address is stored in each event before the duplicate check, so
                    // events are tagged with the journal they were read from.
                    _tmp_evnt.jrnl_num = addr;
                    // проверяем событие в списке
                    if (!device.EventAlreadyInList(_tmp_evnt))
                    {
                        // добавляем уникальное событие
                        DevEvent ev = new DevEvent(evnt_num, _title, _tmp_evnt);
                        device.Events.Add(ev);
                    }

                }

                this.view_manager.NeedRefreshView(t_view_man_refresh_view_type.view_man_refresh_view_type_events);
            }

        }
        /// <summary>
        /// Packs the arguments into one frame and passes it to req_complete. Commands without
        /// payload are sent with null data and size 0.
        /// </summary>
        private void Request(byte to_device, byte type, UInt16 addr, UInt16 param, byte[] data, UInt16 size)

		{
			comm_client.pc2device_frame _frame = new comm_client.pc2device_frame
			{
				to_device = to_device,
				type = type,
				addr = addr,
				param = param,
				data = data,
				size = size
			};

			this.req_complete(_frame);
		}

		//------------------------------------------------------------------------------------------------------------------

		[attrMethodReqManagerActionType(t_req_worker_handler_type.CONVERTER_101_104_SETTINGS_WR)]
		public void Write_Converter_Settings(t_request_manager_req_holder_type _holder)
		{
			// Starts only when the worker is idle; a call made while it is busy is dropped without
			// notice. The handler type and holder must be set before ReloadWorker and
			// RunWorkerAsync, and the other entry methods in this class follow the same order.
			if (!this.Worker.IsBusy)
			{
				this.Worker.DoWorkHandler = t_req_worker_handler_type.CONVERTER_101_104_SETTINGS_WR;
				this.Worker.ReqHolder = _holder;
				this.ReloadWorker(new DoWorkEventHandler(write_converter_settings));
				this.Worker.RunWorkerAsync();
			}
		}
		void write_converter_settings(object sender, DoWorkEventArgs e)
		{
			// Serializes the current converter settings, sends them and blocks until an answer
			// arrives. Progress 100 is reported whatever that answer was.
			byte[] _data = device.Settings_ConverterLink.ToByteArray();
			this.write_dev_settings_req((byte)0, _data, 0, false);
			this.WaitForAnsw();
			this.Worker.ReportProgress(100);
		}
		//------------------------------------------------------------------------------------------------------------------
		[attrMethodReqManagerActionType(t_req_worker_handler_type.CONVERTER_101_104_SETTINGS_RD)]
		public void Read_Converter_Settings(t_request_manager_req_holder_type _holder)
		{
			if (!this.Worker.IsBusy)
			{
				this.Worker.DoWorkHandler = t_req_worker_handler_type.CONVERTER_101_104_SETTINGS_RD;
				this.Worker.ReqHolder = _holder;
				this.ReloadWorker(new DoWorkEventHandler(read_converter_settings));
				this.Worker.RunWorkerAsync();
			}
		}
		void read_converter_settings(object sender, DoWorkEventArgs e)
		{
			// The settings themselves are applied in
			// Converter_101_104_CommClientDevAnswerProcessing, which rebuilds
			// Settings_ConverterLink only for READ_CONVERTER_SETTINGS answers with address 0x0006.
			this.read_dev_context_req(0, 6, 0);
			this.WaitForAnsw();
			this.Worker.ReportProgress(100);
		}
		//------------------------------------------------------------------------------------------------------------------
		[attrMethodReqManagerActionType(t_req_worker_handler_type.CONVERTER_101_104_SETTINGS_RESTORE)]
		public void Restore_Converter_Settings(t_request_manager_req_holder_type _holder)
		{
			if (!this.Worker.IsBusy)
			{
				this.Worker.DoWorkHandler = t_req_worker_handler_type.CONVERTER_101_104_SETTINGS_RESTORE;
				this.Worker.ReqHolder = _holder;
				this.ReloadWorker(new DoWorkEventHandler(restore_converter_settings));
				this.Worker.RunWorkerAsync();
			}
		}
		void restore_converter_settings(object sender, DoWorkEventArgs e)
		{
			// Sends the request without waiting. Completion is shown when the answer processor
			// sees answer type 5 while current_req is WRITE_CONVERTER_RESTORE.
			this.Request(0, 104, 0, 0, null, 0);
		}
		//------------------------------------------------------------------------------------------------------------------
		[attrMethodReqManagerActionType(t_req_worker_handler_type.CONVERTER_101_104_GET_LOG)]
		public void Get_Converter_Log(t_request_manager_req_holder_type _holder)
		{
			if (!this.Worker.IsBusy)
			{
				this.Worker.DoWorkHandler = t_req_worker_handler_type.CONVERTER_101_104_GET_LOG;
				this.Worker.ReqHolder = _holder;
				this.ReloadWorker(new DoWorkEventHandler(get_converter_log));
				this.Worker.RunWorkerAsync();
			}
		}
		/// <summary>
		/// Runs a three-stage sequence driven by _read_log_grd: 0 then 1 then 2. A stage only runs
		/// while Mode is ready, and otherwise the loop spins. After cancellation, or once all
		/// stages finish, the table below is built from whatever events were collected.
		/// </summary>
		void get_converter_log(object sender, DoWorkEventArgs e)
		{
			double _progrs = 0;
            byte _read_log_grd = 0;
			double diff = 0;
			while (!this.Worker.CancellationPending && _read_log_grd < 3)
			{
				if (this.Mode == t_mode.ready)
				{
					switch (_read_log_grd)
					{
						case 0: // Читаем схему событий
							List<string> schema_data = new List<string>();
							bool schema_rcv_grd = false;
							UInt16 schema_index = 0;
							while (!schema_rcv_grd)
							{
								// Requests schema entries by increasing index until an answer's
								// type differs from 113, which ends the stage.
								this.Request(0, 113, 0, schema_index, null, 0);
								this.WaitForAnsw();
								if (this.answer_req.type != 113)
								{
									schema_rcv_grd = true;
								}
								else
								{
									schema_index++;
									// Indexes below 100 are reported as they are, and higher ones
									// lose 100; for example, index 130 reports 30.
									_progrs = schema_index < 100 ? schema_index : schema_index - 100;
									Worker.ReportProgress((int)_progrs);
								}
							}
							Worker.ReportProgress(100);
							_read_log_grd++;
							break;
						case 1: // Читаем информацию о событиях
							Worker.ReportProgress(0);
							// If the answer type is not 105 the stage counter stays the same, so
							// the request is sent again on the next pass.
							this.Request(0, 105, 0, 0, null, 0);

							this.WaitForAnsw();
							if (this.answer_req.type == 105)
							{
								_read_log_grd++;
								Worker.ReportProgress(100);
							}
							break;
						case 2: // Читаем события
							_progrs = 0;
							Worker.ReportProgress(0);

							// Events are fetched in blocks of 50, so each block adds
							// 100/(EventsCount/50) percent. For example, 500 events means 10
							// blocks of 10% each. With EventsCount 0 the fetch loop never runs.
							diff = 100.0 / ((double)device.LogInfo_ConverterLink.EventsCount / 50.0);

							// The list is cleared so that repeated reads do not pile up, because
							// the answer processor appends records to it.
							device.Events_ConverterLink.Clear();
							UInt16 events_index = 0;
							while (!this.Worker.CancellationPending && events_index < device.LogInfo_ConverterLink.EventsCount)
							{
								this.Request(0, 112, 0, events_index, null, 0);
								this.WaitForAnsw();
								// An answer of another type leaves events_index unchanged, so the
								// same block is requested again.
								if (this.answer_req.type == 112)
								{
									events_index += 50;

									// обновляем прогрессбар
									_progrs += diff;
									if ((int)_progrs > 100)
										_progrs = 100;
									Worker.ReportProgress((int)_progrs);
								}
							}

							Worker.ReportProgress(100);
							_read_log_grd++;
							break;
					}
				}
			}
            // Конвертируем в таблицу
            DataTable _evnt = new DataTable();

            // Every column is read-only, and all are strings except the time column, which holds
            // DateTime. The column names are also the display headers.
            DataColumn _dataColumn = new DataColumn();
            _dataColumn.DataType = Type.GetType("System.String");
            _dataColumn.ColumnName = "№";
            _dataColumn.ReadOnly = true;
            _evnt.Columns.Add(_dataColumn);

			DataColumn _dataColumn1 = new DataColumn();
            _dataColumn1.DataType = Type.GetType("System.String");
            _dataColumn1.ColumnName = "КС";
            _dataColumn1.ReadOnly = true;
            _evnt.Columns.Add(_dataColumn1);

            DataColumn _dataColumn2 = new DataColumn();
            _dataColumn2.DataType = Type.GetType("System.DateTime");
            _dataColumn2.ColumnName = "Время";
            _dataColumn2.ReadOnly = true;
            _evnt.Columns.Add(_dataColumn2);

            DataColumn _dataColumn3 = new DataColumn();
            _dataColumn3.DataType = Type.GetType("System.String");
            _dataColumn3.ColumnName = "Описание";
            _dataColumn3.ReadOnly = true;
            _dataColumn3.Unique = false;
            _evnt.Columns.Add(_dataColumn3);

            device.ConverterLink_DataSet = new DataSet();
            device.ConverterLink_DataSet.Tables.Add(_evnt);

            _progrs = 0;
            Worker.ReportProgress(0);

            // The same step per 50 events is added for each row, and the value is capped at 100
            // before it is reported.
            diff = 100.0 / ((double)device.LogInfo_ConverterLink.EventsCount / 50.0);

            for (int i = 0; i < device.Events_ConverterLink.Count; i++)
            {
                DataRow row = _evnt.NewRow();
                row["№"] = device.Events_ConverterLink[i].EventNumber;
                row["КС"] = device.Events_ConverterLink[i].CrcChecked ? "✔" : "❌";
                row["Время"] = device.Events_ConverterLink[i].Time;
                // NUL characters are removed. The remaining text is split on '|', and the parts
                // fill the format string of the schema whose EventType matches. For example,
                // "12|ON" with "Ch {0} = {1}" gives "Ch 12 = ON"; when no schema matches, a fixed
                // unknown-type text is used.
                string _data = device.Events_ConverterLink[i].Data.Replace("\0", "");
                if (_data.Length > 0)
                {
                    string[] _data_fin = _data.Split('|');
                    Device_t.sSchema_ConverterLink sch = device.Schema_ConverterLink.Find(x => x.EventType == device.Events_ConverterLink[i].EventType);
                    row["Описание"] = sch == null ? "Неизвестный тип события" : string.Format(sch.FormatedString, _data_fin);
                }
                else
                {
                    // With empty data the schema text is shown as it is, with no arguments filled
                    // in.
                    Device_t.sSchema_ConverterLink sch = device.Schema_ConverterLink.Find(x => x.EventType == device.Events_ConverterLink[i].EventType);
                    row["Описание"] = sch == null ? "Неизвестный тип события" : sch.FormatedString;
                }
                _evnt.Rows.Add(row);

                // обновляем прогрессбар
                _progrs += diff;
                if ((int)_progrs > 100)
                    _progrs = 100;
                Worker.ReportProgress((int)_progrs);
            }

            // The view is refreshed through the delegate before the final progress report.
            this.view_manager.RefreshViewDelegate(t_view_man_refresh_view_type.view_man_refresh_view_type_converter_get_log);
            Worker.ReportProgress(100);
        }
		//------------------------------------------------------------------------------------------------------------------
		[attrMethodReqManagerActionType(t_req_worker_handler_type.CONVERTER_101_104_CLEAR_LOG)]
		public void Clear_Converter_Log(t_request_manager_req_holder_type _holder)
		{
			if (!this.Worker.IsBusy)
			{
				this.Worker.DoWorkHandler = t_req_worker_handler_type.CONVERTER_101_104_CLEAR_LOG;
				this.Worker.ReqHolder = _holder;
				this.ReloadWorker(new DoWorkEventHandler(clear_converter_log));
				this.Worker.RunWorkerAsync();
			}
		}

		void clear_converter_log(object sender, DoWorkEventArgs e)
		{
			// Sent without waiting. The answer processor refreshes the clear-log view when answer
			// type 170 arrives while current_req is WRITE_CONVERTER_ERASE_LOG.
			this.Request(0, 114, 0, 0, null, 0);
		}


		private void Converter_101_104_CommClientDevAnswerProcessing(comm_client.pc2device_frame _frame)
		{
			// The answer is taken from Client.get_answer, not from the _frame argument, and it is
			// stored in answer_req even when it fails the Checked test.
			comm_client.pc2device_frame answ = this.Client.get_answer();
			byte[] data = answ.GetData();
			this.answer_req = answ;
			// isRoutineCall is never changed in this method, so every checked answer reaches
			// AnswReceived and resets Mode.
			bool isRoutineCall = false;
			if (answ.Checked)
            {
				switch (answ.type)
				{
					case 170:
						// For these two answer types the meaning depends on which request is
						// outstanding, so current_req.type picks the view to refresh.
						switch (this.current_req.type)
						{
							case (byte)comm_client.Commands.WRITE_CONVERTER_ERASE_LOG:
                                this.view_manager.RefreshViewDelegate(t_view_man_refresh_view_type.view_man_refresh_view_type_converter_clear_log);
								break;
						}
						break;
					case 5:
						switch (this.current_req.type)
						{
							case (byte)comm_client.Commands.WRITE_CONVERTER_RESTORE:
								this.view_manager.RefreshViewDelegate(t_view_man_refresh_view_type.view_man_refresh_view_type_converter_restore);
								break;
						}
						break;
					case (byte)comm_client.Commands.READ_CONVERTER_SETTINGS:
						switch (answ.addr)
						{
							case 0x0006:
								device.Settings_ConverterLink = new Device_t.sConfig_ConverterLink(data);
								break;
						}
						break;
					case (byte)comm_client.Commands.WRITE_FW_INIT:
						// The first four bytes of the answer are a flash address. It becomes the
						// current read address and, together with the addr and param bytes, sets
						// the flash start address.
						UInt32 _end = BitConverter.ToUInt32(answ.GetData(), 0);
						device.FirmwareInProcess.CrrntReadedFlashAddr = _end;
						device.FirmwareInProcess.SetFlashStartAddr((byte)answ.addr, (byte)answ.param, _end);
						break;
					case (byte)comm_client.Commands.READ_FW_CURRENT_AREA:
						if (data != null)
						{

							// The first data byte is the executing area. It is stored in
							// FirmwareInProcess and in the stored Firmware for that device
							// address, but the latter only when one already exists.
							device.FirmwareInProcess.CrrntExeArea = data[0];
							Firmware _fw_tmp = device.DevFirmware.Get(new DataStorageKey(answ.to_device));
							if (_fw_tmp != null)
							{
								_fw_tmp.CrrntExeArea = data[0];
								device.DevFirmware.Set(new DataStorageKey(answ.to_device), _fw_tmp);
							}
						}
						break;
					case (byte)comm_client.Commands.READ_FLASH:
						// The flash address is taken from the outstanding request's own payload,
						// because the answer is matched to what was asked. Only reads at either
						// header's start address are parsed here.
						t_fw_read_args args = (t_fw_read_args)CommonUtils.MarshallArrayToStruct(current_req.data, typeof(t_fw_read_args));
						if (args.ReadAddr == device.FirmwareInProcess.Header1FlashAddrStart ||
							args.ReadAddr == device.FirmwareInProcess.Header2FlashAddrStart
							)
						{
							if (data != null)
							{
								t_header_struct _hdr = (t_header_struct)CommonUtils.MarshallArrayToStruct(data, typeof(t_header_struct));
								if (args.ReadAddr == device.FirmwareInProcess.Header1FlashAddrStart)
								{
									device.FirmwareInProcess.Header1 = _hdr;
								}
								else if (args.ReadAddr == device.FirmwareInProcess.Header2FlashAddrStart)
								{
									device.FirmwareInProcess.Header2 = _hdr;
								}
								// Adds the header bytes to the byte count, then stores a new
								// Firmware built from FirmwareInProcess under the device address.
								device.FirmwareInProcess.BytesReaded += (UInt32)data.Length;
								device.DevFirmware.Set(new DataStorageKey(answ.to_device), new Firmware(device.FirmwareInProcess));

								this.view_manager.RefreshViewDelegate(t_view_man_refresh_view_type.view_man_refresh_view_types_fw);
                            }
						}
						break;
					case (byte)comm_client.Commands.ERASE_FLASH:
						break;
					case (byte)comm_client.Commands.READ_T_DEV:
                        // The device time arrives as a CP56 BCD struct; it is kept as it is and
                        // also converted to DateTime.
                        device.dev_time_BCD = (sCP56)CommonUtils.MarshallArrayToStruct(data, typeof(sCP56));
                        device.dev_time = CommonUtils.GetDateTimeFromCP56(device.dev_time_BCD);
						break;
					case (byte)comm_client.Commands.READ_CONVERTER_EVENT_SCHEMA:
						System.Text.Encoding _windows1251 = Encoding.GetEncoding("windows-1251");
						// The bytes are converted from Encoding.Default to windows-1251 and then
						// decoded as windows-1251. When the default code page is already 1251 the
						// bytes stay unchanged. Each answer adds one schema entry.
						byte[] toWinEncoding = Encoding.Convert(Encoding.Default, _windows1251, answ.GetData());
						device.Schema_ConverterLink.Add(new Device_t.sSchema_ConverterLink(_windows1251.GetString(toWinEncoding)));
						break;
					case (byte)comm_client.Commands.READ_CONVERTER_EVENT_LOG_INFO:
						device.LogInfo_ConverterLink = new Device_t.sLogInfo_ConverterLink(answ.GetData());
						break;
					case (byte)comm_client.Commands.READ_CONVERTER_EVENT_LOG:
						int _k = 0;
						// Records vary in size: each one is built at offset _k, and its own
						// GetSizeOfStruct moves _k on to the next record until the data ends.
						while (_k < data.Length)
						{
							device.Events_ConverterLink.Add(new Device_t.sEvent_ConverterLink(data, _k));
							_k += device.Events_ConverterLink[device.Events_ConverterLink.Count - 1].GetSizeOfStruct();
						}
						break;
				}
				if (!isRoutineCall)
                {
					// Only here is the answer reported and Mode set back to ready.
					// get_converter_log checks Mode before each step.
					AnswReceived();         // тут приходит валидный кадр
					this.Mode = t_mode.ready;
				}
			}
		}
        //------------------------------------------------------------------------------------------------------------------
        [attrMethodReqManagerActionType(t_req_worker_handler_type.PACS_LOGIN)]
        public void PACS_Login(t_request_manager_req_holder_type _holder, byte _dev_addr)
        {
            // Cancels the current action, stops link testing, then polls every 100 ms until the
            // worker stops, which blocks the calling thread.
            CancelAction();
            TestLink = false;

            while (Worker.IsBusy) Thread.Sleep(100);
            if (!Worker.IsBusy)
            {
                Worker.DoWorkHandler = t_req_worker_handler_type.PACS_LOGIN;
                Worker.ReqHolder = _holder;
                ReloadWorker(new DoWorkEventHandler(pacs_login));
                Worker.RunWorkerAsync();
            }
        }

        void pacs_login(object sender, DoWorkEventArgs e)
        {
            // The login payload is the serialized PACS_AuthInfo, and its size comes from its
            // length. The request is sent without waiting for an answer.
            var _data = device.PACS_AuthInfo.ToByteArray();
            var msg = new comm_client.pc2device_frame
            {
                to_device = 0,
                type = (byte)comm_client.Commands.DEV_LOGIN_PACS,
                addr = 0,
                param = 0,
                data = _data,
                size = (UInt16)_data.Length
            };
            req_complete(msg);
        }
        //------------------------------------------------------------------------------------------------------------------
        [attrMethodReqManagerActionType(t_req_worker_handler_type.PACS_LOGOUT)]
        public void PACS_Logout(t_request_manager_req_holder_type _holder, byte _dev_addr)
        {
            CancelAction();
            TestLink = false;

            while (Worker.IsBusy) Thread.Sleep(100);
            if (!Worker.IsBusy)
            {
                Worker.DoWorkHandler = t_req_worker_handler_type.PACS_LOGOUT;
                Worker.ReqHolder = _holder;
                ReloadWorker(new DoWorkEventHandler(pacs_logout));
                Worker.RunWorkerAsync();
            }
        }

        void pacs_logout(object sender, DoWorkEventArgs e)
        {
            // The logout frame carries PACS_AuthInfo.UID in its addr field, next to the serialized
            // logout info, and is also sent without waiting.
            var _data = device.PACS_LogoutInfo.ToByteArray();
            var msg = new comm_client.pc2device_frame
            {
                to_device = 0,
                type = (byte)comm_client.Commands.DEV_LOGOUT_PACS,
                addr = device.PACS_AuthInfo.UID,
                param = 0,
                data = _data,
                size = (UInt16)_data.Length
            };
            req_complete(msg);
        }
    }
}
