/*
 * Shows the connection dialog and turns its input into a logged-in session before handing over to
 * the main form. The connect click checks the fields, writes the worker data and password into the
 * shared Device, and runs Login on a pool thread. The result code then picks the main form or an
 * error message. Login tells a rejected password from a lost link by a flag that the request
 * manager's event handler sets while the session is being opened. The no-device path and launcher
 * mode skip Login and open the main form with NoAuthorization set.
 */
using System;
using System.IO.Ports;
using System.Threading.Tasks;
using System.Windows.Forms;
using CommClassLib.Device;
using CommClassLib.RequestManager;
using CommClassLib.Scripts;
using CommClassLib.Utils;
using CommClassLib.ViewManager;

namespace PelleLin
{
    /// <summary>
    /// Окно подключения (стартовая форма ViewManager): выбор Ethernet (адрес и порт) или COM-порта,
    /// данные работника и пароль в Device.session_info, RequestManager.Init, CommScripts.OpenSession,
    /// затем MainForm через ViewManager. Работа без устройства и режим лаунчера (pacs).
    /// Закрытие этой формы завершает программу; при открытии MainForm она только скрывается.
    /// </summary>
    public partial class RegForm : Form
    {
        // Скорость, четность, биты и стоповые биты USB-CDC по умолчанию (usb_transport_cdc)
        private const int CDC_BAUD_RATE = 921600;
        /// <summary>
        /// Only the CDC branch of Login uses these; Ethernet and HID go through the overload that
        /// takes the port number.
        /// </summary>
        private const int CDC_DATA_BITS = 8;

        /// <summary>
        /// These are shared singletons. The session_info and _pw written here are what OpenSession
        /// later sends.
        /// </summary>
        private Device_t Device = Device_t.Instance;
        private RequestManager_t RequestManager = RequestManager_t.Instance;
        private ViewManager view_manager = ViewManager.Instance;

        /// <summary>
        /// Set by the event handler when a wrong_pass message arrives. Login clears it before each
        /// OpenSession, so a rejection from an earlier attempt does not count.
        /// </summary>
        private bool wrong_pass = false;

        public RegForm()
        {
            InitializeComponent();
            // Removed again in OnFormClosed.
            RequestManager.OnEventOccured += RequestManager_OnEventOccured;
            FillComPorts();
            // Called directly once so that the enabled state matches the default Ethernet
            // selection from the start.
            rbEthernet_CheckedChanged(this, EventArgs.Empty);
        }

        private void FillComPorts()
        {
            cbComPort.Items.Clear();
            // Only the constructor calls this, so ports plugged in later do not appear in the
            // list.
            cbComPort.Items.AddRange(SerialPort.GetPortNames());
            // With no ports nothing is selected, cbComPort.Text stays empty, and CheckFields
            // rejects a COM connection.
            if (cbComPort.Items.Count > 0)
                cbComPort.SelectedIndex = 0;
        }

        private void RequestManager_OnEventOccured(t_ReqManagerMssg _err)
        {
            if (_err == t_ReqManagerMssg.wrong_pass)
                wrong_pass = true;
        }

        /// <summary>
        /// All three radio buttons share this handler. The enabled state is rebuilt from the
        /// checked flags each time, so with HID selected all three inputs are disabled.
        /// </summary>
        private void rbEthernet_CheckedChanged(object sender, EventArgs e)
        {
            bool eth = rbEthernet.Checked;
            tbIpAddr.Enabled = eth;
            nudPort.Enabled = eth;
            cbComPort.Enabled = rbComPort.Checked;
        }

        private t_lolevel_connection_type SelectedConnection
        {
            get
            {
                if (rbEthernet.Checked)
                    return t_lolevel_connection_type.t_lolevel_connection_eth;
                if (rbComPort.Checked)
                    return t_lolevel_connection_type.t_lolevel_connection_cdc;
                // HID is chosen whenever neither Ethernet nor COM is checked.
                return t_lolevel_connection_type.t_lolevel_connection_hid;
            }
        }

        //Данные работника в структуру сессии: по 16 символов, пароль - 8
        private void SetSessionInfo(string surname, string name, string patronym, string company)
        {
            Device.session_info.cbnt_worker_surname = CommonUtils.GetFixedLengthSubstring(surname, 16);
            Device.session_info.cbnt_worker_name = CommonUtils.GetFixedLengthSubstring(name, 16);
            Device.session_info.cbnt_worker_patronym = CommonUtils.GetFixedLengthSubstring(patronym, 16);
            Device.session_info.cbnt_company_lbl = CommonUtils.GetFixedLengthSubstring(company, 16);
        }

        private string CheckFields()
        {
            // Only checks that the fields are not empty. The address format is not checked, and
            // patronym, company and password may be empty.
            if (rbEthernet.Checked && tbIpAddr.Text.Trim() == string.Empty)
                return "Не указан IP-адрес устройства";
            if (rbComPort.Checked && cbComPort.Text == string.Empty)
                return "Не выбран COM-порт";
            if (tbSurname.Text.Trim() == string.Empty || tbName.Text.Trim() == string.Empty)
                return "Укажите фамилию и имя работника";
            return null;
        }

