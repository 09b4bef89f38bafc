/*
 * Drives the settings UI over Device_t.Instance after filling it with hand-built block settings.
 * FillDevice puts an HF block and a CCM block into both settings dictionaries. The panels read
 * those blocks into field controls, and the tests check the shown values, the values written back
 * into the same block objects, and validation. Controls are found either by label text, with
 * groups flattened, or by the IdentityStruct in their Tag, and private members are reached by
 * reflection. The last test runs scripts over TCP against a StandIn server and drives the
 * calibration form from a timer while that form is shown modally.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using CommClassLib.Controls;
using CommClassLib.Controls.FieldControl;
using CommClassLib.Device;
using CommClassLib.Device.DevDataTypes.BlockSettings;
using CommClassLib.RequestManager;
using CommClassLib.Scripts;
using CommClassLib.UserControls;
using CommClassLib.Utils;
using PelleLin.BlockSettings.BlockSettingsRead;
using PelleLin.BlockSettings.BlockSettingsShow;
using PelleLin.Controls;
using Xunit;

namespace PelleLin.Tests
{
    /// <summary>
    /// The settings views (simple blank and per-block panels) over a device model holding known
    /// block settings: what they show, what they write back and what they refuse.
    /// Device_t.Instance is shared with the other tests of this collection.
    /// </summary>
    [Collection("Device_t.Instance")]
    public class SettingsPanelsTests
    {
        private const byte HfAddr = 0x32;   // ВЧ приёмопередатчик
        private const byte CcmAddr = 0x51;  // КБНТ (мастер)
        private const string MarginWarn = "Уровень запаса по КС, включающий сигнализацию \"Предупреждение\"";

        /// <summary>
        /// FillDevice replaces this static on every call, so each test can read back from the very
        /// object the panels write into.
        /// </summary>
        private static BlockSettingsRxHf hf;

        private static void FillDevice()
        {
            // The HF block holds a warning margin of 10, a fault margin of 3, a transmission level
            // of 75 and a mode key of 2; the views are asserted to show the two margins.
            hf = new BlockSettingsRxHf(HfAddr, new List<SavingSettingsClass> { new SavingSettingsClass(HfAddr, new[] {
                new SavingSettingsFieldClass(Device_t.enum_rxtx_hf_settings_identity.GUARD_MARGIN_WARN, -1, (byte)10),
                new SavingSettingsFieldClass(Device_t.enum_rxtx_hf_settings_identity.GUARD_MARGIN_FAULT, -1, (byte)3),
                new SavingSettingsFieldClass(Device_t.enum_rxtx_hf_settings_identity.TRANSMISSION_LEVEL, -1, (byte)75),
                new SavingSettingsFieldClass(Device_t.enum_rxtx_hf_settings_identity.RX_TX_MODE_KEY, -1, (byte)2) }) });
            var ccm = new BlockSettingsCCM(CcmAddr, new List<SavingSettingsClass> { new SavingSettingsClass(CcmAddr, new[] {
                new SavingSettingsFieldClass(Device_t.enum_eth_comm_identity.IP, -1, new byte[] { 192, 168, 0, 5 }),
                new SavingSettingsFieldClass(Device_t.enum_eth_comm_identity.GW, -1, new byte[] { 192, 168, 0, 1 }),
                new SavingSettingsFieldClass(Device_t.enum_eth_comm_identity.MASK, -1, new byte[] { 255, 255, 255, 0 }) }) });
            var dev = Device_t.Instance;
            // Without a network specification the views take the blocks of the settings (a read
            // from the stand-in in an earlier test leaves its cabinet's specification behind).
            dev.CbntNtwrkSpec = new Device_t.CbntNtwrkSpecification();
            // Both dictionaries are cleared of blocks left by earlier tests and given the same two
            // objects, so a view reading either dictionary sees the same blocks.
            foreach (var dict in new[] { dev.BlockSettingsDict, dev.BlockLoadedSettingsDict })
            {
                dict.Clear();
                dict[HfAddr] = hf;
                dict[CcmAddr] = ccm;
            }
        }

        /// <summary>
        /// Every group is replaced by its fields, recursively to any depth, and every other control
        /// is yielded unchanged.
        /// </summary>
        private static IEnumerable<IFieldControl> Leaves(IEnumerable<IFieldControl> fields)
        {
            return fields.SelectMany(f => f is FieldControlGrp g ? Leaves(g.Fields) : new[] { f });
        }

        private static IFieldControl Field(FieldsPanel panel, string text)
        {
            // The match is on the prefix of the trimmed label, taking the first leaf in panel
            // order. First throws when nothing matches, which fails the test.
            return Leaves(panel.Fields).First(f => f.Text.Trim().StartsWith(text));
        }

        [Fact]
        public void Simple_and_per_block_views_show_the_values_the_block_holds()
        {
            FillDevice();
            var simple = new ctlSettingsSimple();
            simple.Read();
            // A numeric field returns its value as a decimal array; 10 is the warning margin
            // placed by FillDevice.
            Assert.Equal(new decimal[] { 10 }, (decimal[])Field(simple, MarginWarn).GetValue());
            Assert.Equal("255.255.255.0", Field(simple, "Маска подсети").GetValueStr());
            // a combo header read again keeps showing its item (under Mono its text was emptied)
            simple.Read();
            // The stored RX_TX_MODE_KEY of 2 is expected to select this item in the array combo's
            // header.
            var tm = (FieldControlArrayCombo)Field(simple, "Передача ТМ");
            Assert.Equal("ТМ включена без инверсии входных данных", ((FieldControlCombo)tm.Header).Element.Text);

            var adv = new ctlSettingsAdv();
            // After Refill, Panels is keyed by block address, and the HF address is expected to
            // get the RX/TX panel type.
            adv.Refill();
            FieldsPanel panel = adv.Panels[HfAddr];
            Assert.IsType<ctlSettingsAdvRxTx>(panel);
            panel.Read();
            Assert.Equal("10", Field(panel, MarginWarn).GetValueStr());
            Assert.Equal("3", Field(panel, "Уровень запаса по КС, включающий сигнализацию \"Неисправность\"").GetValueStr());
        }

        private const byte DgAddr = 0x34;   // ЦКС/ЦКУ (цифровой канал)

        /// <summary>
        /// The RX/TX panel's combos written back while the block holds a code their lists lack
        /// (no item shown) leave the stored value as it is.
        /// </summary>
        [Fact]
        public void Rx_tx_panel_written_back_keeps_a_stored_code_its_list_lacks()
        {
            FillDevice();
            var tm = new IdentityStruct(Device_t.enum_rxtx_hf_settings_identity.RX_TX_MODE_KEY, -1, -1);
            // 0x08 is a code the mode combo's list does not contain; after Write the byte must
            // still be 0x08.
            hf.SetSettingsValueFromObject(tm, (byte)0x08);
            Field(new ctlSettingsAdvRxTx(HfAddr), "Управление режимом телемеханики").Write();
            Assert.Equal((byte)0x08, hf.GetSettingsByte(tm));

            var use = new IdentityStruct(Device_t.enum_rxtx_dgtl_settings_identity.CHN_TYPE, 0, 0);
            // a digital block of structures version 0.1 (all zero: line type undefined), its channel 1 of use 9
            var dg = new BlockSettingsRxDGTL(DgAddr, new byte[System.Runtime.InteropServices.Marshal.SizeOf(typeof(Device_t.t_rx_dgtl_settings_struct_v001))], new Device_t.StructuresVersion(DgAddr, 0, 1, 0));
            // Params 0, 0 address the channel that the panel labels "№1".
            dg.SetSettingsValueFromObject(use, (Device_t.ch_service_usage_t)9);
            Device_t.Instance.BlockSettingsDict[DgAddr] = dg;
            var panel = new ctlSettingsAdvRxTx(DgAddr);
            Field(panel, "Тип линии канала №1").Write();
            Field(panel, "Тип канала №1").Write();
            object line, used;
            dg.GetSettingsField(new IdentityStruct(Device_t.enum_rxtx_dgtl_settings_identity.LINE_TYPE, 0, 0), out line);
            dg.GetSettingsField(use, out used);
            // Neither Write may change the block: the line type stays NONE and the usage stays 9.
            Assert.Equal(Device_t.t_d_ch_line_types.S_PDH_LINE_TYPE_NONE, line);
            Assert.Equal((Device_t.ch_service_usage_t)9, used);
            // The digital block is removed so later tests in the collection don't find it.
            Device_t.Instance.BlockSettingsDict.Remove(DgAddr);
        }

        [Fact]
        public void Simple_view_writes_the_edited_value_into_the_block_and_refuses_an_out_of_range_margin()
        {
            FillDevice();
            var simple = new ctlSettingsSimple();
            simple.Read();

            // Write stores the value into hf, the same object FillDevice placed in the
            // dictionaries, so reading its byte shows 12.
            Field(simple, MarginWarn).SetValue(new decimal[] { 12 });
            simple.Write();
            Assert.Equal((byte)12, hf.GetSettingsByte(Device_t.enum_rxtx_hf_settings_identity.GUARD_MARGIN_WARN, -1, -1));

            // 6..22 dB is the allowed range; the main window writes, then validates.
            IFieldControl warn = Field(simple, MarginWarn);
            // 12 is inside 6..22, so there is no invalid field; 30 is above 22, and after Write
            // the very same control instance is reported.
            Assert.Null(simple.GetInvalidField());
            warn.SetValue(new decimal[] { 30 });
            simple.Write();
            Assert.Same(warn, simple.GetInvalidField());
        }

        [Fact]
        public void Simple_view_writes_the_locking_bits_to_the_block_that_holds_them()
        {
            FillDevice();
            var alrm = new IdentityStruct(Device_t.enum_one_for_all_settings_identity.GLOBAL_ALRM_SETT, -1, -1);
            // This CCM replaces the one from FillDevice and starts with an alarm word of 0, so any
            // bits seen afterwards come from the write.
            var ccm = new BlockSettingsCCM(CcmAddr, new List<SavingSettingsClass> { new SavingSettingsClass(CcmAddr, new[] {
                new SavingSettingsFieldClass(Device_t.enum_one_for_all_settings_identity.GLOBAL_ALRM_SETT, -1, 0u) }) });
            var dev = Device_t.Instance;
            foreach (var dict in new[] { dev.BlockSettingsDict, dev.BlockLoadedSettingsDict })
                dict[CcmAddr] = ccm;
            // the HF block (listed first) has no such field: the pair goes to the CCM
            var simple = new ctlSettingsSimple();
            simple.Read();
            // The private handler is called with two flags of 1 and two empty arrays. The result
            // 0x300 is 0x100 | 0x200, so the two flags land in bits 8 and 9.
            typeof(ctlSettingsSimple).GetMethod("Locking_Write", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
                .Invoke(simple, new object[] { new[] { 1, 1 }, new object[0], new object[0] });
            Assert.Equal(0x300u, ccm.GetSettingsUInt32(alrm));
        }

        private static IEnumerable<Control> Controls(SettingsHolder holder)
        {
            // Controls are enumerated by index until GetCntrl returns null, calling it twice per
            // index.
            for (int i = 0; holder.GetCntrl(i) != null; i++)
                yield return holder.GetCntrl(i);
        }

        private static T Tagged<T>(SettingsHolder holder, object pole, int param1 = -1) where T : Control
        {
            // A control matches when its Tag is an IdentityStruct with an equal pole and an equal
            // Param1. The default of -1 selects a field that has no index.
            return Controls(holder).OfType<T>().First(c => c.Tag is IdentityStruct id && id.PoleIdentity.Equals(pole) && (int)id.Param1 == param1);
        }

        /// <summary>
        /// The block pages' tab for the settings common to all blocks: reading it back into the
        /// model writes only what it shows, and a refresh after the master stops returning the
        /// alarm word still reaches the rows below it.
        /// </summary>
        [Fact]
        public void Common_settings_page_writes_only_its_fields_and_refreshes_without_the_alarm_word()
        {
            var dev = Device_t.Instance;
            // The master address is saved here and restored in finally, because the test points it
            // at the CCM.
            byte master = dev.MstrDevID.DevAddr;
            var mask = new IdentityStruct(Device_t.enum_profile_exe_pa_identity.BIT_MASK, -1, -1);
            var desc = new IdentityStruct(Device_t.enum_profile_exe_pa_identity.DESC, -1, -1);
            var ccm = new BlockSettingsCCM(CcmAddr, new List<SavingSettingsClass> { new SavingSettingsClass(CcmAddr, new[] {
                new SavingSettingsFieldClass(Device_t.enum_one_for_all_settings_identity.CMDS_PROCESS_SCENARIO, -1, (byte)1),
                new SavingSettingsFieldClass(Device_t.enum_one_for_all_settings_identity.GLOBAL_ALRM_SETT, -1, 0x3u),
                new SavingSettingsFieldClass(Device_t.enum_profile_exe_pa_identity.DESC, -1, (byte)4),
                new SavingSettingsFieldClass(Device_t.enum_profile_exe_pa_identity.BIT_MASK, -1, new byte[] { 1, 2, 3, 4, 5, 6, 7, 8 }) }) });
            try
            {
                dev.MstrDevID.DevAddr = CcmAddr;
                foreach (var dict in new[] { dev.BlockSettingsDict, dev.BlockLoadedSettingsDict })
                {
                    dict.Clear();
                    dict[CcmAddr] = ccm;
                }
                // A group is built for all device types, and Add_BSI gives it one holder for the
                // CCM at index 0.
                var bg = new BlocksGroup(dev, t_cbnt_ntwrk_dev_type.ALL, t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_NONE, 300);
                bg.Add_BSI(CcmAddr, 0);
                SettingsHolder holder = bg.lst_settingsHolder[0];
                BlockSettingsShow_OneForAllSettings.FillOneForAllSettings(holder, dev);

                // the page has no address field: the blocks keep theirs
                BlockSettingsRead_OneForAllSettings.ReadAllOneForAllValues(bg);
                // The eight mask bytes must come through unchanged, because the page has no field
                // that would overwrite them.
                Assert.Equal(new byte[] { 1, 2, 3, 4, 5, 6, 7, 8 }, ccm.GetSettingsBytes(mask));

                // The alarm word is removed and DESC is changed to 6. The refresh must still reach
                // the DESC text box below the missing word.
                ccm.RemoveField(new IdentityStruct(Device_t.enum_one_for_all_settings_identity.GLOBAL_ALRM_SETT, -1, -1));
                ccm.SetSettingsValueFromObject(desc, (byte)6);
                BlockSettingsShow_OneForAllSettings.UpdateAllOneForAllValues(holder, dev);
                Assert.Equal("6", Tagged<TextBox>(holder, Device_t.enum_profile_exe_pa_identity.DESC).Text);
            }
            finally
            {
                dev.MstrDevID.DevAddr = master;
                dev.BlockSettingsDict.Clear();
                dev.BlockLoadedSettingsDict.Clear();
            }
        }

        /// <summary>
        /// Block pages refreshed with newly received settings: a version 3 CCM with firmware older
        /// than the three-input one shows all three inputs and the control keys as received; relay
        /// delays that come back empty leave their viewer as it was.
        /// </summary>
        [Fact]
        public void Block_pages_refresh_shows_the_received_ccm_inputs_and_control_keys_and_survives_empty_relay_delays()
        {
            var dev = Device_t.Instance;
            // The lambda builds CCM settings from the external input assignments, the group key
            // index, the key mask and the eight group key assignments.
            System.Func<byte[], byte, byte, byte[], BlockSettingsAbstract> ccmSett = (inputs, keyIndex, keyMask, keys) =>
                new BlockSettingsCCM(CcmAddr, new List<SavingSettingsClass> { new SavingSettingsClass(CcmAddr, new[] {
                    new SavingSettingsFieldClass(Device_t.enum_ccm_settings_identity.EXT_KEY_ASSIGNMENT, -1, inputs),
                    new SavingSettingsFieldClass(Device_t.enum_ccm_settings_identity.EXT_GROUP_KEY_INDEX, -1, keyIndex),
                    new SavingSettingsFieldClass(Device_t.enum_ccm_settings_identity.EXT_GROUP_KEY_MASK, -1, keyMask),
                    new SavingSettingsFieldClass(Device_t.enum_ccm_settings_identity.EXT_GROUP_KEY_ASSIGNMENT, -1, keys) }) });
            const byte door = (byte)Device_t.ext_key_assgnmt_t.EXT_KEY_CABINET_DOOR, sac1 = (byte)Device_t.ext_key_assgnmt_t.EXT_KEY_RSAC;
            // The holder is first filled from settings with all inputs set to door and all keys
            // set to zero; the refresh that follows must replace those shown values.
            BlockSettingsAbstract settings = ccmSett(new[] { door, door, door }, 0, 0, new byte[8]);
            try
            {
                foreach (var dict in new[] { dev.BlockSettingsDict, dev.BlockLoadedSettingsDict })
                {
                    dict.Clear();
                    dict[CcmAddr] = settings;
                }
                // Hardware version 3 and this firmware string make up the block version described
                // in the summary, which decides how many inputs the page shows.
                dev.BlocksHardwareDict[CcmAddr] = new Device_t.HardwareVersion { HWVersion = 3 };
                dev.BlocksFirmwareDict[CcmAddr] = new Device_t.FirmwareVersion("1.0.2-2.10.70.0/0");
                var holder = new SettingsHolder(null, 0, new System.Drawing.Size(600, 400), CcmAddr);
                BlockSettingsShow_CCMSettings.FillCCMSettings(holder, CcmAddr, dev);

                // The new settings make the third input SAC1, set the key index to 2, set the mask
                // to 0x05 and make the first key SAC1. The update receives them by ref.
                settings = ccmSett(new[] { door, door, sac1 }, 2, 0x05, new byte[] { sac1, door, 0, 0, 0, 0, 0, 0 });
                BlockSettingsShow_CCMSettings.UpdateAllCCMValues(holder, ref settings);
                Assert.Equal("Работа/вывод приемника (SAC1)", Tagged<ComboBox>(holder, Device_t.enum_ccm_settings_identity.EXT_KEY_ASSIGNMENT, 2).Text);
                Assert.Equal(2, Tagged<ComboBox>(holder, Device_t.enum_ccm_settings_identity.EXT_GROUP_KEY_INDEX).SelectedIndex);
                // 0x05 is binary 101, so bits 0 and 2 are true across the eight positions.
                Assert.Equal(new[] { true, false, true, false, false, false, false, false },
                    Tagged<ArrayTwoPosViewer>(holder, Device_t.enum_ccm_settings_identity.EXT_GROUP_KEY_MASK).Array_to_view);
                Assert.Equal("Работа/вывод приемника (SAC1)", Tagged<ComboBox>(holder, Device_t.enum_ccm_settings_identity.EXT_GROUP_KEY_ASSIGNMENT, 0).Text);

                var delay = Device_t.t_relay_driver_settings_nt_enum.triger_type_time;
                BlockSettingsAbstract erm = new BlockSettingsERM(0x12, new List<SavingSettingsClass> { new SavingSettingsClass(0x12, new[] {
                    new SavingSettingsFieldClass(delay, -1, new ushort[] { 10, 20 }) }) });
                var ermHolder = new SettingsHolder(null, 0, new System.Drawing.Size(600, 400), 0x12);
                BlockSettings_FillCommonSettings.Fill_Util_EnumRelaySpiDriver_Settings_nt(ermHolder, erm);
                // The delays {10, 20} are replaced with an empty array; after the update the
                // viewer must still show 10 and 20.
                erm.SetSettingsValueFromObject(new IdentityStruct(delay, -1, -1), new ushort[0]);
                BlockSettings_FillCommonSettings.Update_Util_EnumRelaySpiDriver_Settings_nt(ermHolder, ref erm);
                Assert.Equal(new[] { 10, 20 }, Tagged<ArrayViewer>(ermHolder, delay).Array_to_view);
            }
            finally
            {
                // The version entries and settings added for the CCM are cleaned up so they don't
                // leak into later tests.
                dev.BlocksHardwareDict.Remove(CcmAddr);
                dev.BlocksFirmwareDict.Remove(CcmAddr);
                dev.BlockSettingsDict.Clear();
                dev.BlockLoadedSettingsDict.Clear();
            }
        }

        /// <summary>
        /// The RX page of a digital block shows a stored transmitter address above 100 (allowed
        /// up to 255 without the synchronous protocol) as it is.
        /// </summary>
        [Fact]
        public void Rx_page_shows_a_stored_transmitter_address_above_100()
        {
            var dev = Device_t.Instance;
            dev.BlockSettingsDict.Clear();
            // channel 1's address and no protocol field: no protocol chosen
            dev.BlockSettingsDict[DgAddr] = new BlockSettingsRxDGTL(DgAddr, new List<SavingSettingsClass> { new SavingSettingsClass(DgAddr, new[] {
                new SavingSettingsFieldClass(Device_t.enum_rxtx_dgtl_settings_identity.TX_ADD, 0, (byte)150) }) });
            var holder = new SettingsHolder(null, 0, new System.Drawing.Size(600, 400), DgAddr);
            BlockSettingsShow_RXSettings.FillRxSettings(holder, DgAddr, dev, null);
            var nud = Tagged<NumericUpDown>(holder, Device_t.enum_rxtx_dgtl_settings_identity.TX_ADD, 0);
            // The value must be shown as stored, 150, on a white background.
            Assert.Equal(150, nud.Value);
            Assert.Equal(System.Drawing.Color.White, nud.BackColor);
            dev.BlockSettingsDict.Clear();
        }

        private static T Member<T>(object o, string name)
        {
            // The search walks from the runtime type up through its base types until some level
            // declares the field. If no level declares it, t becomes null and GetField throws.
            for (var t = o.GetType(); ; t = t.BaseType)
            {
                var f = t.GetField(name, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public);
                if (f != null)
                    return (T)f.GetValue(o);
            }
        }

        /// <summary>
        /// The LPA panel's calibration button over a TCP link to the stand-in opens the form with
        /// the block's coefficients; measure, reference value, calculate, write: the block read back
        /// holds the new voltage coefficient (old * reference / measured). A bad box stores nothing; a
        /// write the block refuses (level 2) is reported as not written.
        /// </summary>
        [Fact]
        public void Lpa_calibration_scales_the_voltage_coefficient_and_stores_it_in_the_block()
        {
            const byte LpaAddr = 0x4A;
            var u = Device_t.enum_lpa_work_manager_identity.U_LF_COEFF_1;
            var dev = Device_t.Instance;
            var rm = RequestManager_t.Instance;
            int port = StandIn.FreePort();
            // Two free ports are taken; the first is the one RequestManager connects to below.
            var standIn = StandIn.Start(port, StandIn.FreePort());
            try
            {
                // The scripts run one after another on a worker task. Each must succeed, with its
                // Text as the failure message, and the whole batch must finish within 60 seconds.
                System.Action<Script[]> run = scripts => Assert.True(Task.Run(() =>
                {
                    foreach (Script s in scripts)
                        Assert.True(s.Call(), s.Text);
                }).Wait(60000));
                Assert.True(rm.Init(t_lolevel_connection_type.t_lolevel_connection_eth, "127.0.0.1", port));
                // the reads after login (MainForm.BlockStateShow.cs, NeedCabinetData) up to the settings
                run(new[] { CommScripts.OpenSession(dev.session_info, "1111"), CommScripts.ReadCommContext(0x00), CommScripts.ReadSpec(),
                    CommScripts.ReadStructVer(), CommScripts.ReadCommContext(), CommScripts.ReadFirmwareVer(), CommScripts.ReadProperties(), CommScripts.ReadSettings() });
                // The voltage coefficient is read before calibration; the expected results below
                // are derived from it.
                float before = dev.BlockSettingsDict[LpaAddr].GetSettingsFloat(u, -1, -1);

                var panels = new ctlSettingsAdvPanels();
                panels.Refill(new[] { LpaAddr });
                var panel = (ctlSettingsAdvLPA)panels.Panels[LpaAddr];
                // Reading Handle forces the panel's window handle to be created before its members
                // are used.
                var h = panel.Handle;
                // the panels mark their fields read-only, not the button: it stays as its panel set it
                var calib = Member<FieldControlButton>(panel, "fCalib");
                Assert.False(calib.Readonly);
                fmCalibration form = null;
                string shown = null, refused = null, written = null;
                float afterBad = 0;
                // The handler invoked below shows the form modally and blocks until it closes. A
                // 100 ms timer therefore does all the form interaction on the UI thread, stopping
                // itself once the form appears so that it runs only once.
                var timer = new Timer { Interval = 100 };
                timer.Tick += (s, e) =>
                {
                    form = Application.OpenForms.OfType<fmCalibration>().FirstOrDefault();
                    if (form == null)
                        return;
                    timer.Stop();
                    var boxes = Member<Dictionary<Device_t.t_lpa_work_manager_settings_nt_enum, TextBox>>(form, "tbCoeff");
                    var coeff = boxes[Device_t.t_lpa_work_manager_settings_nt_enum.U_LF_coeff_1];
                    shown = coeff.Text;
                    coeff.Text = "7";
                    // The coefficient box is set to 7 and the last enabled box to "x".
                    // StoreCoefficients must fail and leave the block untouched; if it succeeded,
                    // afterBad would stay 0 and the later assertion would fail.
                    boxes.Values.Last(b => b.Enabled).Text = "x";
                    afterBad = form.StoreCoefficients(out bool _) ? 0 : dev.BlockSettingsDict[LpaAddr].GetSettingsFloat(u, -1, -1);
                    // Refilling undoes the edits, so the boxes show the block's coefficients again
                    // before measuring.
                    form.FillCoefficients();
                    Member<Button>(form, "btnRead").PerformClick();
                    StartTests.Pump(() => Member<TextBox>(form, "tbMeasU").Text != "");
                    // The reference is set to twice the measured value. Since the new coefficient
                    // is old * reference / measured, measuring 5 with a reference of 10 doubles
                    // it.
                    Member<TextBox>(form, "tbRefU").Text = (2 * float.Parse(Member<TextBox>(form, "tbMeasU").Text)).ToString();
                    // Each write calculates, writes, then pumps messages until the status label
                    // begins with "Коэффициенты ".
                    System.Func<string> write = () =>
                    {
                        Member<Button>(form, "btnCalc").PerformClick();
                        Member<Button>(form, "btnWrite").PerformClick();
                        StartTests.Pump(() => Member<Label>(form, "lblState").Text.StartsWith("Коэффициенты "));
                        return Member<Label>(form, "lblState").Text;
                    };
                    // The first write runs under the session opened with "1111" and is expected to
                    // be refused.
                    refused = write();
                    // level 3 may write settings
                    bool opened = false;
                    // The higher-level session is queued on the ScriptMachine, and messages are
                    // pumped until its Finished event fires.
                    Script login = CommScripts.OpenSession(dev.session_info, "2222");
                    login.Finished += (o, a) => opened = true;
                    ScriptMachine.Instance.Queue(login);
                    StartTests.Pump(() => opened);
                    written = write();
                    // Closing the form ends the modal loop, so the invoked handler returns.
                    form.Close();
                };
                timer.Start();
                // the handler reads the calibrations, then opens the form (modal)
                typeof(ctlSettingsAdvLPA).GetMethod("CalibLPA_Click", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
                    .Invoke(panel, new object[] { Member<FieldControlButton>(panel, "fCalib").Element, System.EventArgs.Empty });
                // Messages are pumped until the form has appeared and been closed again.
                StartTests.Pump(() => form != null && !form.Visible);
                // The box must show the coefficient exactly as the current culture's float
                // ToString formats it.
                Assert.Equal(before.ToString(), shown);
                Assert.Equal(before, afterBad);
                Assert.Equal("Коэффициенты не записаны", refused);
                Assert.Equal("Коэффициенты записаны в блок", written);

                // The settings are read from the block again, so the doubled coefficient must come
                // from the block itself and not from the model the form edited.
                run(new[] { CommScripts.ReadSettings() });
                Assert.Equal(2 * before, dev.BlockSettingsDict[LpaAddr].GetSettingsFloat(u, -1, -1));
            }
            finally
            {
                // The link is closed, the StandIn process is ended with Kill, and the network
                // specification, structure versions and settings that the reads filled in are
                // reset.
                rm.Deinit();
                standIn.Kill();
                dev.CbntNtwrkSpec = new Device_t.CbntNtwrkSpecification();
                dev.DictBlockStructureVersion.Clear();
                dev.BlockSettingsDict.Clear();
            }
        }
    }
}
