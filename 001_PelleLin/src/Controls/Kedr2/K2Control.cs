/*
 * Shows one Device_t across four child controls (states, info, commands and screen) and, while
 * automatic reading is on, polls the device through a RequestManager_t. Source, RequestManager and
 * Autoread each raise their changed event only when the new value differs from the stored one. The
 * constructor wires those events to handlers that forward the source to the children, start or
 * stop a 1500 ms timer, and enable the panel buttons. Each timer tick rebuilds the request
 * launcher's queue and starts it. The panel buttons cancel or send requests, and the direction pad
 * pages the screen control.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using CommClassLib;
using CommClassLib.Controls;
using CommClassLib.Device;
using CommClassLib.RequestManager;
using CommClassLib.Utils;

namespace PelleLin.Controls.Kedr2
{
    public partial class K2Control : UserControl
    {



        /// <summary>
        /// Источник
        /// </summary>
        private   Device_t                          _Source;
        public    Device_t                          Source
        {
            get
            {
                return _Source;
            }
            set
            {
                Device_t o = _Source;
                Device_t n = value;
                // The old value is kept so handlers get both values; assigning the current value
                // again raises nothing.
                if (o != n)
                {
                    _Source = value;
                    OnSourceChanged(o, n);
                }
            }
        }
        public event ChangedEventHandler<Device_t>  SourceChanged;
        /// <summary>
        /// Subscribers run in the order they were added in the constructor; with no subscribers
        /// only the argument object is built.
        /// </summary>
        protected void OnSourceChanged(Device_t o, Device_t n)
        {
            ChangedEventArgs<Device_t> eva = new ChangedEventArgs<Device_t>(o, n);
            if (SourceChanged != null)
                SourceChanged(this, eva);
        }


        /// <summary>
        /// Менеджер запросов
        /// </summary>
        private   RequestManager_t                  _RequestManager;
        public    RequestManager_t                  RequestManager
        {
            get
            {
                return _RequestManager;
            }
            set
            {
                RequestManager_t o = _RequestManager;
                RequestManager_t n = value;
                if (o != n)
                {
                    _RequestManager = value;
                    OnRequestManagerChanged(o, n);
                }
            }
        }
        public event ChangedEventHandler<RequestManager_t> RequestManagerChanged;
        protected void OnRequestManagerChanged(RequestManager_t o, RequestManager_t n)
        {
            ChangedEventArgs<RequestManager_t> eva = new ChangedEventArgs<RequestManager_t>(o, n);
            if (RequestManagerChanged != null)
                RequestManagerChanged(this, eva);
        }


        /// <summary>
        /// Автоматическое чтение уставок
        /// </summary>
        private   bool                              _Autoread;
        public    bool                              Autoread
        {
            get
            {
                return _Autoread;
            }
            set
            {
                bool o = _Autoread;
                bool n = value;
                if (o != n)
                {
                    _Autoread = value;
                    OnAutoreadChanged(o, n);
                }
            }
        }
        public event ChangedEventHandler<bool>      AutoreadChanged;
        protected void OnAutoreadChanged(bool o, bool n)
        {
            ChangedEventArgs<bool> eva = new ChangedEventArgs<bool>(o, n);
            if (AutoreadChanged != null)
                AutoreadChanged(this, eva);
        }


        /// <summary>
        /// Автоматическое чтение.
        /// Срабатывает только при выполнении всех условий:  <br></br>
        /// - Автоматическое чтение должно быть разрешено;  <br></br>
        /// - Источник должен быть установлен;               <br></br>
        /// - Менеджер запросов должен быть установлен.      <br></br>
        /// </summary>
        private   Timer                             Autoread_Timer;
        /// <summary>
        /// Reached only while the timer runs, which Autoread_Controller allows only with Source and
        /// RequestManager both set, so both are used without null checks. If the connection is not
        /// good or the manager is not ready, this tick does nothing and the next tick tries again.
        /// </summary>
        private   void                              Autoread_Tick(object sender, EventArgs e)
        {
            if (RequestManager.Connection == t_ConnectionStat.Good &&
                RequestManager.Mode == RequestManager_t.t_mode.ready)
            {
                // Addresses from the network spec; only addresses found here get the block reads
                // queued below.
                List<byte> l = RequestManager.GetAddrListFromNwrkSpec();

                // Clearing first keeps actions left from the previous tick from piling up before
                // this tick's set is added.
                RequestManager.Launcher.Clear();
                RequestManager.Launcher.AddAction(RequestManager, t_req_worker_handler_type.DEV_ALL_STATE_ADVANCED_READ, new object[] { t_request_manager_req_holder_type.NONE });
                RequestManager.Launcher.AddAction(RequestManager, t_req_worker_handler_type.DEV_HWRP_READ, new object[0]);
                RequestManager.Launcher.AddAction(RequestManager, t_req_worker_handler_type.DEV_HWRP_READ, new object[0]);
                RequestManager.Launcher.AddAction(RequestManager, t_req_worker_handler_type.DEV_STATE_READ, new object[] { t_request_manager_req_holder_type.NONE });

                // The upper bound is exclusive, so this covers 0x42, 0x43 and 0x44, and the next
                // loop covers 0x46 to 0x48. Each address found in the list gets a properties read
                // followed by an advanced state read.
                for (byte i = 0x42; i < 0x45; i++)
                {
                    if (l.Contains(i))
                    {
                        RequestManager.Launcher.AddAction(RequestManager, t_req_worker_handler_type.READ_BLOCK_PROPERTIES, new object[] { i, t_request_manager_req_holder_type.NONE });
                        RequestManager.Launcher.AddAction(RequestManager, t_req_worker_handler_type.DEV_STATE_ADVANCED_READ, new object[] { i, t_request_manager_req_holder_type.NONE });
                    }
                }
                for (byte i = 0x46; i < 0x49; i++)
                {
                    if (l.Contains(i))
                    {
                        RequestManager.Launcher.AddAction(RequestManager, t_req_worker_handler_type.READ_BLOCK_PROPERTIES, new object[] { i, t_request_manager_req_holder_type.NONE });
                        RequestManager.Launcher.AddAction(RequestManager, t_req_worker_handler_type.DEV_STATE_ADVANCED_READ, new object[] { i, t_request_manager_req_holder_type.NONE });
                    }
                }

                // The clock read is addressed to the master device of the current source.
                DevAddAndReqHolderStruct mpdastruct = new DevAddAndReqHolderStruct {
                    add = Source.MstrDevID.DevAddr,
                    holder = t_request_manager_req_holder_type.NONE
                };
                RequestManager.Launcher.AddAction(RequestManager, t_req_worker_handler_type.DEV_CLOCK_READ, new object[] { mpdastruct });

                RequestManager.Launcher.Start();
            }
        }

        /// <summary>
        /// Shared by all three changed events, so any one change re-checks all three conditions.
        /// The screen control's own autoread flag is kept in step with the timer.
        /// </summary>
        private void Autoread_Controller(object sender, EventArgs e)
        {
            if (Autoread && Source != null && RequestManager != null)
            {
                ctlScreen.Autoread = true;
                Autoread_Timer.Start();
            }
            else
            {
                ctlScreen.Autoread = false;
                Autoread_Timer.Stop();
            }
        }


        /// <summary>
        /// The new source may be null; each child receives it as is.
        /// </summary>
        private void Controls_SourceChanged(object sender, ChangedEventArgs<Device_t> e)
        {
            ctlState.Source = e.New;
            ctlInfo.Source = e.New;
            ctlCommands.Source = e.New;
            ctlScreen.Source = e.New;
        }



        /// <summary>
        /// Конструктор
        /// </summary>
        public K2Control() :
            base()
        {
            DoubleBuffered = true;
            InitializeComponent();

            // Added before Autoread_Controller, so the children already hold the new source when
            // the timer starts.
            this.SourceChanged += Controls_SourceChanged;

            // A Windows Forms timer: the interval is in milliseconds and ticks run on the UI
            // thread. It stays stopped until Autoread_Controller starts it.
            Autoread_Timer = new Timer();
            Autoread_Timer.Interval = 1500;
            Autoread_Timer.Tick += Autoread_Tick;

            AutoreadChanged += Autoread_Controller;
            SourceChanged += Autoread_Controller;
            RequestManagerChanged += Autoread_Controller;

            // The buttons start disabled in the designer; these handlers enable them only once
            // both Source and RequestManager are set.
            SourceChanged += Buttons_Enable;
            RequestManagerChanged += Buttons_Enable;
        }


        // Обработчики кнопки включить/выключить
        private void btnOnOff_Click(object sender, EventArgs e)
        {
            // Any pending action is cancelled before the command is sent with fixed arguments.
            RequestManager.CancelAction();
            RequestManager.IEC61850_CommandSend(t_request_manager_req_holder_type.NONE, 0xD1, 51, 512);
        }

        // Обработчики кнопки тест
        private void btnTest_Click(object sender, EventArgs e)
        {
            // This button only cancels the current action.
            RequestManager.CancelAction();
        }

        // Обработчики кнопки сброс
        private void btnReset_Click(object sender, EventArgs e)
        {
            // Stopping and restarting pauses polling around the reset command and makes the next
            // tick come a full interval later. A timer that was already off stays off.
            bool wasRunning = Autoread_Timer.Enabled;
            if (Autoread_Timer.Enabled)
                Autoread_Timer.Stop();
            RequestManager.CancelAction();
            // Source is used without a check; the button is enabled only while Source and
            // RequestManager are set.
            RequestManager.command_req(Source.MstrDevID.DevAddr, 24, 0);
            if (wasRunning)
                Autoread_Timer.Start();

        }

        private void Buttons_Enable(object sender, EventArgs e)
        {
            btnOnOff.Enabled = (Source != null) && (RequestManager != null);
            btnTest.Enabled  = (Source != null) && (RequestManager != null);
            btnReset.Enabled = (Source != null) && (RequestManager != null);
        }

        /// <summary>
        /// Up turns automatic page flipping on and Bottom turns it off.
        /// </summary>
        private void btnPadUp_Click(object sender, EventArgs e)
        {
            ctlScreen.PagesFlipping = true;
        }

        /// <summary>
        /// Right moves the screen one page forward and Left one page back.
        /// </summary>
        private void btnPadRight_Click(object sender, EventArgs e)
        {
            ctlScreen.PageNum++;
        }

        private void btnPadLeft_Click(object sender, EventArgs e)
        {
            ctlScreen.PageNum--;
        }

        private void btnPadBottom_Click(object sender, EventArgs e)
        {
            ctlScreen.PagesFlipping = false;
        }
    }
}