        private async void btConnect_Click(object sender, EventArgs e)
        {
            string err = CheckFields();
            if (err != null)
            {
                MessageBox.Show(this, err, "Подключение", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            SetSessionInfo(tbSurname.Text, tbName.Text, tbPatronym.Text, tbCompany.Text);
            Device._pw = tbPassword.Text;

            t_lolevel_connection_type type = SelectedConnection;
            // For COM and HID the combo text is passed. The port is always read from nudPort, but
            // Login does not use it for CDC.
            string addr = type == t_lolevel_connection_type.t_lolevel_connection_eth ? tbIpAddr.Text.Trim() : cbComPort.Text;
            int port = (int)nudPort.Value;

            // Inputs stay disabled while Login runs, so a second click cannot start a parallel
            // login.
            SetBusy(true, "Подключение...");
            // Login runs on a pool thread so the blocking Init and session call do not freeze the
            // window. The code after the await runs back on the UI thread.
            int result = await Task.Run(() => Login(type, addr, port));
            SetBusy(false, string.Empty);

            switch (result)
            {
                case 0:
                    // ConnectionInfo is set only for Ethernet connections.
                    if (type == t_lolevel_connection_type.t_lolevel_connection_eth)
                        Device.ConnectionInfo = "IP-адрес устройства: " + addr + ":" + port;
                    // Port 0 is passed because only launcher mode supplies a socket port.
                    OpenMainForm(false, 0);
                    break;
                case 1:
                    MessageBox.Show(this, "Неверный пароль", "Авторизация", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    break;
                default:
                    MessageBox.Show(this, "Не удается установить соединение с устройством", "Подключение", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    break;
            }
        }

        /// <summary>
        /// Подключение и вход: 0 - вход выполнен, 1 - пароль отклонен, 2 - нет связи.
        /// При отказе связь разрывается.
        /// </summary>
        public int Login(t_lolevel_connection_type type, string addr, int port)
        {
            bool init;
            if (type == t_lolevel_connection_type.t_lolevel_connection_cdc)
                init = RequestManager.Init(type, addr, CDC_BAUD_RATE, Parity.None, CDC_DATA_BITS, StopBits.One);
            else
                init = RequestManager.Init(type, addr, port);
            if (!init)
                return 2;

            // The flag is cleared before OpenSession so that only a rejection during this call
            // counts.
            wrong_pass = false;
            bool answered = CommScripts.OpenSession(Device.session_info, Device._pw).Call();
            // Success needs both an answer and a session state other than 255.
            if (answered && Device.session_info.State != 255)
                return 0;

            // On any failure after Init the link is torn down, so the next attempt starts again
            // with Init. The result is 1 only if a wrong_pass event came during OpenSession.
            RequestManager.Deinit();
            return wrong_pass ? 1 : 2;
        }

        private void btNoDevice_Click(object sender, EventArgs e)
        {
            // No field check here; the session info is filled even from empty fields.
            SetSessionInfo(tbSurname.Text, tbName.Text, tbPatronym.Text, tbCompany.Text);
            OpenMainForm(true, 0);
        }

        private void btExit_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void SetBusy(bool busy, string text)
        {
            gbConnection.Enabled = !busy;
            gbWorker.Enabled = !busy;
            btConnect.Enabled = !busy;
            btNoDevice.Enabled = !busy;
            lbStatus.Text = text;
            UseWaitCursor = busy;
        }

        /// <summary>
        /// Передача MainForm: ViewManager скрывает эту форму и показывает главную
        /// (она создается один раз и переиспользуется при повторном входе).
        /// </summary>
        private MainForm OpenMainForm(bool no_auth, int port)
        {
            MainForm mf = view_manager.ShowForm(this,
                new ViewManFormKeyInfo(t_view_man_form_designation.view_man_form_types_main, "MainForm", typeof(MainForm)), true) as MainForm;
            // These flags are set before SetFormView. NeedCabinetData is set only after a real
            // login.
            mf.NoAuthorization = no_auth;
            mf.SoketPortNum = port;
            mf.SetFormView();
            if (!no_auth)
                mf.NeedCabinetData = true;
            return mf;
        }

        /// <summary>
        /// Режим лаунчера (pacs): пользователь уже опознан лаунчером, форма не показывается.
        /// Возвращает, поднялась ли связь с лаунчером.
        /// </summary>
        public bool InitLinkLauncherConnection(int port, string surname, string name, string patronym, string company, string ip)
        {
            // In launcher mode the dialog is never shown, and the main form starts unauthorized
            // with the launcher's port.
            SetSessionInfo(surname, name, patronym, company);
            MainForm mf = OpenMainForm(true, port);
            mf.LauncherIp = ip;
            mf.InitLinkLauncherConnection();
            // После списка сессий, запрошенного MainForm (пока он читается, воркер занят, и запрос версий
            // структур, с которого начинается первое полное чтение, пропал бы): сессия с данными работника
            // от лаунчера (устройство сообщает уровень доступа), затем первое полное чтение
            if (RequestManager.Initialized)
            {
                // The variable is declared null first so the lambda can refer to itself. It
                // unsubscribes on its first call, so the session is opened only once.
                RequestManager_t.OnFrom2DeviceReqLoginListSet armed = null;
                armed = holder =>
                {
                    RequestManager.From2DeviceReqLoginListSetDelegate -= armed;
                    // The session is queued on ScriptMachine rather than called here, and
                    // NeedCabinetData is set by the next queued step, after the session step.
                    ScriptMachine.Instance.Queue(CommScripts.OpenSession(Device.session_info, Device._pw));
                    ScriptMachine.Instance.Queue(new ScriptMethod((script, result) =>
                    {
                        mf.NeedCabinetData = true;
                        return true;
                    }));
                };
                RequestManager.From2DeviceReqLoginListSetDelegate += armed;
            }
            // If the link is not up, no handler is attached and false is returned.
            return RequestManager.Initialized;
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            // Unsubscribing stops the singleton RequestManager from calling into this closed form.
            RequestManager.OnEventOccured -= RequestManager_OnEventOccured;
            base.OnFormClosed(e);
        }
    }
}
