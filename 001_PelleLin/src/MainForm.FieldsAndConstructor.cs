/*
 * Main window state and event wiring: the constructor connects the shared device model, request
 * manager, script machine, view manager and report manager to UI handlers, hides several tabs, and
 * loads blank.ini. A 500 ms timer polls the session state and the link status, and redraws the
 * title, status strip and start-page text only when either changes. A 2500 ms timer refills the
 * address combo boxes when the network-spec address list changes. Switching tabs clears the
 * launcher queue and queues the scripts or launcher actions that read what the new tab shows.
 * Progress from the request manager, report manager and script machine all drives one shared
 * progress bar, label and cancel button.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using CommClassLib;
using CommClassLib.Device;
using CommClassLib.Device.DevDataTypes;
using CommClassLib.ErrorsAndWarnings;
using CommClassLib.INI;
using CommClassLib.ReportManager;
using CommClassLib.RequestManager;
using CommClassLib.Scripts;
using CommClassLib.UserControls;
using CommClassLib.Utils;
using CommClassLib.ViewManager;

namespace PelleLin
{
    public partial class MainForm : Form
    {
        private List<BlocksGroup>      lst_block_group_hwrp  = new List<BlocksGroup>();
        private bool                   IsFirstUpdateHWRP     = true;
        private SettingsLimitsManager  settingsLimitsManager = SettingsLimitsManager.Instance;
        private bool                   IsFirstUpdateSettings = true;
        private BlankSettingsIni       BlankSettings         = new BlankSettingsIni();
        private List<BlocksGroup>      lst_block_group_settings = new List<BlocksGroup>();
        private bool                   IsFirstUpdate         = true;
        /// <summary>
        /// Folder of the running assembly; LoadBlankIni looks for blank.ini here.
        /// </summary>
        private string                 InitPath              = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
        private Device_t               Device                = Device_t.Instance;
        private RequestManager_t       RequestManager        = RequestManager_t.Instance;
        private ViewManager            view_manager          = ViewManager.Instance;
        private ReportManager          report_manager        = ReportManager.Instance;
        private bool                   isFirstReadSeting     = true;
        private List<HardwareInfoGroup> lstHardwareInfoGroup = new List<HardwareInfoGroup>();
        private List<byte>             lstAllAdd             = new List<byte>();
        private Point                  btnLoc                = new Point(0, 0);
        private int                    time_limit            = 180;
        private List<DropOutGroupRadioBox> lst_groupRadioBoxes = new List<DropOutGroupRadioBox>();
        private List<TestTypesEnum>    lst_testTypes         = new List<TestTypesEnum>();
        private Dictionary<string, string>    dict_addr_name      = new Dictionary<string, string>();
        private Dictionary<string, delay_dat> dict_name_avg_delay = new Dictionary<string, delay_dat>();

        public MainForm()
        {
            // The shared script machine is taken before any init method runs, so the handlers
            // wired below can queue into it.
            this.ScriptMachine = ScriptMachine.Instance;
            // A WinForms Timer raises Tick on the UI message loop. Enabling it here means
            // log_timer_Tick starts only after the constructor returns and the message loop runs.
            this.timer = new Timer();
            this.timer.Interval        = 500;
            this.timer.Enabled         = true;
            this.timer.Tick           += log_timer_Tick;
            this.InitializeComponent();
            // Must follow InitializeComponent, because it needs the tSDDBAttention drop-down that
            // the designer code creates.
            this.warningsIndicate = new WarningsIndicate(this.tSDDBAttention);
            this.InitViewEditPans();
            this.InitBlockStateShow();
            this.InitBlockSettings();
            this.InitTabSettings();



            //HWRP - раздел
            this.InitTabHWRP();
            this.InitBlockHWRP();
            this.Init_LogShowTab();
            this.Init101SettingsTab();
            this.InitCedar2Testing();
            this.InitRequestsTab();
            this.InitBlockStateAdvancedTab();
            this.InitBlockStateAdvanced();
            this.InitHardwareTab();
            this.UpdateLinkStatusHandler += this.UpdateLinkStatus;
            // Binds the (sender, e) overload of UpdateLinkStatus, which marshals onto the UI
            // thread with Invoke before redrawing.
            this.RequestManager.LinkStatusChanged += this.UpdateLinkStatus;
            this.RequestManager.ConnectionChanged += this.ConnectionBreakdown_OnConnectionChanged;
            this.RequestManager.From2deviceReadCommonContextDelegate += this.req_manager_OnReadCommonContex;
            this.RequestManager.OnActionProgressChanged += this.req_manager_OnActionProgressChanged;
            this.RequestManager.From2deviceReqStructVersionsDelegate += this.ReqManager_From2DeviceStructVersionsRead;
            this.ScriptMachine.ExecutableScriptChanged += this.ShowPrmStateString_ExecutableScriptChanged;
            // Each device-state read result refreshes the receive-service indicator in the status
            // strip.
            this.RequestManager.From2deviceReqDevStateReadDelegate += this.ShowPrmStateString;
            // Every tab change queues a settings read and an advanced-state read unless a script
            // with the same signature is already on the stack.
            this.tabControl1.SelectedIndexChanged += this.PrmState_Autoread;
            // Инициализация менеджера запросов
            this.RequestManager.OnStartAction  += this.req_manager_OnStartAction;
            this.RequestManager.OnEndAction    += this.req_manager_OnEndAction;
            view_manager.RefreshViewDelegate   += this.ViewRefresh;
            // Held only by its own Tick closure. Each tick compares the address list and refills
            // the combo boxes only when the list differs.
            var timer_req = new Timer();
            timer_req.Tick     += (sender, e) => { this.RefillAddrsComboboxes(); };
            timer_req.Interval  = 2500;
            timer_req.Start();

            this.ScriptMachine.TextChanged     += this.ScriptMachine_TextChanged;
            this.ScriptMachine.ProgressChanged += this.ScriptMachine_ProgressChanged;

            this.report_manager.OnActionProgressChanged += this.report_manager_OnActionProgressChanged;
            this.report_manager.OnEndAction             += this.report_manager_OnEndAction;
            this.report_manager.OnStartAction           += this.report_manager_OnStartAction;
            
            // Sets the status strip and start-page text once, before any link event arrives.
            this.UpdateLinkStatus();
            ctlFirmware.Enabled = true;
            
            // TabPages.Remove detaches a page without disposing it, so these fields still refer to
            // live pages that can be added back.
            this.tabControl1.TabPages.Remove(this.tabP_Blank);
            this.tabControl1.TabPages.Remove(this.tabPFirmware); //чтобы закрыло вкладку обновления ПО
            this.tabControl1.TabPages.Remove(this.tabP_Schema);
            this.tabControl1.TabPages.Remove(this.tabP_101Settings);
            this.tcSettings.TabPages.Remove(this.tpSettingsOld);

            // The logic-scheme control gets its source even though its tab is removed right after.
            ctlLogicScheme.Source = this.Device.LogicScheme;
            this.tabControl1.TabPages.Remove(this.tpLgSch);
            this.tabControl1.TabPages.Remove(this.tpRouting);
            this.tabControl1.TabPages.Remove(this.tabPage1);
            this.tabControl1.TabPages.Remove(this.tabLog);
            this.tabControl1.TabPages.Remove(this.tabP_HWRParameters);
            this.pictureBox1.Image             = Properties.Resources.start_logo;
            this.label1.Visible                = false;
            this.label4.Text                   = "Сейчас Вам доступны следующие действия:";
            this.checkBox1.Text                = "Исполнительная схема соответствует проектной.";
            this.настройкиПрограммыToolStripMenuItem.Visible = false;
            this.InitTstTab();

            // Placed at (200,200) on tabPage1, which was removed from the tab control above.
            var show_hide_control = new ShowHideControl();
            show_hide_control.Location = new Point(200,200);
            tabPage1.Controls.Add(show_hide_control);

            this.k2Control.Dispose();
            this.tabControl1.TabPages.Remove(this.tpKedr);
            // Runs after all wiring. When blank.ini exists, it replaces BlankSettings and
            // overwrites Device.dc_info with the stored value.
            this.LoadBlankIni();
            this.btnReconnect.Dispose();
        }

        private void ConnectionBreakdown_OnConnectionChanged(object sender, ChangedEventArgs<t_ConnectionStat> e)
        {
            // Only a Good-to-Error transition is reported. Every other transition, including
            // Error-to-Good, does nothing.
            if (e.Old == t_ConnectionStat.Good && e.New == t_ConnectionStat.Error)
            {
                string op       = this.ts_progress_label.Text;
                string capt_str = "Ошибка";
                string text_str = "Соединение с аппаратом было разорвано.";
                // The progress label still holds the text of the running operation, so a non-empty
                // label adds a second line naming what was interrupted.
                if (op.Length > 0)
                {
                    text_str = text_str + "\nПрервана операция: ''" + op + "''";
                }
                // In developer mode the break is silent.
                if (!CommonUtils.DevModeIsOn)
                {
                    MessageBox.Show(text_str, capt_str, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                return;
            }
        }

        private void ShowPrmStateString_ExecutableScriptChanged(object sender, ChangedEventArgs<Script> e)
        {
            // Fires when a script with signature 10 stops being the executing one, which is the
            // signature PrmState_Autoread checks before queueing ReadAdvStates. The indicator is
            // then redrawn from the states just read. Invoke moves the redraw onto the UI thread.
            if (e.Old != null && e.Old.Signature == 10U)
            {
                this.Invoke((MethodInvoker) (() => this.ShowPrmStateString(t_request_manager_req_holder_type.MAIN_FORM)));
            }
        }

        private void ShowPrmStateString(t_request_manager_req_holder_type holder = t_request_manager_req_holder_type.MAIN_FORM)
        {
            tssPrmState.Visible = true;
            Device_t.CommonDevStates tl_prm = null;
            // Copies the dictionary values into an array first, so the search runs over a snapshot
            // rather than the live collection.
            Device_t.CommonDevStates[] arr  = new Device_t.CommonDevStates[this.Device.StatesDict.Values.Count];
            this.Device.StatesDict.Values.CopyTo(arr, 0);
            // Takes the first block whose subtype is the RX/TX HF channel. If there is none, the
            // service is shown as taken out.
            foreach (var item in arr)
            {
                if (item.block_subtype == t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_RX_TX_HF_CHANNEL)
                {
                    tl_prm = item;
                    break;
                }
            }
            if (tl_prm == null)
            {
                tssPrmState.Text = "Служба ПРМ выведена";
                tssPrmState.Image = Properties.Resources.NotConnected;
                return;
            }

            // Find returns null when the block has no FpaIndiDriverStates entry; the indicator
            // is then left as it is.
            Device_t.FpaIndiDriverStates state_obj = tl_prm.BlockUtilityStatesLst.Find(x
                => x is Device_t.FpaIndiDriverStates) as Device_t.FpaIndiDriverStates;
            if (state_obj == null)
            {
                return;
            }
            int state = (int) state_obj.State;
            // Bit 7 of the driver state marks the service as taken out. For example, State 0x81
            // gives 129 & 128 = 128, so it shows "out"; State 0x01 gives 0, so it shows "in".
            if ((state & 128) == 128)
            {
                tssPrmState.Text = "Служба ПРМ выведена";
                tssPrmState.Image = Properties.Resources.NotConnected;
            }
            else
            {
                tssPrmState.Text = "Служба ПРМ введена";
                tssPrmState.Image = Properties.Resources.Connected;
            }
        }

        private void PrmState_Autoread(object sender, EventArgs e)
        {
            // The stack checks keep repeated tab changes from queueing the same read twice:
            // signature 15 guards the settings read and signature 10 guards the advanced-state
            // read.
            if (!this.ScriptMachine.Stack.Any(itm => itm.Signature == 15U))
            {
                this.ScriptMachine.Queue(CommScripts.ReadSettings());
            }
            if (!this.ScriptMachine.Stack.Any(itm => itm.Signature == 10U))
            {
                this.ScriptMachine.Queue(CommScripts.ReadAdvStates());
            }
        }

        private void k2Control_PageChanged(object sender, EventArgs e)
        {
            // Any page change turns off the periodic state-update checkbox first.
            this.cbStatesUpdate.Checked = false;
            // Entering the tpKedr page turns autoread on and returns. Leaving it with autoread on
            // turns autoread off and cancels the running request-manager action if the connection
            // is good.
            if (!k2Control.Autoread && tabControl1.SelectedTab == tpKedr)
            {
                k2Control.Autoread = true;
                return;
            }
            if (k2Control.Autoread && tabControl1.SelectedTab != tpKedr)
            {
                k2Control.Autoread = false;
                if (RequestManager.Connection == t_ConnectionStat.Good)
                {
                    RequestManager.CancelAction();
                }
            }
        }

        private void LoadBlankIni()
        {
            // If the file is missing, BlankSettings keeps its freshly constructed default and
            // Device.dc_info is left unchanged.
            if (File.Exists(this.InitPath + "\\blank.ini"))
            {
                this.BlankSettings = InitialSettingsBase.Read(this.InitPath + "\\blank.ini", typeof (BlankSettingsIni)) as
                        BlankSettingsIni;
                this.Device.dc_info = this.BlankSettings.dc_info;
            }
        }

        private void SaveBlankIni()
        {
            // Copies the device's current dc_info into the settings before writing, so the next
            // LoadBlankIni restores it. The path matches InitPath, so both methods use the same
            // file.
            this.BlankSettings.dc_info = this.Device.dc_info;
            var path                   = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            this.BlankSettings.Write(path + "\\blank.ini");
        }

        private void req_manager_OnReadCommonContex(t_request_manager_req_holder_type holder)
        {
            // 255 means no session. In that case the connected label keeps its previous text.
            if (this.Device.session_info.State != 255)
            {
                string ip = this.RequestManager.Client.Transport.GetDetails().ToString();
                // The port is stripped only when it has exactly four characters. For "host:4444",
                // the colon is at 4 and i = 5, so 9 - 5 = 4 and the result is "host". A
                // three-digit port stays in the string.
                int    i  = ip.LastIndexOf(':') + 1;

                if (i > 0 && (ip.Length - i) == 4)
                {
                    ip = ip.Substring(0, i - 1);
                }
                this.tsslConnectionStatusOk.Text = "Подключено" + " [IP:" + ip + "]";
            }
        }

        private void InitViewEditPans()
        {
            this.panel3.AutoScroll = true;
        }

        /// <summary>
        /// Starts at 255, the value the code treats as "no session". The first timer tick that sees
        /// any other state therefore runs UpdateControlsByAcessRightsLevel.
        /// </summary>
        private int      OldDevState     = 0xff;
        /// <summary>
        /// Starts at status_none. The first tick with any other link status redraws the link
        /// indicators.
        /// </summary>
        private t_status OldLinkStatus   = t_status.status_none;
        private int      socket_port_num = 44444;
        private string   launcher_ip     = string.Empty;

        private ScriptMachine           ScriptMachine;
        private WarningsIndicate        warningsIndicate;
        private ExchangeDiagnosticForm  ExchangeDiagnosticForm;
        private fmLimitsEditor          FmLimitsEditor;
        private Timer                   timer;
        private Timer                   tm_state_update;
        private UpdateLinkStatusDelegate UpdateLinkStatusHandler;

        private BlocksGroup             activeBlockGroup_hwrp;
        private BlocksGroup             activeBlockGroup_advState;
        private DropOutGroupRadioBox    activeBlockGroup_testing;
        private List<BlocksGroup>       lst_block_group;
        private List<byte>              old_spec_sett_tab;
        private List<byte>              old_addr_lst;
        private TabPage                 tcSettings_PrevPage;

        private bool     fmClosing;
        private bool     no_auth;
        private bool     need_cabinet_data;
        private bool     need_cheek_version_structures;
        private bool     _TestingMode;
        /// <summary>
        /// Grows by the timer interval (500 ms per tick) on every visible tick while the device is
        /// not connected in boot mode. Only the increment is shown here.
        /// </summary>
        private int      PingPeriodCntr;
        private DateTime DbgTime;

        // Положение групп блоков в списках вкладок
        private int drgb_X, start_drgb_Y, drgb_Y_counter;
        private int drgb_X_settings, start_drgb_Y_settings, drgb_Y_counter_settings;
        private int drgb_X_testing, start_drgb_Y_testing, drgb_Y_counter_testing;
        private int drgb_width;

        // Вкладка настроек МЭК 60870-5-101
        private List<Label>   lstParam101Name;
        private List<Control> lstParam101Val;
        /// <summary>
        /// Grid steps, in pixels, between parameter rows on the 60870-5-101 settings page.
        /// </summary>
        private const int     X_STEP = 10;
        private const int     Y_STEP = 25;

        // Проверка шлейфа
        private Dictionary<string, object[]> cbLoopTest_Dict;

        // Запись исполнительной схемы (устаревшая вкладка)
        private WriteSchOnDeviceProcess write_process;
        private WriteSchOnDeviceProcess write_process_last;
        private int        timer_counter;
        private const int  time_limit_const = 20;
        private DeviceCommMx commMx;
        private DeviceCommMx commMx_for_backup;
        private CommClassLib.SchEditor.DescriberParser SchParser;
        private CommClassLib.SchEditor.CmdDescrStruct  SchDescriber;
        private List<CommClassLib.SchEditor.CmdDescrStruct> CmdList = new List<CommClassLib.SchEditor.CmdDescrStruct>();
        private CbntNtwrk CbntNtwrkSpec = new CbntNtwrk();

        // Панели стартовой вкладки и списка сессий
        private const int LB_HEIGHT = 20;
        private const int SPACE_X   = 10;
        private const int PAN_LOC_X = 240;
        private const int PAN_LOC_Y = 115;

        // Внутренние константные настройки интерфейса управления блоками
        //---------------------------------------------------------------
        private int DRGB_RIGHT_MARGIN = 30;

        private int DRGB_HSPACE = 10;
        private int DRGB_HEIGHT = 20;

        private int
                DRGB_START_X = 9;

        private int DRGB_START_Y = 15;

        private void log_timer_Tick(object sender, EventArgs e)
        {
            // While a script with signature 43 is executing, the whole tick is skipped, as it is
            // while the form is hidden.
            bool inBootLoaderMode = this.ScriptMachine.ExecutableScript != null
                    && this.ScriptMachine.ExecutableScript.Signature == 43;

            if (this.Visible && !inBootLoaderMode)
            {
                // need_cheek_version_structures is a one-shot flag. It is cleared before queueing,
                // so the pair is added only once per time the flag is set.
                if (NeedCabinetData && need_cheek_version_structures)
                {
                    need_cheek_version_structures = false;
                    // The launcher is stopped before actions are added and started again
                    // afterwards, so the new pair is queued as one batch. The state read goes
                    // first: the end of the structure-version read starts the full read chain
                    // (ReqManager_From2DeviceStructVersionsRead), and a request still running
                    // beside it would take the place of the chain's first one (the master's
                    // address read), so the chain would go on at the default address.
                    this.RequestManager.Launcher.Stop();
                    this.RequestManager.Launcher.AddAction(
                            RequestManager, t_req_worker_handler_type.DEV_STATE_READ,
                            new object[] { t_request_manager_req_holder_type.MAIN_FORM }, null, null);
                    this.RequestManager.Launcher.AddAction(
                            RequestManager,
                            t_req_worker_handler_type.VERSION_STRUCT_GET_FOR_ALL,
                            new object[0],
                            null, null);
                    this.RequestManager.Launcher.Start();
                }

                // PingPeriodCntr does not grow while the device is connected in boot mode.
                if (!Device.CommonDevInfo.isDevCnnctd2PCInBootMode)
                    this.PingPeriodCntr += timer.Interval;
                int state = this.Device.session_info.State;
                // Redraws only on change. The stored values are updated below after both checks,
                // so each change is handled once.
                if (state != this.OldDevState)
                {
                    this.UpdateControlsByAcessRightsLevel(state);
                }
                if (this.RequestManager.LinkStatus != this.OldLinkStatus)
                {
                    this.UpdateLinkStatus();
                }
                this.OldLinkStatus = this.RequestManager.LinkStatus;
                this.OldDevState = this.Device.session_info.State;
            }
        }

        /// <summary>
        /// Maps session states 2 to 6 to access levels 1 to 5. It also sets the two write buttons:
        /// disabled for state 2, enabled for 3 to 6. Any other value returns an empty string and
        /// leaves the buttons as they are. For example, state 4 gives level 3 text and enabled
        /// buttons.
        /// </summary>
        private string AccessLevelToString(int _state)
        {
            var state = string.Empty;
            switch (_state)
            {
                case 2:
                    state                     = "Уровень доступа: 1 (только чтение)";
                    this.btWriteSettings.Enabled = false;
                    this.btWriteHWRP.Enabled     = false;
                    break;
                case 3:
                    state                     = "Уровень доступа: 2 (чтение и запись КУ)";
                    this.btWriteSettings.Enabled = true;
                    this.btWriteHWRP.Enabled     = true;
                    break;
                case 4:
                    state                     = "Уровень доступа: 3 (чтение и запись)";
                    this.btWriteSettings.Enabled = true;
                    this.btWriteHWRP.Enabled     = true;
                    break;
                case 5:
                    state                     = "Уровень доступа: 4 (полный доступ)";
                    this.btWriteSettings.Enabled = true;
                    this.btWriteHWRP.Enabled     = true;
                    break;
                case 6:
                    state                     = "Уровень доступа: 5 (разработчик)";
                    this.btWriteSettings.Enabled = true;
                    this.btWriteHWRP.Enabled     = true;
                    break;
            }
            return state;
        }

        private void UpdateControlsByAcessRightsLevel(int _state)
        {
            Version vers       = Assembly.GetExecutingAssembly().GetName().Version;
            // The title shows Major.Minor.Build, while UpdateLinkStatus writes the title with
            // Major.Minor only. Whichever runs last sets the visible version.
            var     ver_string = " " + vers.Major + "." + vers.Minor + "." + vers.Build + " ";
            var     state      = "";
            // Any positive state adds a bracketed suffix. For 255 or any other value outside 2 to
            // 6, AccessLevelToString returns an empty string, so the suffix is an empty pair of
            // brackets.
            if (_state > 0)
            {
                state = " [" + this.AccessLevelToString(_state) + "]";
            }
            this.Text = " ИПО \"Кедр2Линк\"" + ver_string + " © ООО \"ZENDETOR\"" + state;
            if (Device.CommonDevInfo.isDevCnnctd2PCInBootMode)
            {
                this.lb_devcnnctd2pc_inbootmode.Visible = true;
                this.lb_Attention.Visible = true;
            }
            else
            {
                this.lb_devcnnctd2pc_inbootmode.Visible = false;
                this.lb_Attention.Visible = false;
            }
            // These show/hide passes run after the title and boot-mode labels, each with the new
            // state.
            this.MainForm_TabsAndControlsShowHide();
            this.MainForm_SettingsControlsShowHide(_state);
            this.MainForm_HWRPControlsShowHide(_state);
            this.MainForm_RequestsControlsShowHide(_state);
            // The launcher's session opens after the window: while linked, the panel follows the level;
            // with no session (255, as while one closes) it is left as it is.
            if (this.RequestManager.IsLinked && _state != 255)
            {
                this.SetSquirrelTabOnline();
            }
        }

        private void ScriptMachine_TextChanged(object sender, ChangedEventArgs<string> e)
        {
            // The event may come while the form is closing. The checks avoid calling Invoke on a
            // disposed form.
            if (!this.IsDisposed && !this.Disposing)
            {
                this.Invoke((MethodInvoker) (() =>
                {
                    var msg_str = e.New;
                    // A bare "..." is treated as no message.
                    if (msg_str == "...")
                    {
                        msg_str = "";
                    }
                    this.ts_progress_label.Text = msg_str;
                    // The progress widgets stay visible while the request manager is processing,
                    // even when the script text is empty.
                    var progress_bar_show = msg_str != ""
                            || this.RequestManager.Mode == RequestManager_t.t_mode.processing;
                    this.ts_prgrss_bar.Visible     = progress_bar_show;
                    this.ts_progress_label.Visible = progress_bar_show;
                    this.tsCanselAction.Visible    = progress_bar_show;
                }));
            }
        }

        private void ScriptMachine_ProgressChanged(object sender, ChangedEventArgs<float> e)
        {
            if (!this.IsDisposed && !this.Disposing)
            {
                this.Invoke((MethodInvoker) (() =>
                {
                    // Math.Round uses banker's rounding: 42.6 becomes 43 and 42.5 becomes 42.
                    // ToolStripProgressBar.Value throws if the result lies outside
                    // Minimum..Maximum.
                    this.ts_prgrss_bar.Value = (int) Math.Round(e.New);
                }));
            }
        }

        /// <summary>
        /// Shares the progress widgets with the request manager and script machine handlers, so any
        /// end handler hides them even if another source is still running.
        /// </summary>
        private void report_manager_OnActionProgressChanged(int _percent)
        {
            this.ts_prgrss_bar.Visible     = true;
            this.ts_progress_label.Visible = true;
            this.tsCanselAction.Visible    = true;
            this.ts_prgrss_bar.Value       = _percent;
        }

        private void report_manager_OnEndAction()
        {
            this.ts_prgrss_bar.Visible     = false;
            this.ts_progress_label.Visible = false;
            this.tsCanselAction.Visible    = false;
            this.ts_progress_label.Text    = string.Empty;
        }

        private void report_manager_OnStartAction()
        {
            this.ts_prgrss_bar.Visible     = true;
            this.ts_progress_label.Visible = true;
            this.tsCanselAction.Visible    = true;
            this.ts_progress_label.Text    = "Сохранение отчета";
        }

        /// <summary>
        /// Skipped while the form is closing. The label text comes from the request manager's
        /// current progress description, not from the event.
        /// </summary>
        private void req_manager_OnActionProgressChanged(int _percent)
        {
            if (!this.fmClosing)
            {
                this.ts_prgrss_bar.Visible     = true;
                this.ts_progress_label.Visible = true;
                this.tsCanselAction.Visible    = true;
                this.ts_prgrss_bar.Value       = _percent;
                this.ts_progress_label.Text    = this.RequestManager.CurrentProgressDesc;
            }
        }

        /// <summary>
        /// Holder and action type are not consulted: any finished action hides the progress
        /// widgets.
        /// </summary>
        private void req_manager_OnEndAction(t_request_manager_req_holder_type holder, t_req_worker_handler_type _action_type)
        {
            if (!this.fmClosing)
            {
                this.ts_prgrss_bar.Visible     = false;
                this.ts_progress_label.Visible = false;
                this.tsCanselAction.Visible    = false;
                this.ts_progress_label.Text    = string.Empty;
            }
        }

        private void req_manager_OnStartAction(t_request_manager_req_holder_type holder, t_req_worker_handler_type _action_type)
        {
            this.ts_prgrss_bar.Visible     = true;
            this.ts_progress_label.Visible = true;
            this.tsCanselAction.Visible    = true;
            this.ts_progress_label.Text    = this.RequestManager.CurrentProgressDesc;
        }

        /// <summary>
        /// Starts empty, so the first non-empty address list triggers a refill.
        /// </summary>
        private byte[] RefillAddrsOld = new byte[0];

        private void RefillAddrsComboboxes()
        {
            byte[] old_addrs = this.RefillAddrsOld;
            byte[] new_addrs = this.RequestManager.GetAddrListFromNwrkSpec().ToArray();
            // The three combo boxes are refilled only when the list differs from the last one
            // seen. The new list is stored in every case, so an unchanged list costs only the
            // comparison.
            if (!CommonUtils.CheckEqual(old_addrs, new_addrs))
            {
                this.FillAddrComboBox(this.cbAddrForReset);
                this.FillAddrComboBox(this.cbAddrForLogs);
                this.FillAddrComboBox(this.cbAddrDevFW); // обновление поля для прошивки
            }
            this.RefillAddrsOld = new_addrs;
        }

        private void ViewRefresh(t_view_man_refresh_view_type _type)
        {
            // Only the network-spec and link-status refresh types are handled. Other types are
            // ignored.
            switch (_type)
            {
                case t_view_man_refresh_view_type.view_man_refresh_view_type_ntwrk_spec:
                    this.RefillAddrsComboboxes();
                    break;
                case t_view_man_refresh_view_type.view_man_refresh_view_type_link_status:
                    this.UpdateLinkStatus();
                    break;
            }
        }

        private void UpdateLinkStatus(object sender, EventArgs e)
        {
            // Invoke runs the redraw synchronously on the UI thread, because the event may be
            // raised from another thread.
            this.Invoke((MethodInvoker) this.UpdateLinkStatus);
        }

        private void UpdateLinkStatus()
        {
            Version vers       = Assembly.GetExecutingAssembly().GetName().Version;
            var     ver_string = " " + vers.Major + "." + vers.Minor + " ";

            // With no client or no transport, the IP text is empty. The same four-character port
            // stripping as in req_manager_OnReadCommonContex follows.
            var ip_str = this.RequestManager.Client != null && this.RequestManager.Client.Transport != null
                    ? this.RequestManager.Client.Transport.GetDetails().ToString()
                    : "";
            int i04 = ip_str.LastIndexOf(':') + 1;
            if (i04 > 0 && (ip_str.Length - i04) == 4)
            {
                ip_str = ip_str.Substring(0, i04 - 1);
            }

            switch (this.RequestManager.LinkStatus)
            {
                // Busy, success and ready all count as connected. This case does not change the
                // window title, so the title keeps what UpdateControlsByAcessRightsLevel last
                // wrote.
                case t_status.status_busy:
                case t_status.status_success:
                case t_status.status_ready:
                    this.tsslConnectionStatusOk.Visible = true;
                    this.tsslNoConnection.Visible       = false;
                    if (this.Device.session_info.State != 255) // Устройство отвечает на запрос роли
                    {
                        this.tsslConnectionStatusOk.Text = "Подключено" + " [IP:" + ip_str + "]";
                    }
                    подключитьсяToolStripMenuItem.Text = "Отключиться";
                    this.SetSquirrelTabOnline();
                    this.label3.Text = "Вы подключены к УПАСК КЕДР-2.0";
                    this.label3.Text += "\nIP-адрес устройства: " + ip_str + ".";
                    break;
                case t_status.status_error:
                    this.tsslConnectionStatusOk.Visible = false;
                    this.Text                           = " ИПО \"Кедр2Линк\"" + ver_string + " © ООО \"ZENDETOR\"" + " - нет подключения";
                    this.tsslNoConnection.Visible       = true;
                    подключитьсяToolStripMenuItem.Text = "Подключиться";
                    this.SetSquirrelTabOffline();
                    this.label3.Text = "Вы не подключены к УПАСК КЕДР-2.0";
                    this.label3.Text += "\nIP-адрес устройства: " + ip_str + ".";
                    this.label3.Text += "\r\nПо какой-то причине подключение отсутствует.";
                    break;
                case t_status.status_none:
                    this.tsslConnectionStatusOk.Visible = false;
                    this.tsslNoConnection.Visible       = true;
                    this.Text                           = " ИПО \"Кедр2Линк\"" + ver_string + " © ООО \"ZENDETOR\"" + " - без подключения к аппарату";
                    подключитьсяToolStripMenuItem.Text = "Подключиться";
                    this.SetSquirrelTabOffline();
                    // With no client or transport, the program was started without a device.
                    // Otherwise a transport exists but the link is down.
                    if (this.RequestManager.Client == null || this.RequestManager.Client.Transport == null)
                    {
                        this.label3.Text = "Вы запустили программу по настройке УПАСК КЕДР-2.0 \r\nбез подключения к аппарату.\r\n";
                    }
                    else
                    {
                        this.label3.Text = "Вы подключены к УПАСК КЕДР-2.0";
                        this.label3.Text += "\nIP-адрес устройства: " + ip_str + ".";
                        this.label3.Text += "\r\nСейчас подключение отсутствует.";
                    }
                    break;
            }
        }

        private void tabControl1_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Runs on every tab switch. The address list is read before Clear, and Clear drops any
            // launcher actions queued for the previous tab.
            this.Device.LostDevices.UnlostAll();
            var old_addrs = this.RequestManager.GetAddrListFromNwrkSpec();
            this.RequestManager.Launcher.Clear();
            if (this.tabControl1.TabPages[this.tabControl1.SelectedIndex] == this.tabP_StateAdvanced)
            {
                // The periodic state timer runs only while the advanced-state tab is shown with
                // its checkbox on. Every other tab stops it.
                if (cbStatesUpdate.Checked)
                {
                    this.tm_state_update.Start();
                }

                this.BlockIndiRefresh(t_view_man_refresh_view_type.view_man_refresh_view_type_ntwrk_spec);
                this.SetActiveBSI(0);
            }
            else
            {
                this.tm_state_update.Stop();
            }

            if (this.tabControl1.TabPages[this.tabControl1.SelectedIndex] == this.tabP_Requests)
            {
                // The request spec group needs session state 4 or higher, which
                // AccessLevelToString maps to level 3 and above.
                if (this.Device.session_info.State >= 4)
                {
                    this.gbRequestSpec.Visible = true;
                }
                else
                {
                    this.gbRequestSpec.Visible = false;
                }

                // Reads are queued only on a good connection and when ShowBreakDialog returns
                // true.
                if (this.RequestManager.Connection == t_ConnectionStat.Good && this.ScriptMachine.ShowBreakDialog())
                {
                    this.ScriptMachine.Queue(CommScripts.ReadFirmwareVer());
                    this.ScriptMachine.Queue(CommScripts.ReadHardVer());
                    this.ScriptMachine.Queue(CommScripts.ReadDevStates());
                    this.ScriptMachine.Queue(CommScripts.ReadAdvStates());
                    // The spec is read only when no address list was known before the switch.
                    if (old_addrs == null || old_addrs.Count == 0)
                    {
                        this.ScriptMachine.Queue(CommScripts.ReadSpec());
                    }
                }
                // This text is the default DateTime value, meaning no device time has been read
                // yet, so the time labels are hidden.
                if (this.l_dev_time.Text == "01.01.0001 0:00:00.0")
                {
                    this.l_dev_time.Visible = false;
                    this.l_sys_time.Visible = false;
                    this.l_time_difference.Visible = false;
                }
            }

            if (this.tabControl1.TabPages[this.tabControl1.SelectedIndex] == this.tabP_Testing)
            {
                this.OpenTestTab();
            }

            if (this.tabControl1.TabPages[this.tabControl1.SelectedIndex] == this.tabP_BlockStateShow)
            {
                if (this.RequestManager.Connection == t_ConnectionStat.Good && this.ScriptMachine.ShowBreakDialog())
                {
                    this.ScriptMachine.Queue(CommScripts.ReadFirmwareVer());
                    this.ScriptMachine.Queue(CommScripts.ReadHardVer());
                    this.ScriptMachine.Queue(CommScripts.ReadSettings());
                    this.ScriptMachine.Queue(CommScripts.ReadIndilist());
                    this.ScriptMachine.Queue(CommScripts.ReadTime(this.Device.MstrDevID.DevAddr));
                }
                int lastADI = this.lst_block_group_settings.Count - 1;
                // isFirstReadSeting is cleared once the last settings group is the ALL group.
                if (this.isFirstReadSeting && this.lst_block_group_settings.Count > 0 && this.lst_block_group_settings[lastADI].BlockType == t_cbnt_ntwrk_dev_type.ALL)
                {
                    this.isFirstReadSeting = false;
                }
            }
            if (this.tabControl1.TabPages[this.tabControl1.SelectedIndex] == this.tabP_HWRParameters)
            {
                // The launcher is stopped while the HWRP read is added. It is restarted only if
                // the script machine is idle; otherwise the action waits in the launcher.
                this.RequestManager.Launcher.Stop();
                this.RequestManager.Launcher.AddAction(RequestManager,
                                                       t_req_worker_handler_type.DEV_HWRP_READ,
                                                       new object[0], null, null);
                if (!this.ScriptMachine.Working)
                {
                    this.RequestManager.Launcher.Start();
                }
            }

            // These cases match on the tab caption, so renaming a tab caption changes which branch
            // runs.
            switch (this.tabControl1.TabPages[this.tabControl1.SelectedIndex].Text)
            {
                case "Настройки 60870-5-101":
                    this.SendReqToRead101SettingsFromDev();
                    break;
                case "Бланк ввода в работу":
                    this.ctlBlankGoWork.GetBlankGoWork();
                    break;
                case "Состояния":
                    if (this.RequestManager.Connection == t_ConnectionStat.Good && this.ScriptMachine.ShowBreakDialog())
                    {
                        this.ScriptMachine.Queue(CommScripts.ReadFWVer());
                        this.ScriptMachine.Queue(CommScripts.ReadHardVer());
                        this.ScriptMachine.Queue(CommScripts.ReadDevContexts());
                        this.ScriptMachine.Queue(CommScripts.ReadAdvStates());
                        this.ScriptMachine.Queue(CommScripts.ReadExtStates());
                        this.ScriptMachine.Queue(CommScripts.ReadIndilist());
                        this.UpdateDevAdvancedState();
                        this.UpdateDevAdvancedState();
                    }
                    break;
            }
        }

        private void btReadSettings_Click(object sender, EventArgs e)
        {
            if (this.RequestManager.Connection == t_ConnectionStat.Good)
            {
                // The four reads are grouped in one container and queued as a single script.
                var tl_sct = new ScriptContainer();
                tl_sct.Stack.Add(CommScripts.ReadHardVer());
                tl_sct.Stack.Add(CommScripts.ReadFirmwareVer());
                tl_sct.Stack.Add(CommScripts.ReadProperties());
                tl_sct.Stack.Add(CommScripts.ReadSettings());
                // Placed after the reads, this step clears warning 1 on the UI thread and returns
                // true.
                tl_sct.Stack.Add(new ScriptMethod((script, result) =>
                {
                    this.Invoke((MethodInvoker) (() => this.warningsIndicate.RemoveTrouble(1)));
                    return true;
                }));
                tl_sct.IgnoreStackErrors = true;
                this.ScriptMachine.Queue(tl_sct);
            }
            else
            {
                MessageBox.Show("Недоступно без подключения к устройству.");
            }
        }
    }
}
