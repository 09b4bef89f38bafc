/*
 * A settings panel for command handling and alarm behaviour that shows values from the device's
 * master settings and writes edits to every settings block that has the matching field. Most combo
 * boxes map one bit of the shared GLOBAL_ALRM_SETT word to index 0 or 1. The remaining fields hold
 * the command-processing scenario byte and the DESC byte. Each field gets a read, write and
 * validation callback, and its Args carry what those callbacks need. Read callbacks use only the
 * master block. Write callbacks walk all actual settings blocks. Validation passes only when every
 * block that has the field agrees with the shown value.
 */
using CommClassLib;
using CommClassLib.Controls;
using CommClassLib.Controls.FieldControl;
using CommClassLib.Device;
using CommClassLib.Scripts;
using CommClassLib.Utils;
using System.Collections.Generic;
using static CommClassLib.Device.Device_t;

namespace PelleLin
{
    public class ctlSettingsAdvCommon : FieldsPanel
    {
        #region Singleton и обращение к классам-синглтонам

        /// <summary>
        /// Singleton Device
        /// </summary>
        Device_t Device = Device_t.Instance;
        ScriptMachine ScriptMachine = ScriptMachine.Instance;
        #endregion

        /// <summary>
        /// Builds the field tree as bold group headers with child fields, then calls Read() last so
        /// every field is filled from the device once all callbacks are bound. For bit-backed
        /// combos the item order matters: index 0 means the bit is clear and index 1 means it is
        /// set.
        /// </summary>
        public ctlSettingsAdvCommon()
        {
            FieldControlGrp GrpRespond = new FieldControlGrp();
            GrpRespond.Text = "Настройки реализации команд и воздействий";
            GrpRespond.Font = new System.Drawing.Font(GrpRespond.Font, System.Drawing.FontStyle.Bold);
            this.Fields.Add(GrpRespond);

            // Scenario callbacks must look up item text, so Args[0] holds the combo itself rather
            // than a bit mask. The items list is every scenario name that CmdsProcessScenarioEx
            // can produce, so the text written by Scenario_Read can be found by index.
            FieldControlCombo FieldsScenario = new FieldControlCombo();
            FieldsScenario.Text = "   Сценарий отработки команд";
            FieldsScenario.Args.Add(FieldsScenario);
            FieldsScenario.Items.AddRange(Device_t.CmdsProcessScenarioEx.ToStringsAll());
            FieldsScenario.ReadFunc = Scenario_Read;
            FieldsScenario.WriteFunc = Scenario_Write;
            FieldsScenario.ValidationFunc = Scenario_Validation;
            GrpRespond.Fields.Add(FieldsScenario);

            // The numeric field reads and writes the byte stored under
            // enum_profile_exe_pa_identity.DESC. It uses the same master-read and all-blocks-write
            // pattern as the combo fields.
            FieldControlUDNum FieldsMaxAllowedCmds = new FieldControlUDNum();
            FieldsMaxAllowedCmds.Text = "   Максимально разрешено одновременных команд";
            FieldsMaxAllowedCmds.ReadFunc = MaxAllowedCmds_Read;
            FieldsMaxAllowedCmds.WriteFunc = MaxAllowedCmds_Write;
            FieldsMaxAllowedCmds.ValidationFunc = MaxAllowedCmds_Validation;
            GrpRespond.Fields.Add(FieldsMaxAllowedCmds);

            FieldControlGrp GrpGlobalAlarm = new FieldControlGrp();
            GrpGlobalAlarm.Text = "Настройка квитирования предупреждений и неисправностей";
            GrpGlobalAlarm.Font = new System.Drawing.Font(GrpGlobalAlarm.Font, System.Drawing.FontStyle.Bold);
            this.Fields.Add(GrpGlobalAlarm);

            // Each combo below passes a single GLOBAL_ALRM_SETT bit as Args[0], so all of them can
            // share the GlobalAlarm_* callbacks. With these items, a set bit shows as
            // "Автоматический".
            FieldControlCombo FieldsGlobalAlarm_1_2_4 = new FieldControlCombo();
            FieldsGlobalAlarm_1_2_4.Items.AddRange(new string[] { "Ручной", "Автоматический" });
            FieldsGlobalAlarm_1_2_4.Text = "   Способ сброса сигнализации \"Неисправность устройства\"";
            FieldsGlobalAlarm_1_2_4.Args.Add((uint)enumBITS_GlobalAlarmSett.ALL_DEV_FAULTS_WITHOUT_CHECK_BACK_BIT);
            FieldsGlobalAlarm_1_2_4.ReadFunc = GlobalAlarm_Read;
            FieldsGlobalAlarm_1_2_4.WriteFunc = GlobalAlarm_Write;
            FieldsGlobalAlarm_1_2_4.ValidationFunc = GlobalAlarm_Validation;
            GrpGlobalAlarm.Fields.Add(FieldsGlobalAlarm_1_2_4);

            FieldControlCombo FieldsGlobalAlarm_2_2_4 = new FieldControlCombo();
            FieldsGlobalAlarm_2_2_4.Items.AddRange(new string[] { "Ручной", "Автоматический" });
            FieldsGlobalAlarm_2_2_4.Text = "   Способ сброса сигнализации \"Предупреждение\"";
            FieldsGlobalAlarm_2_2_4.Args.Add((uint)enumBITS_GlobalAlarmSett.ALL_WARNINGS_WITHOUT_CHECK_BACK_BIT);
            FieldsGlobalAlarm_2_2_4.ReadFunc = GlobalAlarm_Read;
            FieldsGlobalAlarm_2_2_4.WriteFunc = GlobalAlarm_Write;
            FieldsGlobalAlarm_2_2_4.ValidationFunc = GlobalAlarm_Validation;
            GrpGlobalAlarm.Fields.Add(FieldsGlobalAlarm_2_2_4);

            FieldControlCombo FieldsFlagNeispr3_2_4 = new FieldControlCombo();
            FieldsFlagNeispr3_2_4.Items.AddRange(new string[] { "Ручной", "Автоматический" });
            FieldsFlagNeispr3_2_4.Text = "   Способ сброса сигнализации \"Неисправность канала\"";
            FieldsFlagNeispr3_2_4.Args.Add((uint)enumBITS_GlobalAlarmSett.ALL_CH_FAULTS_WITHOUT_CHCK_BCK_BIT);
            FieldsFlagNeispr3_2_4.ReadFunc = GlobalAlarm_Read;
            FieldsFlagNeispr3_2_4.WriteFunc = GlobalAlarm_Write;
            FieldsFlagNeispr3_2_4.ValidationFunc = GlobalAlarm_Validation;
            GrpGlobalAlarm.Fields.Add(FieldsFlagNeispr3_2_4);

            FieldControlCombo FieldsCUR_AVT = new FieldControlCombo();
            FieldsCUR_AVT.Items.AddRange(new string[] { "Ручной", "Автоматический" });
            FieldsCUR_AVT.Text = "   Снятие блокировки приемника после исчезновения аппаратной неисправности";
            FieldsCUR_AVT.Args.Add((uint)enumBITS_GlobalAlarmSett.RX_LOCKING_WITHOUT_CHECK_BACK_BIT);//флаг обратный. в устройствах 1.3.6 и выше работает ручной по умолчанию
            FieldsCUR_AVT.ReadFunc = GlobalAlarm_Read;
            FieldsCUR_AVT.WriteFunc = GlobalAlarm_Write;
            FieldsCUR_AVT.ValidationFunc = GlobalAlarm_Validation;
            GrpGlobalAlarm.Fields.Add(FieldsCUR_AVT);

            FieldControlCombo FieldsCUR_AVT_PRD = new FieldControlCombo();
            FieldsCUR_AVT_PRD.Items.AddRange(new string[] { "Ручной", "Автоматический" });
            FieldsCUR_AVT_PRD.Text = "   Снятие блокировки передатчика после исчезновения аппаратной неисправности";
            FieldsCUR_AVT_PRD.Args.Add((uint)enumBITS_GlobalAlarmSett.TX_LOCKING_WITHOUT_CHECK_BACK_BIT);//флаг обратный. в устройствах 1.3.6 и выше работает ручной по умолчанию
            FieldsCUR_AVT_PRD.ReadFunc = GlobalAlarm_Read;
            FieldsCUR_AVT_PRD.WriteFunc = GlobalAlarm_Write;
            FieldsCUR_AVT_PRD.ValidationFunc = GlobalAlarm_Validation;
            GrpGlobalAlarm.Fields.Add(FieldsCUR_AVT_PRD);
            
            FieldControlGrp GrpSelftestingError = new FieldControlGrp();
            GrpSelftestingError.Text = "Выбор типа сигнализации для ошибок самотестирования";
            GrpSelftestingError.Font = new System.Drawing.Font(GrpSelftestingError.Font, System.Drawing.FontStyle.Bold);
            this.Fields.Add(GrpSelftestingError);

            // In this group a set bit shows as "Предупреждение" and a clear bit as
            // "Неисправность", because of the item order given here.
            FieldControlCombo FieldsAlarm_Mir = new FieldControlCombo();
            FieldsAlarm_Mir.Items.AddRange(new string[] { "Неисправность", "Предупреждение" });
            FieldsAlarm_Mir.Text = "   Ошибка автоконтроля выхода МИР";
            FieldsAlarm_Mir.Args.Add((uint)enumBITS_GlobalAlarmSett.ERM_UNITED_FAULT_IS_WARNING);
            FieldsAlarm_Mir.ReadFunc = GlobalAlarm_Read;
            FieldsAlarm_Mir.WriteFunc = GlobalAlarm_Write;
            FieldsAlarm_Mir.ValidationFunc = GlobalAlarm_Validation;
            GrpSelftestingError.Fields.Add(FieldsAlarm_Mir);

            FieldControlCombo FieldsAlarmAvtCtrlOut = new FieldControlCombo();
            FieldsAlarmAvtCtrlOut.Items.AddRange(new string[] { "Неисправность", "Предупреждение" });
            FieldsAlarmAvtCtrlOut.Text = "   Ошибка автоконтроля выхода ВЫХ";
            FieldsAlarmAvtCtrlOut.Args.Add((uint)enumBITS_GlobalAlarmSett.OUTPUTS_UNITED_FAULT_IS_WARNING);
            FieldsAlarmAvtCtrlOut.ReadFunc = GlobalAlarm_Read;
            FieldsAlarmAvtCtrlOut.WriteFunc = GlobalAlarm_Write;
            FieldsAlarmAvtCtrlOut.ValidationFunc = GlobalAlarm_Validation;
            GrpSelftestingError.Fields.Add(FieldsAlarmAvtCtrlOut);

            FieldControlCombo FieldsAlarmAvtCtrlIn = new FieldControlCombo();
            FieldsAlarmAvtCtrlIn.Items.AddRange(new string[] { "Неисправность", "Предупреждение" });
            FieldsAlarmAvtCtrlIn.Text = "   Ошибка автоконтроля входа ВХ";
            FieldsAlarmAvtCtrlIn.Args.Add((uint)enumBITS_GlobalAlarmSett.INPUTS_UNITED_SELFCHECK_FAULT_IS_WARNING);
            FieldsAlarmAvtCtrlIn.ReadFunc = GlobalAlarm_Read;
            FieldsAlarmAvtCtrlIn.WriteFunc = GlobalAlarm_Write;
            FieldsAlarmAvtCtrlIn.ValidationFunc = GlobalAlarm_Validation;
            GrpSelftestingError.Fields.Add(FieldsAlarmAvtCtrlIn);

            FieldControlCombo FieldsAlarm_DV_snizh_iz = new FieldControlCombo();
            FieldsAlarm_DV_snizh_iz.Items.AddRange(new string[] { "Неисправность", "Предупреждение" });
            FieldsAlarm_DV_snizh_iz.Text = "   Снижена изоляция в цепи ДВ";
            FieldsAlarm_DV_snizh_iz.Args.Add((uint)enumBITS_GlobalAlarmSett.INPUTS_UNITED_LEAKAGE_FAULT_IS_WARNING);
            FieldsAlarm_DV_snizh_iz.ReadFunc = GlobalAlarm_Read;
            FieldsAlarm_DV_snizh_iz.WriteFunc = GlobalAlarm_Write;
            FieldsAlarm_DV_snizh_iz.ValidationFunc = GlobalAlarm_Validation;
            GrpSelftestingError.Fields.Add(FieldsAlarm_DV_snizh_iz);

            FieldControlCombo FieldsAlarm_VX_zk = new FieldControlCombo();
            FieldsAlarm_VX_zk.Items.AddRange(new string[] { "Неисправность", "Предупреждение" });
            FieldsAlarm_VX_zk.Text = "   Замыкание на землю в цепях ВХ";
            FieldsAlarm_VX_zk.Args.Add((uint)enumBITS_GlobalAlarmSett.INPUTS_UNITED_SHORT_CIRCUIT_FAULT_IS_WARNING);
            FieldsAlarm_VX_zk.ReadFunc = GlobalAlarm_Read;
            FieldsAlarm_VX_zk.WriteFunc = GlobalAlarm_Write;
            FieldsAlarm_VX_zk.ValidationFunc = GlobalAlarm_Validation;
            GrpSelftestingError.Fields.Add(FieldsAlarm_VX_zk);

            FieldControlGrp GrpOther = new FieldControlGrp();
            GrpOther.Text = "Прочие настройки сигнализации";
            GrpOther.Font = new System.Drawing.Font(GrpOther.Font, System.Drawing.FontStyle.Bold);
            this.Fields.Add(GrpOther);

            // A set bit shows as "Включено".
            FieldControlCombo FieldsWATCHDOG = new FieldControlCombo();
            FieldsWATCHDOG.Text = "   Отложенное срабатывание сигнализации (5 сек)";
            FieldsWATCHDOG.Items.AddRange(new string[] { "Выключено", "Включено" });
            FieldsWATCHDOG.Args.Add((uint)enumBITS_GlobalAlarmSett.ADD_FIVE_SECONDS_GAP_BIT);
            FieldsWATCHDOG.ReadFunc = GlobalAlarm_Read;
            FieldsWATCHDOG.WriteFunc = GlobalAlarm_Write;
            FieldsWATCHDOG.ValidationFunc = GlobalAlarm_Validation;
            GrpOther.Fields.Add(FieldsWATCHDOG);

            Read();
        }
        /// <summary>
        /// Scenario Read
        /// </summary>
        private int Scenario_Read(object[] args, ref bool success, ref object[] output)
        {
            // Args[0] is the combo itself, as placed by the constructor, so its item texts can be
            // searched.
            FieldControlCombo field = (FieldControlCombo)args[0];
            var SettingsMstr = Device.GetMasterSettings();
            byte btsettings;
            string scen = "";

            // Unless the master block exists and the scenario byte reads successfully, scen stays
            // empty and the lookup below works on that empty text. This method does not assign
            // success.
            if ((SettingsMstr != null) && (SettingsMstr.TryGetSettingsByte(out btsettings, enum_one_for_all_settings_identity.CMDS_PROCESS_SCENARIO, -1, -1) == true))
            {
                // A byte that parses to a known scenario is turned into its display name. An
                // unknown byte falls back to its decimal text, which is found only if the items
                // list happens to contain that text.
                CmdsProcessScenario? scen1 = CmdsProcessScenarioEx.Parse(btsettings);
                if (scen1.HasValue)
                {
                    scen = CmdsProcessScenarioEx.ToString(scen1.Value);
                }
                else
                {
                    scen = btsettings.ToString();
                }
            }
            // The combo is positioned by searching for the text, not by using the byte as an
            // index. This keeps the display correct even when the scenario codes are not 0-based
            // or contiguous.
            return field.Items.IndexOf(scen);
        }
        /// <summary>
        /// Scenario Write
        /// </summary>
        private void Scenario_Write(int inx, object[] args, ref object[] output)
        {
            FieldControlCombo field = (FieldControlCombo)args[0];
            string val = "";
            // A negative index (nothing selected) leaves the settings untouched.
            if (inx > -1) val = field.Items[inx].ToString();
            if (inx < 0) return;
            // The selected name is parsed back to its scenario and stored as a byte. This is the
            // reverse of the name lookup in Scenario_Read.
            byte x = (byte)Device_t.CmdsProcessScenarioEx.Parse(val);
            var Settingss = Device_t.Instance.GetActualSettings().Values;
            // Every block that has the scenario field is written. Blocks without it are skipped,
            // so one selection sets all addressed blocks alike.
            foreach (BlockSettingsAbstract i in Settingss)
            {
                if (i.ExistSettingsField(enum_one_for_all_settings_identity.CMDS_PROCESS_SCENARIO, -1, -1) == false) continue;
                i.SetSettingsValueFromObject(x, enum_one_for_all_settings_identity.CMDS_PROCESS_SCENARIO, -1, -1);
            }
        }
        /// <summary>
        /// Scenario Validation
        /// </summary>
        private bool Scenario_Validation(int inx, object[] args)
        {
            FieldControlCombo field = (FieldControlCombo)args[0];
            bool match = false;
            // Validation passes only when a valid index is selected and at least one block reports
            // a byte. Every block that reports a byte must equal the parsed selection, and the
            // loop stops at the first mismatch. With no readable block, match stays false.
            if (inx > -1)
            {
                string val = field.Items[inx].ToString();
                byte x = (byte)Device_t.CmdsProcessScenarioEx.Parse(val);
                var Settingss = Device_t.Instance.GetActualSettings().Values;
                foreach (BlockSettingsAbstract i in Settingss)
                {
                    byte btxse;
                    if (i.TryGetSettingsByte(out btxse, enum_one_for_all_settings_identity.CMDS_PROCESS_SCENARIO, -1, -1) == false) continue;
                    match = CommonUtils.Compare(x, btxse);
                    if (match == false) break;
                }
            }
            return match;
        }

