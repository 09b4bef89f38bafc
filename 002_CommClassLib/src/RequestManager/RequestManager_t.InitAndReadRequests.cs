/*
 * Runs the request manager's link lifecycle and builds the outgoing request frames. Init picks a
 * transport, looks for the device, hooks the client's answer, error and status delegates, calls
 * Run and sets Initialized; Deinit releases the semaphore, closes and unhooks the client and
 * clears Initialized. Initialized drives Mode, OnModeChanged turns Mode into a Connection state,
 * and a Connection other than Good while initialized stops scripts, cancels the running action and
 * deinitializes. The autoconnection timer calls Init again with the stored previous connection
 * data. Each request builder fills a comm_client.pc2device_frame (target, type, addr, param, size,
 * data) and passes it to req_complete.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.IO.Ports;
using System.Xml.Serialization;
using System.Threading;
using CommClassLib.Utils;
using CommClassLib.Comm_client;
using CommClassLib.Device;
using CommClassLib.Scripts;
using CommClassLib.USB_comm;
using CommClassLib.TcpIpComm;
using CommClassLib.Communication.USB_HID;

namespace CommClassLib.RequestManager
{
    public partial class RequestManager_t
    {
        /// <summary>
        /// The switch reads the current Mode property rather than the argument n. error maps to
        /// Error, init maps to No, and ready and processing both map to Good. Any other Mode value
        /// leaves the default No. The Connection setter is called before ModeChanged is raised, so
        /// ConnectionChanged subscribers see the new link state first.
        /// </summary>
        protected void OnModeChanged(t_mode o, t_mode n)
        {
            t_ConnectionStat connection = t_ConnectionStat.No;
            switch (Mode)
            {
                case t_mode.error:
                    connection = t_ConnectionStat.Error;
                    break;
                case t_mode.init:
                    connection = t_ConnectionStat.No;
                    break;
                case t_mode.ready:
                case t_mode.processing:
                    connection = t_ConnectionStat.Good;
                    break;
            }
            Connection = connection;
            ChangedEventArgs<t_mode> e = new ChangedEventArgs<t_mode>(o, n);
            if (ModeChanged != null)
                ModeChanged(this, e);
        }

        /// <summary>
        /// Once ResourcesClosed is set, client status reports are ignored so a closing client
        /// cannot move Mode. Only status_none (to init) and status_error (to error) change Mode;
        /// any other status leaves it as it is.
        /// </summary>
        protected void Mode_CommClientStatusChanged(t_status status)
        {
            if (ResourcesClosed)
                return;

            if (status == t_status.status_none)
                Mode = t_mode.init;

            if (status == t_status.status_error)
                Mode = t_mode.error;
        }

        public t_ConnectionStat Connection
        {
            get { return _Connection; }
            // The private setter raises ConnectionChanged only when the value really changes, so
            // setting Good twice in a row causes no second teardown check.
            private set
            {
                t_ConnectionStat o = _Connection, n = value;
                if (o != n)
                {
                    _Connection = value;
                    OnConnectionChanged(o, n);
                }
            }
        }
        public event ChangedEventHandler<t_ConnectionStat> ConnectionChanged;
        /// <summary>
        /// Subscribers are notified before any teardown. A change to any state other than Good
        /// while initialized, with no Deinit in progress, first pops the script stack by calling
        /// Break until it is empty, then calls CancelAction for as long as Mode stays processing,
        /// and only then calls Deinit. The IsDeinitRunning check keeps this path from entering
        /// Deinit a second time if Deinit's own Initialized and Mode changes come back through
        /// here.
        /// </summary>
        private void OnConnectionChanged(t_ConnectionStat o, t_ConnectionStat n)
        {
            ChangedEventArgs<t_ConnectionStat> e = new ChangedEventArgs<t_ConnectionStat>(o, n);
            if (ConnectionChanged != null)
                ConnectionChanged(this, e);

            if (n != t_ConnectionStat.Good)
            {
                if (Initialized && !IsDeinitRunning)
                {
                    while (ScriptMachine.Instance.Stack.Count > 0)
                    {
                        ScriptMachine.Instance.Break();
                    }
                    while (Mode == t_mode.processing)
                    {
                        CancelAction();
                    }
                    Deinit();
                }
            }
        }

        public cntxt_session_state_t UserLevel
        {
            get { return _UserLevel; }
            // Same change-only rule as Connection: UserLevelChanged fires only when the session
            // state differs from the stored one.
            private set
            {
                cntxt_session_state_t o = _UserLevel, n = value;
                if (o != n)
                {
                    _UserLevel = value;
                    OnUserLevelChanged(o, n);
                }
            }
        }
        public event ChangedEventHandler<cntxt_session_state_t> UserLevelChanged;
        private void OnUserLevelChanged(cntxt_session_state_t o, cntxt_session_state_t n)
        {
            ChangedEventArgs<cntxt_session_state_t> e = new ChangedEventArgs<cntxt_session_state_t>(o, n);
            if (UserLevelChanged != null)
                UserLevelChanged(this, e);
        }

        public bool Initialized
        {
            get { return _Initialized; }
            // Setting the same value again does nothing; only a real change reaches
            // OnInitializedChanged and its Mode update.
            protected set
            {
                bool o = _Initialized, n = value;
                if (o != n)
                {
                    _Initialized = value;
                    OnInitializedChanged(o, n);
                }
            }
        }
        public event ChangedEventHandler<bool> InitializedChanged;
        /// <summary>
        /// The event is raised first. When the flag drops to false, the device session state is
        /// forced to 255 unless it already holds that value. Then Mode follows the flag: true gives
        /// ready, false gives error, which through OnModeChanged makes Connection Good or Error.
        /// </summary>
        protected void OnInitializedChanged(bool o, bool n)
        {
            ChangedEventArgs<bool> e = new ChangedEventArgs<bool>(o, n);
            if (InitializedChanged != null)
                InitializedChanged(this, e);

            if (!n && device.session_info.State != 255)
            {
                device.session_info.State = 255;
            }

            if (n) Mode = t_mode.ready;
            else Mode = t_mode.error;
        }

        /// <summary>
        /// Opens an Ethernet, launcher (kl3) or USB-HID link and returns whether the manager is
        /// now initialized. Other types are refused. If the manager is already initialized or an
        /// init is running, nothing is done and the current Initialized value is returned.
        /// </summary>
        public bool Init(t_lolevel_connection_type type, string addr, int port)
        {
            // IsInitRunning stops a second Init call from starting while one is in progress. An
            // already initialized manager skips all the work and just returns true.
            if (!IsInitRunning)
            {
                if (!Initialized)
                {
                    IsInitRunning = true;
                    {
                        //init communication facility (kl3: the link through the launcher program, TCP too)
                        if (type == t_lolevel_connection_type.t_lolevel_connection_eth || type == t_lolevel_connection_type.kl3)
                        {
                            // Ethernet and kl3 share the same socket transport and differ only in
                            // the device search below.
                            Client = new comm_client();
                            sockets_transport t = new sockets_transport();
                            t.RemoteIP = addr;
                            t.RemotePort = port;
                            Client.Transport = t;
                        }
                        else if (type == t_lolevel_connection_type.t_lolevel_connection_hid)
                        {
                            // USB-HID: the device is found by its product string, addr and port
                            // are not used.
                            Client = new comm_client();
                            Client.Transport = new usb_hid_transport();
                        }
                        else
                        {
                            // An unsupported type clears the running flag before returning, so
                            // later Init calls are not blocked.
                            IsInitRunning = false;
                            return false;
                        }

                        // looking for device (the launcher: by ping and connect alone, no device probe)
                        bool is_initialised = (type == t_lolevel_connection_type.kl3) ? Client.find_app_link_launcher() : Client.find_app();

                        // Lost devices and common device info are reset before the session starts,
                        // so no state carries over from an earlier link. The request semaphore is
                        // created fresh for each successful init.
                        if (is_initialised)
                        {
                            device.LostDevices.UnlostAll();
                            device.CommonDevInfo.SetDefault();

                            Mode = t_mode.ready;
                            // initializing semaphore to allow only one request at a time
                            ReqSemaphore = new ReqManagerSemaphore(this);

                            // The three handlers are attached before Run is called, and Deinit
                            // detaches the same three.
                            Client.CommClientAnswerFrovDevReceivedDelegate += CommClientDevAnswerProcessing;
                            Client.CommClientOnErrorDelegate += CommClientErrorProcessing;
                            Client.CommClientStatusChangedDelegate += CommClientStatusChanged;

                            // The old connection data is moved to PrevConnectionInfo before the
                            // new address, port and type are recorded. The autoconnection tick
                            // later reads PrevConnectionInfo.
                            PrevConnectionInfo = ConnectionInfo;
                            ConnectionInfo.Addr = addr;
                            ConnectionInfo.Port = port;
                            ConnectionInfo.Type = type;

                            Client.Run();

                            // Setting Initialized last also sets Mode to ready again through
                            // OnInitializedChanged and raises InitializedChanged.
                            Initialized = true;

                        }
                        else
                        {
                            // On a failed search the client's resources are closed and Client is
                            // set back to null, Initialized stays false, and false is returned.
                            Client.CloseResources();
                            Client = null;
                        }

                    }
                    IsInitRunning = false;
                }
            }
            return Initialized;
        }

        /// <summary>
        /// Serial (CDC) overload. Only the cdc type is accepted; any other type returns false.
        /// Unlike the network overload it has no IsInitRunning guard and does not update
        /// ConnectionInfo or PrevConnectionInfo, so an autoconnection retry still uses the previous
        /// network data.
        /// </summary>
        public bool Init(t_lolevel_connection_type type,
                 string portName,
                 int baudRate,
                 Parity parity,
                 int dataBits,
                 StopBits stopBits)
        {
            if (!Initialized)
            {
                if (type == t_lolevel_connection_type.t_lolevel_connection_cdc)
                {
                    Client = new comm_client();
                    usb_transport_cdc t = new usb_transport_cdc(portName, baudRate, parity, dataBits, stopBits);
                    Client.Transport = t;
                }
                else return false;

                // The serial transport uses FindAppSerial rather than find_app. Success and
                // failure are handled the same way as in the network overload.
                bool is_initialised = Client.FindAppSerial();

                if (is_initialised)
                {
                    device.LostDevices.UnlostAll();
                    device.CommonDevInfo.SetDefault();

                    Mode = t_mode.ready;
                    // initializing semaphore to allow only one request at a time
                    ReqSemaphore = new ReqManagerSemaphore(this);

                    Client.CommClientAnswerFrovDevReceivedDelegate += CommClientDevAnswerProcessing;
                    Client.CommClientOnErrorDelegate += CommClientErrorProcessing;
                    Client.CommClientStatusChangedDelegate += CommClientStatusChanged;
                    Client.Run();

                    Initialized = true;

                }
                else
                {
                    Client.CloseResources();
                    Client = null;
                }
            }
            return Initialized;
        }

        /// <summary>
        /// Only one Deinit can run at a time, and only an initialized manager is torn down. The
        /// return value is true whenever the manager ends up not initialized, including when it was
        /// never initialized.
        /// </summary>
        public bool Deinit()
        {
            if (!IsDeinitRunning)
            {
                if (Initialized)
                {
                    IsDeinitRunning = true;
                    if (ReqSemaphore != null)
                    {
                        // The semaphore is released before the client is closed and then set to
                        // null; Init creates a new one.
                        ReqSemaphore.Release();
                        ReqSemaphore = null;
                    }
                    if (Client != null)
                    {
                        // The client's resources are closed first and its three delegates detached
                        // afterwards. Client is then set to null, so later callers must check for
                        // null.
                        Client.CloseResources();

                        Client.CommClientAnswerFrovDevReceivedDelegate -= CommClientDevAnswerProcessing;
                        Client.CommClientOnErrorDelegate -= CommClientErrorProcessing;
                        Client.CommClientStatusChangedDelegate -= CommClientStatusChanged;

                        Client = null;
                    }
                    // The connection data is saved as the previous one for autoconnection and then
                    // replaced with an empty ConnectionInfo.
                    PrevConnectionInfo = ConnectionInfo;
                    ConnectionInfo = new ConnectionInfo();
                    // Clearing Initialized sets Mode to error and the session state to 255 through
                    // OnInitializedChanged. IsDeinitRunning is cleared only after that, so any
                    // OnConnectionChanged call caused by it does not start a nested Deinit.
                    Initialized = false;
                    IsDeinitRunning = false;
                }
            }

            return !Initialized;
        }

        /// <summary>
        /// Активировать/деактивировать таймер авто-переподключения
        /// </summary>
        public bool Autoconnection
        {
            get
            {
                return _Autoconnection;
            }
            // The timer is refreshed only when the flag really changes.
            set
            {
                bool o = _Autoconnection, n = value;
                if (o != n)
                {
                    _Autoconnection = value;
                    AutoconnectionTimer_Refresh();
                }
            }
        }

        /// <summary>
        /// A System.Threading.Timer runs while autoconnection is on and Connection is not Good. It
        /// fires immediately (due time 0) and then every 2500 ms on a thread-pool thread. Otherwise
        /// an existing timer is disposed and set to null. A null check keeps a second timer from
        /// being created while one already exists.
        /// </summary>
        private void AutoconnectionTimer_Refresh()
        {
            if (Autoconnection == true && Connection != t_ConnectionStat.Good)
            {
                if (AutoconnectionTimer == null)
                    AutoconnectionTimer = new Timer(AutoconnectionTimer_OnTick, 0, 0, 2500);
            }
            else
            {
                if (AutoconnectionTimer != null)
                {
                    AutoconnectionTimer.Dispose();
                    AutoconnectionTimer = null;
                }
            }
        }
        /// <summary>
        /// Handler-signature overload that ignores its arguments and forwards to the parameterless
        /// refresh.
        /// </summary>
        private void AutoconnectionTimer_Refresh(object sender, EventArgs e)
        {
            AutoconnectionTimer_Refresh();
        }
        /// <summary>
        /// Each tick retries Init with the previous connection's type, address and port. Init
        /// returns true while the manager is initialized; the refresh then disposes the timer once
        /// Connection reads Good. A previous cdc type is refused by this Init overload, so that
        /// tick returns false and the timer keeps running.
        /// </summary>
        private void AutoconnectionTimer_OnTick(object state)
        {
            t_lolevel_connection_type type = PrevConnectionInfo.Type;
            string addr = PrevConnectionInfo.Addr;
            int port = PrevConnectionInfo.Port;

            bool r = Init(type, addr, port);
            if (r)
            {
                AutoconnectionTimer_Refresh();
            }
        }

        /// <summary>
        /// Pre-increment on a byte field, so the first id after 0 is 1. In the default unchecked
        /// context 255 wraps to 0.
        /// </summary>
        private byte get_new_id()
        {
            return ++current_req_id;
        }

        /// <summary>
        /// Sends the stored current_req again and marks Mode as processing. If a PC-to-device
        /// translation test is running, its start time is reset so the timing covers only the
        /// resent request.
        /// </summary>
        public void req_repeat_current()
        {
            Mode = t_mode.processing;
            Client.add_request(current_req);

            if (PC2DEVTranslTestInProgress())
            {
                _current_transl_test_result.StartCurrTranslTime = DateTime.Now;
            }
        }

        //внутренний запрос резервного состояния для определения щетовой подсветки
        public void read_backup_state_req(byte _to_device)
        {
            comm_client.pc2device_frame frame = new comm_client.pc2device_frame();
            frame.to_device = _to_device;
            //чтение регистров устройства
            frame.type = 0;
            //адрес резервного состояния
            frame.addr = 0x10;
            //параметр не важен
            frame.param = 0;
            //размер нулевой
            frame.size = 0;
            frame.data = null;
            req_complete(frame);
        }

        //внутренний запрос состояния устройства
        public void read_devstate_req(byte _to_device)
        {
            comm_client.pc2device_frame frame = new comm_client.pc2device_frame();
            frame.to_device = _to_device;
            //чтение регистров устройства
            frame.type = 0;
            //адрес состояния устройства
            frame.addr = 0x0F;
            //параметр не важен
            frame.param = 0;
            //размер нулевой
            frame.size = 0;
            frame.data = null;
            req_complete(frame);
        }

        //внутренний запрос состояния питания устройства
        public void read_dev_pwr_state_req(byte _to_device)
        {
            comm_client.pc2device_frame frame = new comm_client.pc2device_frame();
            frame.to_device = _to_device;
            //чтение регистров устройства
            frame.type = 0;
            //адрес состояния питания устройства
            frame.addr = 0x0E;
            //параметр не важен
            frame.param = 0;
            //размер нулевой
            frame.size = 0;
            frame.data = null;
            req_complete(frame);
        }

        //внутренний запрос состояния хранилища данных
        public void read_dev_FRAM_req(byte _to_device, uint _addr, uint _length)
        {
            // The read start and length are packed into a t_FRAM_read_req_struct and sent as the
            // payload. If marshalling returns null, no request is sent.
            byte[] buf = Utils.CommonUtils.MarshallStructToArray(new t_FRAM_read_req_struct() { fram_read_addr = _addr, fram_read_length = _length });
            if (buf != null)
            {
                comm_client.pc2device_frame frame = new comm_client.pc2device_frame();
                frame.to_device = _to_device;
                //чтение регистров устройства
                frame.type = 0;
                //адрес состояния хранилища данных
                frame.addr = 0x0B;
                //параметр не важен
                frame.param = 0;
                // Unlike the other type 0 reads, this one carries a payload, so size is the
                // marshalled length.
                frame.size = (ushort)buf.Length;
                frame.data = buf;
                req_complete(frame);
            }
        }

        //команда чтения показаний датчика температуры
        public void read_dsp_temp_sens_value_req()
        {
            comm_client.pc2device_frame frame = new comm_client.pc2device_frame();
            frame.to_device = (byte)0xB2;
            //containers
            frame.type = 140;
            //rst_daughter variable
            frame.addr = (ushort)270;
            //параметр не важен
            frame.param = 0;
            req_complete(frame);
        }

        public void read_dsp_tx_i_shift_value_req()
        {
            comm_client.pc2device_frame frame = new comm_client.pc2device_frame();
            frame.to_device = (byte)0xB2;
            //containers
            frame.type = 140;
            //rst_daughter variable
            frame.addr = (ushort)259;
            //параметр не важен
            frame.param = 0;
            req_complete(frame);
        }

        public void read_dsp_tx_q_shift_value_req()
        {
            comm_client.pc2device_frame frame = new comm_client.pc2device_frame();
            frame.to_device = (byte)0xB2;
            //containers
            frame.type = 140;
            //rst_daughter variable
            frame.addr = (ushort)260;
            //параметр не важен
            frame.param = 0;
            req_complete(frame);
        }

        /// <summary>
        /// Writes to addr 257; the delta travels in param, and there is no payload.
        /// </summary>
        public void write_dsp_tx_i_shift_delta_req(ushort _param)
        {
            comm_client.pc2device_frame frame = new comm_client.pc2device_frame();
            frame.to_device = (byte)0xB2;
            //containers
            frame.type = 140;
            //rst_daughter variable
            frame.addr = (ushort)257;
            frame.param = _param;
            req_complete(frame);
        }

        public void write_dsp_tx_q_shift_delta_req(ushort _param)
        {
            comm_client.pc2device_frame frame = new comm_client.pc2device_frame();
            frame.to_device = (byte)0xB2;
            //containers
            frame.type = 140;
            //rst_daughter variable
            frame.addr = (ushort)258;
            frame.param = _param;
            req_complete(frame);
        }

        //внутренний запрос таблицы ошибок устройства
        public void read_dev_err_list_req(byte _to_device)
        {
            comm_client.pc2device_frame frame = new comm_client.pc2device_frame();
            frame.to_device = _to_device;
            //чтение регистров устройства
            frame.type = 0;
            //адрес таблицы ошибок устройства
            frame.addr = 0x0D;
            //параметр не важен
            frame.param = 0;
            //размер нулевой
            frame.size = 0;
            frame.data = null;
            req_complete(frame);
        }

        //внутренний запрос таблицы сообщений устройства
        public void read_dev_mess_list_req(byte _to_device)
        {
            comm_client.pc2device_frame frame = new comm_client.pc2device_frame();
            frame.to_device = _to_device;
            //чтение регистров устройства
            frame.type = 0;
            //Таблица сообщений
            frame.addr = 0x0C;
            //параметр не важен
            frame.param = 0;
            //размер нулевой
            frame.size = 0;
            frame.data = null;
            req_complete(frame);
        }

        //внутренний запрос уровня доступа устройства
        public void read_dev_com_context_req(byte _to_device)
        {
            comm_client.pc2device_frame frame = new comm_client.pc2device_frame();
            frame.to_device = _to_device;
            //чтение регистра
            frame.type = 0;
            //Уровень доступа устройства
            frame.addr = 0x00;
            //параметр не важен
            frame.param = 0;
            //размер нулевой
            frame.size = 0;
            frame.data = null;
            req_complete(frame);
        }

        //внутренний запрос версии подержек структур устройства
        public void read_dev_structures_ver_req(byte _to_device)
        {
            comm_client.pc2device_frame frame = new comm_client.pc2device_frame();
            frame.to_device = _to_device;
            //чтение регистра
            frame.type = 0;
            frame.addr = 0x18;
            //параметр не важен
            frame.param = 0;
            //размер нулевой
            frame.size = 0;
            frame.data = null;
            req_complete(frame);
        }

        //внутренний запрос спецификации устройства
        public void read_cbnt_ntwrk_spec_req(byte _to_device)
        {
            comm_client.pc2device_frame frame = new comm_client.pc2device_frame();
            frame.to_device = _to_device;
            //чтение регистров устройства
            frame.type = 0;
            //Спецификация модема
            frame.addr = 0x02;
            //параметр не важен
            frame.param = 0;
            //размер нулевой
            frame.size = 0;
            frame.data = null;
            req_complete(frame);
        }

        public void read_dev_info_req(byte _to_device)
        {
            comm_client.pc2device_frame frame = new comm_client.pc2device_frame();
            frame.to_device = _to_device;
            //чтение регистров устройства
            frame.type = 0;
            //Информация о терминале
            frame.addr = 0x03;
            //параметр не важен
            frame.param = 0;
            //размер нулевой
            frame.size = 0;
            frame.data = null;
            req_complete(frame);
        }

        //внутренний запрос списка контекстов, у которых был отказ доступа
        public void read_login_list_req(byte _to_device, ushort _addr)
        {
            comm_client.pc2device_frame frame = new comm_client.pc2device_frame();
            frame.to_device = _to_device;
            //чтение набора контекстов
            frame.type = 0;
            //rst_daughter variable
            frame.addr = 10;
            frame.param = _addr;
            //размер нулевой
            frame.size = 0;
            frame.data = null;
            req_complete(frame);
        }

        //внутренний запрос контекста устройства
        public void read_dev_context_req(byte _to_device, ushort _addr, ushort _param)
        {
            comm_client.pc2device_frame frame = new comm_client.pc2device_frame();
            frame.to_device = _to_device;
            //чтение набора контекстов
            frame.type = 0;
            //rst_daughter variable
            frame.addr = _addr;
            frame.param = _param;
            //размер нулевой
            frame.size = 0;
            frame.data = null;
            req_complete(frame);
        }

        /// <summary>
        /// Register 32, with an optional param that defaults to 0.
        /// </summary>
        public void read_extended_devstate_req(byte _to_device, ushort _param = 0)
        {
            comm_client.pc2device_frame frame = new comm_client.pc2device_frame();
            frame.to_device = _to_device;
            frame.type = 0;
            frame.addr = 32;
            frame.param = _param;
            frame.size = 0;
            frame.data = null;
            req_complete(frame);
        }

        public void read_iec101_settings_req(byte _to_device)
        {
            comm_client.pc2device_frame frame = new comm_client.pc2device_frame();
            frame.to_device = _to_device;
            //чтение регистров устройства
            frame.type = 0;
            //Настройки таблицы МЭК 870:5:101
            frame.addr = 0x07;
            //параметр не важен
            frame.param = 0;
            //размер нулевой
            frame.size = 0;
            frame.data = null;
            req_complete(frame);
        }

        /// <summary>
        /// Type 42 with addr 0. The caller's array becomes the payload and its length goes in size.
        /// A null array sends nothing.
        /// </summary>
        public void write_iec101_settings_req(byte _to_device, byte[] _arr)
        {
            if (_arr != null)
            {
                comm_client.pc2device_frame frame = new comm_client.pc2device_frame();
                frame.to_device = _to_device;
                //запись регистров устройства
                frame.type = 42;
                //Настройки таблицы МЭК 870:5:101
                frame.addr = 0;
                //параметр не важен
                frame.param = 0;
                frame.size = (ushort)_arr.Length;
                frame.data = _arr;
                req_complete(frame);
            }
        }

        /// <summary>
        /// The holder is stored in Worker.ReqHolder before req_complete is called. data is not
        /// assigned here.
        /// </summary>
        public void read_cbnt_key_state_req(byte _to_device, t_request_manager_req_holder_type holder)
        {
            comm_client.pc2device_frame frame = new comm_client.pc2device_frame();
            frame.to_device = _to_device;
            //состояние ключей устройства
            frame.type = 0;
            frame.addr = 0x08;
            frame.param = 0;
            frame.size = 0;

            Worker.ReqHolder = holder;
            req_complete(frame);
        }

        /// <summary>
        /// Same pattern as the key state read, but for register 0x09.
        /// </summary>
        public void read_mx_reaction_req(byte _to_device, t_request_manager_req_holder_type holder)
        {
            comm_client.pc2device_frame frame = new comm_client.pc2device_frame();
            frame.to_device = _to_device;
            frame.type = 0;
            frame.addr = 0x09;
            frame.param = 0;
            frame.size = 0;

            Worker.ReqHolder = holder;
            req_complete(frame);
        }

        //внутренний запрос комплексных настроек устройства
        public void read_dev_settings_req(byte _to_device, ushort _index, ushort _size, ushort _param)
        {
            comm_client.pc2device_frame frame = new comm_client.pc2device_frame();
            frame.to_device = _to_device;
            //типы настроек
            frame.type = 0x19;
            frame.addr = _index;
            frame.param = _param;
            frame.size = _size;
            frame.data = null;
            req_complete(frame);
        }

        //внутренний запрос контекста устройства
        public void write_dev_com_context_req(byte _to_device, ushort _addr, byte _data)
        {
            comm_client.pc2device_frame frame = new comm_client.pc2device_frame();
            frame.to_device = _to_device;
            frame.type = 0x20;
            //rst_daughter variable
            frame.addr = _addr;
            frame.param = 1;
            frame.size = 1;
            frame.data = new byte[1];
            frame.data[0] = _data;
            req_complete(frame);
        }

        //запрос настроек устройства ДСР
        public void read_dsr_settings_req(byte toDev, ushort addr, ushort offset)
        {
            comm_client.pc2device_frame frame = new comm_client.pc2device_frame();
            frame.to_device = toDev;
            //rst_daughter mmio read
            frame.type = 3;
            //Адрес подустройства
            frame.addr = addr;
            //радиус чтения
            frame.param = offset;
            //размер данных
            frame.size = 0;
            frame.data = null;
            req_complete(frame);
        }

        //внутренний запрос порции настроек устройства ДСР
        public void write_dsr_settings_req(byte toDev, ushort addr, ushort offset, byte[] data)
        {
            comm_client.pc2device_frame frame = new comm_client.pc2device_frame();
            frame.to_device = toDev;
            //rst_daughter mmio write
            frame.type = 42;
            //Адрес подустройства
            frame.addr = addr;
            //Смещение для текущего значения
            frame.param = offset;
            frame.data = data;
            frame.size = (ushort)(data == null ? 0 : data.Length);
            req_complete(frame);
        }

        //запрос часов устройства
        public void read_dev_clock_req(byte _to_device)
        {
            comm_client.pc2device_frame frame = new comm_client.pc2device_frame();
            frame.to_device = _to_device;
            //чтение регистров устройства
            frame.type = 2;
            //rst_daughter variable
            frame.addr = 0;
            //параметр не важен
            frame.param = 0;
            //размер нулевой
            frame.size = 0;
            frame.data = null;
            req_complete(frame);
        }

        //внутренний запрос корректировки часов устройства
        public void timesynch_req(byte _to_device, sCP56 _time)
        {
            comm_client.pc2device_frame frame = new comm_client.pc2device_frame();
            frame.to_device = _to_device;
            //типы настроек
            frame.type = 0x8C;
            frame.addr = 1;
            frame.param = 0;
            frame.size = (ushort)(Marshal.SizeOf(_time));
            IntPtr buffer = Marshal.AllocHGlobal(frame.size);
            frame.data = new byte[frame.size];
            Marshal.StructureToPtr(_time, buffer, false);
            Marshal.Copy(buffer, frame.data, 0, frame.size);
            Marshal.FreeHGlobal(buffer);
            req_complete(frame);
        }

        /// <summary>
        /// This overload puts the journal type in to_device, sends type 0x96 with addr 0, and so
        /// asks for the journal's entry count.
        /// </summary>
        public void get_events_req(t_dev_events_journal_type journalType)
        {
            // запрос количества записей в журнал
            comm_client.pc2device_frame frame = new comm_client.pc2device_frame();
            frame.to_device = (byte)journalType;
            frame.type = 0x96;
            frame.addr = 0;
            frame.param = 0;
            frame.size = 0;
            frame.data = null;
            req_complete(frame);
        }

        /// <summary>
        /// Type 0 read of register 0x14, with the entry number in param.
        /// </summary>
        public void get_logs_req(byte _to_device, ushort num)
        {
            // запрос количества записей в журнал
            comm_client.pc2device_frame frame = new comm_client.pc2device_frame();
            frame.to_device = _to_device;
            frame.type = 0;
            frame.addr = 0x14;
            frame.param = num;
            frame.size = 0;
            frame.data = null;
            req_complete(frame);
        }

        /// <summary>
        /// Unlike the count overload, the journal type goes in addr (cut to a byte) and the entry
        /// index in param. The int index is cut to 16 bits, so 70000 would be sent as 4464.
        /// </summary>
        public void get_events_req(byte _to_device, int _param, t_dev_events_journal_type journalType)
        {
            // запрос события
            comm_client.pc2device_frame frame = new comm_client.pc2device_frame();
            frame.to_device = _to_device;
            frame.type = 0x96;
            frame.addr = (byte)journalType;
            frame.param = (ushort)_param;
            frame.size = 0;
            frame.data = null;
            req_complete(frame);
        }

        /// <summary>
        /// Type 0x97 with the caller's address in addr and no payload.
        /// </summary>
        public void get_test_events_req(byte _to_device, ushort _addr)
        {
            // запрос события
            comm_client.pc2device_frame frame = new comm_client.pc2device_frame();
            frame.to_device = _to_device;
            frame.type = 0x97;
            frame.addr = _addr;
            frame.param = 0;
            frame.size = 0;
            frame.data = null;
            req_complete(frame);
        }

        /// <summary>
        /// Type 0x98; logType goes in addr.
        /// </summary>
        public void get_bridge_log_req(byte _to_device, ushort logType)
        {
            comm_client.pc2device_frame frame = new comm_client.pc2device_frame();
            frame.to_device = _to_device;
            frame.type = 0x98;
            frame.addr = logType;
            frame.param = 0;
            frame.size = 0;
            frame.data = null;
            req_complete(frame);
        }

        /// <summary>
        /// Two steps in a fixed order: a debug read with count 0, then WaitForAnsw before the type
        /// 0x98 request with logType 1, so the second request is sent only after the wait.
        /// </summary>
        public void get_bridge_log(byte _to_device)
        {
            debug_read_req(_to_device, 0);
            WaitForAnsw();
            get_bridge_log_req(_to_device, 1);
        }

        /// <summary>
        /// Shortcut for command_req with target 0x32, command 41 and the caller's param.
        /// </summary>
        public void StartRemoteTX(ushort param)
        {
            command_req(0x32, 41, param);
        }

        /// <summary>
        /// Generic 0x8C command: the command number goes in addr and its argument in param, with no
        /// payload.
        /// </summary>
        public void command_req(byte _to_device, ushort _command, ushort _param)
        {
            comm_client.pc2device_frame frame = new comm_client.pc2device_frame();
            frame.to_device = _to_device;
            frame.type = 0x8C;
            frame.addr = _command;
            frame.param = _param;
            frame.size = 0;
            frame.data = null;
            req_complete(frame);
        }

        /// <summary>
        /// Command 32 of type 0x8C. size follows the payload length and stays 0 for a null array.
        /// </summary>
        public void debug_write_req(byte _to_device, byte[] _data)
        {
            comm_client.pc2device_frame frame = new comm_client.pc2device_frame();
            frame.to_device = _to_device;
            frame.type = 0x8C;
            frame.addr = 32;
            frame.param = 0;
            frame.size = 0;
            frame.data = _data;
            if (frame.data != null)
                frame.size = (ushort)frame.data.Length;
            req_complete(frame);
        }
        /// <summary>
        /// Command 33 of type 0x8C, with the count to read in param.
        /// </summary>
        public void debug_read_req(byte _to_device, ushort _count)
        {
            comm_client.pc2device_frame frame = new comm_client.pc2device_frame();
            frame.to_device = _to_device;
            frame.type = 0x8C;
            frame.addr = 33;
            frame.param = _count;
            frame.size = 0;
            frame.data = null;
            req_complete(frame);
        }

        /// <summary>
        /// Type 1 read with param fixed at 5 and the matrix address from the caller.
        /// </summary>
        public void get_comm_matrix_req(byte _to_device, ushort _addr)
        {
            comm_client.pc2device_frame frame = new comm_client.pc2device_frame();
            frame.to_device = _to_device;
            frame.type = 1;
            frame.addr = _addr;
            frame.param = 5;
            frame.size = 0;
            frame.data = null;
            req_complete(frame);
        }

        /// <summary>
        /// Type 33 write of a whole matrix structure. The marshalled bytes are the payload and
        /// their length is the size.
        /// </summary>
        public void set_comm_matrix_req(byte _to_device, ushort _addr, Device.Device_t.t_erm_pa_comm_mx_struct _comm_mx)
        {
            comm_client.pc2device_frame frame = new comm_client.pc2device_frame();
            frame.to_device = _to_device;
            frame.type = 33;
            frame.addr = _addr;
            frame.param = 0;
            frame.data = Utils.CommonUtils.MarshallStructToArray(_comm_mx);
            frame.size = (ushort)frame.data.Length;
            req_complete(frame);
        }

        /// <summary>
        /// Type 33 write of a raw chunk: index goes in addr and offset in param, both cut to 16
        /// bits. A null array gives size 0.
        /// </summary>
        public void set_comm_matrix_req(byte _to_device, byte[] _data, int index, int offset)
        {
            comm_client.pc2device_frame frame = new comm_client.pc2device_frame();
            frame.to_device = _to_device;
            frame.type = 33;
            frame.addr = (ushort)index;
            frame.param = (ushort)offset;
            frame.data = _data;
            if (_data != null)
                frame.size = (ushort)_data.Length;
            else frame.size = 0;
            req_complete(frame);
        }

        /// <summary>
        /// Type 34 with no address, param or payload.
        /// </summary>
        public void set_comm_mtrx_2_fram_req(byte _to_device)
        {
            comm_client.pc2device_frame frame = new comm_client.pc2device_frame();
            frame.to_device = _to_device;
            frame.type = 34;
            frame.addr = 0;
            frame.param = 0;
            frame.data = null;
            frame.size = 0;
            req_complete(frame);
        }



        //запись команды перевода одного устройства в режим тестов
        public void write_test_req(byte addr, InitTestStruct strct)
        {
            comm_client.pc2device_frame frame = new comm_client.pc2device_frame();
            frame.to_device = addr;
            frame.type = 0x8C;
            frame.addr = 3;
            frame.param = 2;
            frame.data = CommonUtils.MarshallStructToArray(strct);
            frame.size = (ushort)frame.data.Length;
            req_complete(frame);
        }

        /// <summary>
        /// Packs four 32-bit words into 16 bytes, each word low byte first. The loop shifts by 0,
        /// 8, 16 and 24 while j runs from 0 to 3: w0 fills bytes 0 to 3, w1 bytes 4 to 7, w2 bytes
        /// 8 to 11 and w3 bytes 12 to 15. For example, w0 = 0x11223344 gives bytes 0 to 3 as 0x44,
        /// 0x33, 0x22, 0x11.
        /// </summary>
        public void write_test_req(byte _to_device, uint w0, uint w1, uint w2, uint w3)
        {
            comm_client.pc2device_frame frame = new comm_client.pc2device_frame();
            frame.to_device = _to_device;
            frame.type = 0x8C;
            frame.addr = 3;
            frame.param = 2;
            byte[] bin_arr = new byte[16];
            int j = 0;
            for (int i = 0; i < 32; i = i + 8, ++j)
            {
                bin_arr[j] = (byte)((w0 >> i) & 0xFF);
                bin_arr[j + 4] = (byte)((w1 >> i) & 0xFF);
                bin_arr[j + 8] = (byte)((w2 >> i) & 0xFF);
                bin_arr[j + 12] = (byte)((w3 >> i) & 0xFF);
            }
            frame.data = bin_arr;
            frame.size = (ushort)frame.data.Length;
            req_complete(frame);
        }

        /// <summary>
        /// The frame is type 0x8C and subcommand addr 3, with param 0x01 to turn the mode on and
        /// 0xFF to turn it off. Across these builders, addr 3 with param 0 sends a test structure,
        /// param 2 sends init words and param 3 sets half power.
        /// </summary>
        public void test_mode_req(byte addr, bool mode)
        {
            comm_client.pc2device_frame frame = new comm_client.pc2device_frame();
            frame.to_device = addr;
            frame.type = 0x8C;
            frame.addr = 3;
            frame.param = (ushort)(mode ? 0x01 : 0xFF);
            frame.data = null;
            frame.size = 0;
            req_complete(frame);
        }

        /// <summary>
        /// The payload is one byte from Convert.ToByte: 1 for true and 0 for false. param 3 selects
        /// the half-power setting, and size is set to 0.
        /// </summary>
        public void halfpower_tx_req(byte addr, bool mode)
        {
            comm_client.pc2device_frame frame = new comm_client.pc2device_frame();
            frame.to_device = addr;
            frame.type = 0x8C;
            frame.addr = 3;
            frame.param = 3;
            frame.data = new byte[] { Convert.ToByte(mode) };
            frame.size = 0;
            req_complete(frame);
        }

        /// <summary>
        /// Subcommand addr 3 with param 0; the test structure is marshalled into the payload.
        /// </summary>
        public void write_test_req(byte _to_device, Device.Device_t.t_test_struct _test)
        {
            comm_client.pc2device_frame frame = new comm_client.pc2device_frame();
            frame.to_device = _to_device;
            frame.type = 0x8C;
            frame.addr = 3;
            frame.param = 0;
            frame.data = Utils.CommonUtils.MarshallStructToArray(_test);
            frame.size = (ushort)frame.data.Length;
            req_complete(frame);
        }

        /// <summary>
        /// Same frame as the overload above; the holder is stored in Worker.ReqHolder before
        /// req_complete is called.
        /// </summary>
        public void write_test_req(byte _to_device, Device.Device_t.t_test_struct _test, t_request_manager_req_holder_type holder)
        {
            comm_client.pc2device_frame frame = new comm_client.pc2device_frame();
            frame.to_device = _to_device;
            frame.type = 0x8C;
            frame.addr = 3;
            frame.param = 0;
            frame.data = Utils.CommonUtils.MarshallStructToArray(_test);
            frame.size = (ushort)frame.data.Length;
            Worker.ReqHolder = holder;
            req_complete(frame);
        }

        /// <summary>
        /// Command 29 of type 0x8C with no payload; the holder is stored first, as in the other
        /// holder variants.
        /// </summary>
        public void write_dev_test_init_req(byte _to_device, t_request_manager_req_holder_type holder)
        {
            comm_client.pc2device_frame frame = new comm_client.pc2device_frame();
            frame.to_device = _to_device;
            frame.type = 0x8C;
            frame.addr = 29;
            frame.param = 0;
            frame.size = 0;
            Worker.ReqHolder = holder;
            req_complete(frame);
        }

        /// <summary>
        /// Type 0x23 write with addr and param both set to 0xFF. The marshalled info structure is
        /// the payload.
        /// </summary>
        public void write_dev_info_req(byte _to_device, Device.Device_t.t_cbnt_info_struct _dev_info)
        {
            comm_client.pc2device_frame frame = new comm_client.pc2device_frame();
            frame.to_device = _to_device;
            frame.type = 0x23;
            frame.addr = 0xFF;
            frame.param = 0xFF;
            frame.data = Utils.CommonUtils.MarshallStructToArray(_dev_info);
            frame.size = (ushort)frame.data.Length;
            req_complete(frame);
        }
    }


}
