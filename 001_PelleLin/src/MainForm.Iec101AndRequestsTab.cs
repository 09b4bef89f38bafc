/*
 * Builds and drives the parts of the main form that show block states, the IEC 60870-5-101
 * settings, the maintenance requests tab, the device logs and password changes. Most actions reach
 * the device in one of two ways: scripts handed to ScriptMachine, or direct calls on
 * RequestManager, some of them with its Launcher stopped and restarted around them. Replies come
 * back through RequestManager delegates and ScriptMachine events, which InitRequestsTab and
 * Init101SettingsTab subscribe. Handlers that may run off the UI thread marshal onto it with
 * Invoke or BeginInvoke before touching controls. Data read from the device is kept on Device and
 * redrawn from there, and the same lists and dictionaries are shared between the fill, refresh and
 * click handlers.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using CommClassLib;
using CommClassLib.Comm_client;
using CommClassLib.Device;
using CommClassLib.RequestManager;
using CommClassLib.Scripts;
using CommClassLib.Utils;
using CommClassLib.ReportManager;
using CommClassLib.ViewManager;
using CommClassLib.Reflection;
using System.Drawing;
using System.Collections;
using PelleLin.BlocksStateAdvansed.CommonStates;
using PelleLin.Controls;

namespace PelleLin
{
    public partial class MainForm : Form
    {

        
        private void ShowAnotherAdvancedState(BlocksGroup bg)
        {

            // One SettingsHolder is rebuilt per block address, and bg.lst_settingsHolder is
            // indexed by the same i, so it must have at least as many slots as the address list
            // has entries.
            List<byte> addirstmp = bg.GetAddrLst();            
            for (int i = 0; i < addirstmp.Count; i++)
            {
                // The old holder is disposed before being replaced, so its controls are released
                // and not just dropped from the list.
                if (bg.lst_settingsHolder[i] != null)
                {
                    bg.lst_settingsHolder[i].Dispose();
                }
                var sizetmp = this.panBlockState.Size;
                // The holder is sized twice as wide as panBlockState, with the panel's height
                // unchanged.
                sizetmp.Width *= 2;
                bg.lst_settingsHolder[i] = new SettingsHolder(bg, i, sizetmp, addirstmp[i]);
                bg.lst_settingsHolder[i].Dock = DockStyle.Fill;
                Label label_type = new Label()
                {
                    Text = "Блок",
                };
                Label label_addr = new Label()
                {
                    TextAlign = ContentAlignment.MiddleRight,
                    Text = DevUtils.Addr2String(addirstmp[i]),
                    BackColor = Color.White,
                    BorderStyle = BorderStyle.FixedSingle,
                };
                // Every holder starts with a header row that pairs the word "Блок" with the block
                // address in a bordered, right-aligned label.
                bg.lst_settingsHolder[i].LineAdd(label_type, label_addr);
                switch (bg.BlockType)
                {
                    // ERM, COMMON and CCM blocks hide pbCedarBird and lbBirdsText and get
                    // type-specific rows from BlockStatesAdvansed_ShowAndUpdate_Common.
                    case t_cbnt_ntwrk_dev_type.ERM:
                        {
                            pbCedarBird.Visible = false;
                            lbBirdsText.Visible = false;
                            BlockStatesAdvansed_ShowAndUpdate_Common.FillErmDevState(bg.lst_settingsHolder[i], addirstmp[i], Device);
                            break;
                        }
                    case t_cbnt_ntwrk_dev_type.COMMON:
                        {
                            pbCedarBird.Visible = false;
                            lbBirdsText.Visible = false;
                            BlockStatesAdvansed_ShowAndUpdate_Common.FillCommonDevState(bg.lst_settingsHolder[i], addirstmp[i], Device);
                            break;
                        }
                    case t_cbnt_ntwrk_dev_type.CCM:
                        {
                            pbCedarBird.Visible = false;
                            lbBirdsText.Visible = false;
                            BlockStatesAdvansed_ShowAndUpdate_Common.FillCCMDevState(bg.lst_settingsHolder[i], addirstmp[i], Device);
                            break;
                        }
                    // MM and RXTX blocks keep only the header row; any type not listed gets the
                    // "no states" row instead.
                    case t_cbnt_ntwrk_dev_type.MM:
                        {
                            break;
                        }
                    case t_cbnt_ntwrk_dev_type.RXTX:
                        {
                            break;
                        }
                    default:
                        {
                            FillDummyState(bg.lst_settingsHolder[i]);
                            break;
                        }
                }
                // Controls are enabled only for output blocks, and only when the session is not
                // read-only; every other holder keeps its controls as they were created.
                if ((bg.BlockSubtype == t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_OUTPUT) && (Device.CurrentRightsLevelGet() != cntxt_session_state_t.t_LINK_SESSION_READONLY))
                {
                    bg.lst_settingsHolder[i].CntrlsEnable(true);
                }
                // UpdateSettings runs for every holder, including those that only carry the header
                // or the dummy row.
                bg.lst_settingsHolder[i].UpdateSettings();
            }
        }


        /// <summary>
        /// Adds a single row with an empty left label and a text saying the block has no states
        /// available.
        /// </summary>
        private void FillDummyState(SettingsHolder _settingsHolder)
        {            
            Label label_addr = new Label()
            {
                Text = "Для блока нет доступных состояний.",
            };

            _settingsHolder.LineAdd(new Label(), label_addr);

        }

        private void UpdateDummyState(Control c)
        {
        }

        /// <summary>
        /// Must run before IEC101SettingsUpdate, which clears and refills these two lists, and
        /// before any 101 settings reply arrives through the delegate subscribed here.
        /// </summary>
        public void Init101SettingsTab()
        {
            RequestManager.From2DeviceReqIEC101SettingsSetDelegate += ReqManager_From2DeviceReqIEC101SettingsSet;

            lstParam101Name = new List<Label>();
            lstParam101Val = new List<Control>();
        }


        
        /// <summary>
        /// Изменилась ячейка в таблице с настройками 60870-5-101
        /// Вносит изменения в массив данных в файле спецификации
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void IEC101SettingsGridValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            // Column 0 holds the field name and column 1 the new value, both read as strings,
            // matching the layout built by Fill101SettingsGrid.
            var grid = sender as DataGridView;

            String settingName = (string)grid.Rows[e.RowIndex].Cells[0].Value;
            String settingVal = (string)grid.Rows[e.RowIndex].Cells[1].Value;
            // The field is set from the cell text by name, and the settings are passed by ref so
            // the helper can write back into Device.iec101_settings.
            ReflectionCommon.SetValueByFieldName(settingName, settingVal, ref Device.iec101_settings);
            // The checksum is computed after the edit: the settings are marshalled to bytes and
            // the CRC covers all but the final two bytes, so a 20-byte buffer gives a CRC over its
            // first 18 bytes, stored in crc.
            var buff = CommonUtils.MarshallStructToArray(Device.iec101_settings);
            Device.iec101_settings.crc = (UInt16)CrcTool.CRC16ArrTable(buff, buff.Length - 2);
        }

        /// <summary>
        /// Заполнить таблицу с настройками 60870-5-101
        /// </summary>
        /// <param name="_grid"></param>

        private void Fill101SettingsGrid(ref DataGridView _grid)
        {

            
            // Columns and rows are cleared first so repeated calls rebuild the grid rather than
            // append to it.
            _grid.Columns.Clear();
            _grid.Rows.Clear();

            _grid.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.AllCells;
            _grid.Columns.Add("col_setting", "Параметр");
            _grid.Columns.Add("col_value", "Значение");
            // The name column is read-only because IEC101SettingsGridValueChanged uses its text as
            // the field name to write.
            _grid.Columns[0].ReadOnly = true;
            // Each entry returned is a pair: element 0 goes in the name column and element 1 in
            // the value column.
            var namesAndValues = ReflectionCommon.GetValuesWithDescription(Device.iec101_settings.GetType(), Device.iec101_settings);
            for (int i = 0; i < namesAndValues.Count; i++)
            {
                var nameAndValue = namesAndValues[i];
                _grid.Rows.Add(nameAndValue[0], nameAndValue[1]);
                
            }
        }

        /// <summary>
        /// Обновить список показателей и их флажков
        /// </summary>
        private void IEC101SettingsUpdate()
        {
            // The controls are copied to an array before disposing, because disposing a control
            // removes it from its parent's collection and would change the collection being
            // enumerated.
            foreach (var c in pn101settings.Controls.Cast<Control>().ToArray())
            {
                ((Control)c).Dispose();
            }
            pn101settings.Controls.Clear();

            lstParam101Val.Clear();
            lstParam101Name.Clear();

            // The name and value lists are refilled from the current Device.iec101_settings, then
            // laid out on the panel.
            FillLstsWithValues(ref lstParam101Name, ref lstParam101Val, Device.iec101_settings);
            PlaceSettingControls(pn101settings);
        }

        /// <summary>
        /// Runs when the 101 settings have been read; the holder argument is not checked, so every
        /// such reply rebuilds the panel.
        /// </summary>
        private void ReqManager_From2DeviceReqIEC101SettingsSet(t_request_manager_req_holder_type holder)
        {            
            IEC101SettingsUpdate();
        }

        private void SendReqToRead101SettingsFromDev()
        {
            // Any action in progress is cancelled before the read is requested on behalf of the
            // main form.
            RequestManager.CancelAction();
            RequestManager.GetIEC101Settings(t_request_manager_req_holder_type.MAIN_FORM);
        }

        /// <summary>
        /// Lays out lstParam101Name and lstParam101Val as rows: label on the left, value control on
        /// the right, one Y_STEP apart.
        /// </summary>
        private void PlaceSettingControls(Panel pan)
        {
            int offset_x = 0;
            int offset_y = 0;
            const int LABEL_WIDTH_PART = 2;
            const int CONTROL_WIDTH_PART = 3;

            // Labels get two thirds of the panel width: a 300-pixel panel gives 200 for the label
            // and 300 - 200 - X_STEP for the value control.
            int label_width = (LABEL_WIDTH_PART * pan.Size.Width) / CONTROL_WIDTH_PART;

            int control_width = pan.Size.Width - label_width - X_STEP;

            Color[] colarr = { Color.GhostWhite, Color.White };
            for (int i = 0; i < lstParam101Name.Count; i++)
            {
                offset_x = 0;
                lstParam101Name[i].Location = new Point(offset_x, offset_y);
                // With no value controls at all, nothing is added to the panel, though the row
                // offset still advances.
                if (lstParam101Val.Count > 0)
                {
                    lstParam101Val[i].Location = new Point(offset_x + label_width + X_STEP, offset_y);
                    lstParam101Val[i].Width = control_width;
                    pan.Controls.Add(lstParam101Val[i]);
                    lstParam101Name[i].Width = label_width;

                    pan.Controls.Add(lstParam101Name[i]);
                }
                offset_y += Y_STEP;
            }


            // Label backgrounds alternate by row index, GhostWhite for even and White for odd;
            // both lists are indexed by the same i, so they must be the same length.
            for (int i = 0; i < lstParam101Val.Count; i++)
            {
                lstParam101Name[i].BackColor = colarr[i % 2];
            }
        }

        #region RequestTab

        private void InitRequestsTab()
        {
            // Clock replies arrive through two paths, a RequestManager delegate and a
            // ScriptMachine event, and both end in UpdateClock.
            RequestManager.From2DeviceReqClockSetDelegate += ReqManager_From2DeviceReqClockSet;

            ScriptMachine.ExecutableScriptFinished += ScriptMachine_ClockReaded;

            RequestManager.From2deviceReadCommonContextDelegate += ReqManager_From2DeviceCommonContextRead;

            // The spec lock label is refreshed both when a spec-reading script finishes and when
            // RequestManager delivers the network spec.
            ScriptMachine.ScriptFinished += RM_SpecStatusRead_RequestTab;
            RequestManager.From2DeviceReqCbntNtwrkSpecSetDelegate += RM_SpecStatusRead_RequestTab;

            // Logs likewise are redrawn from either the request-manager delegate or a finished
            // log-reading script.
            RequestManager.From2deviceReqReadLogsDelegate += RM_ReadLogs_RequestTab;
            ScriptMachine.ScriptFinished += ReadLogs_OnScriptFinished;

            view_manager.RefreshViewDelegate += RequestsTab_Refresh;


            groupBox12.Visible = false;


            btPasswordSetDefault.Visible = false;

            // Must exist before any refill, since cbLoopTest_Refill clears it and btLoopTest_Click
            // looks up entries in it.
            cbLoopTest_Dict = new Dictionary<string, object[]>();
            ScriptMachine.ScriptFinished += ScriptMachine_LoopTestScriptFinished;

            
            // The loop-test list is rebuilt after device info or the spec has been read, because
            // both can change the set of RXTX addresses; Invoke moves the work onto the UI thread.
            ScriptMachine.ScriptFinished += delegate (object sender, ScriptResultArgs e) {
                var sign = (CommSignature)e.Value.Signature;
                this.Invoke((MethodInvoker)(() => {
                    if (sign == CommSignature.DEV_INFO_READ ||
                        sign == CommSignature.DEV_SPEC_READ)
                    {
                        cbLoopTest_Refill();
                    }
                }));
            };
            // Connection and user level changes both re-evaluate which request groups are
            // available.
            RequestManager.ConnectionChanged += tpRequests_Access;
            RequestManager.UserLevelChanged += tpRequests_Access;

            // Called once here so the groups match the current state before any change event
            // arrives.
            tpRequests_Access();
        }




        private void MainForm_RequestsControlsShowHide(int _state)
        {

        }

        /// <summary>
        /// Группы вкладки обслуживания по состоянию связи и уровню доступа: спецификация - с
        /// уровня "чтение и запись", смена пароля - при подключении. Уровень - тот, что библиотека
        /// уже установила, когда сообщает о его смене (состояние сессии она пишет после события,
        /// а при входе с прежним уровнем события нет).
        /// </summary>
        private void tpRequests_Access()
        {
            bool connected = RequestManager.Connection == t_ConnectionStat.Good;
            cntxt_session_state_t level = RequestManager.UserLevel;
            // The comparisons rely on the order of cntxt_session_state_t values: the spec group
            // needs at least read-write and the password group at least read-only, and both need a
            // Good connection.
            gbRequestSpec.Visible = connected && level >= cntxt_session_state_t.t_LINK_SESSION_READWRITE;
            gbPassword.Enabled = connected && level >= cntxt_session_state_t.t_LINK_SESSION_READONLY;
        }

        private void tpRequests_Access(object sender, EventArgs e)
        {
            // Off the UI thread the check is posted with BeginInvoke, so the event source does not
            // wait for the UI.
            if (InvokeRequired)
            {
                BeginInvoke(new MethodInvoker(tpRequests_Access));
            }
            else
            {
                tpRequests_Access();
            }
        }

        private void RequestsTab_Refresh(t_view_man_refresh_view_type _type)
        {
            // A full or network spec refresh refills the address combo boxes; a link status
            // refresh re-checks access; any other type is ignored.
            switch (_type)
            {
                case t_view_man_refresh_view_type.view_man_refresh_view_types_all:
                case t_view_man_refresh_view_type.view_man_refresh_view_type_ntwrk_spec:
                    RefillAddrsComboboxes();
                    break;
                case t_view_man_refresh_view_type.view_man_refresh_view_type_link_status:
                    tpRequests_Access();
                    break;
            }
        }

        /// <summary>
        /// Перечень блоков для петлевой проверки: ВЧ-каналы и цифровые каналы из спецификации.
        /// </summary>
        private void cbLoopTest_Refill()
        {
            cbLoopTest_Dict.Clear();
            // Only RXTX addresses from the network spec are offered; each key is the block name
            // plus its number, and the value array holds the address as its single element.
            foreach (byte addr in RequestManager.GetAddrListFromNwrkSpec(t_cbnt_ntwrk_dev_type.RXTX))
            {
                // Two addresses producing the same name overwrite each other, so the later address
                // wins.
                cbLoopTest_Dict[GetBlockName(addr) + " №" + Device_t.GetBlockNum(addr)] = new object[] { addr };
            }
            // выбранный блок остаётся выбранным, если он есть в новом перечне
            string chosen = cbLoopTest.Text;
            cbLoopTest.Items.Clear();
            foreach (string name in cbLoopTest_Dict.Keys)
                cbLoopTest.Items.Add(name);
            int i = cbLoopTest.Items.IndexOf(chosen);
            // If the old choice is gone the first item is picked; with an empty list Math.Min(0,
            // -1) gives -1, which leaves nothing selected.
            cbLoopTest.SelectedIndex = i >= 0 ? i : Math.Min(0, cbLoopTest.Items.Count - 1);
        }

        /// <summary>
        /// Петлевой тест выбранного блока.
        /// </summary>
        private void btLoopTest_Click(object sender, EventArgs e)
        {
            // The selected text is the dictionary key, and element 0 is unboxed back to the byte
            // address for the loop test script.
            if (cbLoopTest.SelectedItem != null)
                ScriptMachine.Queue(CommScripts.RunLoopTest((byte)cbLoopTest_Dict[(string)cbLoopTest.SelectedItem][0]));
        }

        #region 101_log

        /// <summary>
        /// Redraws the log list whenever the request manager reports logs read; the holder is not
        /// checked.
        /// </summary>
        private void RM_ReadLogs_RequestTab(t_request_manager_req_holder_type holder)
        {

            LogsListViewUpdate();
        }

        private void ReadLogs_OnScriptFinished(object sender, ScriptResultArgs e)
        {
            // Only log-reading scripts redraw the list, and Invoke is used because script events
            // may come from another thread.
            if (e.Value.Signature == (uint)CommSignature.DEV_LOG_READ)
            {
                this.Invoke((MethodInvoker)LogsListViewUpdate);
            }
        }

        private void GetLogsFromDev()
        {
            // The address comes from cbAddrForLogs, falling back to the master device when nothing
            // valid is selected.
            byte addr = GetSelectedAddrFromCB(cbAddrForLogs);
            ScriptMachine.Execute(CommScripts.ReadLog(addr));
        }

        private void ClearLogList()
        {
            // Both the stored logs and the view are cleared, so the next redraw starts from an
            // empty list.
            Device.dev_logs.Clear();
            lvLogsFromDev.Items.Clear();
        }

        private void LogsListViewUpdate()
        {
            lvLogsFromDev.BeginUpdate();
            lvLogsFromDev.Items.Clear();
            // The view was just cleared, so the loop starts at 0 and rebuilds every entry from
            // Device.dev_logs.
            for (int i = lvLogsFromDev.Items.Count; i < Device.dev_logs.Count; i++)
            {
                ListViewItem lstItem = new ListViewItem();
                var singleLog = Device.dev_logs[i];
                DateTime logTime = new DateTime();
                // The time is parsed from its CP56 form; an entry whose time does not parse is
                // left out of the view altogether.
                bool isLogTimeParsed = CommonUtils.TryParseTimeFromCP56(singleLog.dev_logs_struct.time, ref logTime);
                if (isLogTimeParsed)
                {
                    lstItem.Text = logTime.ToString("dd-MM-yyyy HH:mm:ss.fff", CultureInfo.InvariantCulture);
                    lstItem.SubItems.Add(singleLog.dev_addr.ToString());
                    lstItem.SubItems.Add(singleLog.GetParam());
                    // Columns are time, device address, parameter text and the message built from
                    // the stored char array.
                    lstItem.SubItems.Add(new String(singleLog.dev_logs_struct.message));
                    lvLogsFromDev.Items.Add(lstItem);
                }
            }
            lvLogsFromDev.EndUpdate();
        }


        /// <summary>
        /// Получить адрес из комбобокса для управлением блоками и монитіринга связи
        /// </summary>
        /// <param name="cb"></param>
        /// <returns></returns>
        private byte GetSelectedAddrFromCB(ComboBox cb)
        {
            byte ret_val;
            // The combo box is taken to list addresses in the same order as the full network spec
            // address list, so the selected index is used directly as a position in that list.
            var addrlst_temp = RequestManager.GetAddrListFromNwrkSpec();
            // No selection, or an index past the list's end, falls back to the master device
            // address: index 3 with a two-address list returns Device.MstrDevID.DevAddr.
            if ((cb.SelectedIndex!=-1)&&(addrlst_temp.Count > cb.SelectedIndex))
            {
                ret_val = addrlst_temp[cb.SelectedIndex];
            }
            else
            {                
                ret_val = Device.MstrDevID.DevAddr;
            }
            return ret_val;
        }

        private void RM_SpecStatusRead_RequestTab(t_request_manager_req_holder_type holder)
        {
            // Nothing is shown while there is no connection at all.
            if (RequestManager.Connection != t_ConnectionStat.No)
            {
                if (Device.CbntNtwrkSpec.IsDataCorrect)
                {
                    // Bit 0 of the spec status marks the lock: status 0x3 shows locked, 0x2 shows
                    // unlocked.
                    if ((Device.CbntNtwrkSpec.GetSpecStatus() & 0x1) != 0)
                    {
                        lbSpecLock.Text = "Спецификация заблокирована";
                    }
                    else
                    {
                        lbSpecLock.Text = "Спецификация разблокирована";
                    }
                }
                else
                {
                    // Spec data that failed its correctness check gives a message box instead of a
                    // label change.
                    MessageBox.Show("Ошибка данных спецификации");
                }
            }
        }

        private void RM_SpecStatusRead_RequestTab(object sender, ScriptResultArgs e)
        {
            // The first step of CommScripts.ReadSpec() only queues the read (no arguments): the
            // spec is not read yet when it finishes.
            if (e.Value.Signature == (uint)CommSignature.DEV_SPEC_READ && !(e.Value is ScriptMethod sm && sm.Arguments == null))
            {
                // Invoke puts the label update on the UI thread, with the main form as the holder.
                this.Invoke((MethodInvoker)delegate
                {
                    RM_SpecStatusRead_RequestTab(t_request_manager_req_holder_type.MAIN_FORM);
                });
            }
        }

        private void btAllOnOperate_Click(object sender, EventArgs e)
        {
            // Runs only when ShowBreakDialog returns true; the two buttons differ only in the flag
            // sent with the IEC 61850 command, and both then queue re-reads of versions, contexts,
            // states and indicators.
            if (ScriptMachine.ShowBreakDialog())
            {
                ScriptMachine.Queue(CommScripts.SendCommandIEC61850(true));
                ScriptMachine.Queue(CommScripts.ReadFWVer());
                ScriptMachine.Queue(CommScripts.ReadHardVer());
                ScriptMachine.Queue(CommScripts.ReadDevContexts());
                ScriptMachine.Queue(CommScripts.ReadAdvStates());
                ScriptMachine.Queue(CommScripts.ReadExtStates());
                ScriptMachine.Queue(CommScripts.ReadIndilist());
                UpdateDevAdvancedState();
            }
        }

        private void btAllSuspend_Click(object sender, EventArgs e)
        {
            if (ScriptMachine.ShowBreakDialog())
            {
                ScriptMachine.Queue(CommScripts.SendCommandIEC61850(false));
                ScriptMachine.Queue(CommScripts.ReadFWVer());
                ScriptMachine.Queue(CommScripts.ReadHardVer());
                ScriptMachine.Queue(CommScripts.ReadDevContexts());
                ScriptMachine.Queue(CommScripts.ReadAdvStates());
                ScriptMachine.Queue(CommScripts.ReadExtStates());
                ScriptMachine.Queue(CommScripts.ReadIndilist());
                UpdateDevAdvancedState();
            }
        }

        /// <summary>
        /// Прочитать часы в ПО "Кедр"
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btReadDevClockReq(object sender, EventArgs e)
        {
            // The clock is always read from the master device; DbgTime is set to the request time
            // and later replaced by UpdateClock.
            byte addr = Device.MstrDevID.DevAddr;
            ScriptMachine.Execute(CommScripts.ReadTime(addr));
            DbgTime = DateTime.Now;
        }

        /// <summary>
        /// Обновить внутренние часы
        /// </summary>
        private void UpdateClock()
        {
            // Milliseconds are appended without padding, so a time with 5 ms ends in ".5".
            l_dev_time.Text = string.Format(Device.dev_time.ToShortDateString() + " " + Device.dev_time.ToLongTimeString() + "." + Device.dev_time.Millisecond.ToString());
            DbgTime = System.DateTime.Now;
            l_sys_time.Text = string.Format(DbgTime.ToShortDateString() + " " + DbgTime.ToLongTimeString() + "." + DbgTime.Millisecond.ToString());
            // The difference is system time minus device time in whole milliseconds: a device at
            // 12:00:00.000 read at system time 12:00:01.250 shows 1250.
            l_time_difference.Text = string.Format(((long)(DbgTime - Device.dev_time).TotalMilliseconds).ToString());
            l_dev_time.Visible = true;
            l_sys_time.Visible = true;
            l_time_difference.Visible = true;
        }

        private void ReqManager_From2DeviceReqClockSet(t_request_manager_req_holder_type holder)
        {
            // Only replies requested for the main form update the clock labels.
            if (holder == t_request_manager_req_holder_type.MAIN_FORM)
            {
                UpdateClock();
            }
        }

        private void ScriptMachine_ClockReaded(object sender, ValueEventArgs<Script> e)
        {
            // The IsDisposed check keeps Invoke from being called on a form that has been
            // disposed.
            if ((e.Value.Signature == (uint)CommSignature.DEV_TIME_READ) && (!this.IsDisposed))
            {
                this.Invoke((MethodInvoker)delegate { UpdateClock(); });
            }
        }

        /// <summary>
        /// Синхронизировать время в ПО "Кедр" с системным временем
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btTimeSyncReq(object sender, EventArgs e)
        {

            // Writes the clock of the master device only; no confirmation is asked.
            ScriptMachine.Execute(CommScripts.WriteTime(Device.MstrDevID.DevAddr));
        }

        // Сброс настроек блоков
        private void bt_soft_reset_command_Click(object sender, EventArgs e)
        {

            byte addr;
            if (ScriptMachine.ShowBreakDialog())
            {
                // The target block comes from cbAddrForReset, with the master device as fallback.
                addr = GetSelectedAddrFromCB(cbAddrForReset);

                {
                    // The script sends command 4 to that block and its result is the outcome of
                    // waiting for the answer; addr is captured by the lambda.
                    Script script = new ScriptMethod((scr, result) => {
                        RequestManager.command_req(addr, (ushort)4, 0);
                        return RequestManager.WaitAnsw();
                    });
                    ScriptMachine.Execute(script);
                }
            }
        }

        private void btSpecReset_Click(object sender, EventArgs e)
        {
            // Two confirmations are needed: the Yes/No message box and then ShowBreakDialog.
            if (MessageBox.Show("Вы точно хотите сбросить спецификацию?", "ВНИМАНИЕ! Нажата кнопка сброса спецификации!", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
            {
                if (ScriptMachine.ShowBreakDialog())
                {
                    // Command 15 goes to the master device as the first queued step, followed by a
                    // read of the spec.
                    var scriptReset = new ScriptMethod((scr,result) => {
                        RequestManager.command_req(Device.MstrDevID.DevAddr, (ushort)15, 0);
                        return RequestManager.WaitAnsw();
                    });        
                    ScriptMachine.Queue(scriptReset);
                    ScriptMachine.Queue(CommScripts.ReadSpec(Device.MstrDevID.DevAddr));
                    // Lost devices are cleared and device info erased without forcing all devices;
                    // the three local block dictionaries are cleared at click time rather than as
                    // script steps.
                    Device.LostDevices.UnlostAll();
                    bool forceErazeAllDev = false;
                    ScriptMachine.Queue(CommScripts.EraseDevInfo(forceErazeAllDev));
                    Device.BlockHWRParametersDict.Clear();
                    Device.BlockLoadedSettingsDict.Clear();
                    Device.BlockSettingsDict.Clear();
                    // The spec is read a second time after the erase, and the blank of the first
                    // CCM address is read last.
                    ScriptMachine.Queue(CommScripts.ReadSpec(Device.MstrDevID.DevAddr));
                    ScriptMachine.Queue(CommScripts.ReadBlank(CommClassLib.Device.Consts.DevAddrs.CCM_First));
                }
            }
        }

        private void btSpecLock_Click(object sender, EventArgs e)
        {
            // The Launcher is stopped while command 13 is sent and its answer awaited directly,
            // then a spec read for the main form is added and the Launcher restarted.
            RequestManager.Launcher.Stop();
            RequestManager.command_req(Device.MstrDevID.DevAddr, (ushort)(13), 0);
            RequestManager.WaitAnsw();

            RequestManager.Launcher.AddAction(RequestManager, t_req_worker_handler_type.CBNT_NTWRK_SPEC_GET,
                new object[] { Device.MstrDevID.DevAddr, t_request_manager_req_holder_type.MAIN_FORM },
                null,
                null);

            RequestManager.Launcher.Start();
        }

        private void btSpecUnLock_Click(object sender, EventArgs e)
        {
            // Unlock works like lock, with command 14, but asks for confirmation first.
            if (MessageBox.Show("Вы точно хотите разблокировать спецификацию?", "ВНИМАНИЕ! Нажата кнопка разблокировки спецификации!", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
            {
                RequestManager.Launcher.Stop();
                RequestManager.command_req(Device.MstrDevID.DevAddr, (ushort)(14), 0);
                RequestManager.WaitAnsw();

                RequestManager.Launcher.AddAction(RequestManager, t_req_worker_handler_type.CBNT_NTWRK_SPEC_GET,
                    new object[] { Device.MstrDevID.DevAddr, t_request_manager_req_holder_type.MAIN_FORM },
                    null,
                    null);

                RequestManager.Launcher.Start();
            }
        }

        private void btnSpecSubsctit_Click(object sender, EventArgs e)
        {
            if (ScriptMachine.ShowBreakDialog())
            {
                Script script = new ScriptMethod((scr, result) =>
                {

                    // Substitution is allowed on the master device and the script result is the
                    // awaited answer.
                    RequestManager.AllowSubstitution(Device.MstrDevID.DevAddr);
                    return RequestManager.WaitAnsw();
                });

                ScriptMachine.Execute(script);
            }
        }

        // Сброс маркированных индикаторов
        private void btIndiRst_Click(object sender, EventArgs e)
        {
            if (ScriptMachine.ShowBreakDialog())
            {
                Script script = new ScriptMethod((scr, result) => {

                    // Unlike the other command buttons this script is queued rather than executed.
                    RequestManager.command_req(Device.MstrDevID.DevAddr, (ushort)t_device_command.RESET_INDIS, 0);
                    return RequestManager.WaitAnsw();
                });

                ScriptMachine.Queue(script);
            }
        }

        private void btContextRead_Click(object sender, EventArgs e)
        {
            // Any running action is cancelled first; the context read is requested only if the
            // request manager then reports it is ready.
            RequestManager.CancelAction();
            if (RequestManager.isReady())
            {
                RequestManager.GetCommonCbntNetworkContextFromAll(
                    t_request_manager_req_holder_type.MAIN_FORM);
            }
        }

        private void ReqManager_From2DeviceCommonContextRead(t_request_manager_req_holder_type holder)
        {
            // Only context reads requested for the main form rebuild the tree.
            if (holder == t_request_manager_req_holder_type.MAIN_FORM)
            {
                tv_cbnt_ntwrk_stat.Nodes.Clear();
                List<TreeNode> contexts_nodes = new List<TreeNode>();
                // The context collection is copied with ToArray before enumeration.
                foreach (Device_t.CbntNtwrkContext node in Device.CbntNtwrkContexts.ToArray())
                {
                    TreeNode nd = null;
                    byte addr = node.GetDeviceAdd();
                    byte type = Device_t.CBNT_NTWRK_DEV_TYPE_GET(addr);
                    var subtype = Device_t.GetDeviceSubTypeFromDevAdd(addr);
                    // Each device node is labelled with its type description, "#" and the decimal
                    // address.
                    nd = new System.Windows.Forms.TreeNode(Device_t.CbntNtwrkSpecification.GetCbntNtwrkDevDescription((t_cbnt_ntwrk_dev_type)type, subtype) + "#" + addr.ToString());
                    if (nd != null && node.Data != null)
                    {
                        var values = ReflectionCommon.GetValuesWithDescription(node.Data.GetType(), node.Data);
                        if (values != null)
                        {
                            foreach (var val in values)
                            {
                                System.Windows.Forms.TreeNode nd_temp;
                                // Of the described values only the three link statistics are kept;
                                // each becomes a child node whose own child holds the value, so
                                // "Качество связи" gets one child with its value.
                                switch (val[0])
                                {
                                    case "Передано пакетов":
                                    case "Принято пакетов":
                                    case "Качество связи":
                                        {
                                            nd_temp = new System.Windows.Forms.TreeNode(val[0]);
                                            nd_temp.Nodes.Add(val[1]);
                                            nd.Nodes.Add(nd_temp);
                                            break;
                                        }
                                }
                            }
                            // A device node is added only when it has data and a description list,
                            // even if none of the three statistics were found.
                            contexts_nodes.Add(nd);
                        }
                    }
                }
                tv_cbnt_ntwrk_stat.Nodes.AddRange(contexts_nodes.ToArray());
                tv_cbnt_ntwrk_stat.ExpandAll();
            }
        }
        #endregion


        #region Настройки
        private void bPasswordChange_Click(object sender, EventArgs e)
        {


            string pass2change = tbPassword2change.Text;
            // Under Mono a level typed into the box (and left with Tab) is shown but not yet taken
            // into Value: the typed text is taken first.
            typeof(NumericUpDown).GetMethod("ValidateEditText", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(nudPassword2changeLvl, null);
            // The box shows the level counted from 0 while the device expects it from 1, so a
            // value of 1 sends level 2.
            byte lvl2change = (byte)((nudPassword2changeLvl.Value) + 1);


            // An empty password sends nothing, but the box is still cleared afterwards.
            if ((pass2change != null) && (pass2change.Length > 0))//если какой то пароль ввели
            {
                Device_t.FirmwareVersion devVer;
                // Firmware entry 81 decides the path; with no entry, devVer stays null and the
                // older two-step path is used.
                Device.BlocksFirmwareDict.TryGetValue(81, out devVer);
                if ((devVer != null) && (devVer.CompareFirmware("1.0.2-2.10.92.0/0") >= 0))//если версия ПИ МПС >= 1.0.2-2.10.92.0/0
                {
                    Script scr_new_passw = CommScripts.ChangePassword(pass2change, lvl2change);
                    // On newer firmware only a failed change is examined, and the specific
                    // non-request reply for a password change means the password is taken on
                    // another level.
                    scr_new_passw.Finished += (s, ev) =>
                    {
                        if (ev.Success == false)//если смена пароля закончилась неудачей
                        {
                            if (RequestManager.Client.rx_request.type == (byte)s_direction_byte.s_non_request &&
                                RequestManager.Client.rx_request.param == (byte)s_non_request_byte.s_change_pass)//если ошибка - требуемый пароль используется на другом уровне доступа
                            {
                                MessageBox.Show("Изменить пароль не удалось!\nДанный пароль используется на другом уровне доступа.", "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
                            }
                        }
                    };
                    ScriptMachine.Execute(scr_new_passw);
                }
                else//если версия ПИ МПС < 1.0.2-2.10.92.0/0
                {
                    // On older firmware a container runs the existence check before the change; if
                    // the check succeeds, the password is already in use, so a message is shown
                    // and Abort stops the container before the change step.
                    var scr = new ScriptContainer();
                    Script scr_check_passw = CommScripts.IsPasswordExists(pass2change);
                    scr.IgnoreStackErrors = true;
                    scr_check_passw.Finished += (s, ev) =>
                    {
                        if (ev.Success == true)//обнаружено, что новый пароль используется на другом уровне доступа
                        {
                            MessageBox.Show("Изменить пароль не удалось!\nДанный пароль используется на другом уровне доступа.", "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
                            scr.Abort();
                        }
                    };
                    Script scr_new_passw = CommScripts.ChangePassword(pass2change, lvl2change);
                    scr.Stack.Add(scr_check_passw);
                    scr.Stack.Add(scr_new_passw);
                    ScriptMachine.Execute(scr);
                }
            }
            // The password box is cleared whatever the outcome of the request.
            tbPassword2change.Text = "";
        }



        private void btPasswordSetDefault_Click(object sender, EventArgs e)
        {
            ScriptMachine.Execute(CommScripts.ResetPassword());
        }
        #endregion

        private void SaveBlank()
        {
            // The user picks a PDF path; cancelling the dialog does nothing.
            SaveFileDialog sfd = new SaveFileDialog();
            sfd.Filter = "PDF (*.pdf)|*.pdf";
            sfd.DefaultExt = "pdf";
            if (sfd.ShowDialog() == DialogResult.OK)
            {
                try
                {
                    // The device info report is written for the Cedar 2 device type; any exception
                    // from generation is caught and not shown.
                    report_manager.GenerateDevInfoReport(sfd.FileName, t_dev_type.t_dev_type_cedar2);
                }
                catch
                {
                }
            }
        }

        #endregion


    }
}