        /// <summary>
        /// Read Global Alarm
        /// </summary>
        private int GlobalAlarm_Read(object[] args, ref bool success, ref object[] output)
        {
            var SettingsMstr = Device.GetMasterSettings();
            // success tells the caller whether the returned index is meaningful. It is false when
            // there is no master block or when the 32-bit alarm word cannot be read.
            success = SettingsMstr != null;
            uint val = 0;
            if (success)
            {
                enum_one_for_all_settings_identity si = enum_one_for_all_settings_identity.GLOBAL_ALRM_SETT;
                int Pidx = -1;
                success = SettingsMstr.TryGetSettingsUInt32(out val, si, Pidx, Pidx);
            }
            int res = -1;
            if (success)
            {
                uint flag = (uint)args[0];
                // Any overlap between the word and the mask gives 1. For example, word 0x06 with
                // mask 0x04 gives 1, and word 0x02 with mask 0x04 gives 0. On failure the method
                // returns -1.
                res = ((val & flag) > 0) ? 1 : 0;
            }
            return res;
        }
        /// <summary>
        /// Write Global Alarm
        /// </summary>
        private void GlobalAlarm_Write(int inx, object[] args, ref object[] output)
        {
            // Read-modify-write on each block's alarm word, so only the bit named by Args[0]
            // changes and bits owned by the other combos are kept.
            var Settingss = Device_t.Instance.GetActualSettings().Values;
            foreach (BlockSettingsAbstract SettingsByAddress in Settingss)
            {
                enum_one_for_all_settings_identity si = enum_one_for_all_settings_identity.GLOBAL_ALRM_SETT;
                int Pidx = -1;
                if (SettingsByAddress.ExistSettingsField(si, Pidx, Pidx) == false) continue;
                uint flag = (uint)args[0];
                uint val = SettingsByAddress.GetSettingsUInt32(si, Pidx, Pidx);
                // Only index 1 sets the bit; 0, -1 or any other index clears it. For example, word
                // 0x05 with mask 0x04 and index 0 becomes 0x01.
                if (inx == 1)//включить
                    val |= flag;
                else
                    val &= ~flag;

                SettingsByAddress.SetSettingsValueFromObject(val, si, Pidx, Pidx);
            }
        }
        /// <summary>
        /// Validation Global Alarm
        /// </summary>
        private bool GlobalAlarm_Validation(int inx1, object[] args)
        {
            // The shown index must equal the bit state in every block that has the alarm word, and
            // the loop stops at the first block that differs. Blocks without the word are skipped.
            // If none has it, the result stays false.
            bool res = false;
            var Settingss = Device_t.Instance.GetActualSettings().Values;
            foreach (BlockSettingsAbstract SettingsByAddress in Settingss)
            {
                enum_one_for_all_settings_identity si = enum_one_for_all_settings_identity.GLOBAL_ALRM_SETT;
                int Pidx = -1;
                uint val;
                if (SettingsByAddress.TryGetSettingsUInt32(out val, si, Pidx, Pidx) == false) continue;
                uint flag = (uint)args[0];
                int inx2 = ((val & flag) > 0) ? 1 : 0;
                res = (inx1 == inx2);
                if (res == false) break;
            }
            return res;
        }

