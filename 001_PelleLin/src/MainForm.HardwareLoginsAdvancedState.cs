/*
 * Runs several MainForm tabs that depend on a device link made through RequestManager: the
 * hardware version tab, the login session list, the advanced block state tab, and the startup
 * connection to the launcher. The Init methods subscribe handlers to RequestManager and
 * ScriptMachine events. Those handlers rebuild controls from data held by Device: addresses,
 * hardware version records, login_list and StatesDict. Read and write requests go through
 * RequestManager.Launcher, which is stopped and cleared before new actions are queued and started
 * again. Handlers that can run off the UI thread move to it with Invoke or BeginInvoke before
 * touching controls. lstHardwareInfoGroup and lstAllAdd are shared by building the hardware tab,
 * clearing it on disconnect and queuing version writes.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Net;
using System.Windows.Forms;

using CommClassLib.Device;
using CommClassLib.RequestManager;
using CommClassLib.Scripts;
using CommClassLib.UserControls;
using CommClassLib.Utils;

using PelleLin.Controls;

namespace PelleLin
{
    public partial class MainForm : Form
    {
        /// <summary>
        /// Sets up the hardware tab. It saves the read button's starting position, subscribes the
        /// tab to the version-read, connection and user-level events, and applies the access layout
        /// once so the buttons are placed correctly before any event arrives.
        /// </summary>
        private void InitHardwareTab()
        {
            // The position must be saved before tpHardware_Access runs below, because that method
            // can move the read button onto the write button's spot, and btnLoc is the only way
            // back to the original place.
            btnLoc = btHardwareVersionRead.Location;

            RequestManager.From2DeviceReqHardwareVerReadDelegate += HardwareVerRead;
            // A single connection event both empties the tab (Clear_OnConnectionChanged) and
            // re-applies the button layout (tpHardware_Access).
            RequestManager.ConnectionChanged += Clear_OnConnectionChanged;
            RequestManager.ConnectionChanged += tpHardware_Access;
            RequestManager.UserLevelChanged += tpHardware_Access;
            tpHardware_Access();
        }


        /// <summary>
        /// Places the hardware buttons by session level. For staff, admin and read-write levels the
        /// write button is hidden and the read button takes its location. For none,
        /// waiting-for-password and read-only levels the read button goes back to btnLoc. A value
        /// matching none of these six cases leaves the layout unchanged.
        /// </summary>
        private void tpHardware_Access()
        {
            cntxt_session_state_t _level = cntxt_session_state_t.t_LINK_SESSION_STAFF;
            switch (_level)
            {
                case cntxt_session_state_t.t_LINK_SESSION_STAFF:
                case cntxt_session_state_t.t_LINK_SESSION_ADMIN:
                case cntxt_session_state_t.t_LINK_SESSION_READWRITE:
                    btHardwareVersionWrite.Visible = false;
                    // Reading the write button's Location after hiding it still works, because
                    // Visible does not change Location.
                    btHardwareVersionRead.Location = btHardwareVersionWrite.Location;
                    break;

                case cntxt_session_state_t.t_LINK_SESSION_NONE:
                case cntxt_session_state_t.t_LINK_SESSION_WAIT_4_PSSWRD:
                case cntxt_session_state_t.t_LINK_SESSION_READONLY:
                    {
                        // This branch leaves the write button's visibility as it was and restores
                        // only the read button's position.
                        btHardwareVersionRead.Location = btnLoc;
                        return;
                    }
            }
        }
        /// <summary>
        /// Event adapter for ConnectionChanged and UserLevelChanged. Invoke runs the parameterless
        /// overload on the UI thread and blocks the raising thread until the layout is done.
        /// </summary>
        private void tpHardware_Access(object sender, EventArgs e)
        {
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker(tpHardware_Access));
            }
            else
            {
                tpHardware_Access();
            }
        }
        /// <summary>
        /// Handler for the hardware-version-read event. The holder argument is not inspected, so
        /// the tab is rebuilt whichever requester's read completed.
        /// </summary>
        private void HardwareVerRead(t_request_manager_req_holder_type holder)
        {
            FillHardwareInfoTab();
        }
        /// <summary>
        /// Rebuilds the hardware tab from Device's address tables. Every type except ALL is paired
        /// with every subtype, and each pair that has addresses becomes one HardwareInfoGroup
        /// mapping address to hardware version record. Pairs with no addresses add nothing.
        /// Example: if one type/subtype pair yields addresses 3 and 7, one group is built with keys
        /// 3 and 7, and 3 then 7 are appended to lstAllAdd, which the write request later walks.
        /// </summary>
        private void FillHardwareInfoTab()
        {
            // Both lists are emptied first, so a repeated read replaces the groups and write
            // addresses instead of appending to them.
            lstHardwareInfoGroup.Clear();
            lstAllAdd.Clear();
            Array lst_type = Enum.GetValues(typeof(t_cbnt_ntwrk_dev_type));
            Array lst_subtype = Enum.GetValues(typeof(t_cbnt_ntwrk_dev_subtype));
            foreach (t_cbnt_ntwrk_dev_type _type in lst_type)
            {
                // ALL is skipped; only the other type values form groups.
                if (_type == t_cbnt_ntwrk_dev_type.ALL)
                {
                    continue;
                }
                foreach (t_cbnt_ntwrk_dev_subtype _subtype in lst_subtype)
                {
                    List<byte> lstAdd = Device.GetAllAddrByTypeAndSubtype(_type, _subtype);
                    if (lstAdd.Count > 0)
                    {
                        // Dictionary.Add throws ArgumentException if the same address appears
                        // twice in lstAdd, so the address lookup is expected to return each
                        // address at most once.
                        Dictionary<byte, Device_t.HardwareVersion> dic = new Dictionary<byte, Device_t.HardwareVersion>();
                        for (int i = 0; i < lstAdd.Count; i++)
                        {
                            dic.Add(lstAdd[i], Device.GetHardwareVersionItem(lstAdd[i]));
                        }
                        // Addresses build up in enum order (type first, then subtype), and that
                        // becomes the order of the write actions in HardwareInfoWriteRequest.
                        lstAllAdd.AddRange(lstAdd);
                        HardwareInfoGroup hig = new HardwareInfoGroup(dic);
                        lstHardwareInfoGroup.Add(hig);
                    }
                }
            }
            LocateHwGroups();
        }
        /// <summary>
        /// Stacks the groups vertically in panHardwareInfo, starting at (5,5), each directly under
        /// the previous one by its Height. Example: groups of height 40 and 60 land at y 5 and y
        /// 45. With an empty list the panel is simply cleared.
        /// </summary>
        private void LocateHwGroups()
        {
            int x = 5;
            int y = 5;
            // Clearing first removes the groups of the previous build from the panel, so only the
            // current list is shown.
            panHardwareInfo.Controls.Clear();
            foreach (HardwareInfoGroup hig in lstHardwareInfoGroup)
            {
                panHardwareInfo.Controls.Add(hig);
                hig.Location = new Point(x, y);
                y += hig.Height;
            }
        }
        /// <summary>
        /// On disconnect the tab is emptied and the write list is cleared, so a later write cannot
        /// target addresses from the lost connection. The event can be raised off the UI thread,
        /// so the change is posted to the form's thread with BeginInvoke, without waiting for it.
        /// </summary>
        private void Clear_OnConnectionChanged(object sender, ChangedEventArgs<t_ConnectionStat> e)
        {
            // If the event arrives off the UI thread, BeginInvoke re-posts the same call with the
            // captured sender and args, and the raising thread returns at once.
            if (InvokeRequired)
            {
                BeginInvoke(new MethodInvoker(() => Clear_OnConnectionChanged(sender, e)));
                return;
            }
            // Only a change to No empties the tab; every other connection state leaves the groups
            // and write list as they are.
            if (e.New == t_ConnectionStat.No)
            {
                lstHardwareInfoGroup.Clear();
                lstAllAdd.Clear();
                // With both lists now empty, LocateHwGroups only clears the panel.
                LocateHwGroups();
            }
        }

        /// <summary>
        /// Queues a single read of all devices' hardware versions for MAIN_FORM. The tab is
        /// refilled when RequestManager raises From2DeviceReqHardwareVerReadDelegate, which
        /// InitHardwareTab routed to HardwareVerRead.
        /// </summary>
        private void HardwareInfoReadRequest()
        {
            // Stop and Clear come before AddAction, so anything still queued is dropped and only
            // the new action runs once Start is called.
            RequestManager.Launcher.Stop();
            RequestManager.Launcher.Clear();
            RequestManager.Launcher.AddAction(RequestManager, t_req_worker_handler_type.ALL_DEV_HARDWARE_VER_READ, new object[] { t_request_manager_req_holder_type.MAIN_FORM }, null, null);
            RequestManager.Launcher.Start();
        }
        /// <summary>
        /// Queues one version write per address in lstAllAdd, so only devices found by the last
        /// FillHardwareInfoTab are written. Example: a list of 3 and 7 gives two
        /// DEV_HARDWARE_VERSION_WRITE actions, with argument 3 and then 7. After a disconnect the
        /// list is empty, and Start runs with nothing queued.
        /// </summary>
        private void HardwareInfoWriteRequest()
        {
            RequestManager.Launcher.Stop();
            RequestManager.Launcher.Clear();
            for (int i = 0; i < lstAllAdd.Count; i++)
            {
                RequestManager.Launcher.AddAction(RequestManager, t_req_worker_handler_type.DEV_HARDWARE_VERSION_WRITE, new object[] { lstAllAdd[i] }, null, null);
            }
            RequestManager.Launcher.Start();
        }

        /// <summary>
        /// Opens the device link through RequestManager.Init with connection type kl3, the chosen
        /// address and socket_port_num. On success it cancels pending actions, empties the cached
        /// login list and asks for session info for the main form. On failure it reports the error
        /// and closes the form.
        /// </summary>
        public void InitLinkLauncherConnection()
        {
            // The launcher's address comes from the ip argument of pacs mode; without a valid one the
            // third address of the local host entry is taken, as before.
            IPAddress launcher_addr;
            string addr = IPAddress.TryParse(launcher_ip, out launcher_addr) ? launcher_addr.ToString() : Dns.GetHostEntry(Dns.GetHostName()).AddressList[2].ToString();
            bool res = RequestManager.Init(t_lolevel_connection_type.kl3, addr, socket_port_num);
            if (res == true)
            {
                // Cancelling first drops any action left over from before this connection, so the
                // session request is the first one sent on the new link.
                RequestManager.CancelAction();
                // The login list is emptied before the request, so entries from an earlier
                // connection do not stay alongside the new answer.
                Device.login_list.Clear();
                RequestManager.GetSessionInfo(t_request_manager_req_holder_type.MAIN_FORM);
            }
            else
            {
                // MessageBox.Show is modal, so the form closes only after the user dismisses the
                // message.
                MessageBox.Show("Не удается установить соединение с устройством");
                LinkLauncherConnectionFailed();
            }
        }
        /// <summary>
        /// Closes the main form; this is the failure path of InitLinkLauncherConnection.
        /// </summary>
        public void LinkLauncherConnectionFailed()
        {
            this.Close();
        }

        /// <summary>
        /// Only hooks the login-list event; the list is drawn later, when the device's answer
        /// raises it.
        /// </summary>
        private void Init_LogShowTab()
        {
            RequestManager.From2DeviceReqLoginListSetDelegate += ReqManager_From2DeviceReqLoginListSet;
        }
        /// <summary>
        /// The holder argument is ignored; every login-list-set event redraws the list.
        /// </summary>
        private void ReqManager_From2DeviceReqLoginListSet(t_request_manager_req_holder_type holder)
        {
            UpdateLoginList();
        }

        /// <summary>
        /// Redraws the login panel. login_list is sorted by begin time, and each session whose
        /// State byte is greater than the WAIT_4_PSSWRD value gets a panel of caption/value labels
        /// placed under the previous one. Example: of three sessions, one waiting for a password,
        /// two panels are drawn, at y 0 and at y equal to the first panel's height.
        /// </summary>
        private void UpdateLoginList()
        {
            // The previous list is removed before the new one is laid out from the top.
            while (panLoginList.Controls.Count > 0) panLoginList.Controls[0].Dispose();
            // List.Sort reorders Device.login_list itself and is not a stable sort, so sessions
            // with equal begin times may swap places between redraws.
            Device.login_list.Sort(Device_t.CompareSessionInfoByBeginTime);
            int cur_y = 0;
            for (int i = 0; i < Device.login_list.Count; i++)
            {
                Device_t.t_cbnt_session_info_struct _item = Device.login_list[i];
                // The enum is cast to byte because State is compared as a raw byte; sessions with
                // a value at or below the waiting-for-password state are left out of the display.
                if (_item.State > (byte)cntxt_session_state_t.t_LINK_SESSION_WAIT_4_PSSWRD)
                {
                    // Each panel holds three rows of height LB_HEIGHT. The left column is a
                    // 60-wide caption plus a 160-wide value starting at SPACE_X. The right column
                    // starts at the patronym label's right edge (SPACE_X + 220), with state in row
                    // 0, begin time in row 1 and end time in row 2. Example with SPACE_X 5 and
                    // LB_HEIGHT 20: rows at y 0, 20 and 40, state at x 225, begin value at x 305.
                    Panel pan = new Panel();
                    Label lbSysurname = new Label();
                    lbSysurname.Width = 60;
                    lbSysurname.Text = "Фамилия: ";
                    lbSysurname.Location = new Point(SPACE_X, 0);
                    lbSysurname.Height = LB_HEIGHT;

                    Label lbSurname = new Label();
                    // new string on a char array copies every element of the array; a null array
                    // gives an empty string.
                    lbSurname.Text = new string(_item.cbnt_worker_surname);
                    lbSurname.Width = 160;
                    lbSurname.Location = new Point(lbSysurname.Location.X + lbSysurname.Width, lbSysurname.Location.Y);
                    lbSurname.Height = LB_HEIGHT;

                    Label lbSysName = new Label();
                    lbSysName.Text = "Имя: ";
                    lbSysName.Width = 60;
                    lbSysName.Location = new Point(lbSysurname.Location.X, lbSysurname.Location.Y + lbSysurname.Height);
                    lbSysName.Height = LB_HEIGHT;

                    Label lbName = new Label();
                    lbName.Text = new string(_item.cbnt_worker_name);
                    lbName.Width = 160;
                    lbName.Location = new Point(lbSysName.Location.X + lbSysName.Width, lbSysurname.Location.Y + lbSysurname.Height);
                    lbName.Height = LB_HEIGHT;

                    Label lbSysPatronym = new Label();
                    lbSysPatronym.Text = "Отчество: ";
                    lbSysPatronym.Width = 60;
                    lbSysPatronym.Location = new Point(lbSysurname.Location.X, lbSysName.Location.Y + lbSysName.Height);
                    lbSysPatronym.Height = LB_HEIGHT;

                    Label lbPatronym = new Label();
                    lbPatronym.Text = new string(_item.cbnt_worker_patronym);
                    lbPatronym.Width = 160;
                    lbPatronym.Location = new Point(lbSysPatronym.Location.X + lbSysPatronym.Width, lbSysName.Location.Y + lbSysName.Height);
                    lbPatronym.Height = LB_HEIGHT;

                    Label lbState = new Label();
                    lbState.Text = AccessLevelToString(_item.State);
                    lbState.Width = 160;
                    // The state label has no caption and sits on the first row of the right
                    // column, so the begin and end captions line up under it at the same x.
                    lbState.Location = new Point(lbPatronym.Location.X + lbPatronym.Width, lbSysurname.Location.Y);
                    lbState.Height = LB_HEIGHT;

                    Label lbSysBegin = new Label();
                    lbSysBegin.Text = "Время начала сессии: ";
                    lbSysBegin.Width = 80;
                    lbSysBegin.Location = new Point(lbState.Location.X, lbSysName.Location.Y);
                    lbSysBegin.Height = LB_HEIGHT;

                    // If the begin timestamp cannot be parsed with TryParseTimeFromCP56, the label
                    // shows the raw BeginTimeStamp's ToString instead of a formatted date.
                    DateTime date_time = new DateTime();
                    string time1 = "";
                    if (CommonUtils.TryParseTimeFromCP56(_item.BeginTimeStamp, ref date_time) == true)
                    {
                        time1 = date_time.ToString();
                    }
                    else
                    {
                        time1 = _item.BeginTimeStamp.ToString();
                    }

                    Label lbBegin = new Label();
                    lbBegin.Text = time1;
                    lbBegin.Width = 160;
                    lbBegin.Location = new Point(lbSysBegin.Location.X + lbSysBegin.Width, lbSysBegin.Location.Y);
                    lbBegin.Height = LB_HEIGHT;

                    Label lbSysEnd = new Label();
                    lbSysEnd.Text = "Время конца сессии: ";
                    lbSysEnd.Width = 80;
                    lbSysEnd.Location = new Point(lbState.Location.X, lbSysPatronym.Location.Y);
                    lbSysEnd.Height = LB_HEIGHT;

                    // The end time follows the same rule: a formatted DateTime if parsing
                    // succeeds, otherwise the raw EndTimeStamp text.
                    string time2 = "";
                    DateTime date_end = new DateTime();
                    if (CommonUtils.TryParseTimeFromCP56(_item.EndTimeStamp, ref date_end) == true)
                    {
                        time2 += date_end.ToString();
                    }
                    else
                    {
                        time2 += _item.EndTimeStamp.ToString();
                    }

                    Label lbEnd = new Label();
                    lbEnd.Text = time2;
                    lbEnd.Width = 160;
                    lbEnd.Location = new Point(lbSysEnd.Location.X + lbSysEnd.Width, lbSysEnd.Location.Y);
                    lbEnd.Height = LB_HEIGHT;

                    pan.Controls.Add(lbSysurname);
                    pan.Controls.Add(lbSurname);
                    pan.Controls.Add(lbSysName);
                    pan.Controls.Add(lbName);
                    pan.Controls.Add(lbSysurname);
                    pan.Controls.Add(lbSurname);
                    pan.Controls.Add(lbSysPatronym);
                    pan.Controls.Add(lbPatronym);
                    pan.Controls.Add(lbState);
                    pan.Controls.Add(lbSysBegin);
                    pan.Controls.Add(lbBegin);
                    pan.Controls.Add(lbSysEnd);
                    pan.Controls.Add(lbEnd);

                    // cur_y is the bottom of the previous panel, so panels stack from the top
                    // without gaps.
                    pan.Location = new Point(0, cur_y);
                    // The height is the bottom of the third row plus 2 pixels, which leaves the
                    // strip where pan_Paint draws the separator. Example: LB_HEIGHT 20 gives 40 +
                    // 20 + 2 = 62.
                    pan.Height = lbSysEnd.Location.Y + lbSysEnd.Height + 2;
                    pan.Paint += pan_Paint;
                    // The width matches the list's client area, and anchoring left and right keeps
                    // each panel stretched when panLoginList is resized.
                    pan.Width = panLoginList.ClientSize.Width;
                    pan.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
                    panLoginList.Controls.Add(pan);

                    cur_y += pan.Height;
                }
            }
        }
        /// <summary>
        /// Draws a thin light-gray line across the full width, two pixels above the panel's bottom
        /// edge, to separate session panels. A new pen is created on every paint and disposed at
        /// the end of the call.
        /// </summary>
        private void pan_Paint(object sender, PaintEventArgs e)
        {
            Pen pen = new Pen(Brushes.LightGray, 0.1f);
            e.Graphics.DrawLine(pen, new Point(0, ((Panel)sender).Height - 2), new Point(((Panel)sender).Width, ((Panel)sender).Height - 2));
            pen.Dispose();
        }

        /// <summary>
        /// Button handler that repeats the sequence used after connecting: empty the cached list,
        /// then request session info. The display changes only when the login-list-set event fires.
        /// </summary>
        private void btn_get_session_info_click(object sender, EventArgs e)
        {
            Device.login_list.Clear();
            RequestManager.GetSessionInfo(t_request_manager_req_holder_type.MAIN_FORM);
        }

        /// <summary>
        /// Hides the picture and its caption until a block group is shown. Then it hooks two paths
        /// that both end in UpdateDevAdvancedState: a finished script, and RequestManager's
        /// all-device advanced-state read event.
        /// </summary>
        private void InitBlockStateAdvancedTab()
        {
            pbCedarBird.Visible = false;
            lbBirdsText.Visible = false;

            // Both handlers share one name; each delegate type selects the overload whose
            // parameters match it.
            ScriptMachine.ScriptFinished += new ScriptResultHandler(ReqDevAllAdvancedStateRead);
            RequestManager.From2deviceReqDevAllAdvancedStateReadDelegate += new RequestManager_t.OnFrom2deviceReqDevAllAdvancedStateRead(ReqDevAllAdvancedStateRead);
        }

        private void ReqDevAllAdvancedStateRead(t_request_manager_req_holder_type holder)
        {
            UpdateDevAdvancedState();
        }

        /// <summary>
        /// Reacts only to the three state-read signatures, and only when the script reports
        /// success; every other signature or a failure is ignored. Signature is converted to int
        /// and then to CommSignature. Invoke runs the update on the UI thread and blocks the
        /// script's thread until it finishes.
        /// </summary>
        private void ReqDevAllAdvancedStateRead(object sender, ScriptResultArgs e)
        {
            switch ((CommSignature)(int)e.Value.Signature)
            {
                case CommSignature.DEV_ADV_STATES_READ:
                case CommSignature.DEV_ADV_STATE_READ:
                case CommSignature.DEV_EXT_STATES_READ:
                    if (e.Success == true)
                    {
                        this.Invoke(new MethodInvoker(delegate
                        {
                            UpdateDevAdvancedState();
                        }));
                    }
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Switches the advanced-state view to another block group. ShowAnotherAdvancedState is
        /// called first, and then the selected settings holder of activeBlockGroup_advState is
        /// placed alone in panBlockState and filled with current values. activeBlockGroup_advState
        /// must be non-null by the time the panel is filled.
        /// </summary>
        private void ShowAnotherDevAdvancedState(BlocksGroup bg)
        {
            pbCedarBird.Visible = false;
            lbBirdsText.Visible = false;
            ShowAnotherAdvancedState(bg);

            // Clearing first keeps exactly one settings holder in panBlockState.
            panBlockState.Controls.Clear();
            panBlockState.Controls.Add(activeBlockGroup_advState.lst_settingsHolder[activeBlockGroup_advState.GetNumSelectedBsi()]);
            UpdateDevAdvancedState();
        }
        /// <summary>
        /// Refreshes each control of the selected settings holder from Device.StatesDict for the
        /// selected block address. It chooses an update routine by block type, then by the type or
        /// value of the control's Tag. Controls are left untouched when StatesDict has no entry for
        /// that address. If there is no holder, it falls back to showing the active group, or else
        /// the first group in lst_block_group.
        /// </summary>
        private void UpdateDevAdvancedState()
        {
            // The null-conditional applies to the whole chain, so a null active group gives a null
            // holder without calling GetNumSelectedBsi; a null entry in lst_settingsHolder gives
            // null as well.
            SettingsHolder _settingsHolder = activeBlockGroup_advState?.lst_settingsHolder[activeBlockGroup_advState.GetNumSelectedBsi()];
            if (_settingsHolder != null)
            {
                int cntrl_num = _settingsHolder.GetCntrlsNum();
                Control _cntrl = new Control();
                for (int i = 0; i < cntrl_num; i++)
                {
                    _cntrl = _settingsHolder.GetCntrl(i);
                    // The address is read again for every control, and StatesDict is checked
                    // before indexing, so an address with no state entry skips the control instead
                    // of throwing.
                    byte selected_Bsi_addr = activeBlockGroup_advState.GetAddrSelectedBsi();
                    if (Device.StatesDict.ContainsKey(selected_Bsi_addr) == true)
                    {
                        Device_t.CommonDevStates _bsi_state = Device.StatesDict[selected_Bsi_addr];

                        switch (activeBlockGroup_advState.BlockType)
                        {
                            
                            // NO_TYPE and ALL update nothing.
                            case t_cbnt_ntwrk_dev_type.NO_TYPE:
                            case t_cbnt_ntwrk_dev_type.ALL:
                                break;

                            case t_cbnt_ntwrk_dev_type.CCM:
                                // For CCM the Tag is tested in order: string, relay descriptor,
                                // input descriptor. The first match ends the case. A string Tag
                                // other than CCMDevState updates nothing.
                                if (_cntrl.Tag is string _mod_tag)
                                {
                                    if (_mod_tag == "CCMDevState")
                                    {
                                        PelleLin.BlocksStateAdvansed.CommonStates.BlockStatesAdvansed_ShowAndUpdate_Common.UpdateCCMDevState((ArrayTwoPosViewer)_cntrl, selected_Bsi_addr);
                                    }
                                    break;
                                }
                                if (_cntrl.Tag is Device_t.RelayDriverStates_Desc_struct relay_desc1)
                                {
                                    // relay_flags and bRelay_state update a Label from the
                                    // address; every other descriptor value refreshes the control
                                    // from the block's relay driver state.
                                    switch (relay_desc1.desc)
                                    {
                                        case Device_t.RelayDriverStates_Desc.relay_flags:
                                            PelleLin.BlocksStateAdvansed.CommonStates.BlockStatesAdvansed_ShowAndUpdate_Common.UpdateCCMDevState((Label)_cntrl, selected_Bsi_addr, relay_desc1);
                                            break;
                                        case Device_t.RelayDriverStates_Desc.bRelay_state:
                                            PelleLin.BlocksStateAdvansed.CommonStates.BlockStatesAdvansed_ShowAndUpdate_Common.UpdateCCMReleState((Label)    _cntrl, selected_Bsi_addr);
                                            break;
                                        default:
                                            {
                                                // List.Find returns the first utility state of the
                                                // relay type, or null if there is none, and that
                                                // value is passed on as is.
                                                Device_t.UtilityStates temp_utility_state = _bsi_state.BlockUtilityStatesLst.Find(x => x is Device_t.RelayDriverStates_t);
                                                PelleLin.BlocksStateAdvansed.CommonStates.BlockStatesAdvansed_ShowAndUpdate_Common.UpdateRelayDriverStates(_cntrl, (Device_t.RelayDriverStates_t)temp_utility_state);
                                                break;
                                            }
                                    }
                                    break;
                                }
                                if (_cntrl.Tag is Device_t.InputDriverStates_Desc_struct input_desc1)
                                {
                                    // Only input_state and fault_state have a routine; other
                                    // descriptor values leave the control as it was.
                                    switch (input_desc1.desc)
                                    {
                                        case Device_t.InputDriverStates_Desc.input_state:
                                            PelleLin.BlocksStateAdvansed.CommonStates.BlockStatesAdvansed_ShowAndUpdate_Common.UpdateInputStateScan(_cntrl, _bsi_state, input_desc1);
                                            break;
                                        case Device_t.InputDriverStates_Desc.fault_state:
                                            PelleLin.BlocksStateAdvansed.CommonStates.BlockStatesAdvansed_ShowAndUpdate_Common.UpdateInputForSelftestStates(_cntrl, _bsi_state, input_desc1);
                                            break;
                                    }
                                }
                                break;
                            case t_cbnt_ntwrk_dev_type.COMMON:
                                {
                                    // For COMMON blocks the subtype comes from the address, and
                                    // the subtype decides which Tag types are honored. Every
                                    // subtype except NONE also refreshes controls tagged
                                    // SysPwrState_TypeDef from the power-control state.
                                    t_cbnt_ntwrk_dev_subtype _subtype = Device_t.GetDeviceSubTypeFromDevAdd(selected_Bsi_addr);
                                    switch (_subtype)
                                    {
                                        case t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_NONE:
                                            break;
                                        case t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_INPUT:
                                            if (_cntrl.Tag is Device_t.InputDriverStates_Desc_struct input_desc2)
                                            {
                                                switch (input_desc2.desc)
                                                {
                                                    case Device_t.InputDriverStates_Desc.input_state:
                                                        PelleLin.BlocksStateAdvansed.CommonStates.BlockStatesAdvansed_ShowAndUpdate_Common.UpdateInputStateScan(_cntrl, _bsi_state, input_desc2);
                                                        break;
                                                    case Device_t.InputDriverStates_Desc.fault_state:
                                                        PelleLin.BlocksStateAdvansed.CommonStates.BlockStatesAdvansed_ShowAndUpdate_Common.UpdateInputForSelftestStates(_cntrl, _bsi_state, input_desc2);
                                                        break;
                                                }
                                            }
                                            else if (_cntrl.Tag is Device_t.SysPwrState_TypeDef)
                                            {
                                                Device_t.UtilityStates temp_utility_state = _bsi_state.BlockUtilityStatesLst.Find(x => x is Device_t.SysPwrCntrlStates_t);
                                                PelleLin.BlocksStateAdvansed.CommonStates.BlockStatesAdvansed_ShowAndUpdate_Common.UpdateSysPwrCntrlStates(_cntrl, (Device_t.SysPwrCntrlStates_t)temp_utility_state);
                                            }
                                            break;
                                        case t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_OUTPUT:
                                            // Unlike CCM, OUTPUT ignores the descriptor's value:
                                            // any relay-descriptor Tag refreshes the control from
                                            // the whole relay driver state.
                                            if (_cntrl.Tag is Device_t.RelayDriverStates_Desc_struct)
                                            {
                                                Device_t.UtilityStates temp_utility_state = _bsi_state.BlockUtilityStatesLst.Find(x => x is Device_t.RelayDriverStates_t);
                                                PelleLin.BlocksStateAdvansed.CommonStates.BlockStatesAdvansed_ShowAndUpdate_Common.UpdateRelayDriverStates(_cntrl, (Device_t.RelayDriverStates_t)temp_utility_state);
                                            }
                                            else if (_cntrl.Tag is Device_t.SysPwrState_TypeDef)
                                            {
                                                Device_t.UtilityStates temp_utility_state = _bsi_state.BlockUtilityStatesLst.Find(x => x is Device_t.SysPwrCntrlStates_t);
                                                PelleLin.BlocksStateAdvansed.CommonStates.BlockStatesAdvansed_ShowAndUpdate_Common.UpdateSysPwrCntrlStates(_cntrl, (Device_t.SysPwrCntrlStates_t)temp_utility_state);
                                            }
                                            break;
                                        case t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_LPA:
                                            if (_cntrl.Tag is Device_t.LpaWorkManagerStates_Desc)
                                            {
                                                Device_t.UtilityStates temp_utility_state = _bsi_state.BlockUtilityStatesLst.Find(x => x is Device_t.LpaWorkManagerStates_t);
                                                PelleLin.BlocksStateAdvansed.CommonStates.BlockStatesAdvansed_ShowAndUpdate_Common.UpdateLpaWorkManagerStates(_cntrl, (Device_t.LpaWorkManagerStates_t)temp_utility_state);
                                            }
                                            else if (_cntrl.Tag is Device_t.SysPwrState_TypeDef)
                                            {
                                                Device_t.UtilityStates temp_utility_state = _bsi_state.BlockUtilityStatesLst.Find(x => x is Device_t.SysPwrCntrlStates_t);
                                                PelleLin.BlocksStateAdvansed.CommonStates.BlockStatesAdvansed_ShowAndUpdate_Common.UpdateSysPwrCntrlStates(_cntrl, (Device_t.SysPwrCntrlStates_t)temp_utility_state);
                                            }
                                            break;
                                        case t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_FPA:
                                            // FPA controls are refreshed from the indicator driver
                                            // state or the LCD driver state, depending on which
                                            // descriptor type is in the Tag.
                                            if (_cntrl.Tag is Device_t.FpaIndiDriverStates_Desc)
                                            {
                                                Device_t.UtilityStates temp_utility_state = _bsi_state.BlockUtilityStatesLst.Find(x => x is Device_t.FpaIndiDriverStates);
                                                PelleLin.BlocksStateAdvansed.CommonStates.BlockStatesAdvansed_ShowAndUpdate_Common.UpdateFpaIndiDriverStates(_cntrl, (Device_t.FpaIndiDriverStates)temp_utility_state);
                                            }
                                            else if (_cntrl.Tag is Device_t.FpaLcdDriverStates_Desc)
                                            {
                                                Device_t.UtilityStates temp_utility_state = _bsi_state.BlockUtilityStatesLst.Find(x => x is Device_t.FpaLcdDriverStates_t);
                                                PelleLin.BlocksStateAdvansed.CommonStates.BlockStatesAdvansed_ShowAndUpdate_Common.UpdateFpaLcdDriverStates(_cntrl, (Device_t.FpaLcdDriverStates_t)temp_utility_state);
                                            }
                                            else if (_cntrl.Tag is Device_t.SysPwrState_TypeDef)
                                            {
                                                Device_t.UtilityStates temp_utility_state = _bsi_state.BlockUtilityStatesLst.Find(x => x is Device_t.SysPwrCntrlStates_t);
                                                PelleLin.BlocksStateAdvansed.CommonStates.BlockStatesAdvansed_ShowAndUpdate_Common.UpdateSysPwrCntrlStates(_cntrl, (Device_t.SysPwrCntrlStates_t)temp_utility_state);
                                            }
                                            break;
                                        case t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_POWER_SUPPLY:
                                        case t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_OTHER:
                                        case t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_TEST:
                                        case t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_MM:
                                        // The default label also catches subtype values not listed
                                        // here; for all of them only power-control Tags are
                                        // refreshed.
                                        default:
                                            {
                                                if (_cntrl.Tag is Device_t.SysPwrState_TypeDef)
                                                {
                                                    Device_t.UtilityStates temp_utility_state = _bsi_state.BlockUtilityStatesLst.Find(x => x is Device_t.SysPwrCntrlStates_t);
                                                    PelleLin.BlocksStateAdvansed.CommonStates.BlockStatesAdvansed_ShowAndUpdate_Common.UpdateSysPwrCntrlStates(_cntrl, (Device_t.SysPwrCntrlStates_t)temp_utility_state);
                                                }
                                                break;
                                            }
                                    }
                                    break;
                                }
                            // ERM honors relay-descriptor and power-control Tags. relay_desc2 is
                            // bound but not read, since the descriptor's value does not change the
                            // routine.
                            case t_cbnt_ntwrk_dev_type.ERM:
                                if (_cntrl.Tag is Device_t.RelayDriverStates_Desc_struct relay_desc2)
                                {
                                    Device_t.UtilityStates temp_utility_state = _bsi_state.BlockUtilityStatesLst.Find(x => x is Device_t.RelayDriverStates_t);
                                    PelleLin.BlocksStateAdvansed.CommonStates.BlockStatesAdvansed_ShowAndUpdate_Common.UpdateRelayDriverStates(_cntrl, (Device_t.RelayDriverStates_t)temp_utility_state);
                                }
                                else if (_cntrl.Tag is Device_t.SysPwrState_TypeDef)
                                {
                                    Device_t.UtilityStates temp_utility_state = _bsi_state.BlockUtilityStatesLst.Find(x => x is Device_t.SysPwrCntrlStates_t);
                                    PelleLin.BlocksStateAdvansed.CommonStates.BlockStatesAdvansed_ShowAndUpdate_Common.UpdateSysPwrCntrlStates(_cntrl, (Device_t.SysPwrCntrlStates_t)temp_utility_state);
                                }
                                break;
                            // Any other block type hands each control to UpdateDummyState.
                            default:
                                UpdateDummyState(_cntrl);
                                break;
                        }
                    }
                }
            }
            else
            {
                // Reached when no holder was found. A non-null active group is shown again;
                // otherwise the first listed group, if any, is shown. With neither, nothing
                // happens.
                if (activeBlockGroup_advState != null)
                {
                    ShowAnotherAdvancedState(activeBlockGroup_advState);
                }
                else if (lst_block_group?.Count > 0)
                {
                    ShowAnotherAdvancedState(lst_block_group[0]);
                }
            }
        }
        /// <summary>
        /// Handles a change of the selected block within the active group. If that block has a
        /// settings holder, it is shown and refreshed; otherwise the sender, which must be a
        /// BlocksGroup for the cast to succeed, is shown through ShowAnotherAdvancedState.
        /// activeBlockGroup_advState must be non-null.
        /// </summary>
        private void BSI_StateChangeSelect(object sender)
        {
            // The panel is cleared before either path, so the previous holder is never left
            // visible.
            panBlockState.Controls.Clear();

            if (activeBlockGroup_advState.lst_settingsHolder[activeBlockGroup_advState.GetNumSelectedBsi()] != null)
            {
                panBlockState.Controls.Add(activeBlockGroup_advState.lst_settingsHolder[activeBlockGroup_advState.GetNumSelectedBsi()]);
                UpdateDevAdvancedState();
            }
            else
            {
                ShowAnotherAdvancedState((BlocksGroup)sender);
            }
        }
    }
}
