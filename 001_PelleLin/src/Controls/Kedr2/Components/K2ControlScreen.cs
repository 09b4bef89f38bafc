/*
 * Two WinForms user controls poll a Device_t once a second and show its state. K2ControlScreen
 * fills Pages in one of two ways. It can start a read script on the shared ScriptMachine and take
 * FPAScreenPages when Pages_OnScreenRead sees the script succeed. Otherwise it builds pages from
 * cached device data: IP addresses, time, firmware and per-block readings. A second timer steps
 * through the pages every five seconds. K2ControlStates finds the FPA block's indicator-driver
 * state and colours four panels from its flag bits. Both controls send each change through
 * PropertyChanged into Refresh, which redraws.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Net;
using System.Windows.Forms;
using CommClassLib.Controls;
using CommClassLib.Device;
using CommClassLib.RequestManager;
using CommClassLib.Scripts;
using CommClassLib.Utils;

namespace PelleLin.Controls.Kedr2.Components
{
    /// <summary>
    /// Shows one page of text at a time in lblScreen. Polling runs only while both Autoread is true
    /// and Source is non-null.
    /// </summary>
    public class K2ControlScreen : UserControl
    {
        /// <summary>
        /// Both singletons are static, so every instance shares them. req_manager's Connection and
        /// Mode decide on each tick whether a device read may start.
        /// </summary>
        private static ScriptMachine ScriptMachine = ScriptMachine.Instance;
        private static RequestManager_t req_manager = RequestManager_t.Instance;

        private Device_t _Source;
        /// <summary>
        /// Assigning the same device again does nothing. A different device raises SourceChanged,
        /// which reruns Autoread_Controller and so may start or stop Source_Timer.
        /// </summary>
        public Device_t Source
        {
            get { return _Source; }
            set
            {
                var old = _Source;
                var @new = value;
                if (old != @new)
                {
                    _Source = value;
                    OnSourceChanged(old, @new);
                }
            }
        }
        public event ChangedEventHandler<Device_t> SourceChanged;
        /// <summary>
        /// After SourceChanged it raises PropertyChanged, so the label is redrawn for the new
        /// device.
        /// </summary>
        protected void OnSourceChanged(Device_t o, Device_t n)
        {
            var e = new ChangedEventArgs<Device_t>(o, n);
            SourceChanged?.Invoke(this, e);
            OnPropertyChanged();
        }

        private bool _Autoread;
        /// <summary>
        /// Unlike Source, a change here raises only AutoreadChanged and not PropertyChanged, so
        /// toggling it does not redraw the label.
        /// </summary>
        public bool Autoread
        {
            get { return _Autoread; }
            set
            {
                var old = _Autoread;
                var @new = value;
                if (old != @new)
                {
                    _Autoread = value;
                    OnAutoreadChanged(old, @new);
                }
            }
        }
        public event ChangedEventHandler<bool> AutoreadChanged;
        protected void OnAutoreadChanged(bool o, bool n)
        {
            var e = new ChangedEventArgs<bool>(o, n);
            AutoreadChanged?.Invoke(this, e);
        }

        /// <summary>
        /// The constructor subscribes this to both AutoreadChanged and SourceChanged. The timer
        /// therefore runs only while Autoread is true and Source is set. Clearing either one stops
        /// it, so Source_Timer_Tick, which dereferences Source, never runs after Source is cleared.
        /// </summary>
        private void Autoread_Controller(object sender, EventArgs e)
        {
            if (Autoread && Source != null && req_manager != null)
            {
                Source_Timer.Start();
            }
            else
            {
                Source_Timer.Stop();
            }
        }

        private Timer Source_Timer;

        /// <summary>
        /// Each tick either starts a read of the device screen or, if that is not possible,
        /// rebuilds Pages from cached data. Pages_OnScreenRead completes the read path later.
        /// </summary>
        private void Source_Timer_Tick(object sender, EventArgs e)
        {
            // Copies the dictionary values into an array, so the FindAll calls below work on a
            // snapshot of this tick's states.
            var states = new Device_t.CommonDevStates[Source.StatesDict.Values.Count];
            Source.StatesDict.Values.CopyTo(states, 0);
            var fpa_states = new List<Device_t.CommonDevStates>(states);
            // The same key is used in ShowFPAinfoForm_Click, so the two must change together.
            byte fpa_block_addr = 75;//FPA_ADDRESS
            Device_t.FirmwareVersion fpa_block_fw_version = null;
            Source.BlocksFirmwareDict.TryGetValue(fpa_block_addr, out fpa_block_fw_version);
            bool updating = false;
            List<string> RetPages = new List<string>();
            // A device read is attempted only when the link is Good, the manager is ready and a
            // firmware entry for block 75 exists.
            if (req_manager.Connection == t_ConnectionStat.Good 
                && req_manager.Mode == RequestManager_t.t_mode.ready
                && fpa_block_fw_version != null)
            {
                // These limits are repeated in ShowFPAinfoForm_Click. Firmware at or below both
                // limits falls through to the locally built pages.
                if (fpa_block_fw_version.FwVer > 562992903946252 || fpa_block_fw_version.OffFwVer > 65538)
                {
                    ScriptMachine.Execute(CommScripts.ReadFPAScreen());
                    // Pages is not assigned on this path. Pages_OnScreenRead sets it when the
                    // script reports success.
                    updating = true;
                }
            }
            if (!updating)
            {
                // Cached device pages win. Local pages are composed only when FPAScreenPages is
                // empty.
                RetPages = new List<string>(Source.FPAScreenPages);
                if (RetPages.Count == 0)
                {
                    {// ip addr of CCC & FPA
                        object ip_arr_obj = null;
                        string fpa_ip = string.Empty;
                        string ccc_ip = string.Empty;
                        byte ccc_block_addr = Source.MstrDevID.DevAddr;
                        var id = new IdentityStruct(default(Device_t.enum_eth_comm_identity), -1, -1);
                        var settings = Source.GetActualSettings();
                        if (settings.Count > 0)
                        {
                            if (settings.ContainsKey(fpa_block_addr))
                            {
                                // The setting value is cast to a byte array and wrapped in
                                // IPAddress. Four bytes yield dotted IPv4 text.
                                settings[fpa_block_addr].GetSettingsField(id, out ip_arr_obj);
                                fpa_ip = new IPAddress((byte[])ip_arr_obj).ToString();
                            }
                            if (settings.ContainsKey(ccc_block_addr)
                                && req_manager.Client != null)
                            {
                                // The transport details text has the form host:port. Keeping only
                                // what precedes the first colon leaves the host.
                                ccc_ip = req_manager.Client.Transport.GetDetails().ToString();
                                ccc_ip = ccc_ip.Split(':')[0];
                            }
                        }
                        // If settings is empty or a block is absent, the matching IP stays empty
                        // and this page is still added.
                        string CCC_FPA_sreen = "                 IP-Адреса:" + "\n ЦКК: " + ccc_ip + "\n ФПА: " + fpa_ip;
                        RetPages.Add(CCC_FPA_sreen);
                    }
                    {//common info (time FW version)
                        var time = Source.dev_time;
                        string dateStr = "Дата: " + Source.dev_time.ToShortDateString();
                        dateStr += "\nВремя: " + Source.dev_time.ToLongTimeString();
                        // "___" stands in for the version when block 75 has no firmware entry.
                        dateStr += "\nВерсия ПО: " + (fpa_block_fw_version != null ? fpa_block_fw_version.OffFWstring : "___");
                        RetPages.Add(dateStr);
                    }
                    {//SFS state (optional)
                        // Adds one page per RX_TX_HF_CHANNEL block, numbered from 0, so two blocks
                        // give "#0" and "#1".
                        var sfs_rcv_states = fpa_states.FindAll(x => x.block_subtype == t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_RX_TX_HF_CHANNEL);
                        for (int block_num = 0; block_num < sfs_rcv_states.Count; block_num++)
                        {
                            string sfs_rcv_str = "Приём блока СФС#" + block_num;
                            RetPages.Add(sfs_rcv_str);
                        }
                    }
                    {//LUM transmitter state(optional)
                        string I_LF_str = "0";
                        string U_LF_str = I_LF_str;
                        string R_LF_str = I_LF_str;
                        var lum_tr_states = fpa_states.FindAll(x => x.block_subtype == t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_LPA);
                        // LPA blocks are numbered from 1 on screen. Voltage and current keep 8
                        // decimals, resistance keeps 4, so an R_LF of 12.3456789 shows as 12.3457.
                        for (int block_num = 0; block_num < lum_tr_states.Count; block_num++)
                        {
                            // Takes the first LpaWorkManagerStates_t entry in that block's utility
                            // list.
                            var t0 = (Device_t.LpaWorkManagerStates_t)lum_tr_states[block_num].BlockUtilityStatesLst.Find(x => x is Device_t.LpaWorkManagerStates_t);
                            I_LF_str = Math.Round(t0.LPA_Work_Manager_state.I_LF, 8).ToString();
                            U_LF_str = Math.Round(t0.LPA_Work_Manager_state.U_LF, 8).ToString();
                            R_LF_str = Math.Round(t0.LPA_Work_Manager_state.R_LF, 4).ToString();
                            var lum_tr_str = "       Передача ЛУМ №" + (block_num + 1) + ":"
                                        + "\nНапряжение:  " + U_LF_str + " В"
                                        + "\nСила тока:       " + I_LF_str + " А"
                                        + "\nСопр.Канала: " + R_LF_str + " ОМ";
                            RetPages.Add(lum_tr_str);
                        }
                    }
                }
                // Assigning Pages raises PropertyChanged, which redraws through Refresh.
                Pages = RetPages.ToArray();
            }
        }

        private int _PageNum;
        [Browsable(false)]
        public int PageNum
        {
            get { return _PageNum; }
            set
            {
                var old = _PageNum;
                int @new = value;
                if (@new >= Pages.Length)
                {
                    @new = 0;
                }
                if (@new < 0)
                {
                    @new = Pages.Length - 1;
                }
                if (old != @new)
                {
                    _PageNum = @new;
                    OnPropertyChanged();
                }
            }
        }

        private string[] _Pages;
        [Browsable(false)]
        public string[] Pages
        {
            get { return _Pages; }
            set
            {
                _Pages = value;
                OnPropertyChanged();
            }
        }
        /// <summary>
        /// The handler is on the static ScriptMachine, so every live instance sees every finished
        /// script. Only a successful script with signature 24 makes it copy the device's
        /// FPAScreenPages.
        /// </summary>
        private void Pages_OnScreenRead(object sender, ValueEventArgs<Script> e)
        {
            var sc = e.Value;
            if (sc.Signature == 24
                && sc.Status == ScriptStatus.Success)
            {
                Pages = Source.FPAScreenPages.ToArray();
            }
        }
        private bool _PagesFlipping;
        /// <summary>
        /// Starting and stopping are guarded by Enabled, so repeated assignments never restart a
        /// running timer.
        /// </summary>
        public bool PagesFlipping
        {
            get { return _PagesFlipping; }
            set
            {
                var old = _PagesFlipping;
                var @new = value;
                if (old != @new)
                {
                    _PagesFlipping = @new;
                    if (@new && !PageNum_Timer.Enabled)
                    {
                        PageNum_Timer.Start();
                    }
                    else if (!@new && PageNum_Timer.Enabled)
                    {
                        PageNum_Timer.Stop();
                    }
                    OnPropertyChanged();
                }
            }
        }

        private Timer PageNum_Timer;
        /// <summary>
        /// Wrapping past the last page is left to the PageNum setter.
        /// </summary>
        private void PageNum_Timer_Tick(object sender, EventArgs e)
        {
            PageNum++;
        }

        public event EventHandler PropertyChanged;
        /// <summary>
        /// Every state change funnels here. The constructor hooks Refresh to it.
        /// </summary>
        protected void OnPropertyChanged()
        {
            var e = new EventArgs();
            PropertyChanged?.Invoke(this, e);
        }

        /// <summary>
        /// Pages is set to an empty array before PagesFlipping starts the flip timer, so the
        /// PageNum setter and Refresh always find a non-null array. Refresh is subscribed only at
        /// the end, so no redraw runs during construction.
        /// </summary>
        public K2ControlScreen()
        {
            InitializeComponent();

            Source_Timer = new Timer();
            Source_Timer.Interval = 1000;
            Source_Timer.Tick += Source_Timer_Tick;
            AutoreadChanged += Autoread_Controller;
            SourceChanged += Autoread_Controller;
            Pages = new string[0];
            PageNum_Timer = new Timer();
            PageNum_Timer.Interval = 5000;
            PageNum_Timer.Tick += PageNum_Timer_Tick;
            // Flipping is on by default, so the page timer is running as soon as the control
            // exists.
            PagesFlipping = true;
            ScriptMachine.ExecutableScriptFinished += new ValueEventHandler<Script>(Pages_OnScreenRead);
            PropertyChanged += new EventHandler(Refresh);
            Disposed += OnDisposed;
        }

        /// <summary>
        /// The ScriptMachine event is static and would keep referencing this control after
        /// disposal. Removing a new delegate with the same target and method detaches the original,
        /// because delegates compare by target and method.
        /// </summary>
        void OnDisposed(object sender, EventArgs e)
        {
            Source_Timer.Dispose();
            PageNum_Timer.Tick -= PageNum_Timer_Tick;
            ScriptMachine.ExecutableScriptFinished -= new ValueEventHandler<Script>(Pages_OnScreenRead);
            PropertyChanged -= new EventHandler(Refresh);
        }

        /// <summary>
        /// PropertyChanged can be raised from the ScriptMachine event as well as from the timers.
        /// When called off the UI thread, this re-enters itself on the UI thread through Invoke
        /// before touching lblScreen.
        /// </summary>
        protected void Refresh(Object obj, EventArgs e)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new DoRefresh(Refresh));
                return;
            }
            Refresh();
        }
        delegate void DoRefresh();

        public override void Refresh()
        {
            // The bounds check covers the empty Pages array and a PageNum left over from a longer
            // set of pages.
            if (PageNum < Pages.Length && PageNum >= 0)
            {
                lblScreen.Text = Pages[PageNum];
            }
            base.Refresh();
        }

        private FPAinfoForm FPAinfoForm;

        /// <summary>
        /// Reuses the existing form while it is still created. Once it has been closed and its
        /// handle destroyed, a fresh form replaces it.
        /// </summary>
        private void ShowFPAinfoForm()
        {
            if (this.FPAinfoForm != null)
            {
                if (this.FPAinfoForm.Created)
                {
                    this.FPAinfoForm.Activate();
                    this.FPAinfoForm.Show();
                }
                else
                {
                    this.FPAinfoForm = new FPAinfoForm();
                    this.FPAinfoForm.Activate();
                    this.FPAinfoForm.Show();
                }
            }
            else
            {
                this.FPAinfoForm = new FPAinfoForm();
                this.FPAinfoForm.Show();
            }
        }

        /// <summary>
        /// The label and the panel both route clicks here. The form opens only for firmware above
        /// the same limits that enable the screen read in Source_Timer_Tick.
        /// </summary>
        private void ShowFPAinfoForm_Click(object sender, EventArgs e)
        {
            byte fpa_block_addr = 75;//FPA_ADDRESS
            Device_t.FirmwareVersion fpa_block_fw_version = null;
            Source.BlocksFirmwareDict.TryGetValue(fpa_block_addr, out fpa_block_fw_version);
            if (fpa_block_fw_version != null)
            {
                if (fpa_block_fw_version.FwVer > 562992903946252 || fpa_block_fw_version.OffFwVer > 65538)
                {
                    ShowFPAinfoForm();
                }
            }
        }

        #region Component Designer generated code
        private IContainer components = null;
        private Label lblScreen;
        private CustomPanel pnlScreen;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.lblScreen = new Label();
            this.pnlScreen = new CustomPanel();
            this.SuspendLayout();
            // 
            // lblScreen
            // 
            this.lblScreen.BackColor = SystemColors.Desktop;
            this.lblScreen.Font = new Font("Lucida Console", 10.5F);
            this.lblScreen.ForeColor = Color.White;
            this.lblScreen.Location = new Point(6, 10);
            this.lblScreen.Margin = new Padding(6);
            this.lblScreen.Name = "lblScreen";
            this.lblScreen.Size = new Size(183, 57);
            this.lblScreen.TabIndex = 20;
            this.lblScreen.TextAlign = ContentAlignment.MiddleCenter;
            this.lblScreen.Click += new EventHandler(this.ShowFPAinfoForm_Click);
            // 
            // pnlScreen
            // 
            this.pnlScreen.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Left)));
            this.pnlScreen.BackColor = SystemColors.Desktop;
            this.pnlScreen.LineWidth = 1.5F;
            this.pnlScreen.Location = new Point(0, 0);
            this.pnlScreen.Margin = new Padding(20);
            this.pnlScreen.Name = "pnlScreen";
            this.pnlScreen.Size = new Size(195, 74);
            this.pnlScreen.Smoothing = 0.25F;
            this.pnlScreen.TabIndex = 19;
            this.pnlScreen.Text = "rctIndi";
            this.pnlScreen.Click += new EventHandler(this.ShowFPAinfoForm_Click);
            // 
            // K2ControlScreen
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.lblScreen);
            this.Controls.Add(this.pnlScreen);
            this.Name = "K2ControlScreen";
            this.Size = new Size(195, 74);
            this.ResumeLayout(false);
        }
        #endregion
    }

    //Data Section
    public class K2ControlScreenPage
    {
        public readonly List<string> Names;
        public readonly List<object> Objects;

        /// <summary>
        /// The two lists are public and readonly, so callers fill them directly. Entries pair up by
        /// index.
        /// </summary>
        public K2ControlScreenPage()
        {
            Names = new List<string>();
            Objects = new List<object>();
        }

        /// <summary>
        /// The shorter list is padded with empty text. Names ["A","B"] with Objects [1] gives "A:
        /// 1\nB: \n".
        /// </summary>
        public override string ToString()
        {
            string s = "";
            var len = Math.Max(Names.Count, Objects.Count);
            for (int i = 0; i < len; i++)
            {
                string sName = "";
                if (i < Names.Count)
                {
                    sName = Names[i];
                }
                string sObj = "";
                if (i < Objects.Count)
                {
                    sObj = Objects[i].ToString();
                }
                s = s + sName + ": " + sObj + "\n";
            }
            return s;
        }
    }   
}

namespace PelleLin.Controls.Kedr2.Components
{   
    /// <summary>
    /// Shows four indicator lamps driven by the FPA indicator-driver flags of Source.
    /// </summary>
    public class K2ControlStates : UserControl
    {
        #region Source
        Device_t _Source;
        /// <summary>
        /// Монитор
        /// </summary>
        public Device_t Source
        {
            get { return _Source; }
            set
            {
                var old = _Source;
                var @new = value;
                if (old != @new)
                {
                    _Source = value;
                    OnSourceChanged(old, @new);
                }
            }
        }
        public event ChangedEventHandler<Device_t> SourceChanged;
        /// <summary>
        /// The timer starts only when a device first appears and stops only when it is cleared.
        /// Swapping one device for another leaves it running.
        /// </summary>
        protected void OnSourceChanged(Device_t o, Device_t n)
        {
            if(o == null && n != null)
            {
                Source_Timer.Start();
            }
            else if (o != null && n == null)
            {
                Source_Timer.Stop();
            }
            var e = new ChangedEventArgs<Device_t>(o, n);
            SourceChanged?.Invoke(this, e);
            OnPropertyChanged();
        }
        private Timer Source_Timer;
        /// <summary>
        /// Picks the first state whose subtype is DEV_SUBTYPE_FPA. If there is no such block or no
        /// FpaIndiDriverStates entry, it returns and State keeps its previous value.
        /// </summary>
        private void Source_Timer_Tick(object sender, EventArgs e)
        {
            Device_t.CommonDevStates fpaIndState = null;
            var states = new Device_t.CommonDevStates[Source.StatesDict.Values.Count];
            Source.StatesDict.Values.CopyTo(states, 0);
            for (int i = 0; i < states.Length; i++)
            {
                var s = states[i];
                if (s.block_subtype == t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_FPA)
                {
                    fpaIndState = s;
                    break;
                }
            }
            if (fpaIndState == null)
            {
                return;
            }
            var indDrvState =
            (Device_t.FpaIndiDriverStates)fpaIndState.BlockUtilityStatesLst
                .Find(x => x is Device_t.FpaIndiDriverStates);
            if (indDrvState == null)
            {
                return;
            }
            ((Device_t.UtilityStates)indDrvState).TryParse();
            // TryParse runs first, so State is read after the driver state has been parsed.
            var curInd = indDrvState.State;
            if (indDrvState != null)
            {
                curInd = indDrvState.State;
            }
            // Assigning an equal value raises nothing, so Refresh runs only when the flags
            // actually change.
            State = curInd;
        }
        #endregion

        #region UI
        Device_t.FpaIndiState _State;
        public Device_t.FpaIndiState State
        {
            get { return _State; }
            set
            {
                var old = _State;
                var @new = value;
                if (old != @new)
                {
                    _State = value;
                    OnPropertyChanged();
                }
            }
        }
        #endregion

        #region INotifyPropertyChanged
        public event EventHandler PropertyChanged;
        protected void OnPropertyChanged()
        {
            var e = new EventArgs();
            PropertyChanged?.Invoke(this, e);
        }
        #endregion
        public K2ControlStates()
        {
            InitializeComponent();

            Source_Timer = new Timer();
            Source_Timer.Interval = 1000;
            Source_Timer.Tick += Source_Timer_Tick;

            PropertyChanged += new EventHandler(Refresh);
        }

        /// <summary>
        /// Adapts the PropertyChanged signature to the parameterless Refresh.
        /// </summary>
        protected void Refresh(Object obj, EventArgs e)
        {
            Refresh();
        }

        /// <summary>
        /// Each flag drives one panel independently. For example, FaultChannel together with
        /// Working turns pnlChannel red and pnlWorking SpringGreen, and pnlUPASK and pnlWarning
        /// black. pnlDamage is never recoloured.
        /// </summary>
        public override void Refresh()
        {
            var newColor = Color.Black;
            if ((State & Device_t.FpaIndiState.FaultChannel) == Device_t.FpaIndiState.FaultChannel)
            {
                newColor = Color.Red;
            }
            else
            {
                newColor = Color.Black;
            }
            pnlChannel.BackColor = newColor;
            if ((State & Device_t.FpaIndiState.FaultUpask) == Device_t.FpaIndiState.FaultUpask)
            {
                newColor = Color.Red;
            }
            else
            {
                newColor = Color.Black;
            }
            pnlUPASK.BackColor = newColor;
            if ((State & Device_t.FpaIndiState.Warning) == Device_t.FpaIndiState.Warning)
            {
                newColor = Color.Yellow;
            }
            else
            {
                newColor = Color.Black;
            }
            pnlWarning.BackColor = newColor;
            if ((State & Device_t.FpaIndiState.Working) == Device_t.FpaIndiState.Working)
            {
                newColor = Color.SpringGreen;
            }
            else
            {
                newColor = Color.Black;
            }
            pnlWorking.BackColor = newColor;
            base.Refresh();
        }

        #region Component Designer generated code
        private IContainer components = null;
        private Label lblChannel;
        private Label lblUPASK;
        private CustomPanel pnlChannel;
        private CustomPanel pnlDamage;
        private CustomPanel pnlUPASK;
        private Label lblDamage;
        private Label lblWarning;
        private CustomPanel pnlWarning;
        private Label lblWork;
        private CustomPanel pnlWorking;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.lblChannel = new Label();
            this.lblUPASK = new Label();
            this.pnlChannel = new CustomPanel();
            this.pnlDamage = new CustomPanel();
            this.pnlUPASK = new CustomPanel();
            this.lblDamage = new Label();
            this.lblWarning = new Label();
            this.pnlWarning = new CustomPanel();
            this.lblWork = new Label();
            this.pnlWorking = new CustomPanel();
            this.pnlDamage.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblChannel
            // 
            this.lblChannel.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Left)));
            this.lblChannel.Location = new Point(114, 3);
            this.lblChannel.Name = "lblChannel";
            this.lblChannel.Size = new Size(78, 23);
            this.lblChannel.TabIndex = 34;
            this.lblChannel.Text = "КАНАЛ";
            this.lblChannel.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // lblUPASK
            // 
            this.lblUPASK.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Left)));
            this.lblUPASK.Location = new Point(114, 27);
            this.lblUPASK.Name = "lblUPASK";
            this.lblUPASK.Size = new Size(78, 23);
            this.lblUPASK.TabIndex = 33;
            this.lblUPASK.Text = "УПАСК";
            this.lblUPASK.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // pnlChannel
            // 
            this.pnlChannel.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Left)));
            this.pnlChannel.BackColor = Color.Black;
            this.pnlChannel.ForeColor = Color.Black;
            this.pnlChannel.LineWidth = 2F;
            this.pnlChannel.Location = new Point(4, 5);
            this.pnlChannel.Margin = new Padding(6);
            this.pnlChannel.Name = "pnlChannel";
            this.pnlChannel.Size = new Size(24, 12);
            this.pnlChannel.Smoothing = 0.5F;
            this.pnlChannel.TabIndex = 24;
            this.pnlChannel.Text = "rctIndi";
            // 
            // pnlDamage
            // 
            this.pnlDamage.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Left)));
            this.pnlDamage.Controls.Add(this.pnlChannel);
            this.pnlDamage.Controls.Add(this.pnlUPASK);
            this.pnlDamage.LineWidth = 1.5F;
            this.pnlDamage.Location = new Point(81, 5);
            this.pnlDamage.Margin = new Padding(6);
            this.pnlDamage.Name = "pnlDamage";
            this.pnlDamage.Size = new Size(32, 45);
            this.pnlDamage.Smoothing = 0.25F;
            this.pnlDamage.TabIndex = 31;
            this.pnlDamage.Text = "rctIndi";
            // 
            // pnlUPASK
            // 
            this.pnlUPASK.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Left)));
            this.pnlUPASK.BackColor = Color.Black;
            this.pnlUPASK.ForeColor = Color.Black;
            this.pnlUPASK.LineWidth = 2F;
            this.pnlUPASK.Location = new Point(4, 29);
            this.pnlUPASK.Margin = new Padding(6);
            this.pnlUPASK.Name = "pnlUPASK";
            this.pnlUPASK.Size = new Size(24, 12);
            this.pnlUPASK.Smoothing = 0.5F;
            this.pnlUPASK.TabIndex = 23;
            this.pnlUPASK.Text = "rctIndi";
            // 
            // lblDamage
            // 
            this.lblDamage.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Left)));
            this.lblDamage.Location = new Point(3, 17);
            this.lblDamage.Name = "lblDamage";
            this.lblDamage.Size = new Size(76, 23);
            this.lblDamage.TabIndex = 32;
            this.lblDamage.Text = "НЕИСПР.";
            this.lblDamage.TextAlign = ContentAlignment.MiddleRight;
            // 
            // lblWarning
            // 
            this.lblWarning.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Left)));
            this.lblWarning.Location = new Point(3, 54);
            this.lblWarning.Name = "lblWarning";
            this.lblWarning.Size = new Size(76, 23);
            this.lblWarning.TabIndex = 29;
            this.lblWarning.Text = "ПРЕДУПР.";
            this.lblWarning.TextAlign = ContentAlignment.MiddleRight;
            // 
            // pnlWarning
            // 
            this.pnlWarning.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Left)));
            this.pnlWarning.BackColor = Color.Black;
            this.pnlWarning.ForeColor = Color.Black;
            this.pnlWarning.LineWidth = 2F;
            this.pnlWarning.Location = new Point(85, 59);
            this.pnlWarning.Margin = new Padding(6);
            this.pnlWarning.Name = "pnlWarning";
            this.pnlWarning.Size = new Size(24, 12);
            this.pnlWarning.Smoothing = 0.5F;
            this.pnlWarning.TabIndex = 30;
            this.pnlWarning.Text = "rctIndi";
            // 
            // lblWork
            // 
            this.lblWork.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Left)));
            this.lblWork.Location = new Point(3, 78);
            this.lblWork.Name = "lblWork";
            this.lblWork.Size = new Size(76, 23);
            this.lblWork.TabIndex = 27;
            this.lblWork.Text = "РАБОТА";
            this.lblWork.TextAlign = ContentAlignment.MiddleRight;
            // 
            // pnlWorking
            // 
            this.pnlWorking.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Left)));
            this.pnlWorking.BackColor = Color.Black;
            this.pnlWorking.ForeColor = Color.Black;
            this.pnlWorking.LineWidth = 2F;
            this.pnlWorking.Location = new Point(85, 83);
            this.pnlWorking.Margin = new Padding(6);
            this.pnlWorking.Name = "pnlWorking";
            this.pnlWorking.Size = new Size(24, 12);
            this.pnlWorking.Smoothing = 0.5F;
            this.pnlWorking.TabIndex = 28;
            this.pnlWorking.Text = "rctIndi";
            // 
            // K2ControlStates
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.lblChannel);
            this.Controls.Add(this.lblUPASK);
            this.Controls.Add(this.pnlDamage);
            this.Controls.Add(this.lblDamage);
            this.Controls.Add(this.lblWarning);
            this.Controls.Add(this.pnlWarning);
            this.Controls.Add(this.lblWork);
            this.Controls.Add(this.pnlWorking);
            this.Name = "Kedr2States";
            this.Size = new Size(195, 104);
            this.pnlDamage.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion
    }
}

namespace PelleLin
{
    /// <summary>
    /// Nothing is first, so default(CtlTestMods) and an unset field of this type equal Nothing.
    /// </summary>
    public enum CtlTestMods
    {
        Nothing,
        SendCmd,
        StartCmd,
        Relay
    }
}
