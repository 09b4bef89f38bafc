/*
 * Lets the user pick a test target and a command or relay number, runs the matching test script
 * through the shared script machine, and logs its start, stop and relay states. The Mod property
 * decides which targets exist: Items_Refill rebuilds Items from the request manager's address
 * lists, cbModule mirrors Items index for index, and a new selection refreshes the number selector
 * and the label. Starting a test builds a script through CommScripts and queues it; the script's
 * Started and Finished events set TestScript, which swaps the button between its start and stop
 * handlers. Finished scripts reported by ScriptMachine are routed by signature to log writers,
 * which append text on the control's thread and color relay entries red using expected states
 * derived from the key bitmap and the command matrix. A 2 s timer polls LPA-subtype blocks into
 * the side text box while it is visible.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using CommClassLib.Device;
using CommClassLib.ViewManager;
using CommClassLib.RequestManager;
using CommClassLib.Scripts;
using CommClassLib.Utils;
using static CommClassLib.Utils.DevUtils;

namespace PelleLin
{
    public partial class CtlTest : UserControl
    {
        #region Поля

        /// <summary>
        /// Process-wide singletons held in static fields, so every instance of this control reads
        /// and writes the same device, request, script and view state.
        /// </summary>
        private static Device_t Device = Device_t.Instance;
        private static RequestManager_t RequestManager = RequestManager_t.Instance;
        private static ScriptMachine ScriptMachine = ScriptMachine.Instance;
        private static ViewManager ViewManager = ViewManager.Instance;
        /// <summary>
        /// A WinForms timer, so its Tick runs on the UI thread; it is started only by the start
        /// button and drives the side-panel refresh.
        /// </summary>
        private System.Windows.Forms.Timer Source_Timer;
        /// <summary>
        /// Test targets for the current mode; entry i here is item i of cbModule, because the combo
        /// is filled from this list in order.
        /// </summary>
        private List<TestItem> Items;
        #endregion

        #region Структуры
        /// <summary>
        /// One selectable test target. Addresses and Controls are parallel arrays of equal length,
        /// where Controls holds a channel or relay number for the address at the same index, and 0
        /// means none. A default instance has both arrays null.
        /// </summary>
        struct TestItem
        {
            public string Name;
            public byte[] Addresses;
            public uint[] Controls;

            public TestItem(string name, byte[] addrs, uint[] ctls)
            {
                Name = name;
                Addresses = addrs;
                Controls = ctls;
            }
        }
        #endregion

        public CtlTest()
        {
            InitializeComponent();
            Items = new List<TestItem>();

            // Handlers run in subscription order, so on a mode change Items is rebuilt before the
            // number selector and the combo are refilled; the combo refill then selects index 0,
            // which fires SelectedIndexChanged and refreshes the selector and label again against
            // the new list.
            ModChanged += Items_Refill;
            // Visibility and parent changes rebuild the lists as well, so a control placed on a
            // form gets targets even if Mod is never assigned.
            VisibleChanged += Items_Refill;
            ParentChanged += Items_Refill;

            ModChanged += dudCmd_Refill;
            cbModule.SelectedIndexChanged += dudCmd_Refill;

            ModChanged += cbModule_Items_Refill;
            VisibleChanged += cbModule_Items_Refill;
            ParentChanged += cbModule_Items_Refill;

            cbModule.SelectedIndexChanged += lblModules_Refill;

            // The duration box is editable only while the check box is ticked, and
            // nudDuration_GetValue ignores its value otherwise.
            cbDuration.CheckedChanged += nudDuration_UpdateEnabled;

            // ScriptMachine is a shared singleton, so this handler receives finish events from
            // every script, not only from this control's tests; tbLog_ScriptFinished filters them.
            ScriptMachine.ScriptFinished += tbLog_ScriptFinished;

            TestScriptChanged += btnStartStop_Update;
            // TestScript is null here, so this first call attaches btnStart_Click; after that each
            // TestScript change swaps the click handler.
            btnStartStop_Update();

            Source_Timer = new System.Windows.Forms.Timer();
            // Interval in milliseconds: the side panel is refreshed every 2 s while the timer
            // runs.
            Source_Timer.Interval = 2000;
            Source_Timer.Tick += Source_Timer_Tick;

        }

        /// <summary>
        /// Runs on the UI thread, so TextBoxRUI_write can touch the controls directly.
        /// </summary>
        private void Source_Timer_Tick(object sender, EventArgs e)
        {
            TextBoxRUI_write();

            return;
        }

        /// <summary>
        /// Rebuilds the up-down list for the current mode. In command modes the list runs from 64
        /// down to 1, so index k shows 64 - k (index 63 is "1"), and the visible NumericUpDown
        /// drives it. In Relay mode it lists the four relay names of the selected target, name
        /// index 3 first and name index 0 last.
        /// </summary>
        private void dudCmd_Refill()
        {
            if (Mod == CtlTestMods.SendCmd || Mod == CtlTestMods.StartCmd)
            {
                // In command modes the read-only DomainUpDown is hidden but still holds the
                // selection that dudCmd_GetValue reads.
                dudCmd.Visible = false;
                lblCmd.Text = "Номер КПА";
                dudCmd.SelectedIndex = -1; // Mono keeps the old index across Items.Clear
                dudCmd.Items.Clear();
                for (int iCmd = 64; iCmd >= 1; iCmd--)
                {
                    dudCmd.Items.Add(iCmd.ToString());
                }

                // Keeps the number already chosen: value 5 matches "5" at index 59; when the text
                // is absent the fallback selects the last index, which holds "1".
                dudCmd.SelectedIndex = dudCmd.Items.Contains(dudCmdNumeric.Value.ToString()) ?
                    dudCmd.Items.LastIndexOf(dudCmdNumeric.Value.ToString()) :
                    dudCmd.SelectedIndex = dudCmd.Items.Count - 1;

                dudCmdNumeric.Visible = true;
                // The maximum follows the list length (64), so the numeric box cannot name a
                // number missing from the list.
                dudCmdNumeric.Maximum = dudCmd.Items.Count;
                dudCmdNumeric.Minimum = 1;
            }
            else if (Mod == CtlTestMods.Relay)
            {
                dudCmdNumeric.Visible = false;
                dudCmd.Visible = true;

                TestItem item = cbModule_GetValue();
                // With no selection cbModule_GetValue returns a default item whose Addresses is
                // null, so address 0 is used; for a multi-address item only the first address
                // names the relays.
                byte cbntaddr = item.Addresses == null ? (byte)0 : item.Addresses[0];
                BlockSettingsAbstract dev = null;
                Device.GetActualSettings().TryGetValue(cbntaddr, out dev);

                lblCmd.Text = "Реле";
                dudCmd.SelectedIndex = -1; // Mono keeps the old index across Items.Clear
                dudCmd.Items.Clear();
                for (int i = 3; i >= 0; i--)
                {
                    string name = DevUtils.GetRelayName(cbntaddr, i);
                    dudCmd.Items.Add(name);
                }

                // Selects the last entry, relay name index 0, which dudCmd_GetValue reads back as
                // relay 1.
                dudCmd.SelectedIndex = dudCmd.Items.Count - 1;
                dudCmd.Text = (string)dudCmd.Items[dudCmd.SelectedIndex];
            }
        }
        /// <summary>
        /// EventHandler-shaped adapter so the refill can be attached to ModChanged and to
        /// SelectedIndexChanged.
        /// </summary>
        private void dudCmd_Refill(object sender, System.EventArgs e)
        {
            dudCmd_Refill();
        }
        /// <summary>
        /// Maps the selected position back to a 1-based number: command modes give 64 - index
        /// (index 59 gives 5), Relay gives 4 - index (last index 3 gives 1, index 0 gives 4).
        /// Throws when nothing is selected and returns 0 in any other mode.
        /// </summary>
        private int dudCmd_GetValue()
        {
            int selectedindex = dudCmd.SelectedIndex;
            if (selectedindex == -1)
            {
                throw new Exception();
            }
            else
            {
                if (Mod == CtlTestMods.SendCmd || Mod == CtlTestMods.StartCmd)
                {
                    return (64 - selectedindex);
                }
                else if (Mod == CtlTestMods.Relay)
                {
                    return (4 - selectedindex);
                }
            }

            return 0;
        }
        /// <summary>
        /// Mirrors the numeric box into dudCmd by looking up its text; a value with no matching
        /// entry selects index 0, which is "64" in command modes.
        /// </summary>
        private void dudCmdNumeric_ValueChanged(object sender, System.EventArgs e)
        {
            if (dudCmd.Items.Contains(dudCmdNumeric.Value.ToString()))
            {
                dudCmd.SelectedIndex = dudCmd.Items.LastIndexOf(dudCmdNumeric.Value.ToString());
            }
            else
            {
                dudCmd.SelectedIndex = 0;
            }
        }
        #region Режим работы

        /// <summary>
        /// Chooses what the panel tests; the setter raises ModChanged only when the value changes,
        /// so assigning the current mode does not rebuild the lists.
        /// </summary>
        public CtlTestMods Mod
        {
            get
            {
                return _Mod;
            }
            set
            {
                var oldValue = _Mod;
                var newValue = value;
                if (oldValue != newValue)
                {
                    _Mod = value;
                    OnModChanged(oldValue, newValue);
                }
            }
        }
        /// <summary>
        /// Holds the enum's default value until Mod is assigned.
        /// </summary>
        CtlTestMods _Mod;

        public event ChangedEventHandler<CtlTestMods> ModChanged;
        /// <summary>
        /// Builds old/new arguments and raises ModChanged when it has subscribers.
        /// </summary>
        protected void OnModChanged(CtlTestMods o, CtlTestMods n)
        {
            var e = new ChangedEventArgs<CtlTestMods>(o, n);
            if (ModChanged != null)
            {
                ModChanged(this, e);
            }
        }

        #endregion

        #region Элементы для выбора
        /// <summary>
        /// Rebuilds the target list from the request manager's address lists for the current mode;
        /// any other mode leaves it empty. The combo is not touched here, so this must run before
        /// cbModule_Items_Refill.
        /// </summary>
        private void Items_Refill(object sender, System.EventArgs e)
        {
            Items.Clear();
            switch (Mod)
            {
                case CtlTestMods.SendCmd:
                    {
                        List<byte> addrs = new List<byte>();
                        List<byte> ermAddrs = RequestManager.GetAddrListFromNwrkSpec(t_cbnt_ntwrk_dev_type.ERM);
                        List<byte> outAddrs = RequestManager.GetAddrListFromNwrkSpec(t_cbnt_ntwrk_dev_type.COMMON,
                            t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_OUTPUT);
                        addrs.AddRange(ermAddrs);
                        addrs.AddRange(outAddrs);
                        // Single entries cover every ERM address, then every output-subtype
                        // address, then the first CCM address, in that order.
                        addrs.Add(CommClassLib.Device.Consts.DevAddrs.CCM_First);

                        // A combined entry is offered only when there are at least two addresses
                        // of that kind; its Controls array is zero-filled and as long as
                        // Addresses, so labels show no channel suffix. With three ERM addresses
                        // the list starts with one entry holding all three.
                        if (ermAddrs.Count > 1)
                        {
                            uint[] ctls = new uint[ermAddrs.Count];
                            Items.Add(new TestItem("Все МИР", ermAddrs.ToArray(), ctls));
                        }

                        if (outAddrs.Count > 1)
                        {
                            uint[] ctls = new uint[outAddrs.Count];
                            Items.Add(new TestItem("Все ВЫХ", outAddrs.ToArray(), ctls));
                        }

                        foreach (var addr in addrs)
                        {
                            string name = GetModuleName(addr);
                            TestItem item = new TestItem(name, new byte[] { addr }, new uint[] { 0 });
                            Items.Add(item);
                        }
                    }
                    break;
                case CtlTestMods.StartCmd:
                    {
                        // Only RXTX-type addresses qualify; the digital-channel subtype gets two
                        // entries (channels 1 and 2), any other subtype one entry for channel 1,
                        // and the channel number is kept in Controls.
                        foreach (var addr in RequestManager.GetAddrListFromNwrkSpec())
                        {
                            byte ntwrk_dec_type = Device_t.CBNT_NTWRK_DEV_TYPE_GET(addr);
                            t_cbnt_ntwrk_dev_subtype subtype = Device_t.GetDeviceSubTypeFromDevAdd(addr);

                            if (ntwrk_dec_type == (byte)t_cbnt_ntwrk_dev_type.RXTX)
                            {
                                string name = GetModuleName(addr);
                                int name_n = 1;
                                if (subtype == t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_RX_TX_DIGITAL_CHANNEL)
                                {
                                    name_n = 2;
                                }
                                for (uint n = 1; n <= name_n; n++)
                                {
                                    TestItem item = new TestItem(name + " Канал №" + n.ToString(),
                                        new byte[] { addr }, new uint[] { n });
                                    Items.Add(item);
                                }
                            }
                        }
                    }
                    break;
                case CtlTestMods.Relay:
                    {
                        // Relay mode lists each CCM-type address as its own entry with control 0.
                        foreach (var addr in RequestManager.GetAddrListFromNwrkSpec())
                        {
                            if (Device_t.CBNT_NTWRK_DEV_TYPE_GET(addr) == (int)t_cbnt_ntwrk_dev_type.CCM)
                            {
                                string name = GetModuleName(addr);
                                TestItem item = new TestItem(name, new byte[] { addr }, new uint[] { 0 });
                                Items.Add(item);
                            }
                        }
                    }
                    break;
            }
        }
        #endregion

        /// <summary>
        /// Returns the Items entry at the combo's selected index, or a default TestItem with null
        /// arrays when nothing is selected or the index lies past the list.
        /// </summary>
        private TestItem cbModule_GetValue()
        {
            TestItem item = new TestItem();
            var selection = cbModule.SelectedIndex;
            if ((selection > -1) && (selection < Items.Count))
            {
                item = Items[selection];
            }
            return item;
        }
        /// <summary>
        /// EventHandler adapter that refills the combo for every view type.
        /// </summary>
        private void cbModule_Items_Refill(object sender, System.EventArgs e)
        {
            cbModule_Items_Refill(t_view_man_refresh_view_type.view_man_refresh_view_types_all);
        }
        /// <summary>
        /// Copies item names into the combo in Items order, keeping the index correspondence;
        /// BeginUpdate and EndUpdate suppress redrawing while the list is rebuilt. Selecting index
        /// 0 fires SelectedIndexChanged, which refreshes the selector, the label and the side
        /// panel; an empty list leaves no selection.
        /// </summary>
        private void cbModule_Items_Refill(t_view_man_refresh_view_type _type)
        {
            cbModule.BeginUpdate();
            cbModule.Items.Clear();
            foreach (var item in Items)
            {
                string modNames = item.Name;
                cbModule.Items.Add(modNames);
            }
            if (cbModule.Items.Count > 0)
            {
                cbModule.SelectedIndex = 0;
            }
            cbModule.EndUpdate();
        }

        #region Продолжительность теста
        /// <summary>
        /// Returns the test length in milliseconds: 20000 when the box is unticked, otherwise the
        /// box value truncated to whole seconds by the int cast, so 7.6 gives 7000.
        /// </summary>
        int nudDuration_GetValue()
        {
            int value = 20;
            if (cbDuration.Checked)
            {
                value = (int)nudDuration.Value;
            }
            return (value * 1000);
        }
        private void nudDuration_UpdateEnabled(object sender, EventArgs e)
        {
            nudDuration.Enabled = cbDuration.Checked;
        }
        #endregion

        /// <summary>
        /// Rewrites the label with a mode-dependent prefix followed by the names of the selected
        /// item's addresses joined by ", "; an item with addresses {A, B} and controls {0, 2}
        /// yields the prefix, A's name, ", " and B's name with a channel 2 suffix.
        /// </summary>
        private void lblModules_Refill(object sender, EventArgs e)
        {
            var item = cbModule_GetValue();
            string mNames = "Будут протестированы реле: ";
            switch (Mod)
            {
                case CtlTestMods.SendCmd:
                    mNames = "Будут протестированы реле: ";
                    break;
                case CtlTestMods.StartCmd:
                    mNames = "Будет протестирован пуск команд: ";
                    break;
                case CtlTestMods.Relay:
                    mNames = "Будут протестированы реле: ";
                    break;
            }
            for (int i = 0; i < item.Addresses.Length; i++)
            {
                var addr = item.Addresses[i];
                var ctl = item.Controls[i];
                string modName = GetModuleName(addr, ctl);
                mNames += modName;
                if (i != item.Addresses.Length - 1)
                {
                    mNames += ", ";
                }
            }
            lblModules.Text = mNames;
        }

        #region Логгирование
        /// <summary>
        /// Reads the script's argument layout: index 0 holds addresses, 1 controls, 2 command
        /// numbers. Writes one start line ending with a timestamp.
        /// </summary>
        private void tbLog_Started(object sender, ScriptResultArgs e)
        {
            var script = e.Value;
            byte[] addrs = (byte[])script.Arguments[0];
            uint[] ctls = (uint[])script.Arguments[1];
            int[] cmds = (int[])script.Arguments[2];
            string log = "Начало воздействия на ";
            if (Mod != CtlTestMods.Relay)
            {
                // TrimEnd drops any trailing separators; only the first command number is printed.
                log += GetModuleNames(addrs, ctls).TrimEnd(' ', ',') + ", КПА №" + cmds[0];
            }
            else
            {
                // Relay mode stores a 1-based relay number in ctls, so ctl - 1 selects the 0-based
                // relay name; names for several addresses are concatenated without a separator.
                for (int log_mass_i = 0; log_mass_i < addrs.Length; log_mass_i++)
                {
                    var addr = addrs[log_mass_i];
                    var ctl = ctls[log_mass_i];
                    log += GetModuleName(addr) + " Реле " +
                                                           DevUtils.GetRelayName(addr, (int)ctl - 1);
                }
            }
            log += " " + DateTime.Now.ToString() + "\n";

            // Invoke runs the append on the thread that owns the control and waits for it, so this
            // handler works from whichever thread raises the event.
            this.Invoke(new MethodInvoker(() =>
            {
                // A newline goes in first whenever the log already holds text, which leaves a
                // blank line between entries.
                if (tbLog.Text.Length > 0)
                {
                    tbLog.Text += "\n";
                }
                tbLog.Text += log;

                tbLog.SelectionStart = tbLog.TextLength;
                tbLog.ScrollToCaret();
            }));

        }
        /// <summary>
        /// Writes the end line with a timestamp, appended in the same way as tbLog_Started.
        /// </summary>
        private void tbLog_Stopped(object sender, ScriptResultArgs e)
        {

            var script = e.Value;
            byte[] addrs = (byte[])script.Arguments[0];
            uint[] ctls = (uint[])script.Arguments[1];
            string log = "\nКонец воздействия ";
            log += DateTime.Now.ToString() + "\n";

            this.Invoke(new MethodInvoker(() =>
            {
                if (tbLog.Text.Length > 0)
                {
                    tbLog.Text += "\n";
                }
                tbLog.Text += log;

                tbLog.SelectionStart = tbLog.TextLength;
                tbLog.ScrollToCaret();
            }));
        }

        /// <summary>
        /// Formats the relay driver states of each tested ERM or output-subtype block into one text
        /// chunk, collecting [offset, length] ranges inside that chunk for entries to be colored
        /// red, then appends the chunk on the UI thread and applies the ranges. Addresses without
        /// an entry in StatesDict are skipped.
        /// </summary>
        private void tbLog_State(object sender, ScriptResultArgs e)
        {
            var script = e.Value;
            byte[] addrs = (byte[])script.Arguments[0];
            // Expected relay activity per block number, computed once for this event; it is empty
            // when the key state holds no bytes, and then no highlighting is attempted.
            bool[][] _executing = tbLog_State_GetExecuting();
            List<int[]> selections = new List<int[]>();
            string log = "";
            for (int tbLog_mass_i = 0; tbLog_mass_i < addrs.Length; tbLog_mass_i++)
            {
                var addr = addrs[tbLog_mass_i];
                var ntwrk_dec_type = (t_cbnt_ntwrk_dev_type)Device_t.CBNT_NTWRK_DEV_TYPE_GET(addr);
                var subtype = Device_t.GetDeviceSubTypeFromDevAdd(addr);
                if (Device.StatesDict.ContainsKey(addr))
                {
                    Device_t.CommonDevStates state = Device.StatesDict[addr];
                    if (((ntwrk_dec_type == t_cbnt_ntwrk_dev_type.COMMON) && (subtype == t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_OUTPUT)) ||
                        (ntwrk_dec_type == t_cbnt_ntwrk_dev_type.ERM))
                    {
                        Device_t.RelayDriverStates_t rds =
                            (Device_t.RelayDriverStates_t)(state.BlockUtilityStatesLst.Find(x => x is Device_t.RelayDriverStates_t));
                        BlockSettingsAbstract bs = null;
                        if (Device.BlockSettingsDict.ContainsKey(addr))
                        {
                            bs = Device.BlockSettingsDict[addr];
                        }

                        switch (Mod)
                        {
                            case CtlTestMods.SendCmd:
                                log += "\nСостояния реле для " + GetModuleName(addr) + " \n";
                                break;
                            case CtlTestMods.StartCmd:
                                log += "\nПуск команды " + GetModuleName(addr) + " \n";
                                break;
                            case CtlTestMods.Relay:
                                log += "\nСостояния реле для " + GetModuleName(addr) + " \n";
                                break;
                        }

                        // Stays at the enum's zero value unless the block is an ERM whose settings
                        // hold a DEV_TYPE field; this value picks the relay numbering direction
                        // below.
                        Device_t.t_erm_type_enum erm_type = 0;
                        object setin;
                        if (bs != null && ntwrk_dec_type == t_cbnt_ntwrk_dev_type.ERM)
                        {
                            if (bs.GetSettingsField(
                            new IdentityStruct(Device_t.enum_erm_settings_identity.DEV_TYPE, -1, -1),
                            out setin))
                            {
                                erm_type = (Device_t.t_erm_type_enum)setin;
                            }
                        }

                        var firmwares = Device.BlocksFirmwareDict[addr];


                        int drvcnt = rds.relay_drivers_amnt;
                        byte[][] bRelay_state;
                        // When the driver state array is null, four zeroed two-byte entries are
                        // used, so every relay prints as O.
                        if (rds.Relay_driver_state.bRelay_state == null)
                        {
                            bRelay_state = new byte[4][];
                            for (int j = 0; j < 4; j++)
                            {
                                bRelay_state[j] = new byte[2];
                            }
                        }
                        else
                            bRelay_state = rds.Relay_driver_state.bRelay_state;

                        // Right-type blocks number relays in reverse. Each driver byte gives 8
                        // bits (SizeOf of byte times 8) and relay = 24 - n*8 - i, so n = 2, i = 7
                        // gives relay 1 and n = 0, i = 0 gives 24. Walking drivers and bits
                        // downward keeps the text in rising relay order; only byte 0 of each
                        // driver entry is read.
                        if (erm_type == Device_t.t_erm_type_enum.ERM_TYPE_RIGHT)
                        {
                            for (int n = drvcnt - 1; n >= 0; n--)
                            {
                                for (int i = Marshal.SizeOf(bRelay_state[n][0].GetType()) * 8 - 1; i >= 0; i--)
                                {
                                    int rele_number = 24 - n * Marshal.SizeOf(bRelay_state[n][0].GetType()) * 8 - i;
                                    bool _write = (bRelay_state[n][0] & (1 << i)) > 0;
                                    string _string = "Реле №" + rele_number + "=" + (_write ? "I" : "O") + "; ";

                                    int[] selection = new int[2];
                                    // The range is recorded before the entry is appended, so its
                                    // start is the entry's offset within log.
                                    selection[0] = log.Length;
                                    selection[1] = _string.Length;

                                    var block_num_b = Device_t.GetBlockNum_b(addr);
                                    // A relay is highlighted when its actual state differs from
                                    // the expected one and also whenever it is on; an on relay
                                    // that differs adds the same range twice.
                                    if (ntwrk_dec_type == t_cbnt_ntwrk_dev_type.ERM &&
                                        Device.cbnt_key_state.bKey.Length > 0)
                                    {
                                        // Right-type slots are mirrored to match
                                        // tbLog_State_GetExecuting_Check: relay 1 maps to slot 23.
                                        if (_executing[block_num_b][24 - rele_number] != _write)
                                        {
                                            selections.Add(selection);
                                        }
                                        if (_write)
                                        {
                                            selections.Add(selection);
                                        }
                                    }

                                    log = log + _string;
                                }
                            }
                        }
                        else
                        {
                            // Other types number relays straight: relay = n*8 + i + 1, so driver 0
                            // bit 0 is relay 1 and driver 2 bit 7 is relay 24; the expected slot
                            // is relay - 1.
                            for (int n = 0; n < drvcnt; n++)
                            {
                                for (int i = 0; i < Marshal.SizeOf(bRelay_state[n][0].GetType()) * 8; i++)
                                {
                                    int rele_number = n * (Marshal.SizeOf(bRelay_state[n][0].GetType()) * 8) + i + 1;
                                    bool _write = (bRelay_state[n][0] & (1 << i)) > 0;
                                    string _string = "Реле №" + rele_number + "=" + (_write ? "I" : "O") + "; ";

                                    int[] selection = new int[2];
                                    selection[0] = log.Length;
                                    selection[1] = _string.Length;

                                    var block_num_b = Device_t.GetBlockNum_b(addr);
                                    if (ntwrk_dec_type == t_cbnt_ntwrk_dev_type.ERM &&
                                        Device.cbnt_key_state.bKey.Length > 0)
                                    {
                                        if (_executing[block_num_b][rele_number - 1] != _write)
                                        {
                                            selections.Add(selection);
                                        }
                                        if (_write)
                                        {
                                            selections.Add(selection);
                                        }
                                    }
                                    log = log + _string;
                                }
                            }
                        }
                    }
                }
            }

            this.Invoke(new MethodInvoker(() =>
            {
                // curlen is taken before the append so the chunk-relative ranges can be shifted to
                // absolute positions in the box.
                int curlen = tbLog.Text.Length;
                tbLog.Text += log + "\n";

                for (int i = 0; i < selections.Count; i++)
                {
                    tbLog.SelectionStart = curlen + selections[i][0];
                    tbLog.SelectionLength = selections[i][1];
                    tbLog.SelectionColor = Color.Red;
                }

                // Moving the caret to the end after coloring scrolls the box to the newest text.
                tbLog.SelectionStart = tbLog.TextLength;
                tbLog.ScrollToCaret();

            }));
        }


        /// <summary>
        /// Builds text from the extended state dictionary: CCM virtual outputs in SendCmd mode,
        /// RXTX transmit words or the transmitted message in StartCmd mode. Addresses missing from
        /// ExtStatesDict are skipped. Command and channel come from TestScript's arguments, not
        /// from the script carried by the event.
        /// </summary>
        private void tbLog_ExtState(object sender, ScriptResultArgs e)
        {
            var script = e.Value;
            byte[] addrs = (byte[])script.Arguments[0];
            bool[][] _executing = tbLog_State_GetExecuting();
            List<int[]> selections = new List<int[]>();
            string log = "";
            for (int log_mass_j = 0; log_mass_j < addrs.Length; log_mass_j++)
            {
                var addr = addrs[log_mass_j];
                DevStatesExt state;
                if (!Device.ExtStatesDict.TryGetValue(addr, out state))
                {
                    continue;
                }
                if ((Mod == CtlTestMods.SendCmd) && (state.DevType == t_cbnt_ntwrk_dev_type.CCM))
                {
                    t_ccm_ext_info ccm = (t_ccm_ext_info)state.Structure;
                    log = "\nСостояния реле для " + GetModuleName(addr) + "\n";

                    // The command number picks the 32-bit word: commands up to 32 use word 0 and
                    // higher ones word 1 (command 40 reads word 1); its bits are then printed as
                    // relays 1 to 32.
                    int i = ((int[])TestScript.Arguments[2])[log_mass_j] > 32 ? 1 : 0;
                    var outputs = ccm.VirtOutputs[i];
                    for (int j = 0; j < 32; j++)
                    {
                        // 2^j cast to uint is the single-bit mask for bit j; j = 31 gives
                        // 2147483648, still within uint.
                        uint curOutput = (uint)Math.Pow(2, j);
                        string st = ((outputs & curOutput) != 0) ? "I" : "O";
                        log += "Реле №" + (j + 1) + "=" + st + "; ";
                    }

                }
                else if ((Mod == CtlTestMods.StartCmd) && (state.DevType == t_cbnt_ntwrk_dev_type.RXTX))
                {
                    if (state.DevSubtype == t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_RX_TX_DIGITAL_CHANNEL)
                    {
                        t_rxtx_dgtl_ext_info status = (t_rxtx_dgtl_ext_info)state.Structure;
                        uint channel = ((uint[])TestScript.Arguments[1])[0];
                        log = "Пуск команды " + GetModuleName(addr, channel) + "\n";

                        // Channel 1 reads transmit words 0 and 1, channel 2 words 2 and 3, and any
                        // other channel number falls back to words 0 and 1. The first word gives
                        // commands 1 to 32, the second 33 to 64.
                        int txscnum = 0;
                        if (channel == 1)
                        {
                            txscnum = 0;
                        }
                        else if (channel == 2)
                        {
                            txscnum = 2;
                        }

                        uint outputs = status.TxCmds[txscnum];
                        for (int i = 0; i < 32; i++)
                        {
                            uint curOutput = (uint)Math.Pow(2, i);
                            string st = ((outputs & curOutput) != 0) ? "I" : "O";
                            log += "Команда №" + (i + 1) + "=" + st + "; ";
                        }
                        outputs = status.TxCmds[txscnum + 1];
                        for (int i = 0; i < 32; i++)
                        {
                            uint curOutput = (uint)Math.Pow(2, i);
                            string st = ((outputs & curOutput) != 0) ? "I" : "O";
                            log += "Команда №" + (i + 33) + "=" + st + "; ";
                        }
                    }
                    else if (state.DevSubtype == t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_RX_TX_HF_CHANNEL)
                    {
                        t_rxtx_hf_ext_info status = (t_rxtx_hf_ext_info)state.Structure;
                        uint channel = ((uint[])TestScript.Arguments[1])[0];

                        // The HF subtype reports only the single transmitted message number.
                        log = "Состояние передачи команд " + GetModuleName(addr, channel) + "\n";

                        var tx_cmd = status.TxMssg;
                        log += "Передаваемая команда: №" +
                              tx_cmd + "; ";
                    }


                }
            }
            this.Invoke(new MethodInvoker(() =>
            {
                int curlen = tbLog.Text.Length;
                tbLog.Text += log + "\n";

                for (int i = 0; i < selections.Count; i++)
                {
                    tbLog.SelectionStart = curlen + selections[i][0];
                    tbLog.SelectionLength = selections[i][1];
                    tbLog.SelectionColor = Color.Red;
                }

                tbLog.SelectionStart = tbLog.TextLength;
                tbLog.ScrollToCaret();

            }));
        }

        /// <summary>
        /// Builds the expected relay activity for the command selected in dudCmd: one 24-slot array
        /// per ERM block, placed by its block number in a 12-entry outer array, with slots for
        /// absent blocks left null. Returns an empty array when the key state holds no bytes;
        /// dudCmd_GetValue throws if no command is selected.
        /// </summary>
        private bool[][] tbLog_State_GetExecuting()
        {
            bool[][] _executing = new bool[0][];
            if (Device.cbnt_key_state.bKey.Length > 0)
            {
                int cmd = dudCmd_GetValue();

                _executing = new bool[12][];

                var addrs = RequestManager.GetAddrListFromNwrkSpec(t_cbnt_ntwrk_dev_type.ERM);

                for (int i = 0; i < addrs.Count; i++)
                {
                    int blocknum_b = Device_t.GetBlockNum_b(addrs[i]);
                    // The command matrix is indexed by block number, then command number; its
                    // sw_str holds the key groups evaluated by the check method.
                    var ntwr_pa = Device.devices_comm_mx[blocknum_b][cmd];

                    var bs = Device.BlockSettingsDict[addrs[i]];
                    IdentityStruct id = new IdentityStruct(Device_t.enum_erm_settings_identity.DEV_TYPE, -1, -1);
                    object setin;
                    bs.GetSettingsField(id, out setin);

                    Device_t.t_erm_type_enum erm_type = 0;
                    // The settings value may come boxed as a byte or as the enum itself, and each
                    // is unboxed by its own cast.
                    if (setin is byte)
                        erm_type = (Device_t.t_erm_type_enum)((byte)setin);
                    else
                        erm_type = (Device_t.t_erm_type_enum)setin;

                    _executing[blocknum_b] = tbLog_State_GetExecuting_Check(ntwr_pa.sw_str, erm_type);

                }

            }
            return _executing;
        }

        /// <summary>
        /// Reads sw_str as a run of key groups, each a header byte (logic type and key count, split
        /// out by the CommMX macros) followed by that many key index bytes, ended by a 255 byte.
        /// The first group is a gate: if it fails, all 24 slots stay false. Each later group i, up
        /// to 24, sets slot i (or 23 - i for right-type blocks) when its condition holds.
        /// </summary>
        private bool[] tbLog_State_GetExecuting_Check(byte[] sw_str, Device_t.t_erm_type_enum erm_type)
        {

            bool[] executing = new bool[24];

            byte swnum = 0;
            byte _key;
            byte _count = 0;

            // A leading 255 means there are no groups, so no relay is expected to run.
            if (sw_str[swnum] != 255)
            {
                _key = (byte)Device_t.CommMX_PA_GROUP_LOGIC_TYPE_GET(sw_str[swnum]);
            }
            else
            {
                return executing;
            }
            // swnum++ consumes the header, and each key index byte is consumed in turn after it.
            int keys_amnt = Device_t.CommMX_PA_KEY_NBR_GET(sw_str[swnum++]);
            int i = 0;
            for (; i < keys_amnt; i++)
            {
                byte[] bytes = Device.cbnt_key_state.bKey;
                byte b = sw_str[swnum++];
                int index, val;
                // A key index addresses one bit of the bKey bitmap: key 13 is byte 1, mask 1 << 5
                // = 32.
                index = b / 8;
                val = 1 << (b % 8);
                if ((bytes[index] & val) != 0)
                {
                    _count++;
                }
            }
            byte key_check;

            switch (_key)
            {
                case (byte)t_key_group_logic_type.L_TYPE_OR:
                    // OR passes when any key is set or the group has no keys; AND passes when all
                    // keys are set, including an empty group; any other logic type passes only for
                    // an empty group.
                    if ((_count > 0) || (_count == keys_amnt))
                    {
                        key_check = (byte)t_key_group_state.KEY_PERM_PA;
                    }
                    else
                    {
                        key_check = (byte)t_key_group_state.KEY_PROH_PA;
                    }
                    break;
                case (byte)t_key_group_logic_type.L_TYPE_AND:
                    if (_count == keys_amnt)
                    {
                        key_check = (byte)t_key_group_state.KEY_PERM_PA;
                    }
                    else
                    {
                        key_check = (byte)t_key_group_state.KEY_PROH_PA;
                    }
                    break;
                default:
                    if ((_count == keys_amnt) && (_count == 0))
                    {
                        key_check = (byte)t_key_group_state.KEY_PERM_PA;
                    }
                    else
                    {
                        key_check = (byte)t_key_group_state.KEY_PROH_PA;
                    }
                    break;
            }

            if (key_check == (byte)t_key_group_state.KEY_PERM_PA)
            {
                for (i = 0; i < 24; i++)
                {
                    // A 255 header ends the list early, leaving the remaining slots false.
                    if (sw_str[swnum] == 255)
                    {
                        break;
                    }
                    _key = (byte)Device_t.CommMX_PA_GROUP_LOGIC_TYPE_GET(sw_str[swnum]);

                    keys_amnt = Device_t.CommMX_PA_KEY_NBR_GET(sw_str[swnum++]);
                    _count = 0;

                    for (int j = 0; j < keys_amnt; j++)
                    {
                        byte[] bytes = Device.cbnt_key_state.bKey;
                        byte b = sw_str[swnum++];
                        int index, val;
                        index = (b / 8);
                        val = 1 << (b % 8);
                        if ((bytes[index] & val) != 0)
                        {
                            _count++;
                        }
                    }

                    switch (_key)
                    {
                        case (byte)t_key_group_logic_type.L_TYPE_OR:
                            // continue moves on to the next group and leaves this slot false; as
                            // with the gate, OR passes if any key is set or the group is empty.
                            if ((_count == 0) && (_count != keys_amnt))
                            {
                                continue;
                            }
                            else if ((erm_type == Device_t.t_erm_type_enum.ERM_TYPE_NOBLOCK) || (erm_type == Device_t.t_erm_type_enum.ERM_TYPE_LEFT))
                            {
                                executing[i] = true;
                            }
                            else if (erm_type == Device_t.t_erm_type_enum.ERM_TYPE_RIGHT)
                            {
                                // Right-type blocks fill slots mirrored, so group 0 sets slot 23.
                                executing[24 - i - 1] = true;
                            }
                            break;
                        case (byte)t_key_group_logic_type.L_TYPE_AND:
                            if (_count != keys_amnt)
                            {
                                continue;
                            }
                            else if ((erm_type == Device_t.t_erm_type_enum.ERM_TYPE_NOBLOCK) || (erm_type == Device_t.t_erm_type_enum.ERM_TYPE_LEFT))
                            {
                                executing[i] = true;
                            }
                            else if (erm_type == Device_t.t_erm_type_enum.ERM_TYPE_RIGHT)
                            {
                                executing[24 - i - 1] = true;
                            }
                            break;
                        // Unknown logic types clear the slot explicitly.
                        default:
                            if ((erm_type == Device_t.t_erm_type_enum.ERM_TYPE_NOBLOCK) || (erm_type == Device_t.t_erm_type_enum.ERM_TYPE_LEFT))
                            {
                                executing[i] = false;
                            }
                            else if (erm_type == Device_t.t_erm_type_enum.ERM_TYPE_RIGHT)
                            {
                                executing[24 - i - 1] = false;
                            }
                            break;
                    }


                }
            }

            return executing;
        }

        /// <summary>
        /// Dispatches finished scripts by signature: start and stop entries write log lines and a
        /// stop also halts the side-panel timer, extended-state reads go to tbLog_State, and other
        /// signatures are ignored.
        /// </summary>
        private void tbLog_ScriptFinished(object sender, ScriptResultArgs e)
        {   // логгирование
            // Events are ignored unless this panel has a running test: start, stop and the
            // extended-state reads that follow them.
            if (TestScript != null)
            {
                CommSignature Signature;
                // The signature passes through int to the CommSignature enum; values not listed
                // fall to default.
                Signature = (CommSignature)(int)(e.Value.Signature);
                switch (Signature)
                {

                    case CommSignature.DEV_TESTS_START:
                        this.tbLog_Started(sender, e);
                        break;
                    case CommSignature.DEV_TESTS_STOP:
                        this.tbLog_Stopped(sender, e);
                        Source_Timer.Stop();
                        break;
                    case CommSignature.DEV_EXT_STATES_READ:
                        this.tbLog_State(sender, e);
                        break;
                    default:
                        break;
                }
            }
        }
        #endregion

        #region Тестирование
        /// <summary>
        /// Последний выполняемый тест.
        /// </summary>
        public ScriptContainer TestScript
        {
            get
            {
                return _TestScript;
            }
            // Raises TestScriptChanged only on a real change; its handler swaps the start/stop
            // button, so the null set on finish returns the button to start.
            set
            {
                var oldValue = _TestScript;
                var newValue = value;
                if (oldValue != newValue)
                {
                    _TestScript = value;
                    OnTestScriptChanged(oldValue, newValue);
                }
            }
        }
        ScriptContainer _TestScript;
        /// <summary>
        /// Событие, возникающее при изменении свойства <see cref="TestScript"/>.
        /// </summary>
        public event ChangedEventHandler<ScriptContainer> TestScriptChanged;
        /// <summary>
        /// Генерирует событие <see cref="TestScriptChanged"/>.
        /// </summary>
        /// <param name="o">Старое значение свойства <see cref="TestScript"/>.</param>
        /// <param name="n">Новое значение свойства <see cref="TestScript"/>.</param>
        protected void OnTestScriptChanged(ScriptContainer o, ScriptContainer n)
        {
            var e = new ChangedEventArgs<ScriptContainer>(o, n);
            if (TestScriptChanged != null)
            {
                TestScriptChanged(this, e);
            }
        }


        #region События запуска/окончания теста
        /// <summary>
        /// Attached to each queued test, so TestScript holds the script while it runs and is
        /// cleared when it finishes.
        /// </summary>
        private void TestScript_Started(object sender, ScriptResultArgs e)
        {
            TestScript = (ScriptContainer)e.Value;
        }
        private void TestScript_Finished(object sender, ScriptResultArgs e)
        {
            TestScript = null;
        }
        #endregion

        /// <summary>
        /// Aborts the current script's stack entries from the first one, up to and including the
        /// first entry whose Signature is 1; entries after it are left as they are. Does nothing
        /// when no test is running.
        /// </summary>
        private void StopTest()
        {
            if (TestScript != null)
            {
                ScriptContainer cur_test = TestScript;
                int i = 0;
                for (; i < cur_test.Stack.Count; i++)
                {
                    var value = cur_test.Stack[i];
                    value.Abort();
                    if (value.Signature == 1)
                    {
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Stops any running test, reads target, controls, command and duration from the controls,
        /// then asks the script machine's break dialog; a false answer returns without queuing.
        /// Test_GetData runs before the dialog, so an empty command selection throws before the
        /// user is asked.
        /// </summary>
        private void StartTest()
        {
            StopTest();
            byte[] cbntaddrs;
            uint[] ctls;
            int cmd, ms;
            Test_GetData(out cbntaddrs, out ctls, out cmd, out ms);
            if (!ScriptMachine.ShowBreakDialog())
                return;
            ScriptContainer test = null;
            switch (Mod)
            {
                case CtlTestMods.SendCmd:
                    test = CommScripts.Test_CmdSending(cbntaddrs, cmd, ms);
                    break;
                case CtlTestMods.StartCmd:
                    test = CommScripts.Test_CmdStarting(cbntaddrs, ctls, cmd, ms);
                    break;
                case CtlTestMods.Relay:
                    test = CommScripts.Test_Relay(cbntaddrs, ctls, ms);
                    break;
            }
            // Started and Finished keep TestScript in step with the queued script, which in turn
            // flips the start/stop button.
            test.Started += TestScript_Started;
            test.Finished += TestScript_Finished;
            ScriptMachine.Queue(test);
        }

        #endregion

        /// <summary>
        /// Relay mode sends the 1-based relay number as the only control and fixes the command at
        /// 1; command modes send the item's own controls and the selected command. ms is in
        /// milliseconds in both cases, and any other mode yields nulls and zeros.
        /// </summary>
        public void Test_GetData(out byte[] addrs, out uint[] ctls, out int cmd, out int ms)
        {
            TestItem current = cbModule_GetValue();

            if (Mod == CtlTestMods.SendCmd || Mod == CtlTestMods.StartCmd)
            {
                addrs = current.Addresses;
                ctls = current.Controls;
                cmd = dudCmd_GetValue();
                ms = nudDuration_GetValue();
            }
            else if (Mod == CtlTestMods.Relay)
            {
                addrs = current.Addresses;
                ctls = new[] { (uint)dudCmd_GetValue() };
                cmd = 1;
                ms = nudDuration_GetValue();
            }
            else
            {
                addrs = null;
                ctls = null;
                cmd = 0;
                ms = 0;
            }
        }

        /// <summary>
        /// Caption and handler switch together; removing before adding keeps exactly one click
        /// handler attached, since removing a handler that is not attached has no effect.
        /// </summary>
        private void btnStartStop_Update()
        {
            if (TestScript == null)
            {
                btnStartStop.Text = "Старт";
                btnStartStop.Click -= btnStop_Click;
                btnStartStop.Click += btnStart_Click;
            }
            else
            {
                btnStartStop.Text = "Стоп";
                btnStartStop.Click -= btnStart_Click;
                btnStartStop.Click += btnStop_Click;
            }
        }
        /// <summary>
        /// TestScriptChanged comes from the script's Started and Finished events, so the update is
        /// marshalled onto the control's thread.
        /// </summary>
        private void btnStartStop_Update(object sender, ChangedEventArgs<ScriptContainer> e)
        {
            this.Invoke(new MethodInvoker(() =>
            {
                btnStartStop_Update();
            }));
        }

        /// <summary>
        /// Starts the side-panel timer with the test and, when the side panel is shown, writes a
        /// header naming the selected target and the command text.
        /// </summary>
        private void btnStart_Click(object sender, EventArgs e)
        {
            StartTest();
            Source_Timer.Start();
            if (TextBoxRUI.Visible)
            {
                TextBoxRUI.Text += "\nТест: " + cbModule.Text + "\nКПА №" + dudCmd.Text + "\n";
            }
            return;
        }

        private void btnStop_Click(object sender, EventArgs e)
        {
            StopTest();
            Source_Timer.Stop();
        }

        /// <summary>
        /// Address text from DevUtils, plus a channel suffix when ctl is above 0; ctl 2 appends the
        /// suffix with 2.
        /// </summary>
        private static string GetModuleName(byte addr, uint ctl = 0)
        {
            string name = DevUtils.Addr2String(addr);
            if (ctl > 0)
            {
                name += " Канал №" + ctl;
            }
            return name;
        }

        /// <summary>
        /// Joins the names with ", "; ctl needs at least as many entries as addrs.
        /// </summary>
        private static string GetModuleNames(byte[] addrs, uint[] ctl)
        {
            string ret = "";
            for (int cmodName_i = 0; cmodName_i < addrs.Length; cmodName_i++)
            {
                ret += GetModuleName(addrs[cmodName_i], ctl[cmodName_i]);
                if (cmodName_i != addrs.Length - 1)
                    ret += ", ";
            }
            return ret;
        }

        /// <summary>
        /// The side panel is shown only for targets whose name contains a fixed marker substring;
        /// other selections hide it and stop its timer, which only the start button starts again.
        /// </summary>
        private void cbModule_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (((string)((ComboBox)sender).SelectedItem).Contains("СФС"))
            {
                TextBoxRUI.Visible = true;
                return;
            }
            TextBoxRUI.Visible = false;
            Source_Timer.Stop();

        }
        /// <summary>
        /// Requests all device states, then reports each LPA-subtype block's readings into the side
        /// panel: current rounded to 3 decimals, voltage and resistance to 2 (0.12345 becomes
        /// 0.123). With no such block it stops the timer and replaces the text with a notice. Does
        /// nothing while the panel is hidden.
        /// </summary>
        private void TextBoxRUI_write()
        {
            if (TextBoxRUI.Visible)
            {
                RequestManager.GetAllDevStateAdvanced(t_request_manager_req_holder_type.NONE);
                // StatesDict values are copied to an array, so the filtering below works on a
                // snapshot of the dictionary.
                var states = Device_t.Instance.StatesDict.Values.ToArray();
                List<Device_t.CommonDevStates> list = new List<Device_t.CommonDevStates>(states);
                List<Device_t.CommonDevStates> lpa = list.FindAll(x => (x.block_subtype == t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_LPA));
                if (lpa.Count > 0)
                {
                    string Rolpa = "0", Ilpa = Rolpa, Ulpa = Rolpa;

                    for (int numlpa = 0; numlpa < lpa.Count; numlpa++)
                    {
                        Device_t.LpaWorkManagerStates_t lpa1 = (Device_t.LpaWorkManagerStates_t)lpa[numlpa].BlockUtilityStatesLst.Find(x => (x is Device_t.LpaWorkManagerStates_t));
                        Ilpa = Math.Round(lpa1.LPA_Work_Manager_state.I_LF, 3).ToString();
                        Ulpa = Math.Round(lpa1.LPA_Work_Manager_state.U_LF, 2).ToString();
                        Rolpa = Math.Round(lpa1.LPA_Work_Manager_state.R_LF, 2).ToString();
                        // Each block's readings are appended under a 1-based ordinal, so the panel
                        // keeps growing on every tick until cleared.
                        TextBoxRUI.Text += "\nДанные с ЛУМ№" + (numlpa + 1) + "\nНапряжение = " + Ulpa + " \nСила тока = " + Ilpa + " \nСопротивление = " + Rolpa + " \n";
                        TextBoxRUI.SelectionStart = TextBoxRUI.TextLength;
                        TextBoxRUI.ScrollToCaret();
                    }

                }
                else
                {
                    Source_Timer.Stop();
                    TextBoxRUI.Text = "Нет подключёных блоков ЛУМ";
                    TextBoxRUI.SelectionStart = TextBoxRUI.TextLength;
                    TextBoxRUI.ScrollToCaret();
                }
            }
        }
        /// <summary>
        /// Clears both the log and the side panel; a running test and the timer carry on.
        /// </summary>
        private void btnClearTestDisplay_Click(object sender, EventArgs e)
        {
            tbLog.Clear();
            TextBoxRUI.Clear();
        }
    }
}