        /// <summary>
        /// Read Timeout
        /// </summary>
        private decimal Timeout_Read(object[] args, ref bool success, ref object[] output)
        {
            // The timeout lives in the top byte (bits 24–31) of the same GLOBAL_ALRM_SETT word
            // that the alarm bits use, scaled by 100.
            var SettingsMstr = Device.GetMasterSettings();
            success = SettingsMstr != null;
            uint hz = 0;
            if (success)
            {
                enum_one_for_all_settings_identity si = enum_one_for_all_settings_identity.GLOBAL_ALRM_SETT;
                int Pidx = -1;
                success = SettingsMstr.TryGetSettingsUInt32(out hz, si, Pidx, Pidx);
            }
            decimal val = 0;
            if (success)
            {
                // Shifting right by 24 keeps only the high byte. For example, word 0x03000010
                // gives 3, which is shown as 300.
                byte hium = (byte)(hz >> 24);
                val = hium * 100;
            }
            return val;
        }
        /// <summary>
        /// Write Timeout
        /// </summary>
        private void Timeout_Write(decimal d, object[] args, ref object[] output)
        {
            // Clears the top byte of each block's alarm word, keeps the low 24 alarm bits, then
            // stores the new high byte.
            var Settingss = Device_t.Instance.GetActualSettings().Values;
            foreach (BlockSettingsAbstract SettingsByAddress in Settingss)
            {
                enum_one_for_all_settings_identity si = enum_one_for_all_settings_identity.GLOBAL_ALRM_SETT;
                int Pidx = -1;
                if (SettingsByAddress.ExistSettingsField(si, Pidx, Pidx) == false) continue;
                uint val = SettingsByAddress.GetSettingsUInt32(si, Pidx, Pidx);
                val &= 0xFFFFFF;

                // The decimal-to-uint cast drops the fraction and throws OverflowException for
                // negative values. Integer division then rounds down, so 250 is stored as 2 and
                // reads back as 200. At 25600 or more the quotient no longer fits in 8 bits and
                // its extra bits are shifted out of the 32-bit word, so 25600 ends up storing 0.
                uint hium = (uint)d / 100;
                val |= (hium << 24);
                SettingsByAddress.SetSettingsValueFromObject(val, si, Pidx, Pidx);
            }
        }
        /// <summary>
        /// Validation Timeout
        /// </summary>
        private bool Timeout_Validation(decimal v1, object[] args)
        {
            // Passes only if each block that has the alarm word yields the same high-byte×100
            // value as v1, comparing with the rule used by CommonUtils.Compare. Blocks without the
            // word are skipped, and with none present the result is false.
            bool res = false;
            var Settingss = Device_t.Instance.GetActualSettings().Values;
            foreach (BlockSettingsAbstract SettingsByAddress in Settingss)
            {
                enum_one_for_all_settings_identity si = enum_one_for_all_settings_identity.GLOBAL_ALRM_SETT;
                int Pidx = -1;
                uint val;
                if (SettingsByAddress.TryGetSettingsUInt32(out val, si, Pidx, Pidx) == false) continue;

                uint flag = (uint)args[0];
                byte hium = (byte)(val >> 24);
                decimal v2 = hium * 100;

                res = CommonUtils.Compare(v1, v2);
                if (res == false) break;
            }
            return res;
        }
        /// <summary>
        /// Read Max Allowed
        /// </summary>
        private decimal MaxAllowedCmds_Read(object[] args, ref bool success, ref object[] output)
        {
            // On a missing master block or a failed read, success is false and 0 is returned, so
            // the caller must check success rather than treat 0 as a real value.
            var SettingsMstr = Device.GetMasterSettings();
            success = SettingsMstr != null;
            byte vu8 = 0;
            if (success)
            {
                enum_profile_exe_pa_identity si = enum_profile_exe_pa_identity.DESC;
                int Pidx = -1;
                success = SettingsMstr.TryGetSettingsByte(out vu8, si, Pidx, Pidx);
            }
            return vu8;
        }
        /// <summary>
        /// Write Max Allowed
        /// </summary>
        private void MaxAllowedCmds_Write(decimal v, object[] args, ref object[] output)
        {
            var Settingss = Device_t.Instance.GetActualSettings().Values;
            foreach (BlockSettingsAbstract SettingsByAddress in Settingss)
            {
                enum_profile_exe_pa_identity si = enum_profile_exe_pa_identity.DESC;
                int Pidx = -1;
                if (SettingsByAddress.ExistSettingsField(si, Pidx, Pidx) == false) continue;
                // Casting the decimal to byte drops the fraction and throws OverflowException
                // outside 0–255. The numeric field's limits are set elsewhere, not here.
                SettingsByAddress.SetSettingsValueFromObject((byte)v, si, Pidx, Pidx);
            }
        }
        /// <summary>
        /// Validation Max Allowed
        /// </summary>
        private bool MaxAllowedCmds_Validation(decimal v1, object[] args)
        {
            // Like the other validators, this one stops at the first block whose DESC byte differs
            // from v1 and returns false when no block has the field. The byte is widened to
            // decimal so that Compare sees two values of the same type.
            bool res = false;
            var Settingss = Device_t.Instance.GetActualSettings().Values;
            foreach (BlockSettingsAbstract SettingsByAddress in Settingss)
            {
                enum_profile_exe_pa_identity si = enum_profile_exe_pa_identity.DESC;
                int Pidx = -1;
                byte vu8;
                if (SettingsByAddress.TryGetSettingsByte(out vu8, si, Pidx, Pidx) == false) continue;
                res = CommonUtils.Compare(v1, (decimal)vu8);
                if (res == false) break;
            }
            return res;
        }
    }
}
