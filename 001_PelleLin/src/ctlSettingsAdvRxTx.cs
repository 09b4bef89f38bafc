/*
 * Builds the advanced receive/transmit settings panel for one block address. It picks a
 * high-frequency layout or a two-channel digital layout from the block's subtype, adds a loop-test
 * group to either, and calls Read at the end of the constructor to fill every field. Each field
 * holds ReadFunc/WriteFunc delegates; they find the block's entry in
 * Device_t.Instance.GetActualSettings() through the address in Args[0] and convert between the
 * stored value, often a masked bit or byte, and what the control shows. ReactFunc handlers, tied
 * to other fields with ReactToField, set visibility or enabled state from those fields' displayed
 * text. Switching relaying off saves the relaying values in the application's configuration file,
 * and switching it back on restores them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;

using CommClassLib.Device;
using CommClassLib.Controls;
using CommClassLib.Utils;
using CommClassLib.Utils.Observable;
using CommClassLib.Scripts;
using CommClassLib.RequestManager;
using System.Configuration;

namespace PelleLin
{
    /// <summary>
    /// Top-level fields go into the inherited Fields list. Nested fields go into the Fields list of
    /// a FieldControlGrp that is itself added to Fields or to another group. Every handler below
    /// starts from the same lookup: it takes the device address from Args[0] and returns or writes
    /// nothing useful when GetActualSettings has no entry for it.
    /// </summary>
    public class ctlSettingsAdvRxTx : FieldsPanel
    {
        // Device
        private Device_t Device = Device_t.Instance;
        /// <summary>
        /// The Connection status of this shared request manager drives the firmware checks in
        /// Threshold_React, RxFaultTimeout_React and SetTimeout_React. The version limit applies
        /// only while the connection is Good.
        /// </summary>
        private RequestManager_t ReqManager = RequestManager_t.Instance;
        private ScriptMachine ScriptMachine = ScriptMachine.Instance;
        // HF Settings
        private CommClassLib.Controls.FieldControlCombo fChannelType = new CommClassLib.Controls.FieldControlCombo();
        /// <summary>
        /// One channel-type combo per digital channel, indexed by channel 0 and 1. It is filled
        /// only in the digital layout and stays null for high-frequency blocks.
        /// </summary>
        private CommClassLib.Controls.FieldControlCombo[] fChannelTypes = new CommClassLib.Controls.FieldControlCombo[2];
        /// <summary>
        /// Kept as a member, not a local, because LoopTest_React reads its displayed text to decide
        /// whether the loop-test fields are shown.
        /// </summary>
        private CommClassLib.Controls.FieldControlCombo fFreqPlanRx = new CommClassLib.Controls.FieldControlCombo();
        /// <summary>
        /// Kept as a member for the same reason as fFreqPlanRx: LoopTest_React checks whether the
        /// transmit plan text is "КЕДР1КС3850".
        /// </summary>
        private CommClassLib.Controls.FieldControlCombo fFreqPlanTx = new CommClassLib.Controls.FieldControlCombo();
        /// <summary>
        /// Kept as a member because LoopTest_React takes the device address from fLoopTest.Args[0],
        /// whichever loop-test field it is evaluating.
        /// </summary>
        private CommClassLib.Controls.FieldControlBool fLoopTest = new CommClassLib.Controls.FieldControlBool();
        /// <summary>
        /// Per-channel protocol combos. Coding_React, TxAdd_React, TxAddOppos_React and
        /// SetTimeout_React index this array with the channel stored in the reacting field's
        /// Args[1].
        /// </summary>
        private CommClassLib.Controls.FieldControlCombo[] fChnlProto = new CommClassLib.Controls.FieldControlCombo[2];
        /// <summary>
        /// Per-channel relaying direction combos. Relaying_React reads their text, and
        /// TranslDir_OnWriting is attached to their BeforeWrite event.
        /// </summary>
        private CommClassLib.Controls.FieldControlCombo[] fTranslDir = new CommClassLib.Controls.FieldControlCombo[2];

        /// <summary>
        /// Static, so it is opened once from the executable's configuration and shared by every
        /// instance of this panel. TranslDir_OnWriting stores relaying values in its AppSettings
        /// and saves them back to the file.
        /// </summary>
        private static System.Configuration.Configuration Config = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);

        /// <summary>
        /// devAddr is the block address. Every field's Args starts with it, boxed as a byte, and
        /// the handlers unbox it with (byte)args[0]. Both layouts end with the same
        /// periodic-control group, and the constructor finishes by calling Read so the fields show
        /// the current settings.
        /// </summary>
        public ctlSettingsAdvRxTx(byte devAddr)
        {
            Device_t.CBNT_NTWRK_DEV_TYPE_GET(devAddr);

            // Only the high-frequency channel subtype gets the single-channel layout. Any other
            // subtype gets the two-channel digital layout built by the loop further down.
            if (Device_t.GetDeviceSubTypeFromDevAdd(devAddr) == CommClassLib.Utils.t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_RX_TX_HF_CHANNEL)
            {
                // Starts from an all-zero structure version for the address and replaces it with
                // the stored one when DictBlockStructureVersion already holds this address.
                Device_t.StructuresVersion version = new Device_t.StructuresVersion(devAddr, 0, 0, 0);
                if (Device.DictBlockStructureVersion.ContainsKey(devAddr))
                    version = Device.DictBlockStructureVersion[devAddr];

                // Тип канала
                fChannelType.Text = "Тип канала";
                // This combo's Args holds only the address. HfChannel_Read and HfChannel_Write
                // need nothing else because the setting identity is fixed.
                fChannelType.Args.Add(devAddr);
                // The item order is part of the mapping: HfChannel_Read and HfChannel_Write
                // translate index 0 to disabled, 1 to receive/transmit, 2 to receive and 3 to
                // transmit. The react handlers compare against these exact texts ("ПРМ", "ПРД",
                // "ПРД/ПРМ").
                fChannelType.Items.AddRange(new object[] { "ВЫКЛЮЧЕН", "ПРД/ПРМ", "ПРМ", "ПРД" });
                fChannelType.ReadFunc = HfChannel_Read;
                fChannelType.WriteFunc = HfChannel_Write;
                Fields.Add(fChannelType);
                // Функциональный план
                FieldControlCombo fFreqPlan = new FieldControlCombo();
                // FreqPlan_Read returns the stored plan number itself as the selected index. The
                // position of each text in this list must therefore equal the plan code it stands
                // for.
                fFreqPlan.Text = "Функциональный план";
                fFreqPlan.Args.Add(devAddr);
                // Unlike the receive and transmit plan combos, which look texts up by name, this
                // list is matched purely by position to the low six bits of FREQ_PLAN_NUM.
                fFreqPlan.Items.AddRange(new object[] { "КЕДР1 базовый", "ТРИТОН базовый", "СТО04", "ВЧТО1", "ВЧТО2", "2+2 совмещенный", "АНКА-АВПА прямой спектр", "АНКА-АВПА инверсный спектр",
                                                             "КЕДР2_64КПА", "ТРИТОН 3С/1", "ТРИТОН 3С/2", "ТРИТОН 3о/1", "ТРИТОН 3о/2",
                                                             "КЕДР1КС3850", "КЕДР1_64КПА", "АНКА-АВПА КС3120 прямой спектр", "АКПА (АКПА-В) прямой спектр", "АКПА (АКПА-В) инверсный спектр",
                                                             "2кГц ТРИТОН в1", "ТРИТОН 6", "ТРИТОН 5",
                                                             "КЕДР1_64КПА двухчастотный"
                });
                fFreqPlan.ReadFunc = FreqPlan_Read;
                fFreqPlan.WriteFunc = FreqPlan_Write;
                Fields.Add(fFreqPlan);
                // функциональный план приемника
                fFreqPlanRx.Text = "Функциональный план приемника";
                // Args[0] is the combo itself, so FreqPlanTxRx_Read and FreqPlanTxRx_Write can
                // turn a stored plan into an item index and back through Items. Args[1] is the
                // address and Args[2] selects the receive or transmit plan setting.
                fFreqPlanRx.Args.Add(fFreqPlanRx);
                fFreqPlanRx.Args.Add(devAddr);
                fFreqPlanRx.Args.Add(Device_t.enum_rxtx_hf_settings_identity.FREQUENCY_PLAN_RX);
                // FreqPlanTxRx_Read and FreqPlanTxRx_Write match these texts by name, so their
                // order can change freely, but each text must equal the string used in those
                // methods exactly. An unmatched stored plan shows no selection.
                fFreqPlanRx.Items.AddRange(new object[] { "КЕДР1 базовый", "ТРИТОН базовый", "СТО04", "ВЧТО1", "ВЧТО2", "2+2 совмещенный", "АНКА-АВПА прямой спектр", "АНКА-АВПА инверсный спектр",
                                                             "КЕДР2_64КПА", "ТРИТОН 3С/1", "ТРИТОН 3С/2", "ТРИТОН 3о/1", "ТРИТОН 3о/2",
                                                             "КЕДР1КС3850", "КЕДР1_64КПА", "АНКА-АВПА КС3120 прямой спектр", "АНКА-АВПА КС3120 инверсный спектр", "АКПА (АКПА-В) прямой спектр", "АКПА (АКПА-В) инверсный спектр",
                                                             "2кГц ТРИТОН в1", "ТРИТОН 6", "ТРИТОН 5",
                                                             "КЕДР1_64КПА двухчастотный"
                });
                fFreqPlanRx.ReadFunc = FreqPlanTxRx_Read;
                fFreqPlanRx.WriteFunc = FreqPlanTxRx_Write;
                // The field is shown only while fChannelType shows "ПРМ" or "ПРД/ПРМ".
                fFreqPlanRx.ReactFunc = FreqPlanRx_React;
                // Links this field to fChannelType, whose displayed text FreqPlanRx_React checks.
                fFreqPlanRx.ReactToField(fChannelType);
                Fields.Add(fFreqPlanRx);
                // функциональный план передатчика
                fFreqPlanTx.Text = "Функциональный план передатчика";
                // Same Args layout as the receive plan combo: the combo itself, the address, then
                // the FREQUENCY_PLAN_TX identity.
                fFreqPlanTx.Args.Add(fFreqPlanTx);
                fFreqPlanTx.Args.Add(devAddr);
                fFreqPlanTx.Args.Add(Device_t.enum_rxtx_hf_settings_identity.FREQUENCY_PLAN_TX);
                fFreqPlanTx.Items.AddRange(new object[] { "КЕДР1 базовый", "ТРИТОН базовый", "СТО04", "ВЧТО1", "ВЧТО2", "2+2 совмещенный", "АНКА-АВПА прямой спектр", "АНКА-АВПА инверсный спектр",
                                                             "КЕДР2_64КПА", "ТРИТОН 3С/1", "ТРИТОН 3С/2", "ТРИТОН 3о/1", "ТРИТОН 3о/2",
                                                             "КЕДР1КС3850", "КЕДР1_64КПА", "АНКА-АВПА КС3120 прямой спектр", "АНКА-АВПА КС3120 инверсный спектр", "АКПА (АКПА-В) прямой спектр", "АКПА (АКПА-В) инверсный спектр",
                                                             "2кГц ТРИТОН в1", "ТРИТОН 6", "ТРИТОН 5",
                                                             "КЕДР1_64КПА двухчастотный"
                });
                fFreqPlanTx.ReadFunc = FreqPlanTxRx_Read;
                fFreqPlanTx.WriteFunc = FreqPlanTxRx_Write;
                // Shown only while the channel type includes transmission ("ПРД" or "ПРД/ПРМ").
                fFreqPlanTx.ReactFunc = FreqPlanTx_React;
                fFreqPlanTx.ReactToField(fChannelType);
                Fields.Add(fFreqPlanTx);
                // Частота ПРМ
                FieldControlUDNum fFreqRx = new FieldControlUDNum();
                // Zero is the lowest shown frequency. Freq_Write adds the plan shift back, so a
                // shown 0 is stored as the shift, 1000 or 2000.
                fFreqRx.ValueMin = 0;
                // 2147483647 × 2 + 1 = 4294967295, the largest uint, which is the type the
                // frequency is stored in. The m suffix does the arithmetic in decimal, so it
                // cannot overflow int.
                fFreqRx.ValueMax = Int32.MaxValue * 2m + 1;
                fFreqRx.Text = "Частота ПРМ, Fн (Гц)";
                fFreqRx.Args.Add(devAddr);
                // Args[1] tells Freq_Read and Freq_Write which frequency to access and whether to
                // use the receive or the transmit shift.
                fFreqRx.Args.Add(Device_t.enum_rxtx_hf_settings_identity.FREQUENCY_RX);
                fFreqRx.ReadFunc = Freq_Read;
                fFreqRx.WriteFunc = Freq_Write;
                // Shares the receive plan's visibility rule, so the receive frequency appears only
                // when the channel type includes receiving.
                fFreqRx.ReactFunc = FreqPlanRx_React;
                fFreqRx.ReactToField(fChannelType);
                Fields.Add(fFreqRx);
                // Частота ПРД
                FieldControlUDNum fFreqTx = new FieldControlUDNum();
                // Same range as the receive frequency: 0 up to the uint maximum.
                fFreqTx.ValueMin = 0;
                fFreqTx.ValueMax = Int32.MaxValue * 2m + 1;
                fFreqTx.DecimalPlaces = 0;
                fFreqTx.Text = "Частота ПРД, Fн (Гц)";
                fFreqTx.Args.Add(devAddr);
                // Selects the transmit frequency identity and, through it, GetTxFrequencyShift in
                // Freq_Read and Freq_Write.
                fFreqTx.Args.Add(Device_t.enum_rxtx_hf_settings_identity.FREQUENCY_TX);
                fFreqTx.ReadFunc = Freq_Read;
                fFreqTx.WriteFunc = Freq_Write;
                // Transmit-only setting: hidden when the channel type is "ПРМ" or disabled.
                fFreqTx.ReactFunc = FreqPlanTx_React;
                fFreqTx.ReactToField(fChannelType);
                Fields.Add(fFreqTx);
                // Приоритет команды ПРД
                FieldControlArrayNum fCmdPrior = new FieldControlArrayNum();
                fCmdPrior.Text = "Приоритет команды ПРД";
                // Displayed priorities run from 1 to 254. CmdPrior_Read shows the stored byte plus
                // 1 and CmdPrior_Write stores the value minus 1, so stored bytes run from 0 to
                // 253.
                fCmdPrior.ValueMin = 1;
                fCmdPrior.ValueMax = 254;
                fCmdPrior.DecimalPlaces = 0;
                fCmdPrior.Args.Add(devAddr);
                // The setting identity comes through Args[1], so the priority handlers themselves
                // are not tied to one identity.
                fCmdPrior.Args.Add(Device_t.enum_rxtx_hf_settings_identity.COMMAND_TX_PRIO);
                fCmdPrior.ReadFunc = CmdPrior_Read;
                fCmdPrior.WriteFunc = CmdPrior_Write;
                // Command settings concern transmission, so they use the transmit visibility rule.
                fCmdPrior.ReactFunc = FreqPlanTx_React;
                fCmdPrior.ReactToField(fChannelType);
                Fields.Add(fCmdPrior);
                // Длительность команды
                FieldControlArrayCombo fCmdDur = new FieldControlArrayCombo();
                // The duration, continuous flag and command type fields all edit the same
                // TX_COM_FLAGS_DRTN byte array, each through its own bits.
                fCmdDur.Text = "Длительность команды ПРД (мс)";
                fCmdDur.Args.Add(devAddr);
                // CmdDur_Read returns each command's low nibble as the index into these strings.
                fCmdDur.Items.AddRange(Device_t.COM_DRTN_STR);
                fCmdDur.ReadFunc = CmdDur_Read;
                fCmdDur.WriteFunc = CmdDur_Write;
                // Hidden unless the channel type includes transmission.
                fCmdDur.ReactFunc = FreqPlanTx_React;
                fCmdDur.ReactToField(fChannelType);
                Fields.Add(fCmdDur);
                // Длительная команда
                FieldControlArrayBool fCmdContinious = new FieldControlArrayBool();
                // Each checkbox mirrors bit 0x20 of the matching command's TX_COM_FLAGS_DRTN byte.
                fCmdContinious.Text = "Длительная команда ПРД";
                fCmdContinious.Args.Add(devAddr);
                fCmdContinious.ReadFunc = ContiniousCmd_Read;
                fCmdContinious.WriteFunc = ContiniousCmd_Write;
                fCmdContinious.ReactFunc = FreqPlanTx_React;
                fCmdContinious.ReactToField(fChannelType);
                // Added after the duration field. Both read-modify-write the same byte array, each
                // changing only its own bits.
                Fields.Add(fCmdContinious);
                // Тип команды
                FieldControlArrayCombo fCmdType = new FieldControlArrayCombo();
                // Index 0 ("А") means bit 0x10 of the command byte is set and index 1 ("Б") means
                // it is clear. CmdType_Read and CmdType_Write hold this mapping.
                fCmdType.Text = "Тип команды ПРД (A/Б)";
                fCmdType.Args.Add(devAddr);
                // The item order must match CmdType_Read and CmdType_Write, which treat 0 as "А"
                // and 1 as "Б".
                fCmdType.Items.AddRange(new string[] { "А", "Б" });
                fCmdType.ReadFunc = CmdType_Read;
                fCmdType.WriteFunc = CmdType_Write;
                fCmdType.ReactFunc = FreqPlanTx_React;
                fCmdType.ReactToField(fChannelType);
                Fields.Add(fCmdType);
                // Уровень передачи КС
                FieldControlDec fTransmissionLvl = new FieldControlDec();
                // Shown as a percentage. TransmissionLvl_Read and TransmissionLvl_Write scale by
                // 100/47 between the stored byte and the percentage.
                fTransmissionLvl.Text = "Уровень передачи КС в %";
                fTransmissionLvl.ValueMin = 0;
                // The control allows up to 255, but a full stored level of 47 reads back as 100.
                fTransmissionLvl.ValueMax = 255;
                fTransmissionLvl.DecimalPlaces = 0;
                fTransmissionLvl.Args.Add(devAddr);
                // The handlers round in both directions, so a stored level survives a read
                // followed by a write: 24 reads as 51, and 51 writes back as 24.
                fTransmissionLvl.ReadFunc = TransmissionLvl_Read;
                fTransmissionLvl.WriteFunc = TransmissionLvl_Write;
                fTransmissionLvl.ReactFunc = FreqPlanTx_React;
                fTransmissionLvl.ReactToField(fChannelType);
                Fields.Add(fTransmissionLvl);
                // Уровень запаса по КС, включающий сигнализацию "Предупреждение"
                FieldControlUDNum fMarginWarn = new FieldControlUDNum();
                fMarginWarn.Text = "Уровень запаса по КС, включающий сигнализацию \"Предупреждение\", дБ";
                fMarginWarn.Args.Add(devAddr);
                fMarginWarn.ValueMin = 0;
                // The control allows up to the uint maximum, but MarginWarn_Write stores a byte,
                // and the decimal-to-byte cast throws OverflowException above 255.
                fMarginWarn.ValueMax = Int32.MaxValue * 2m + 1;
                fMarginWarn.ReadFunc = MarginWarn_Read;
                fMarginWarn.WriteFunc = MarginWarn_Write;
                // MarginWarn_React hides the field only when the channel type text is exactly
                // "ПРД".
                fMarginWarn.ReactFunc = MarginWarn_React;
                fMarginWarn.ReactToField(fChannelType);
                Fields.Add(fMarginWarn);
                // Уровень запаса по КС, включающий сигнализацию "Неисправность"
                FieldControlUDNum fMarginFault = new FieldControlUDNum();
                fMarginFault.Text = "Уровень запаса по КС, включающий сигнализацию \"Неисправность\", дБ";
                fMarginFault.ValueMin = 0;
                // Fault margin in dB, limited to 0 to 6 and stored as one byte.
                fMarginFault.ValueMax = 6;
                fMarginFault.Args.Add(devAddr);
                fMarginFault.ReadFunc = MarginFault_Read;
                fMarginFault.WriteFunc = MarginFault_Write;
                // Shares MarginWarn_React, so both margin fields appear and disappear together.
                fMarginFault.ReactFunc = MarginWarn_React;
                fMarginFault.ReactToField(fChannelType);
                Fields.Add(fMarginFault);
                // Пороговое SNR
                FieldControlUDNum fThreshold = new FieldControlUDNum();
                fThreshold.Text = "Отношение сигнал/шум ниже допустимого (\"Неисправность\")";
                fThreshold.Args.Add(devAddr);
                fThreshold.ValueMin = 0;
                // Signal-to-noise threshold, 0 to 12, stored as a byte under SNR_THRESHOLD.
                fThreshold.ValueMax = 12;
                fThreshold.ReadFunc = Threshold_Read;
                fThreshold.WriteFunc = Threshold_Write;
                fThreshold.ReactFunc = Threshold_React;
                // The field is linked to itself, because its rule depends only on connection and
                // firmware, not on any other field.
                fThreshold.ReactToField(fThreshold);
                Fields.Add(fThreshold);
                // RX Fault timeout
                FieldControlUDNum fRxFaultTimeout = new FieldControlUDNum();
                fRxFaultTimeout.Text = "Выдержка времени установки сигнала \"Пропадание КС\", мс";
                fRxFaultTimeout.ValueMin = 0;
                // 32767 is the largest value that, with 0x8000 added by RxFaultTimeout_Write,
                // still fits a ushort: 32767 + 32768 = 65535.
                fRxFaultTimeout.ValueMax = 32767;
                fRxFaultTimeout.Args.Add(devAddr);
                fRxFaultTimeout.ReadFunc = RxFaultTimeout_Read;
                fRxFaultTimeout.WriteFunc = RxFaultTimeout_Write;
                // On a Good connection with firmware below the version limit, RxFaultTimeout_React
                // forces this field to 0 and disables it.
                fRxFaultTimeout.ReactFunc = RxFaultTimeout_React;
                // Linked to itself so its own firmware check is run for it.
                fRxFaultTimeout.ReactToField(fRxFaultTimeout);
                Fields.Add(fRxFaultTimeout);
                // RX Resume timeout
                FieldControlUDNum fRxResumeTimeout = new FieldControlUDNum();
                fRxResumeTimeout.Text = "Выдержка времени возврата сигнала \"Пропадание КС\", мс";
                fRxResumeTimeout.ValueMin = 0;
                // Same 0 to 32767 range as the fault timeout, for the same reason:
                // ResetTimeout_Write adds 0x8000 before storing.
                fRxResumeTimeout.ValueMax = 32767;
                fRxResumeTimeout.Args.Add(devAddr);
                // Passes a ready-made IdentityStruct instead of a bare enum, so ResetTimeout_Read
                // and ResetTimeout_Write can serve both this high-frequency setting and the
                // per-channel digital RESET_TIMEOUT.
                fRxResumeTimeout.Args.Add(new IdentityStruct(Device_t.enum_rxtx_hf_settings_identity.NO_RX_RECOVER_TIMEOUT_MS, -1, -1));
                fRxResumeTimeout.ReadFunc = ResetTimeout_Read;
                fRxResumeTimeout.WriteFunc = ResetTimeout_Write;
                // Reuses the fault-timeout react handler, which needs only the address in Args[0]
                // and the field's own value.
                fRxResumeTimeout.ReactFunc = RxFaultTimeout_React;
                fRxResumeTimeout.ReactToField(fRxResumeTimeout);
                Fields.Add(fRxResumeTimeout);
                // Дополнительные настройки
                CommClassLib.Controls.FieldControl.FieldControlGrp fAdditionSettingsGroup = new CommClassLib.Controls.FieldControl.FieldControlGrp();
                fAdditionSettingsGroup.Text = "Дополнительные настройки";
                // Builds a bold copy of the group's current font, so the heading stands out from
                // its indented children.
                fAdditionSettingsGroup.Font = new System.Drawing.Font(fAdditionSettingsGroup.Font, FontStyle.Bold);
                Fields.Add(fAdditionSettingsGroup);
                // Программный аттенюатор
                FieldControlUDNum fPrgAtt = new FieldControlUDNum();
                // The leading spaces in the label indent the field visually under its group
                // heading.
                fPrgAtt.Text = "   Программный аттенюатор";
                fPrgAtt.ValueMin = 0;
                // The attenuator is stored as a single byte under PRG_ATT, hence the 0 to 255
                // range.
                fPrgAtt.ValueMax = 255;
                fPrgAtt.Args.Add(devAddr);
                fPrgAtt.ReadFunc = PrgAtt_Read;
                fPrgAtt.WriteFunc = PrgAtt_Write;
                fAdditionSettingsGroup.Fields.Add(fPrgAtt);
                // Программный ключ
                FieldControlCombo fRXTXModeKey = new FieldControlCombo();
                fRXTXModeKey.Text = "   Управление режимом телемеханики (ТМ)";
                fRXTXModeKey.Args.Add(devAddr);
                // The three items map in order to the codes 1, 2 and 6 held in the low three bits
                // of RX_TX_MODE_KEY. RxTxModeKey_Read and RxTxModeKey_Write keep that table.
                fRXTXModeKey.Items.AddRange(new string[] { "ТМ выключена", "ТМ включена без инверсии входных данных", "ТМ включена с инверсией входных данных" });
                fRXTXModeKey.ReadFunc = RxTxModeKey_Read;
                fRXTXModeKey.WriteFunc = RxTxModeKey_Write;
                fAdditionSettingsGroup.Fields.Add(fRXTXModeKey);
                // Фиксация сигнала команд
                FieldControlCombo fRXTXModeFix = new FieldControlCombo();
                // Edits bit 0x08 of the same RX_TX_MODE_KEY byte as the telemechanics mode combo.
                // Each writer keeps the bits it does not own.
                fRXTXModeFix.Text = "   Фиксация одновременного приема КС и сигнала команд";
                fRXTXModeFix.Args.Add(devAddr);
                // Index 0 clears bit 0x08 and index 1 sets it.
                fRXTXModeFix.Items.AddRange(new string[] { "Выключена", "Включена" });
                fRXTXModeFix.ReadFunc = RxTxModeFix_Read;
                fRXTXModeFix.WriteFunc = RxTxModeFix_Write;
                fAdditionSettingsGroup.Fields.Add(fRXTXModeFix);
                // Настройки ПТТ
                CommClassLib.Controls.FieldControl.FieldControlGrp fLoopGroup = new CommClassLib.Controls.FieldControl.FieldControlGrp();
                // Heading for the loop-test fields. Their visibility comes from LoopTest_React,
                // not from the group.
                fLoopGroup.Text = "Настройки петлевого теста (КЕДР1КС3850)";
                fLoopGroup.Font = new System.Drawing.Font(fLoopGroup.Font, FontStyle.Bold);
                Fields.Add(fLoopGroup);
                // Разрешение
                fLoopTest.Text = "   Разрешение петлевого теста";
                fLoopTest.Args.Add(devAddr);
                // Shows and sets bit 0 of the LOOP_TEST_FLAGS word.
                fLoopTest.ReadFunc = LoopTest_Read;
                fLoopTest.WriteFunc = LoopTest_Write;
                fLoopTest.ReactFunc = LoopTest_React;
                // LoopTest_React reads both plan combos, so the field is linked to each of them.
                fLoopTest.ReactToField(fFreqPlanRx);
                fLoopTest.ReactToField(fFreqPlanTx);
                fLoopGroup.Fields.Add(fLoopTest);
                // Период
                FieldControlUDNum fLoopTestPeriod = new FieldControlUDNum();
                fLoopTestPeriod.DecimalPlaces = 0;
                // The period is stored as a ushort under LOOP_TEST_PERIOD_S, with 2000 as the
                // smallest value offered.
                fLoopTestPeriod.ValueMin = 2000;
                fLoopTestPeriod.ValueMax = 65535;
                fLoopTestPeriod.Text = "   Период петлевого теста";
                fLoopTestPeriod.Args.Add(devAddr);
                fLoopTestPeriod.ReadFunc = LoopTestPeriod_Read;
                fLoopTestPeriod.WriteFunc = LoopTestPeriod_Write;
                // Follows the same visibility rule as the enable checkbox, so the period appears
                // exactly when the enable checkbox does.
                fLoopTestPeriod.ReactFunc = LoopTest_React;
                fLoopTestPeriod.ReactToField(fFreqPlanRx);
                fLoopTestPeriod.ReactToField(fFreqPlanTx);
                fLoopGroup.Fields.Add(fLoopTestPeriod);
            }
            else
            {
                // Builds the same set of fields for channel index 0 and 1. Labels show ch + 1, so
                // users see channels 1 and 2. The boxed ch goes into Args[1] of the channel's
                // fields, and the handlers unbox it with (int)args[1].
                for (int ch = 0; ch < 2; ch++)
                {
                    // Настройки канала
                    CommClassLib.Controls.FieldControl.FieldControlGrp fChnlSettingsGrp = new CommClassLib.Controls.FieldControl.FieldControlGrp();
                    fChnlSettingsGrp.Text = "Канал №" + (ch + 1);
                    fChnlSettingsGrp.Font = new System.Drawing.Font(fChnlSettingsGrp.Font, FontStyle.Bold);
                    // Each channel gets its own bold group, and every field of the channel is
                    // added under it.
                    Fields.Add(fChnlSettingsGrp);

                    // Тип функционирования канала
                    fChannelTypes[ch] = new FieldControlCombo();
                    fChannelTypes[ch].Text = "   Тип канала №" + (ch + 1);
                    fChannelTypes[ch].Args.Add(devAddr);
                    // The channel index is stored as a boxed int. Handlers cast it back with
                    // (int), so it must stay an int here.
                    fChannelTypes[ch].Args.Add(ch);
                    // The item texts are mapped by name in DgChannel_Read and DgChannel_Write.
                    fChannelTypes[ch].Items.AddRange(new object[] { "Прием/передача команд выключена", "Прием/Передача", "Только прием", "Только передача" });
                    // Reads CHN_TYPE for this channel with an IdentityStruct of (CHN_TYPE,
                    // channel, 0).
                    fChannelTypes[ch].ReadFunc = DgChannel_Read;
                    fChannelTypes[ch].WriteFunc = DgChannel_Write;
                    fChnlSettingsGrp.Fields.Add(fChannelTypes[ch]);
                    // Протокол канала
                    fChnlProto[ch] = new FieldControlCombo();
                    fChnlProto[ch].Text = "   Протокол канала №" + (ch + 1);
                    fChnlProto[ch].Args.Add(devAddr);
                    fChnlProto[ch].Args.Add(ch);
                    // DgProto_Read and DgProto_Write map these texts by name. The react handlers
                    // for coding, addresses and timeouts compare the selected text against these
                    // exact strings.
                    fChnlProto[ch].Items.AddRange(new object[] { "КЕДР1ВОЛС", "КЕДР2ВОЛС", "СИНХРОННЫЙ(Е1/С37.94)", "КЕДР1ВОЛС(1 канал)/ Е1(2 канал)" });
                    fChnlProto[ch].ReadFunc = DgProto_Read;
                    fChnlProto[ch].WriteFunc = DgProto_Write;
                    fChnlSettingsGrp.Fields.Add(fChnlProto[ch]);
                    // Тип линии канала
                    FieldControlCombo fLineType = new FieldControlCombo();
                    fLineType.Text = "   Тип линии канала №" + (ch + 1);
                    fLineType.Args.Add(devAddr);
                    fLineType.Args.Add(ch);
                    // LineType_Read can also produce "Не определен" for an undefined line type.
                    // That text is not in this list, so such a value shows no selection.
                    fLineType.Items.AddRange(new object[] { "Медный", "Оптический" });
                    fLineType.ReadFunc = LineType_Read;
                    fLineType.WriteFunc = LineType_Write;
                    fChnlSettingsGrp.Fields.Add(fLineType);
                    // Тип кодирования канала
                    FieldControlCombo fCoding = new FieldControlCombo();
                    fCoding.Text = "   Тип кодирования канала №" + (ch + 1);
                    fCoding.Args.Add(devAddr);
                    fCoding.Args.Add(ch);
                    // Coding_Read and Coding_Write map these four texts to the coding enum by
                    // name.
                    fCoding.Items.AddRange(new object[] { "HDB3", "AMI", "CMI", "NRZ" });
                    fCoding.ReadFunc = Coding_Read;
                    fCoding.WriteFunc = Coding_Write;
                    // Coding_React hides the coding choice while the channel's protocol is empty,
                    // "КЕДР1ВОЛС" or "КЕДР2ВОЛС".
                    fCoding.ReactFunc = Coding_React;
                    // Linked to this channel's protocol combo, which Coding_React reads through
                    // f.Args[1].
                    fCoding.ReactToField(fChnlProto[ch]);
                    fChnlSettingsGrp.Fields.Add(fCoding);
                    // Адрес ПРД
                    FieldControlUDNum fTxAdd = new FieldControlUDNum();
                    fTxAdd.Text = "   Адрес ПРД для канала №" + (ch + 1);
                    // The initial range is 1 to 255. TxAdd_React narrows it to 1 to 9 for the
                    // synchronous protocol, and for the mixed protocol on the second channel.
                    fTxAdd.ValueMin = 1;
                    fTxAdd.ValueMax = 255;
                    fTxAdd.DecimalPlaces = 0;
                    fTxAdd.Args.Add(devAddr);
                    fTxAdd.Args.Add(ch);
                    fTxAdd.ReadFunc = TxAdd_Read;
                    fTxAdd.WriteFunc = TxAdd_Write;
                    // TxAdd_React also disables the field for "КЕДР1ВОЛС", and for the mixed
                    // protocol on the first channel.
                    fTxAdd.ReactFunc = TxAdd_React;
                    // Linked to this channel's protocol combo, so the range and state follow the
                    // protocol.
                    fTxAdd.ReactToField(fChnlProto[ch]);
                    fChnlSettingsGrp.Fields.Add(fTxAdd);
                    // Адрес ПРД противоположного 
                    FieldControlUDNum fTxAddOppos = new FieldControlUDNum();
                    fTxAddOppos.Text = "   Адрес встречного ПРД для канала №" + (ch + 1);
                    fTxAddOppos.ValueMin = 1;
                    fTxAddOppos.ValueMax = 255;
                    fTxAddOppos.DecimalPlaces = 0;
                    fTxAddOppos.Args.Add(devAddr);
                    fTxAddOppos.Args.Add(ch);
                    fTxAddOppos.ReadFunc = TxAddOppos_Read;
                    fTxAddOppos.WriteFunc = TxAddOppos_Write;
                    // Same range rule as the transmitter address, but this handler never disables
                    // the field.
                    fTxAddOppos.ReactFunc = TxAddOppos_React;
                    fTxAddOppos.ReactToField(fChnlProto[ch]);
                    fChnlSettingsGrp.Fields.Add(fTxAddOppos);
                    // Длительность
                    FieldControlArrayCombo fComDrtn = new FieldControlArrayCombo();
                    fComDrtn.Text = "   Длительность команды ПРД для канала № " + (ch + 1) + " (мс)";
                    // Each item index is a two-bit code (0 to 3), assembled by ComDrtn_Read from
                    // two bitmap words per command.
                    fComDrtn.Items.AddRange(Device_t.STR_DGTL_RX_COM_DRTN_ARR);
                    // ComDrtn_Read and ComDrtn_Write take the address and channel from the first
                    // two entries. The 0 and the last index of the duration strings follow them.
                    fComDrtn.Args.AddRange(new object[] { devAddr, ch, 0, Device_t.STR_DGTL_RX_COM_DRTN_ARR.Length - 1 });
                    // The number of durations read and written depends on the firmware version
                    // string: 32 commands when it contains "2.9.17", otherwise 64.
                    fComDrtn.ReadFunc = ComDrtn_Read;
                    fComDrtn.WriteFunc = ComDrtn_Write;
                    fChnlSettingsGrp.Fields.Add(fComDrtn);
                    // Set timeout
                    FieldControlUDNum fSetTimeout = new FieldControlUDNum();
                    fSetTimeout.Text = "   Выдержка времени установки сигнала \"Пропадание КС\" для канала № " + (ch + 1) + ", мс";
                    fSetTimeout.DecimalPlaces = 0;
                    fSetTimeout.ValueMin = 0;
                    // SetTimeout_Write adds 0x8000 before storing, so 32767 is the largest value
                    // that still fits the stored ushort.
                    fSetTimeout.ValueMax = 32767;
                    fSetTimeout.Args.Add(devAddr);
                    fSetTimeout.Args.Add(ch);
                    fSetTimeout.ReadFunc = SetTimeout_Read;
                    fSetTimeout.WriteFunc = SetTimeout_Write;
                    // SetTimeout_React applies the same firmware rule as the high-frequency
                    // timeouts: on a Good connection with firmware below the limit, it zeroes and
                    // disables the field.
                    fSetTimeout.ReactFunc = SetTimeout_React;
                    fSetTimeout.ReactToField(fChnlProto[ch]);
                    fChnlSettingsGrp.Fields.Add(fSetTimeout);
                    // Reset timeout
                    FieldControlUDNum fResetTimeout = new FieldControlUDNum();
                    fResetTimeout.Text = "   Выдержка времени возврата сигнала \"Пропадание КС\" для канала № " + (ch + 1) + ", мс";
                    fResetTimeout.ValueMin = 0;
                    fResetTimeout.ValueMax = 32767;
                    fResetTimeout.Args.Add(devAddr);
                    // The identity carries the channel, so ResetTimeout_Read and
                    // ResetTimeout_Write address this channel's RESET_TIMEOUT without reading Args
                    // for the channel.
                    fResetTimeout.Args.Add(new IdentityStruct(Device_t.enum_rxtx_dgtl_settings_identity.RESET_TIMEOUT, ch, -1));
                    fResetTimeout.ReadFunc = ResetTimeout_Read;
                    fResetTimeout.WriteFunc = ResetTimeout_Write;
                    // RxFaultTimeout_React uses only the address in Args[0], which this field also
                    // has, so it can be shared here.
                    fResetTimeout.ReactFunc = RxFaultTimeout_React;
                    fResetTimeout.ReactToField(fResetTimeout);
                    fChnlSettingsGrp.Fields.Add(fResetTimeout);
                    // Группа отработка команд
                    CommClassLib.Controls.FieldControl.FieldControlGrp fOwnUseGrp = new CommClassLib.Controls.FieldControl.FieldControlGrp();
                    fOwnUseGrp.Text = "   Разрешение отработки команд для канала № " + (ch + 1) + ", мс";
                    fOwnUseGrp.Font = new System.Drawing.Font(fOwnUseGrp.Font, FontStyle.Bold);
                    // The group is nested in the channel group, so the own-use checkboxes appear
                    // under this channel.
                    fChnlSettingsGrp.Fields.Add(fOwnUseGrp);
                    // Чекбоксы отработки
                    FieldControlArrayBool fOwnUseRx = new FieldControlArrayBool();
                    fOwnUseRx.Text = "      Разрешение отработки на прием";
                    fOwnUseRx.Args.Add(devAddr);
                    // The RX_OWN_USE identity for this channel. OwnUse_Read turns its 64-bit mask
                    // into one checkbox per bit.
                    fOwnUseRx.Args.Add(new IdentityStruct(Device_t.enum_rxtx_dgtl_settings_identity.RX_OWN_USE, ch, -1));
                    fOwnUseRx.ReadFunc = OwnUse_Read;
                    fOwnUseRx.WriteFunc = OwnUse_Write;
                    fOwnUseGrp.Fields.Add(fOwnUseRx);
                    FieldControlArrayBool fOwnUseTx = new FieldControlArrayBool();
                    fOwnUseTx.Text = "      Разрешение отработки на передачу";
                    fOwnUseTx.Args.Add(devAddr);
                    // The same handlers as for receiving, with the TX_OWN_USE identity. Only the
                    // identity in Args[1] differs.
                    fOwnUseTx.Args.Add(new IdentityStruct(Device_t.enum_rxtx_dgtl_settings_identity.TX_OWN_USE, ch, -1));
                    fOwnUseTx.ReadFunc = OwnUse_Read;
                    fOwnUseTx.WriteFunc = OwnUse_Write;
                    fOwnUseGrp.Fields.Add(fOwnUseTx);
                    // Группа ретрансляция
                    CommClassLib.Controls.FieldControl.FieldControlGrp fRelayingGrp = new CommClassLib.Controls.FieldControl.FieldControlGrp();
                    fRelayingGrp.Text = "   Ретрансляция команд канала № " + (ch + 1);
                    fRelayingGrp.Font = new System.Drawing.Font(fRelayingGrp.Font, FontStyle.Bold);
                    fChnlSettingsGrp.Fields.Add(fRelayingGrp);
                    // Направление
                    fTranslDir[ch] = new FieldControlCombo();
                    fTranslDir[ch].Text = "      Направление ретрансляции команд канала №" + (ch + 1);
                    fTranslDir[ch].Args.Add(devAddr);
                    fTranslDir[ch].Args.Add(ch);
                    // The index equals the low nibble of RELAYING_DIR: 0 is "НЕТ" (none) and 1 or
                    // 2 selects a digital channel.
                    fTranslDir[ch].Items.AddRange(new object[] { "НЕТ", "Цифровой канал №1", "Цифровой канал №2" });
                    fTranslDir[ch].ReadFunc = TranslDir_Read;
                    fTranslDir[ch].WriteFunc = TranslDir_Write;
                    // TranslDir_OnWriting handles changes to and from "НЕТ" by saving the relaying
                    // mask, direction and shift to the configuration file, or restoring them from
                    // it.
                    fTranslDir[ch].BeforeWrite += TranslDir_OnWriting;
                    fRelayingGrp.Fields.Add(fTranslDir[ch]);
                    // Чекбоксы отработки ретранслированных команд
                    FieldControlArrayBool fRelayingMask = new FieldControlArrayBool();
                    fRelayingMask.Text = "      Разрешение отработки на передачу";
                    fRelayingMask.Args.Add(devAddr);
                    // Args[1] (the channel) is read by Relaying_React, and Args[2] (the identity)
                    // by RelayingMask_Read and RelayingMask_Write.
                    fRelayingMask.Args.Add(ch);
                    fRelayingMask.Args.Add(new IdentityStruct(Device_t.enum_rxtx_dgtl_settings_identity.RELAYING_MASK, ch, -1));
                    fRelayingMask.ReadFunc = RelayingMask_Read;
                    fRelayingMask.WriteFunc = RelayingMask_Write;
                    // Relaying_React shows the relaying fields only while a direction other than
                    // "НЕТ" is selected.
                    fRelayingMask.ReactFunc = Relaying_React;
                    fRelayingMask.ReactToField(fTranslDir[ch]);
                    fRelayingGrp.Fields.Add(fRelayingMask);
                    // Чекбоксы в сетку и на выход
                    FieldControlBool fRelayingResetDir = new FieldControlBool();
                    fRelayingResetDir.Text = "      Разрешить все команды на отработку и включить отображение принятых ретранслированных команд канала №" + (ch + 1);
                    fRelayingResetDir.Args.Add(devAddr);
                    fRelayingResetDir.Args.Add(ch);
                    // RelayingDir_Read and RelayingDir_Write treat Args[2] as the bit mask within
                    // RELAYING_DIR. Here that is the 0x80 bit, which TranslDir_Write keeps.
                    fRelayingResetDir.Args.Add((byte)0x80);
                    fRelayingResetDir.ReadFunc = RelayingDir_Read;
                    fRelayingResetDir.WriteFunc = RelayingDir_Write;
                    // Shown only while relaying has a direction.
                    fRelayingResetDir.ReactFunc = Relaying_React;
                    fRelayingResetDir.ReactToField(fTranslDir[ch]);
                    fRelayingGrp.Fields.Add(fRelayingResetDir);
                    // Чекбоксы в сетку и на выход
                    FieldControlBool fRelayingSetDir = new FieldControlBool();
                    fRelayingSetDir.Text = "      Разрешить отображение переданных ретранслированных команд канала №" + (ch + 1);
                    fRelayingSetDir.Args.Add(devAddr);
                    fRelayingSetDir.Args.Add(ch);
                    // Bit 0x40 of RELAYING_DIR, also kept by TranslDir_Write. No ReactFunc is
                    // assigned to this checkbox, unlike its siblings.
                    fRelayingSetDir.Args.Add((byte)0x40);
                    fRelayingSetDir.ReadFunc = RelayingDir_Read;
                    fRelayingSetDir.WriteFunc = RelayingDir_Write;
                    fRelayingGrp.Fields.Add(fRelayingSetDir);
                    // Сдвиг команд
                    FieldControlUDNum fRelayingShift = new FieldControlUDNum();
                    fRelayingShift.ValueMin = 0;
                    // Shown as 0 to 127. RelayingShift_Write stores the value minus 1 as an sbyte,
                    // so 0 becomes -1 and 127 becomes 126.
                    fRelayingShift.ValueMax = 127;
                    fRelayingShift.DecimalPlaces = 0;
                    fRelayingShift.Text = "      Сдвиг команд на ретрансляцию";
                    fRelayingShift.Args.Add(devAddr);
                    fRelayingShift.Args.Add(ch);
                    fRelayingShift.ReadFunc = RelayingShift_Read;
                    fRelayingShift.WriteFunc = RelayingShift_Write;
                    // Hidden while the channel's relaying direction is "НЕТ".
                    fRelayingShift.ReactFunc = Relaying_React;
                    fRelayingShift.ReactToField(fTranslDir[ch]);
                    fRelayingGrp.Fields.Add(fRelayingShift);
                }
            }

            // Группа периодического контроля канала
            CommClassLib.Controls.FieldControl.FieldControlGrp fPLTGroup = new CommClassLib.Controls.FieldControl.FieldControlGrp();
            fPLTGroup.Text = "Периодический контроль канала (Петлевой тест)";
            fPLTGroup.Font = new System.Drawing.Font(fPLTGroup.Font, FontStyle.Bold);
            // This group is built after the if/else, so high-frequency and digital blocks both get
            // it.
            Fields.Add(fPLTGroup);
            // Параметры 1
            FieldControlBool fParamsCh1 = new FieldControlBool();
            fParamsCh1.Text = "   Активация теста для 1 канала";
            fParamsCh1.Args.Add(devAddr);
            // Bit 0x01 of the loop-test Params byte activates the test for the first channel.
            fParamsCh1.Args.Add((byte)0x01);
            fParamsCh1.ReadFunc = Params_Read;
            fParamsCh1.WriteFunc = Params_Write;
            fPLTGroup.Fields.Add(fParamsCh1);
            // Параметры 2
            FieldControlBool fParamsCh2 = new FieldControlBool();
            fParamsCh2.Text = "   Активация теста для 2 канала";
            fParamsCh2.Args.Add(devAddr);
            // Bit 0x02 of the same Params byte, for the second channel.
            fParamsCh2.Args.Add((byte)0x02);
            fParamsCh2.ReadFunc = Params_Read;
            fParamsCh2.WriteFunc = Params_Write;
            // Params_React shows this checkbox only for the digital channel subtype. It is the
            // only field in this group with a ReactFunc.
            fParamsCh2.ReactFunc = Params_React;
            fPLTGroup.Fields.Add(fParamsCh2);
            // Команда PLT
            FieldControlUDNum fTestCmdNum = new FieldControlUDNum();
            fTestCmdNum.ValueMin = 1;
            // The upper limit is rewritten by TestCmd_Read to 32 or 64, depending on the firmware
            // version string.
            fTestCmdNum.ValueMax = 64;
            fTestCmdNum.DecimalPlaces = 0;
            fTestCmdNum.Text = "   Номер тестовой команды";
            fTestCmdNum.Args.Add(devAddr);
            // The field passes itself as Args[1] so TestCmd_Read can change its ValueMax.
            fTestCmdNum.Args.Add(fTestCmdNum);
            fTestCmdNum.ReadFunc = TestCmd_Read;
            fTestCmdNum.WriteFunc = TestCmd_Write;
            fPLTGroup.Fields.Add(fTestCmdNum);
            // Период PLT
            FieldControlUDNum fTestMinCount = new FieldControlUDNum();
            fTestMinCount.ValueMin = 0;
            // The period is stored as a ushort under PeriodM, hence the 0 to 65535 range.
            fTestMinCount.ValueMax = 65535;
            fTestMinCount.DecimalPlaces = 0;
            fTestMinCount.Text = "   Период тестирования (мин)";
            fTestMinCount.Args.Add(devAddr);
            // The field adds itself to its own Args. PeriodM_Read and PeriodM_Write read only the
            // address.
            fTestMinCount.Args.Add(fTestMinCount);
            fTestMinCount.ReadFunc = PeriodM_Read;
            fTestMinCount.WriteFunc = PeriodM_Write;
            fPLTGroup.Fields.Add(fTestMinCount);

            // Читаем параметры
            Read();
        }

        #region Device is HC

        #region HF Setting
        /// <summary>
        /// Returns the combo index for the stored CHANNEL_TYPE byte, following the item order of
        /// fChannelType. If the address or setting is missing, success is false and -1 is returned.
        /// A stored byte that matches none of the four usages returns -1 with success still true,
        /// which leaves the combo without a selection.
        /// </summary>
        private int HfChannel_Read(object[] args, ref bool success, ref object[] output)
        {
            BlockSettingsAbstract settings;
            byte devAddr = (byte)args[0];
            // Each handler fetches the actual settings dictionary at call time, so it always works
            // on the current settings, not on a copy taken when the panel was built.
            DeviceSettingsDict ActSettings = Device_t.Instance.GetActualSettings();

            success = ActSettings.TryGetValue(devAddr, out settings);
            // -1 is the "nothing selected" index, kept for every failure and for unknown values.
            int channel = -1;
            byte value = 0;

            if (success)
                success = settings.TryGetSettingsByte(out value, Device_t.enum_rxtx_hf_settings_identity.CHANNEL_TYPE, -1, -1);
            if (success)
            {
                // Example: a stored CH_RX gives index 2, which fChannelType shows as "ПРМ".
                // FreqPlanRx_React then shows the receive fields and hides the transmit ones.
                switch (value)
                {
                    case ((byte)Device_t.ch_service_usage_t.CH_RX):
                        channel = 2;
                        break;
                    case (byte)(Device_t.ch_service_usage_t.CH_RX_TX):
                        channel = 1;
                        break;
                    case (byte)(Device_t.ch_service_usage_t.CH_TX):
                        channel = 3;
                        break;
                    case ((byte)Device_t.ch_service_usage_t.CH_DISABLED):
                        channel = 0;
                        break;
                }
            }
            return channel;
        }

        /// <summary>
        /// The inverse of HfChannel_Read: turns the combo index into a ch_service_usage_t byte and
        /// stores it under CHANNEL_TYPE. If the address has no settings entry, nothing is written
        /// and nothing is reported.
        /// </summary>
        private void HfChannel_Write(int v, object[] args, ref object[] output)
        {
            BlockSettingsAbstract settings;
            byte devAddr = (byte)args[0];
            DeviceSettingsDict ActSettings = Device_t.Instance.GetActualSettings();

            if (ActSettings.TryGetValue(devAddr, out settings))
            {
                byte value = 0;
                switch (v)
                {
                    case 0:
                        value = (byte)Device_t.ch_service_usage_t.CH_DISABLED;
                        break;
                    case 1:
                        value = (byte)Device_t.ch_service_usage_t.CH_RX_TX;
                        break;
                    case 2:
                        value = (byte)Device_t.ch_service_usage_t.CH_RX;
                        break;
                    case 3:
                        value = (byte)Device_t.ch_service_usage_t.CH_TX;
                        break;
                    // Any index outside 0 to 3, including -1 when nothing is selected, is written
                    // as CH_DISABLED.
                    default:
                        value = (byte)Device_t.ch_service_usage_t.CH_DISABLED;
                        break;
                }
                settings.SetSettingsValueFromObject(value, Device_t.enum_rxtx_hf_settings_identity.CHANNEL_TYPE, -1, -1);
            }
        }

        /// <summary>
        /// Returns the plan number from the low six bits of FREQ_PLAN_NUM and uses it directly as
        /// the combo index. Example: a stored 0x45 masks to 0x05, so the sixth item, "2+2
        /// совмещенный", is selected.
        /// </summary>
        private int FreqPlan_Read(object[] args, ref bool success, ref object[] output)
        {
            BlockSettingsAbstract settings;
            byte devAddr = (byte)args[0];
            DeviceSettingsDict ActSettings = Device_t.Instance.GetActualSettings();

            success = ActSettings.TryGetValue(devAddr, out settings);
            int index = -1;

            if (success)
            {
                byte plan = 0;
                success = settings.TryGetSettingsByte(out plan, Device_t.enum_rxtx_hf_settings_identity.FREQ_PLAN_NUM, -1, -1);
                if (success)
                {
                    // Masking with 0x3F drops the top two bits, which FreqPlan_Write keeps
                    // unchanged.
                    index = (byte)(plan & 0x3F);
                }
            }
            return index;
        }

        /// <summary>
        /// Read-modify-write: keeps the top two bits of the stored byte and puts the selected index
        /// in the rest. Example: stored 0x85 and index 3 give (0x80) | 3 = 0x83. Nothing is written
        /// unless the current byte can be read, because the top bits would otherwise be lost.
        /// </summary>
        private void FreqPlan_Write(int v, object[] args, ref object[] output)
        {
            BlockSettingsAbstract settings;
            byte devAddr = (byte)args[0];
            DeviceSettingsDict ActSettings = Device_t.Instance.GetActualSettings();
            byte plan;

            if (ActSettings.TryGetValue(devAddr, out settings) && settings.TryGetSettingsByte(out plan, Device_t.enum_rxtx_hf_settings_identity.FREQ_PLAN_NUM, -1, -1))
            {
                // (byte)v is ORed in without masking, so the index is expected to fit in six bits.
                // A plan list of 22 items stays well within that.
                byte Value = (byte)((0xC0 & plan) | ((byte)v));
                settings.SetSettingsValueFromObject(Value, Device_t.enum_rxtx_hf_settings_identity.FREQ_PLAN_NUM, -1, -1);
            }
        }

        /// <summary>
        /// Converts the stored plan enum to its display text, then finds that text in the combo's
        /// own Items, so the result is a position in whatever list the calling combo holds.
        /// NONE_PLAN and any plan not listed in the switch produce a text missing from Items, so
        /// the result is -1 and nothing is selected.
        /// </summary>
        private int FreqPlanTxRx_Read(object[] args, ref bool success, ref object[] output)
        {
            // The first argument is the combo that owns this read, passed by the constructor for
            // the IndexOf lookup at the end.
            FieldControlCombo combo = (FieldControlCombo)args[0];
            BlockSettingsAbstract settings;
            byte devAddr = (byte)args[1];
            DeviceSettingsDict ActSettings = Device_t.Instance.GetActualSettings();

            success = ActSettings.TryGetValue(devAddr, out settings);
            var value = (ValueType)(byte)0;

            if (success)
            {
                // Args[2] selects FREQUENCY_PLAN_RX or FREQUENCY_PLAN_TX, so the receive and
                // transmit plan combos share this method.
                Device_t.enum_rxtx_hf_settings_identity enumName = (Device_t.enum_rxtx_hf_settings_identity)args[2];
                success = settings.TryGetSettingsValueType(out value, enumName, -1, -1);
            }
            // An empty text stays unmatched by IndexOf, so a failed read also ends with -1.
            string str = "";
            if (success)
            {
                switch ((Device_t.F_PLAN_NbrTypeDef)value)
                {
                    case Device_t.F_PLAN_NbrTypeDef.NONE_PLAN:
                        str = "Частотный план не выбран";
                        break;
                    case Device_t.F_PLAN_NbrTypeDef.CEDAR_base:
                        str = "КЕДР1 базовый";
                        break;

                    case Device_t.F_PLAN_NbrTypeDef.TRITON_base:
                        str = "ТРИТОН базовый";
                        break;

                    case Device_t.F_PLAN_NbrTypeDef.STO_004_base:
                        str = "СТО04";
                        break;

                    case Device_t.F_PLAN_NbrTypeDef.VCHTO1:
                        str = "ВЧТО1";
                        break;

                    case Device_t.F_PLAN_NbrTypeDef.VCHTO2:
                        str = "ВЧТО2";
                        break;

                    case Device_t.F_PLAN_NbrTypeDef._2kBAND33COM_1:
                        str = "2+2 совмещенный";
                        break;

                    case Device_t.F_PLAN_NbrTypeDef.ANKA_AVPA_frwrd:
                        str = "АНКА-АВПА прямой спектр";
                        break;
                    case Device_t.F_PLAN_NbrTypeDef.ANKA_AVPA_inv: //inverted spectrum
                        str = "АНКА-АВПА инверсный спектр";
                        break;

                    case Device_t.F_PLAN_NbrTypeDef._4kBAND64COM_1: // КЕДР2 64КПА
                        str = "КЕДР2_64КПА";
                        break;

                    case Device_t.F_PLAN_NbrTypeDef._3endTRITON16COM_1: // ТРИТОН 3 c/1
                        str = "ТРИТОН 3С/1";
                        break;

                    case Device_t.F_PLAN_NbrTypeDef._3endTRITON16COM_2: // ТРИТОН 3 c/2
                        str = "ТРИТОН 3С/2";
                        break;

                    case Device_t.F_PLAN_NbrTypeDef._3endTRITON8COM_1: // ТРИТОН 3 o/1
                        str = "ТРИТОН 3о/1";
                        break;

                    case Device_t.F_PLAN_NbrTypeDef._3endTRITON8COM_2: // ТРИТОН 3 o/2
                        str = "ТРИТОН 3о/2";
                        break;

                    case Device_t.F_PLAN_NbrTypeDef.CEDAR_CS3600: // "КЕДР1 КС-3850"
                        str = "КЕДР1КС3850";
                        break;
                    case Device_t.F_PLAN_NbrTypeDef.CEDAR_4kBAND64COM: // "КЕДР1 64 КПА"
                        str = "КЕДР1_64КПА";
                        break;
                    case Device_t.F_PLAN_NbrTypeDef.ANKA_AVPA_CS3120_frwrd: // АНКА-АВПА КС3120 прямой спектр
                        str = "АНКА-АВПА КС3120 прямой спектр";
                        break;
                    case Device_t.F_PLAN_NbrTypeDef.ANKA_AVPA_CS3120_inv: // АНКА-АВПА КС3120 инверсный спектр
                        str = "АНКА-АВПА КС3120 инверсный спектр";
                        break;
                    case Device_t.F_PLAN_NbrTypeDef.AKPA_frwrd: // АКПА-В прямой спектр
                        str = "АКПА (АКПА-В) прямой спектр";
                        break;
                    case Device_t.F_PLAN_NbrTypeDef.AKPA_inv: // АКПА-В инверсный спектр
                        str = "АКПА (АКПА-В) инверсный спектр";
                        break;
                    case Device_t.F_PLAN_NbrTypeDef.TRITON_v1_2kHz: // "2кГц ТРИТОН в1"
                        str = "2кГц ТРИТОН в1";
                        break;
                    case Device_t.F_PLAN_NbrTypeDef.TRITON_v6: // "ТРИТОН 6"
                        str = "ТРИТОН 6";
                        break;
                    case Device_t.F_PLAN_NbrTypeDef.TRITON_v5: // "ТРИТОН 5"
                        str = "ТРИТОН 5";
                        break;
                    case Device_t.F_PLAN_NbrTypeDef.CEDAR_4kBAND64COM_v1:
                        str = "КЕДР1_64КПА двухчастотный";
                        break;
                }
            }
            // IndexOf compares the texts exactly. A text changed in the constructor lists and not
            // here, or the other way round, stops that plan from being selected.
            return combo.Items.IndexOf(str);
        }

        /// <summary>
        /// Maps the selected index to its item text, then that text to a plan enum, and stores it
        /// under the identity in Args[2]. Example: index 0 in the receive combo is "КЕДР1 базовый",
        /// which is stored as CEDAR_base.
        /// </summary>
        private void FreqPlanTxRx_Write(int inx, object[] args, ref object[] output)
        {
            FieldControlCombo combo = (FieldControlCombo)args[0];
            BlockSettingsAbstract settings;
            byte devAddr = (byte)args[1];
            DeviceSettingsDict ActSettings = Device_t.Instance.GetActualSettings();
            bool success = ActSettings.TryGetValue(devAddr, out settings);

            if (success)
            {
                // NONE_PLAN is the fallback for any text not matched below, and it is written like
                // any other value.
                Device_t.F_PLAN_NbrTypeDef value = Device_t.F_PLAN_NbrTypeDef.NONE_PLAN;
                // An index outside the item range, such as -1 for no selection, yields an empty
                // text and so stores NONE_PLAN.
                String newValue = inx >= 0 && inx < combo.Items.Count ? combo.Items[inx].ToString() : "";

                if (newValue == "АНКА-АВПА прямой спектр")
                {
                    value = Device_t.F_PLAN_NbrTypeDef.ANKA_AVPA_frwrd;
                }
                else if (newValue == "АНКА-АВПА инверсный спектр")
                {
                    value = Device_t.F_PLAN_NbrTypeDef.ANKA_AVPA_inv;
                }
                else if (newValue == "КЕДР1 базовый")
                {
                    value = Device_t.F_PLAN_NbrTypeDef.CEDAR_base;
                }
                else if (newValue == "СТО04")
                {
                    value = Device_t.F_PLAN_NbrTypeDef.STO_004_base;
                }
                else if (newValue == "ТРИТОН базовый")
                {
                    value = Device_t.F_PLAN_NbrTypeDef.TRITON_base;
                }
                else if (newValue == "ВЧТО1")
                {
                    value = Device_t.F_PLAN_NbrTypeDef.VCHTO1;
                }
                else if (newValue == "ВЧТО2")
                {
                    value = Device_t.F_PLAN_NbrTypeDef.VCHTO2;
                }
                else if (newValue == "2+2 совмещенный")
                {
                    value = Device_t.F_PLAN_NbrTypeDef._2kBAND33COM_1;
                }
                else if (newValue == "КЕДР2_64КПА")
                {
                    value = Device_t.F_PLAN_NbrTypeDef._4kBAND64COM_1;
                }
                else if (newValue == "ТРИТОН 3С/1")
                {
                    value = Device_t.F_PLAN_NbrTypeDef._3endTRITON16COM_1;
                }
                else if (newValue == "ТРИТОН 3С/2")
                {
                    value = Device_t.F_PLAN_NbrTypeDef._3endTRITON16COM_2;
                }
                else if (newValue == "ТРИТОН 3о/1")
                {
                    value = Device_t.F_PLAN_NbrTypeDef._3endTRITON8COM_1;
                }
                else if (newValue == "ТРИТОН 3о/2")
                {
                    value = Device_t.F_PLAN_NbrTypeDef._3endTRITON8COM_2;
                }
                else if (newValue == "КЕДР1КС3850")
                {
                    value = Device_t.F_PLAN_NbrTypeDef.CEDAR_CS3600;
                }
                else if (newValue == "КЕДР1_64КПА")
                {
                    value = Device_t.F_PLAN_NbrTypeDef.CEDAR_4kBAND64COM;
                }
                else if (newValue == "АНКА-АВПА КС3120 прямой спектр")
                {
                    value = Device_t.F_PLAN_NbrTypeDef.ANKA_AVPA_CS3120_frwrd;
                }
                else if (newValue == "АНКА-АВПА КС3120 инверсный спектр")
                {
                    value = Device_t.F_PLAN_NbrTypeDef.ANKA_AVPA_CS3120_inv;
                }
                else if (newValue == "АКПА (АКПА-В) прямой спектр")
                {
                    value = Device_t.F_PLAN_NbrTypeDef.AKPA_frwrd;
                }
                else if (newValue == "АКПА (АКПА-В) инверсный спектр")
                {
                    value = Device_t.F_PLAN_NbrTypeDef.AKPA_inv;
                }
                else if (newValue == "2кГц ТРИТОН в1")
                {
                    value = Device_t.F_PLAN_NbrTypeDef.TRITON_v1_2kHz;
                }
                else if (newValue == "ТРИТОН 6")
                {
                    value = Device_t.F_PLAN_NbrTypeDef.TRITON_v6;
                }
                else if (newValue == "ТРИТОН 5")
                {
                    value = Device_t.F_PLAN_NbrTypeDef.TRITON_v5;
                }
                else if (newValue == "КЕДР1_64КПА двухчастотный")
                {
                    value = Device_t.F_PLAN_NbrTypeDef.CEDAR_4kBAND64COM_v1;
                }
                // The same identity that FreqPlanTxRx_Read used selects whether the receive or the
                // transmit plan is written.
                Device_t.enum_rxtx_hf_settings_identity enumName = (Device_t.enum_rxtx_hf_settings_identity)args[2];
                settings.SetSettingsValueFromObject(value, enumName, -1, -1);
            }
        }

        /// <summary>
        /// Sets only visibility and leaves enabled as passed in. The field is visible when the
        /// channel type text is "ПРМ" or "ПРД/ПРМ", and hidden for "ПРД", "ВЫКЛЮЧЕН" and an empty
        /// selection.
        /// </summary>
        private void FreqPlanRx_React(IFieldControl f, ref bool visible, ref bool enabled)
        {
            string channel_type = fChannelType.GetValueStr();
            visible = channel_type == "ПРМ" || channel_type == "ПРД/ПРМ";
        }

        /// <summary>
        /// The transmit counterpart of FreqPlanRx_React, used by the transmit plan, the transmit
        /// frequency and every transmit command field. It shows them for "ПРД" or "ПРД/ПРМ".
        /// </summary>
        private void FreqPlanTx_React(IFieldControl f, ref bool visible, ref bool enabled)
        {
            string channel_type = fChannelType.GetValueStr();
            visible = channel_type == "ПРД" || channel_type == "ПРД/ПРМ";
        }

        /// <summary>
        /// Returns the stored frequency minus the plan shift, 2000 by default or 1000 for four
        /// plans. Example: a stored 52000 with the default shift shows as 50000. On any failure it
        /// returns 0 with success false.
        /// </summary>
        private decimal Freq_Read(object[] args, ref bool success, ref object[] output)
        {
            BlockSettingsAbstract settings;
            byte devAddr = (byte)args[0];
            DeviceSettingsDict ActSettings = Device_t.Instance.GetActualSettings();
            Device_t.enum_rxtx_hf_settings_identity enumVal = (Device_t.enum_rxtx_hf_settings_identity)args[1];

            success = ActSettings.TryGetValue(devAddr, out settings);
            uint shift = 0;
            if (success)
            {
                // Args[1] both names the stored frequency and chooses which plan is consulted for
                // the shift.
                if (enumVal == Device_t.enum_rxtx_hf_settings_identity.FREQUENCY_RX)
                {
                    shift = GetRxFrequencyShift(settings);
                }
                else
                {
                    shift = GetTxFrequencyShift(settings);
                }
            }

            decimal freq = 0;
            if (success)
            {
                uint freq_val = 0;
                success = settings.TryGetSettingsUInt32(out freq_val, enumVal, -1, -1);
                if (success)
                {
                    // The subtraction is done on uints before converting to decimal. A stored
                    // value below the shift wraps around: 500 − 2000 gives 4294965796.
                    freq = freq_val - shift;
                }
            }
            return freq;
        }

        /// <summary>
        /// Adds the shift back before storing, so Freq_Read followed by Freq_Write stores the same
        /// number: a shown 50000 with shift 2000 is stored as 52000.
        /// </summary>
        private void Freq_Write(decimal v, object[] args, ref object[] output)
        {
            BlockSettingsAbstract settings;
            byte devAddr = (byte)args[0];
            DeviceSettingsDict ActSettings = Device_t.Instance.GetActualSettings();

            if (ActSettings.TryGetValue(devAddr, out settings))
            {
                Device_t.enum_rxtx_hf_settings_identity enumVal = (Device_t.enum_rxtx_hf_settings_identity)args[1];
                uint shift;
                if (enumVal == Device_t.enum_rxtx_hf_settings_identity.FREQUENCY_RX)
                {
                    shift = GetRxFrequencyShift(settings);
                }
                else
                {
                    shift = GetTxFrequencyShift(settings);
                }
                // The sum is computed in decimal and then cast to uint. Explicit decimal-to-uint
                // casts throw OverflowException when the sum exceeds 4294967295.
                uint value = (uint)(v + shift);
                settings.SetSettingsValueFromObject(value, enumVal, -1, -1);
            }
        }

        /// <summary>
        /// Returns the offset between the stored and the shown receive frequency: 2000, or 1000 for
        /// the two "АНКА-АВПА КС3120" plans and the two "АКПА" plans. FREQ_PLAN_NUM is consulted
        /// first. FREQUENCY_PLAN_RX is consulted only when that identity cannot be read.
        /// </summary>
        private static uint GetRxFrequencyShift(BlockSettingsAbstract _settings)
        {
            uint shift = 2000;

            IdentityStruct CH_TYPE_IdStruct = new IdentityStruct(Device_t.enum_rxtx_hf_settings_identity.FREQ_PLAN_NUM, -1, -1);
            ValueType VT;
            if (_settings.GetSettingsValueToValueType(CH_TYPE_IdStruct, out VT))
            {
                // Same 0x3F mask as FreqPlan_Read, so the shift follows the plan number the user
                // sees in fFreqPlan.
                byte plan = (byte)((byte)VT & 0x3F);
                // A plan number outside the enum keeps the default shift of 2000.
                if (Enum.IsDefined(typeof(Device_t.F_PLAN_NbrTypeDef), plan))
                {
                    switch ((Device_t.F_PLAN_NbrTypeDef)plan)
                    {
                        case CommClassLib.Device.Device_t.F_PLAN_NbrTypeDef.ANKA_AVPA_CS3120_frwrd: //ANKA_AVPA_KC3120_DIRECT_SPECTRUM
                        case CommClassLib.Device.Device_t.F_PLAN_NbrTypeDef.ANKA_AVPA_CS3120_inv: //ANKA_AVPA_KC3120_INVERSION_SPECTRUM
                        case CommClassLib.Device.Device_t.F_PLAN_NbrTypeDef.AKPA_frwrd: //ANKA_AVPA_DIRECT_SPECTRUM
                        case CommClassLib.Device.Device_t.F_PLAN_NbrTypeDef.AKPA_inv: //ANKA_AVPA_INVERSION_SPECTRUM
                            {
                                shift = 1000;
                            }
                            break;
                    }
                }
            }
            else
            {
                // Fallback for settings that have no FREQ_PLAN_NUM: the receive-specific plan
                // decides the shift.
                IdentityStruct CH_TYPE_IdStructRx = new IdentityStruct(Device_t.enum_rxtx_hf_settings_identity.FREQUENCY_PLAN_RX, -1, -1);
                ValueType VTRx;
                if (_settings.GetSettingsValueToValueType(CH_TYPE_IdStructRx, out VTRx))
                {
                    // An undefined plan value keeps the default of 2000 here as well.
                    if (Enum.IsDefined(typeof(Device_t.F_PLAN_NbrTypeDef), VTRx))
                    {
                        switch ((Device_t.F_PLAN_NbrTypeDef)VTRx)
                        {
                            case CommClassLib.Device.Device_t.F_PLAN_NbrTypeDef.ANKA_AVPA_CS3120_frwrd: //ANKA_AVPA_KC3120_DIRECT_SPECTRUM
                            case CommClassLib.Device.Device_t.F_PLAN_NbrTypeDef.ANKA_AVPA_CS3120_inv: //ANKA_AVPA_KC3120_INVERSION_SPECTRUM
                            case CommClassLib.Device.Device_t.F_PLAN_NbrTypeDef.AKPA_frwrd: //ANKA_AVPA_DIRECT_SPECTRUM
                            case CommClassLib.Device.Device_t.F_PLAN_NbrTypeDef.AKPA_inv: //ANKA_AVPA_INVERSION_SPECTRUM
                                {
                                    shift = 1000;
                                }
                                break;
                        }
                    }
                }
            }

            return shift;
        }

        /// <summary>
        /// The transmit counterpart of GetRxFrequencyShift. The FREQ_PLAN_NUM branch is identical,
        /// so both shifts are always equal when that identity exists. Only the fallback differs,
        /// reading FREQUENCY_PLAN_TX.
        /// </summary>
        private static uint GetTxFrequencyShift(BlockSettingsAbstract _settings)
        {
            uint shift = 2000;

            IdentityStruct CH_TYPE_IdStruct = new IdentityStruct(Device_t.enum_rxtx_hf_settings_identity.FREQ_PLAN_NUM, -1, -1);
            ValueType VT;
            if (_settings.GetSettingsValueToValueType(CH_TYPE_IdStruct, out VT))
            {
                byte plan = (byte)((byte)VT & 0x3F);
                if (Enum.IsDefined(typeof(Device_t.F_PLAN_NbrTypeDef), plan))
                {
                    switch ((Device_t.F_PLAN_NbrTypeDef)plan)
                    {
                        case CommClassLib.Device.Device_t.F_PLAN_NbrTypeDef.ANKA_AVPA_CS3120_frwrd: //ANKA_AVPA_KC3120_DIRECT_SPECTRUM
                        case CommClassLib.Device.Device_t.F_PLAN_NbrTypeDef.ANKA_AVPA_CS3120_inv: //ANKA_AVPA_KC3120_INVERSION_SPECTRUM
                        case CommClassLib.Device.Device_t.F_PLAN_NbrTypeDef.AKPA_frwrd: //ANKA_AVPA_DIRECT_SPECTRUM
                        case CommClassLib.Device.Device_t.F_PLAN_NbrTypeDef.AKPA_inv: //ANKA_AVPA_INVERSION_SPECTRUM
                            {
                                shift = 1000;
                            }
                            break;
                    }
                }
            }
            else
            {
                // Reached only when FREQ_PLAN_NUM cannot be read. The transmit plan then decides
                // between 1000 and 2000.
                IdentityStruct CH_TYPE_IdStructTx = new IdentityStruct(Device_t.enum_rxtx_hf_settings_identity.FREQUENCY_PLAN_TX, -1, -1);
                ValueType VTTx;
                if (_settings.GetSettingsValueToValueType(CH_TYPE_IdStructTx, out VTTx))
                {
                    if (Enum.IsDefined(typeof(Device_t.F_PLAN_NbrTypeDef), VTTx))
                    {
                        switch ((Device_t.F_PLAN_NbrTypeDef)VTTx)
                        {
                            case CommClassLib.Device.Device_t.F_PLAN_NbrTypeDef.ANKA_AVPA_CS3120_frwrd: //ANKA_AVPA_KC3120_DIRECT_SPECTRUM
                            case CommClassLib.Device.Device_t.F_PLAN_NbrTypeDef.ANKA_AVPA_CS3120_inv: //ANKA_AVPA_KC3120_INVERSION_SPECTRUM
                            case CommClassLib.Device.Device_t.F_PLAN_NbrTypeDef.AKPA_frwrd: //ANKA_AVPA_DIRECT_SPECTRUM
                            case CommClassLib.Device.Device_t.F_PLAN_NbrTypeDef.AKPA_inv: //ANKA_AVPA_INVERSION_SPECTRUM
                                {
                                    shift = 1000;
                                }
                                break;
                        }
                    }
                }
            }

            return shift;
        }

        /// <summary>
        /// Returns 64 displayed priorities, each one more than the stored byte, and puts the tips
        /// "№1" to "№64" in output[0]. The loop indexes prior up to 63, so the stored array must
        /// hold at least 64 bytes. On failure it returns 64 zeros and success stays false.
        /// </summary>
        private decimal[] CmdPrior_Read(object[] args, ref bool success, ref object[] output)
        {
            BlockSettingsAbstract settings;
            byte devAddr = (byte)args[0];
            DeviceSettingsDict ActSettings = Device_t.Instance.GetActualSettings();
            Device_t.enum_rxtx_hf_settings_identity enumVal = (Device_t.enum_rxtx_hf_settings_identity)args[1];

            success = ActSettings.TryGetValue(devAddr, out settings);
            byte[] prior = null;
            if (success)
            {
                success = settings.TryGetSettingsBytes(out prior, enumVal, -1, -1);
            }

            // The size is fixed at 64 here, unlike the command flag readers, which size their
            // result from the stored array.
            decimal[] result = new decimal[64];
            string[] tips = new string[64];

            if (success)
            {
                for (int i = 0; i < result.Length; i++)
                {
                    // Example: a stored 0 is shown as priority 1, and a stored 253 as 254, the
                    // control's maximum.
                    result[i] = (decimal)(prior[i] + 1);
                    tips[i] = string.Format("№{0}", i + 1);
                }
            }
            // The tips are published even when the read failed, so the array field still labels
            // its 64 entries.
            output = new object[] { tips };
            return result;
        }

        /// <summary>
        /// Builds a fresh 64-byte array from the displayed values minus 1 and stores the whole
        /// array. Entries the input does not reach are stored as 0. More than 64 input values would
        /// overrun the array. Example: a shown 1 is stored as 0.
        /// </summary>
        private void CmdPrior_Write(decimal[] prior, object[] args, ref object[] output)
        {
            BlockSettingsAbstract settings;
            byte devAddr = (byte)args[0];
            DeviceSettingsDict ActSettings = Device_t.Instance.GetActualSettings();
            Device_t.enum_rxtx_hf_settings_identity enumVal = (Device_t.enum_rxtx_hf_settings_identity)args[1];

            bool success = ActSettings.TryGetValue(devAddr, out settings);
            if (success)
            {
                byte[] input = new byte[64];
                for (int i = 0; i < prior.Length; i++)
                {
                    input[i] = (byte)(prior[i] - 1);
                }
                settings.SetSettingsValueFromObject(input, enumVal, -1, -1);
            }
        }

        /// <summary>
        /// Returns each command's duration index from the low nibble of its TX_COM_FLAGS_DRTN byte.
        /// The array length follows the stored array. On failure it returns null, and output is
        /// left unchanged.
        /// </summary>
        private int[] CmdDur_Read(object[] args, ref bool success, ref object[] output)
        {
            BlockSettingsAbstract settings;
            byte devAddr = (byte)args[0];
            DeviceSettingsDict ActSettings = Device_t.Instance.GetActualSettings();

            Device_t.enum_rxtx_hf_settings_identity enumVal = Device_t.enum_rxtx_hf_settings_identity.TX_COM_FLAGS_DRTN;

            success = ActSettings.TryGetValue(devAddr, out settings);
            byte[] types = null;
            if (success)
            {
                success = settings.TryGetSettingsBytes(out types, enumVal, -1, -1);
            }

            int[] result = null;
            if (success)
            {
                result = new int[types.Length];
                String[] tips = new string[types.Length];
                for (int i = 0; i < result.Length; i++)
                {
                    // Example: a stored 0x35 shows duration index 5. The upper nibble holds the
                    // continuous and type bits, edited by the other two command fields.
                    result[i] = (byte)(types[i] & 0x0F);
                    tips[i] = string.Format("№{0}", i + 1);
                }
                output = new object[] { tips };
            }

            return result;
        }

        /// <summary>
        /// Read-modify-write on TX_COM_FLAGS_DRTN: for each command it clears the low nibble and
        /// adds the chosen duration index, leaving the upper nibble alone. Nothing is written if
        /// the current array cannot be read.
        /// </summary>
        private void CmdDur_Write(int[] dur, object[] args, ref object[] output)
        {
            BlockSettingsAbstract settings;
            byte devAddr = (byte)args[0];
            DeviceSettingsDict ActSettings = Device_t.Instance.GetActualSettings();
            Device_t.enum_rxtx_hf_settings_identity enumVal = Device_t.enum_rxtx_hf_settings_identity.TX_COM_FLAGS_DRTN;

            if (ActSettings.TryGetValue(devAddr, out settings))
            {
                byte[] input = null;
                if (settings.TryGetSettingsBytes(out input, enumVal, -1, -1))
                {
                    for (int i = 0; i < dur.Length; i++)
                    {
                        // Example: 0x35 becomes 0x30, and adding index 2 gives 0x32. The
                        // continuous bit 0x20 and the type bit 0x10 survive.
                        input[i] &= 0xF0;
                        input[i] += (byte)dur[i];
                    }
                    settings.SetSettingsValueFromObject(input, enumVal, -1, -1);
                }
            }
        }

        /// <summary>
        /// Returns, for each command, whether bit 0x20 of its TX_COM_FLAGS_DRTN byte is set. If the
        /// array cannot be read, the result and the tips are empty arrays, not null.
        /// </summary>
        private bool[] ContiniousCmd_Read(object[] args, ref bool success, ref object[] output)
        {
            BlockSettingsAbstract settings;
            byte devAddr = (byte)args[0];
            DeviceSettingsDict ActSettings = Device_t.Instance.GetActualSettings();
            Device_t.enum_rxtx_hf_settings_identity enumVal = Device_t.enum_rxtx_hf_settings_identity.TX_COM_FLAGS_DRTN;

            success = ActSettings.TryGetValue(devAddr, out settings);
            byte[] continious = null;
            if (success)
            {
                success = settings.TryGetSettingsBytes(out continious, enumVal, -1, -1);
            }
            int cb_count = 0;
            // cb_count sizes both the result and the tips, so a missing array gives zero
            // checkboxes, not a null reference.
            if (continious != null) cb_count = continious.Length;
            bool[] result = new bool[cb_count];
            String[] tips = new string[cb_count];

            if (success)
            {
                for (int i = 0; i < result.Length; i++)
                {
                    // Example: 0x32 has 0x20 set, so that command is shown as continuous.
                    result[i] = (continious[i] & 0x20) > 0;
                    tips[i] = string.Format("№{0}", i + 1);
                }
            }
            output = new object[] { tips };
            return result;
        }

        /// <summary>
        /// Sets or clears bit 0x20 in each command byte and writes the whole array back. The mask
        /// 0xDF clears only that bit, so duration and type bits are kept. The input must not be
        /// longer than the stored array.
        /// </summary>
        private void ContiniousCmd_Write(bool[] continious, object[] args, ref object[] output)
        {
            BlockSettingsAbstract settings;
            byte devAddr = (byte)args[0];
            DeviceSettingsDict ActSettings = Device_t.Instance.GetActualSettings();
            Device_t.enum_rxtx_hf_settings_identity enumVal = Device_t.enum_rxtx_hf_settings_identity.TX_COM_FLAGS_DRTN;

            bool success = ActSettings.TryGetValue(devAddr, out settings);
            byte[] cmd = null;
            if (success)
            {
                success = settings.TryGetSettingsBytes(out cmd, enumVal, -1, -1);
            }

            if (success)
            {
                for (int i = 0; i < continious.Length; i++)
                {
                    if (continious[i])
                        cmd[i] = (byte)(cmd[i] | 0x20);
                    else
                        cmd[i] = (byte)(cmd[i] & 0xDF);
                }
                settings.SetSettingsValueFromObject(cmd, enumVal, -1, -1);
            }
        }

        /// <summary>
        /// Returns 0 ("А") for commands whose byte has bit 0x10 set and 1 ("Б") where it is clear,
        /// with one "№n" tip per command. A missing array gives empty arrays.
        /// </summary>
        private int[] CmdType_Read(object[] args, ref bool success, ref object[] output)
        {
            BlockSettingsAbstract settings;
            byte devAddr = (byte)args[0];
            DeviceSettingsDict ActSettings = Device_t.Instance.GetActualSettings();
            Device_t.enum_rxtx_hf_settings_identity enumVal = Device_t.enum_rxtx_hf_settings_identity.TX_COM_FLAGS_DRTN;

            success = ActSettings.TryGetValue(devAddr, out settings);
            byte[] cmd = null;
            if (success)
            {
                success = settings.TryGetSettingsBytes(out cmd, enumVal, -1, -1);
            }

            int cb_count = 0;
            if (cmd != null) cb_count = cmd.Length;
            int[] result = new int[cb_count];
            String[] tips = new string[cb_count];

            if (success)
            {
                for (int i = 0; i < result.Length; i++)
                {
                    // (cmd[i] & 0x10) <= 0 holds exactly when the bit is clear, since the masked
                    // value is never negative.
                    if ((cmd[i] & 0x10) <= 0) result[i] = 1;//"Б";
                    else result[i] = 0;//"А";
                    tips[i] = string.Format("№{0}", i + 1);
                }
            }
            output = new object[] { tips };
            return result;
        }

        /// <summary>
        /// Sets bit 0x10 for index 0 ("А") and clears it with 0xEF for index 1 ("Б"). Any other
        /// index, such as -1 for no selection, leaves that command's bit as it was. The whole array
        /// is written back.
        /// </summary>
        private void CmdType_Write(int[] types, object[] args, ref object[] output)
        {
            BlockSettingsAbstract settings;
            byte devAddr = (byte)args[0];
            DeviceSettingsDict ActSettings = Device_t.Instance.GetActualSettings();
            Device_t.enum_rxtx_hf_settings_identity enumVal = Device_t.enum_rxtx_hf_settings_identity.TX_COM_FLAGS_DRTN;

            if (ActSettings.TryGetValue(devAddr, out settings))
            {
                byte[] cmd = null;
                if (settings.TryGetSettingsBytes(out cmd, enumVal, -1, -1))
                {
                    for (int i = 0; i < types.Length; i++)
                    {
                        if (types[i] == 0) cmd[i] = (byte)(cmd[i] | 0x10);
                        else if (types[i] == 1)
                        {
                            cmd[i] = (byte)(cmd[i] & 0xEF); // clear bit
                        }
                    }
                    settings.SetSettingsValueFromObject(cmd, enumVal, -1, -1);
                }
            }
        }

        /// <summary>
        /// Converts the stored level to a percentage: round(stored × 100 / 47). Example: 47 shows
        /// as 100, and 24 gives 51.06, shown as 51. On failure the raw 0 is returned with success
        /// false.
        /// </summary>
        private decimal TransmissionLvl_Read(object[] args, ref bool success, ref object[] output)
        {
            BlockSettingsAbstract settings;
            byte devAddr = (byte)args[0];
            DeviceSettingsDict ActSettings = Device_t.Instance.GetActualSettings();

            byte value = 0;
            success = ActSettings.TryGetValue(devAddr, out settings);
            if (success)
            {
                success = settings.TryGetSettingsByte(out value, Device_t.enum_rxtx_hf_settings_identity.TRANSMISSION_LEVEL, -1, -1);
            }
            if (success)
            {
                value = (byte)Math.Round(value * 100f / 47);
            }
            return value;
        }

        /// <summary>
        /// Converts the percentage back to the stored level: round(v × 47 / 100). Example: 100
        /// stores 47, and 51 gives 23.97, stored as 24. The division is done in float.
        /// </summary>
        private void TransmissionLvl_Write(decimal v, object[] args, ref object[] output)
        {
            BlockSettingsAbstract settings;
            byte devAddr = (byte)args[0];
            DeviceSettingsDict ActSettings = Device_t.Instance.GetActualSettings();

            if (ActSettings.TryGetValue(devAddr, out settings))
            {
                byte pow = (byte)Math.Round((float)v * 47 / 100f);
                settings.SetSettingsValueFromObject(pow, Device_t.enum_rxtx_hf_settings_identity.TRANSMISSION_LEVEL, -1, -1);
            }
        }

        /// <summary>
        /// Returns the stored GUARD_MARGIN_WARN byte unchanged, or 0 with success false.
        /// </summary>
        private decimal MarginWarn_Read(object[] args, ref bool success, ref object[] output)
        {
            BlockSettingsAbstract settings;
            byte devAddr = (byte)args[0];
            DeviceSettingsDict ActSettings = Device_t.Instance.GetActualSettings();

            byte value = 0;
            success = ActSettings.TryGetValue(devAddr, out settings);
            if (success)
            {
                success = settings.TryGetSettingsByte(out value, Device_t.enum_rxtx_hf_settings_identity.GUARD_MARGIN_WARN, -1, -1);
            }
            return value;
        }

        /// <summary>
        /// Stores the shown margin as one byte under GUARD_MARGIN_WARN.
        /// </summary>
        private void MarginWarn_Write(decimal v, object[] args, ref object[] output)
        {
            BlockSettingsAbstract settings;
            byte devAddr = (byte)args[0];
            DeviceSettingsDict ActSettings = Device_t.Instance.GetActualSettings();

            if (ActSettings.TryGetValue(devAddr, out settings))
            {
                settings.SetSettingsValueFromObject((byte)v, Device_t.enum_rxtx_hf_settings_identity.GUARD_MARGIN_WARN, -1, -1);
            }
        }

        /// <summary>
        /// Shared by both margin fields: hides them only for a transmit-only channel ("ПРД"), since
        /// the margins concern the received signal. An empty or disabled channel type keeps them
        /// visible.
        /// </summary>
        private void MarginWarn_React(IFieldControl f, ref bool visible, ref bool enabled)
        {
            string channel_type = fChannelType.GetValueStr();
            visible = channel_type != "ПРД";
        }

        /// <summary>
        /// Returns the stored GUARD_MARGIN_FAULT byte, or 0 with success false.
        /// </summary>
        private decimal MarginFault_Read(object[] args, ref bool success, ref object[] output)
        {
            BlockSettingsAbstract settings;
            byte devAddr = (byte)args[0];
            DeviceSettingsDict ActSettings = Device_t.Instance.GetActualSettings();

            byte value = 0;
            success = ActSettings.TryGetValue(devAddr, out settings);
            if (success)
            {
                success = settings.TryGetSettingsByte(out value, Device_t.enum_rxtx_hf_settings_identity.GUARD_MARGIN_FAULT, -1, -1);
            }
            return value;
        }

        /// <summary>
        /// Stores the fault margin as a byte. The control's 0 to 6 range keeps the cast in range.
        /// </summary>
        private void MarginFault_Write(decimal v, object[] args, ref object[] output)
        {
            BlockSettingsAbstract settings;
            byte devAddr = (byte)args[0];
            DeviceSettingsDict ActSettings = Device_t.Instance.GetActualSettings();

            if (ActSettings.TryGetValue(devAddr, out settings))
            {
                settings.SetSettingsValueFromObject((byte)v, Device_t.enum_rxtx_hf_settings_identity.GUARD_MARGIN_FAULT, -1, -1);
            }
        }

        /// <summary>
        /// Returns the SNR_THRESHOLD byte unchanged, or 0 with success false.
        /// </summary>
        private decimal Threshold_Read(object[] args, ref bool success, ref object[] output)
        {
            BlockSettingsAbstract settings;
            byte devAddr = (byte)args[0];
            DeviceSettingsDict ActSettings = Device_t.Instance.GetActualSettings();

            success = ActSettings.TryGetValue(devAddr, out settings);
            byte value = 0;
            if (success)
            {
                success = settings.TryGetSettingsByte(out value, Device_t.enum_rxtx_hf_settings_identity.SNR_THRESHOLD, -1, -1);
            }
            return value;
        }

        /// <summary>
        /// Stores the threshold, 0 to 12 from the control, as one byte.
        /// </summary>
        private void Threshold_Write(decimal v, object[] args, ref object[] output)
        {
            BlockSettingsAbstract settings;
            byte devAddr = (byte)args[0];
            DeviceSettingsDict ActSettings = Device_t.Instance.GetActualSettings();

            if (ActSettings.TryGetValue(devAddr, out settings))
            {
                settings.SetSettingsValueFromObject((byte)v, Device_t.enum_rxtx_hf_settings_identity.SNR_THRESHOLD, -1, -1);
            }
        }

        private void Threshold_React(IFieldControl f, ref bool visible, ref bool enabled)
        {
            byte devAddr = (byte)f.Args[0];

            visible = ReqManager.Connection != CommClassLib.Utils.t_ConnectionStat.Good || Device.CompareFirmwareVersion(devAddr, "1.0.2-2.11.0.0/0") >= 0;
        }

        /// <summary>
        /// Stored timeouts above 0x8000 are shown with 0x8000 removed. Any other stored value,
        /// including exactly 0x8000, is shown as 5000. Example: stored 34268 (0x8000 + 1500) shows
        /// 1500, and stored 300 shows 5000. On failure it returns 0 with success false.
        /// </summary>
        private decimal RxFaultTimeout_Read(object[] args, ref bool success, ref object[] output)
        {
            BlockSettingsAbstract settings;
            byte devAddr = (byte)args[0];
            RequestManager_t ReqManagerInstance = RequestManager_t.Instance;

            Device_t.FirmwareVersion version;
            Device_t.Instance.BlocksFirmwareDict.TryGetValue(devAddr, out version);
            if (version == null)
                version = new Device_t.FirmwareVersion();

            var connection = ReqManagerInstance.Connection;

            DeviceSettingsDict ActSettings = Device_t.Instance.GetActualSettings();
            success = ActSettings.TryGetValue(devAddr, out settings);
            ushort value = 0;
            if (success)
            {
                success = settings.TryGetSettingsUInt16(out value, Device_t.enum_rxtx_hf_settings_identity.NO_RX_FAULT_SET_TIMEOUT_MS, -1, -1);
            }

            if (success)
            {
                // The comparison is strict, so a stored 0x8000 (zero with the bit set) reads as
                // 5000, not as 0.
                if (value > 0x8000)
                {
                    value -= 0x8000;
                }
                else
                {
                    value = 5000;
                }
            }
            return value;
        }

        /// <summary>
        /// Stores the shown timeout with 0x8000 added. Example: 1500 is stored as 34268. The
        /// control's 32767 maximum gives 65535, the ushort limit.
        /// </summary>
        private void RxFaultTimeout_Write(decimal v, object[] args, ref object[] output)
        {
            BlockSettingsAbstract settings;
            byte devAddr = (byte)args[0];
            DeviceSettingsDict ActSettings = Device_t.Instance.GetActualSettings();

            if (ActSettings.TryGetValue(devAddr, out settings))
            {
                ushort value = (ushort)(v + 0x8000);
                settings.SetSettingsValueFromObject(value, Device_t.enum_rxtx_hf_settings_identity.NO_RX_FAULT_SET_TIMEOUT_MS, -1, -1);
            }
        }

        private void RxFaultTimeout_React(IFieldControl f, ref bool visible, ref bool enabled)
        {
            byte devAddr = (byte)f.Args[0];
            // The field's source holds a boxed decimal. It is unboxed to decimal first, then
            // narrowed to ushort for the comparison with 0.
            ushort fieldValue = (ushort)(decimal)f.Source.Get();

            if (ReqManager.Connection == CommClassLib.Utils.t_ConnectionStat.Good && Device.CompareFirmwareVersion(devAddr, "1.0.2-2.11.0.0/0") < 0 && fieldValue != 0)
            {
                fieldValue = 0;
                // Writing 0 to the source and calling Read makes the control show the forced value
                // at once.
                f.Source.Set((decimal)fieldValue);
                f.Read();
            }

            // Enabled uses the same condition as the reset above, so a zeroed field also cannot be
            // edited.
            enabled = ReqManager.Connection != CommClassLib.Utils.t_ConnectionStat.Good || Device.CompareFirmwareVersion(devAddr, "1.0.2-2.11.0.0/0") >= 0;
        }

        /// <summary>
        /// Reads the ushort named by the IdentityStruct in Args[1] and removes 0x8000 from values
        /// above it. Values at or below 0x8000 are returned as stored, with no 5000 default as in
        /// RxFaultTimeout_Read. Example: 0x8000 + 200 shows 200, and a stored 10000 shows 10000.
        /// </summary>
        private decimal ResetTimeout_Read(object[] args, ref bool success, ref object[] output)
        {
            BlockSettingsAbstract settings;
            byte devAddr = (byte)args[0];
            DeviceSettingsDict ActSettings = Device_t.Instance.GetActualSettings();

            success = ActSettings.TryGetValue(devAddr, out settings);
            ushort value = 0;

            // The identity, not an enum plus indexes, chooses between the high-frequency resume
            // timeout and a digital channel's reset timeout.
            IdentityStruct identity = (IdentityStruct)args[1];
            if (success)
            {
                success = settings.TryGetSettingsUInt16(identity, out value);
            }
            if (success)
            {
                if (value > 0x8000)
                {
                    value -= 0x8000;
                }
                else if (value == 10000)
                {
                    value = 10000;
                }
            }
            return value;
        }

        /// <summary>
        /// Stores the shown value plus 0x8000 under the identity in Args[1], matching what
        /// ResetTimeout_Read strips off. Example: 200 becomes 32968.
        /// </summary>
        private void ResetTimeout_Write(decimal v, object[] args, ref object[] output)
        {
            BlockSettingsAbstract settings;
            byte devAddr = (byte)args[0];
            DeviceSettingsDict ActSettings = Device_t.Instance.GetActualSettings();

            if (ActSettings.TryGetValue(devAddr, out settings))
            {
                var identity = (IdentityStruct)args[1];
                ushort value = (ushort)(v + 0x8000);
                settings.SetSettingsValueFromObject(identity, value);
            }
        }

        /// <summary>
        /// Reads a byte whose identity comes from Args[1], cast to enum_rxtx_hf_settings_identity.
        /// Returns 0 with success false on failure.
        /// </summary>
        private decimal ApkInterval_Read(object[] args, ref bool success, ref object[] output)
        {
            BlockSettingsAbstract settings;
            byte devAddr = (byte)args[0];
            DeviceSettingsDict ActSettings = Device_t.Instance.GetActualSettings();

            success = ActSettings.TryGetValue(devAddr, out settings);
            Device_t.enum_rxtx_hf_settings_identity ApkInterval_setting = (Device_t.enum_rxtx_hf_settings_identity)args[1];

            // Чтение значения
            byte value = 0;
            if (success)
            {
                success = settings.TryGetSettingsByte(out value, ApkInterval_setting, -1, -1);
            }
            return value;
        }

        /// <summary>
        /// Writes the shown value as a byte, treating Args[1] as an enum_apk_intervals_identity.
        /// </summary>
        private void ApkInterval_Write(decimal v, object[] args, ref object[] output)
        {
            BlockSettingsAbstract settings;
            byte devAddr = (byte)args[0];
            DeviceSettingsDict ActSettings = Device_t.Instance.GetActualSettings();

            bool success = ActSettings.TryGetValue(devAddr, out settings);
            Device_t.enum_apk_intervals_identity ApkInterval_setting = (Device_t.enum_apk_intervals_identity)args[1];

            // Запись значения
            byte value = 0;
            if (success)
            {
                value = (byte)v;
                settings.SetSettingsValueFromObject(value, ApkInterval_setting, -1, -1);
            }
        }

        /// <summary>
        /// Returns the stored ProtocolType byte as a combo index, or -1 when the address or setting
        /// is missing.
        /// </summary>
        private int ApkProtocolType_Read(object[] args, ref bool success, ref object[] output)
        {
            BlockSettingsAbstract settings;
            byte devAddr = (byte)args[0];
            DeviceSettingsDict ActSettings = Device_t.Instance.GetActualSettings();

            success = ActSettings.TryGetValue(devAddr, out settings);

            // Чтение значения
            byte value = 0;
            if (success)
            {
                success = settings.TryGetSettingsByte(out value, Device_t.enum_apk_settings_identity.ProtocolType, -1, -1);
            }
            int result = -1;
            if (success)
                result = value;
            return result;
        }

        /// <summary>
        /// Stores the combo index as the ProtocolType byte. An index of -1, meaning no selection,
        /// writes nothing.
        /// </summary>
        private void ApkProtocolType_Write(int inx, object[] args, ref object[] output)
        {
            BlockSettingsAbstract settings;
            byte devAddr = (byte)args[0];
            DeviceSettingsDict ActSettings = Device_t.Instance.GetActualSettings();

            if (ActSettings.TryGetValue(devAddr, out settings) && inx > -1)
            {
                byte value = (byte)inx;
                settings.SetSettingsValueFromObject(value, Device_t.enum_apk_settings_identity.ProtocolType, -1, -1);
            }
        }

        /// <summary>
        /// Returns the AutocontrolType byte as an index, with -1 on failure.
        /// </summary>
        private int ApkAutocontrolType_Read(object[] args, ref bool success, ref object[] output)
        {
            BlockSettingsAbstract settings;
            byte devAddr = (byte)args[0];
            DeviceSettingsDict ActSettings = Device_t.Instance.GetActualSettings();

            success = ActSettings.TryGetValue(devAddr, out settings);
            byte value = 0;
            if (success)
            {
                success = settings.TryGetSettingsByte(out value, Device_t.enum_apk_settings_identity.AutocontrolType, -1, -1);
            }
            int result = -1;
            if (success)
                result = value;
            return result;
        }

        /// <summary>
        /// Stores the index as the AutocontrolType byte and skips -1.
        /// </summary>
        private void ApkAutocontrolType_Write(int inx, object[] args, ref object[] output)
        {
            BlockSettingsAbstract settings;
            byte devAddr = (byte)args[0];
            DeviceSettingsDict ActSettings = Device_t.Instance.GetActualSettings();

            if (ActSettings.TryGetValue(devAddr, out settings) && inx > -1)
            {
                byte value = (byte)inx;
                settings.SetSettingsValueFromObject(value, Device_t.enum_apk_settings_identity.AutocontrolType, -1, -1);
            }
        }

        /// <summary>
        /// Returns the AutocontrolPeriod byte as a combo index, or -1 on failure.
        /// </summary>
        private int ApkAutocontrolPeriod_Read(object[] args, ref bool success, ref object[] output)
        {
            BlockSettingsAbstract settings;
            byte devAddr = (byte)args[0];
            DeviceSettingsDict ActSettings = Device_t.Instance.GetActualSettings();

            success = ActSettings.TryGetValue(devAddr, out settings);
            byte value = 0;
            if (success)
            {
                success = settings.TryGetSettingsByte(out value, Device_t.enum_apk_settings_identity.AutocontrolPeriod, -1, -1);
            }
            int result = -1;
            if (success)
                result = value;
            return result;
        }

        /// <summary>
        /// Stores the index as the AutocontrolPeriod byte, ignoring -1.
        /// </summary>
        private void ApkAutocontrolPeriod_Write(int inx, object[] args, ref object[] output)
        {
            BlockSettingsAbstract settings;
            byte devAddr = (byte)args[0];
            DeviceSettingsDict ActSettings = Device_t.Instance.GetActualSettings();

            if (ActSettings.TryGetValue(devAddr, out settings) && inx > -1)
            {
                byte value = (byte)inx;
                settings.SetSettingsValueFromObject(value, Device_t.enum_apk_settings_identity.AutocontrolPeriod, -1, -1);
            }
        }

        /// <summary>
        /// Returns the PostsCount byte, or 0 with success false.
        /// </summary>
        private decimal PostsCount_Read(object[] args, ref bool success, ref object[] output)
        {
            BlockSettingsAbstract settings;
            byte devAddr = (byte)args[0];
            DeviceSettingsDict ActSettings = Device_t.Instance.GetActualSettings();

            success = ActSettings.TryGetValue(devAddr, out settings);
            byte value = 0;
            if (success)
            {
                success = settings.TryGetSettingsByte(out value, Device_t.enum_apk_settings_identity.PostsCount, -1, -1);
            }
            return value;
        }

        /// <summary>
        /// Stores the value as the PostsCount byte. The decimal-to-byte cast throws above 255.
        /// </summary>
        private void PostsCount_Write(decimal v, object[] args, ref object[] output)
        {
            BlockSettingsAbstract settings;
            byte devAddr = (byte)args[0];
            DeviceSettingsDict ActSettings = Device_t.Instance.GetActualSettings();

            if (ActSettings.TryGetValue(devAddr, out settings))
            {
                byte value = (byte)v;
                settings.SetSettingsValueFromObject(value, Device_t.enum_apk_settings_identity.PostsCount, -1, -1);
            }
        }

        /// <summary>
        /// Returns the PostNumber byte, or 0 with success false.
        /// </summary>
        private decimal PostNumber_Read(object[] args, ref bool success, ref object[] output)
        {
            BlockSettingsAbstract settings;
            byte devAddr = (byte)args[0];
            DeviceSettingsDict ActSettings = Device_t.Instance.GetActualSettings();

            success = ActSettings.TryGetValue(devAddr, out settings);
            byte value = 0;
            if (success)
            {
                success = settings.TryGetSettingsByte(out value, Device_t.enum_apk_settings_identity.PostNumber, -1, -1);
            }
            return value;
        }

        /// <summary>
        /// Stores the value as the PostNumber byte.
        /// </summary>
        private void PostNumber_Write(decimal v, object[] args, ref object[] output)
        {
            BlockSettingsAbstract settings;
            byte devAddr = (byte)args[0];
            DeviceSettingsDict ActSettings = Device_t.Instance.GetActualSettings();

            if (ActSettings.TryGetValue(devAddr, out settings))
            {
                byte value = (byte)v;
                settings.SetSettingsValueFromObject(value, Device_t.enum_apk_settings_identity.PostNumber, -1, -1);
            }
        }

        /// <summary>
        /// Returns the CommissioningDuration byte, or 0 with success false.
        /// </summary>
        private decimal CommissioningDuration_Read(object[] args, ref bool success, ref object[] output)
        {
            BlockSettingsAbstract settings;
            byte devAddr = (byte)args[0];
            DeviceSettingsDict ActSettings = Device_t.Instance.GetActualSettings();

            success = ActSettings.TryGetValue(devAddr, out settings);
            byte value = 0;
            if (success)
            {
                success = settings.TryGetSettingsByte(out value, Device_t.enum_apk_settings_identity.CommissioningDuration, -1, -1);
            }
            return value;
        }

        /// <summary>
        /// Stores the value as the CommissioningDuration byte.
        /// </summary>
        private void CommissioningDuration_Write(decimal v, object[] args, ref object[] output)
        {
            byte devAddr = (byte)args[0];
            BlockSettingsAbstract settings;
            DeviceSettingsDict ActSettings = Device_t.Instance.GetActualSettings();

            if (ActSettings.TryGetValue(devAddr, out settings))
            {
                byte value = (byte)v;
                settings.SetSettingsValueFromObject(value, Device_t.enum_apk_settings_identity.CommissioningDuration, -1, -1);
            }
        }

        /// <summary>
        /// Returns 1 when any bit of the mask in Args[1] is set in the Flags byte, and 0 otherwise.
        /// A failed read leaves flags at 0, so the result is also 0, with success false.
        /// </summary>
        private int Flags_Read(object[] args, ref bool success, ref object[] output)
        {
            BlockSettingsAbstract settings;
            byte devAddr = (byte)args[0];
            DeviceSettingsDict ActSettings = Device_t.Instance.GetActualSettings();

            success = ActSettings.TryGetValue(devAddr, out settings);
            byte flags = 0;
            if (success)
            {
                success = settings.TryGetSettingsByte(out flags, Device_t.enum_apk_settings_identity.Flags, -1, -1);
            }
            byte mask = (byte)args[1];
            return ((flags & mask) > 0) ? 1 : 0;
        }

        /// <summary>
        /// Read-modify-write on the Flags byte: index 0 clears the mask bits and index 1 sets them.
        /// Any other index writes the byte back unchanged. Example: flags 0x05, mask 0x04, index 0
        /// gives 0x01.
        /// </summary>
        private void Flags_Write(int inx, object[] args, ref object[] output)
        {
            BlockSettingsAbstract settings;
            byte devAddr = (byte)args[0];
            DeviceSettingsDict ActSettings = Device_t.Instance.GetActualSettings();

            bool success = ActSettings.TryGetValue(devAddr, out settings);
            byte flags = 0;
            if (success)
            {
                success = settings.TryGetSettingsByte(out flags, Device_t.enum_apk_settings_identity.Flags, -1, -1);
            }
            if (success)
            {
                byte mask = (byte)args[1];

                if (inx == 0) // clear
                {
                    // ~mask is computed as an int, so the cast back to byte is needed before the
                    // AND assignment.
                    flags &= (byte)~mask;
                }
                else if (inx == 1) // set
                {
                    flags |= mask;
                }

                settings.SetSettingsValueFromObject(flags, Device_t.enum_apk_settings_identity.Flags, -1, -1);
            }
        }

        /// <summary>
        /// Returns the TimeWithoutManipulationMinutes byte, or 0 with success false.
        /// </summary>
        private decimal TimeWithoutManipulationMinutes_Read(object[] args, ref bool success, ref object[] output)
        {
            BlockSettingsAbstract settings;
            byte devAddr = (byte)args[0];
            DeviceSettingsDict ActSettings = Device_t.Instance.GetActualSettings();

            success = ActSettings.TryGetValue(devAddr, out settings);
            byte value = 0;
            if (success)
            {
                success = settings.TryGetSettingsByte(out value, Device_t.enum_apk_params_identity.TimeWithoutManipulationMinutes, -1, -1);
            }
            return value;
        }

        /// <summary>
        /// Stores the value as the TimeWithoutManipulationMinutes byte.
        /// </summary>
        private void TimeWithoutManipulationMinutes_Write(decimal v, object[] args, ref object[] output)
        {
            BlockSettingsAbstract settings;
            byte devAddr = (byte)args[0];
            DeviceSettingsDict ActSettings = Device_t.Instance.GetActualSettings();

            if (ActSettings.TryGetValue(devAddr, out settings))
            {
                byte value = (byte)v;
                settings.SetSettingsValueFromObject(value, Device_t.enum_apk_params_identity.TimeWithoutManipulationMinutes, -1, -1);
            }
        }

        /// <summary>
        /// Reads the byte stored under TimeWithoutManipulationHours.
        /// </summary>
        private decimal InterferenceIntervalTesting_Read(object[] args, ref bool success, ref object[] output)
        {
            BlockSettingsAbstract settings;
            byte devAddr = (byte)args[0];
            DeviceSettingsDict ActSettings = Device_t.Instance.GetActualSettings();

            success = ActSettings.TryGetValue(devAddr, out settings);
            byte value = 0;
            if (success)
            {
                success = settings.TryGetSettingsByte(out value, Device_t.enum_apk_params_identity.TimeWithoutManipulationHours, -1, -1);
            }
            return value;
        }

        /// <summary>
        /// Writes the byte stored under TimeWithoutManipulationHours, the same identity the paired
        /// reader uses.
        /// </summary>
        private void InterferenceIntervalTesting_Write(decimal v, object[] args, ref object[] output)
        {
            BlockSettingsAbstract settings;
            byte devAddr = (byte)args[0];
            DeviceSettingsDict ActSettings = Device_t.Instance.GetActualSettings();

            if (ActSettings.TryGetValue(devAddr, out settings))
            {
                byte value = (byte)v;
                settings.SetSettingsValueFromObject(value, Device_t.enum_apk_params_identity.TimeWithoutManipulationHours, -1, -1);
            }
        }

        /// <summary>
        /// Returns the ThresholdDFZ byte, or 0 with success false.
        /// </summary>
        private decimal ThresholdDFZ_Read(object[] args, ref bool success, ref object[] output)
        {
            BlockSettingsAbstract settings;
            byte devAddr = (byte)args[0];
            DeviceSettingsDict ActSettings = Device_t.Instance.GetActualSettings();

            success = ActSettings.TryGetValue(devAddr, out settings);
            byte value = 0;
            if (success)
            {
                success = settings.TryGetSettingsByte(out value, Device_t.enum_apk_params_identity.ThresholdDFZ, -1, -1);
            }
            return value;
        }

        /// <summary>
        /// Stores the value as the ThresholdDFZ byte.
        /// </summary>
        private void ThresholdDFZ_Write(decimal v, object[] args, ref object[] output)
        {
            BlockSettingsAbstract settings;
            byte devAddr = (byte)args[0];
            DeviceSettingsDict ActSettings = Device_t.Instance.GetActualSettings();

            if (ActSettings.TryGetValue(devAddr, out settings))
            {
                byte value = (byte)v;
                settings.SetSettingsValueFromObject(value, Device_t.enum_apk_params_identity.ThresholdDFZ, -1, -1);
            }
        }

        /// <summary>
        /// Reads the byte stored under DelayAPC.
        /// </summary>
        private decimal TimeWithoutManipulationHours_Read(object[] args, ref bool success, ref object[] output)
        {
            BlockSettingsAbstract settings;
            byte devAddr = (byte)args[0];
            DeviceSettingsDict ActSettings = Device_t.Instance.GetActualSettings();

            success = ActSettings.TryGetValue(devAddr, out settings);
            byte value = 0;
            if (success)
            {
                success = settings.TryGetSettingsByte(out value, Device_t.enum_apk_params_identity.DelayAPC, -1, -1);
            }
            return value;
        }

        /// <summary>
        /// Writes the byte stored under DelayAPC, matching its paired reader.
        /// </summary>
        private void TimeWithoutManipulationHours_Write(decimal v, object[] args, ref object[] output)
        {
            BlockSettingsAbstract settings;
            byte devAddr = (byte)args[0];
            DeviceSettingsDict ActSettings = Device_t.Instance.GetActualSettings();

            if (ActSettings.TryGetValue(devAddr, out settings))
            {
                byte value = (byte)v;
                settings.SetSettingsValueFromObject(value, Device_t.enum_apk_params_identity.DelayAPC, -1, -1);
            }
        }

        /// <summary>
        /// Reads the byte stored under InterferenceIntervalTesting.
        /// </summary>
        private decimal DelayAPC_Read(object[] args, ref bool success, ref object[] output)
        {
            BlockSettingsAbstract settings;
            byte devAddr = (byte)args[0];
            DeviceSettingsDict ActSettings = Device_t.Instance.GetActualSettings();

            success = ActSettings.TryGetValue(devAddr, out settings);
            byte value = 0;
            if (success)
            {
                success = settings.TryGetSettingsByte(out value, Device_t.enum_apk_params_identity.InterferenceIntervalTesting, -1, -1);
            }
            return value;
        }

        /// <summary>
        /// Writes the byte stored under InterferenceIntervalTesting, matching its paired reader.
        /// </summary>
        private void DelayAPC_Write(decimal v, object[] args, ref object[] output)
        {
            BlockSettingsAbstract settings;
            byte devAddr = (byte)args[0];
            DeviceSettingsDict ActSettings = Device_t.Instance.GetActualSettings();

            if (ActSettings.TryGetValue(devAddr, out settings))
            {
                byte value = (byte)v;
                settings.SetSettingsValueFromObject(value, Device_t.enum_apk_params_identity.InterferenceIntervalTesting, -1, -1);
            }
        }

        /// <summary>
        /// Reads one byte whose enum_apk_standard_proto_identity comes from Args[1], so one handler
        /// can serve several protocol bytes.
        /// </summary>
        private decimal StandardProtoByte_Read(object[] args, ref bool success, ref object[] output)
        {
            BlockSettingsAbstract settings;
            byte devAddr = (byte)args[0];
            DeviceSettingsDict ActSettings = Device_t.Instance.GetActualSettings();
            Device_t.enum_apk_standard_proto_identity enumVal = (Device_t.enum_apk_standard_proto_identity)args[1];

            success = ActSettings.TryGetValue(devAddr, out settings);
            byte value = 0;
            if (success)
            {
                success = settings.TryGetSettingsByte(out value, enumVal, -1, -1);
            }
            return value;
        }

        /// <summary>
        /// Stores the value as a byte under the protocol identity in Args[1].
        /// </summary>
        private void StandardProtoByte_Write(decimal v, object[] args, ref object[] output)
        {
            BlockSettingsAbstract settings;
            byte devAddr = (byte)args[0];
            DeviceSettingsDict ActSettings = Device_t.Instance.GetActualSettings();

            bool success = ActSettings.TryGetValue(devAddr, out settings);
            Device_t.enum_apk_standard_proto_identity enumVal = (Device_t.enum_apk_standard_proto_identity)args[1];
            if (success)
            {
                settings.SetSettingsValueFromObject((byte)v, enumVal, -1, -1);
            }
        }

        /// <summary>
        /// Returns the PRG_ATT attenuator byte, or 0 with success false.
        /// </summary>
        private decimal PrgAtt_Read(object[] args, ref bool success, ref object[] output)
        {
            BlockSettingsAbstract settings;
            byte devAddr = (byte)args[0];
            DeviceSettingsDict ActSettings = Device_t.Instance.GetActualSettings();

            success = ActSettings.TryGetValue(devAddr, out settings);
            Device_t.enum_rxtx_hf_settings_identity enumVal = Device_t.enum_rxtx_hf_settings_identity.PRG_ATT;
            byte value = 0;
            if (success)
            {
                success = settings.TryGetSettingsByte(out value, enumVal, -1, -1);
            }
            return value;
        }

        /// <summary>
        /// Stores the attenuator as a byte. The field's 0 to 255 range matches the cast.
        /// </summary>
        private void PrgAtt_Write(decimal v, object[] args, ref object[] output)
        {
            BlockSettingsAbstract settings;
            byte devAddr = (byte)args[0];
            DeviceSettingsDict ActSettings = Device_t.Instance.GetActualSettings();

            bool success = ActSettings.TryGetValue(devAddr, out settings);
            Device_t.enum_rxtx_hf_settings_identity enumVal = Device_t.enum_rxtx_hf_settings_identity.PRG_ATT;
            if (success)
            {
                settings.SetSettingsValueFromObject((byte)v, enumVal, -1, -1);
            }
        }

        /// <summary>
        /// Reads a float stored under GUARD_TRESHOLD, or 0 with success false.
        /// </summary>
        private float GuardPowSenseLvl_Read(object[] args, ref bool success, ref object[] output)
        {
            BlockSettingsAbstract settings;
            byte devAddr = (byte)args[0];
            DeviceSettingsDict ActSettings = Device_t.Instance.GetActualSettings();

            success = ActSettings.TryGetValue(devAddr, out settings);
            Device_t.enum_rxtx_hf_settings_identity enumVal = Device_t.enum_rxtx_hf_settings_identity.GUARD_TRESHOLD;
            float value = 0;
            if (success)
            {
                success = settings.TryGetSettingsFloat(out value, enumVal, -1, -1);
            }
            return value;
        }

        /// <summary>
        /// Stores the float under GUARD_TRESHOLD.
        /// </summary>
        private void GuardPowSenseLvl_Write(float v, object[] args, ref object[] output)
        {
            BlockSettingsAbstract settings;
            byte devAddr = (byte)args[0];
            DeviceSettingsDict ActSettings = Device_t.Instance.GetActualSettings();

            bool success = ActSettings.TryGetValue(devAddr, out settings);
            Device_t.enum_rxtx_hf_settings_identity enumVal = Device_t.enum_rxtx_hf_settings_identity.GUARD_TRESHOLD;
            if (success)
            {
                settings.SetSettingsValueFromObject((float)v, enumVal, -1, -1);
            }
        }

        /// <summary>
        /// Returns the DEV_VERSION ushort, or 0 with success false.
        /// </summary>
        private decimal DevVersion_Read(object[] args, ref bool success, ref object[] output)
        {
            BlockSettingsAbstract settings;
            byte devAddr = (byte)args[0];
            DeviceSettingsDict ActSettings = Device_t.Instance.GetActualSettings();

            success = ActSettings.TryGetValue(devAddr, out settings);
            Device_t.enum_rxtx_hf_settings_identity enumVal = Device_t.enum_rxtx_hf_settings_identity.DEV_VERSION;
            ushort value = 0;
            if (success)
            {
                success = settings.TryGetSettingsUInt16(out value, enumVal, -1, -1);
            }
            return value;
        }

        /// <summary>
        /// Stores the value as a ushort under DEV_VERSION. The decimal cast throws above 65535.
        /// </summary>
        private void DevVersion_Write(decimal v, object[] args, ref object[] output)
        {
            BlockSettingsAbstract settings;
            byte devAddr = (byte)args[0];
            DeviceSettingsDict ActSettings = Device_t.Instance.GetActualSettings();


            bool success = ActSettings.TryGetValue(devAddr, out settings);
            Device_t.enum_rxtx_hf_settings_identity enumVal = Device_t.enum_rxtx_hf_settings_identity.DEV_VERSION;
            if (success)
            {
                settings.SetSettingsValueFromObject((ushort)v, enumVal, -1, -1);
            }
        }
        #endregion

        #endregion
        #region Device is DG
        /// <summary>
        /// Reads the byte stored under GUARD_POW_SENSE_LVL.
        /// </summary>
        private decimal GuardTreshold_Read(object[] args, ref bool success, ref object[] output)
        {
            BlockSettingsAbstract settings;
            byte devAddr = (byte)args[0];
            DeviceSettingsDict ActSettings = Device_t.Instance.GetActualSettings();

            success = ActSettings.TryGetValue(devAddr, out settings);
            Device_t.enum_rxtx_hf_settings_identity enumVal = Device_t.enum_rxtx_hf_settings_identity.GUARD_POW_SENSE_LVL;
            byte value = 0;
            if (success)
            {
                success = settings.TryGetSettingsByte(out value, enumVal, -1, -1);
            }
            return value;
        }

        /// <summary>
        /// Writes a byte under GUARD_POW_SENSE_LVL.
        /// </summary>
        private void GuardTreshold_Write(decimal v, object[] args, ref object[] output)
        {
            BlockSettingsAbstract settings;
            byte devAddr = (byte)args[0];
            DeviceSettingsDict ActSettings = Device_t.Instance.GetActualSettings();

            bool success = ActSettings.TryGetValue(devAddr, out settings);
            Device_t.enum_rxtx_hf_settings_identity enumVal = Device_t.enum_rxtx_hf_settings_identity.GUARD_POW_SENSE_LVL;
            if (success)
            {
                settings.SetSettingsValueFromObject((byte)v, enumVal, -1, -1);
            }
        }

        #region HF Setting
        /// <summary>
        /// Reads RX_TX_MODE_KEY, keeps the low three bits, and maps code 1 to index 0, code 2 to
        /// index 1 and code 6 to index 2. Any other code, or a failed read, returns -1. Example: a
        /// stored 0x0A masks to 2, so "ТМ включена без инверсии входных данных" is selected.
        /// </summary>
        private int RxTxModeKey_Read(object[] args, ref bool success, ref object[] output)
        {
            BlockSettingsAbstract settings;
            byte devAddr = (byte)args[0];
            DeviceSettingsDict ActSettings = Device_t.Instance.GetActualSettings();

            Device_t.enum_rxtx_hf_settings_identity enumVal = Device_t.enum_rxtx_hf_settings_identity.RX_TX_MODE_KEY;
            success = ActSettings.TryGetValue(devAddr, out settings);
            byte value = 0;
            if (success)
            {
                success = settings.TryGetSettingsByte(out value, enumVal, -1, -1);
                if (success)
                    value = (byte)(value & 7);
            }
            int index = -1;
            if (success)
            {
                // This list must match the items of fRXTXModeKey in order, since its positions
                // become the combo index.
                List<string> _RXTXModeList = new List<string> { "ТМ выключена", "ТМ включена без инверсии входных данных", "ТМ включена с инверсией входных данных" };
                switch (value)
                {
                    case 0x01:
                        index = _RXTXModeList.IndexOf("ТМ выключена");
                        break;
                    case 0x02:
                        index = _RXTXModeList.IndexOf("ТМ включена без инверсии входных данных");
                        break;
                    case 0x06:
                        index = _RXTXModeList.IndexOf("ТМ включена с инверсией входных данных");
                        break;
                }
            }
            return index;
        }

        /// <summary>
        /// Puts the code for the chosen index (1, 2 or 6) in the low three bits of RX_TX_MODE_KEY
        /// and keeps the higher bits, including the 0x08 fix bit. Example: old 0x09 with index 2
        /// gives 0x08 | 6 = 0x0E.
        /// </summary>
        private void RxTxModeKey_Write(int inx, object[] args, ref object[] output)
        {
            BlockSettingsAbstract settings;
            byte devAddr = (byte)args[0];
            DeviceSettingsDict ActSettings = Device_t.Instance.GetActualSettings();

            Device_t.enum_rxtx_hf_settings_identity enumVal = Device_t.enum_rxtx_hf_settings_identity.RX_TX_MODE_KEY;
            // -1 (a stored code other than 1, 2 or 6, no item shown) keeps the stored mode.
            if (ActSettings.TryGetValue(devAddr, out settings) && inx > -1)
            {
                // The position of each code matches the order of the items in fRXTXModeKey. An
                // index of 3 or more would fall outside this array.
                byte[] newModeArr = new byte[] { 1, 2, 6 };
                var newMode = newModeArr[inx];
                byte oldMode = 0;
                if (settings.TryGetSettingsByte(out oldMode, enumVal, -1, -1))
                {
                    // ~7 is the int -8. Narrowed to a byte mask it is 0xF8, which clears exactly
                    // the mode bits.
                    oldMode = (byte)(oldMode & (~7));
                    oldMode = (byte)(oldMode | newMode);
                    settings.SetSettingsValueFromObject(oldMode, enumVal, -1, -1);
                }
            }
        }

        /// <summary>
        /// Returns 1 when bit 0x08 of RX_TX_MODE_KEY is set and 0 when it is clear, or -1 on
        /// failure. The mode bits below it are ignored.
        /// </summary>
        private int RxTxModeFix_Read(object[] args, ref bool success, ref object[] output)
        {
            BlockSettingsAbstract settings;
            byte devAddr = (byte)args[0];
            DeviceSettingsDict ActSettings = Device_t.Instance.GetActualSettings();

            Device_t.enum_rxtx_hf_settings_identity enumVal = Device_t.enum_rxtx_hf_settings_identity.RX_TX_MODE_KEY;
            success = ActSettings.TryGetValue(devAddr, out settings);
            byte value = 0;
            if (success)
            {
                success = settings.TryGetSettingsByte(out value, enumVal, -1, -1);
            }
            int index = -1;
            if (success)
            {
                index = (byte)(((value & 0x08) > 0) ? 1 : 0);
            }
            return index;
        }

        /// <summary>
        /// Read-modify-write on bit 0x08 only: index 0 clears it and index 1 sets it. Any other
        /// index writes the byte back unchanged. Example: 0x06 with index 1 becomes 0x0E.
        /// </summary>
        private void RxTxModeFix_Write(int inx, object[] args, ref object[] output)
        {
            BlockSettingsAbstract settings;
            byte devAddr = (byte)args[0];
            DeviceSettingsDict ActSettings = Device_t.Instance.GetActualSettings();

            Device_t.enum_rxtx_hf_settings_identity enumVal = Device_t.enum_rxtx_hf_settings_identity.RX_TX_MODE_KEY;
            byte oldMode = 0;
            bool success = ActSettings.TryGetValue(devAddr, out settings);
            if (success)
            {
                success = settings.TryGetSettingsByte(out oldMode, enumVal, -1, -1);
            }
            if (success)
            {
                if (inx == 0)
                {
                    oldMode = (byte)(oldMode & (~0x08));
                }
                else if (inx == 1)
                {
                    oldMode = (byte)(oldMode & (~0x08));
                    oldMode = (byte)(oldMode | 0x08);
                }
                settings.SetSettingsValueFromObject(oldMode, enumVal, -1, -1);
            }
        }

        /// <summary>
        /// Returns bit 0 of the 32-bit LOOP_TEST_FLAGS word, or false with success false.
        /// </summary>
        private bool LoopTest_Read(object[] args, ref bool success, ref object[] output)
        {
            BlockSettingsAbstract settings;
            byte devAddr = (byte)args[0];
            DeviceSettingsDict ActSettings = Device_t.Instance.GetActualSettings();

            success = ActSettings.TryGetValue(devAddr, out settings);
            Device_t.enum_rxtx_hf_settings_identity enumVal = Device_t.enum_rxtx_hf_settings_identity.LOOP_TEST_FLAGS;
            bool value = false;
            uint flags = 0;
            if (success)
            {
                success = settings.TryGetSettingsUInt32(out flags, enumVal, -1, -1);
            }
            if (success)
            {
                value = (flags & 0x01) > 0;
            }
            return value;
        }

        /// <summary>
        /// Stores 1 or 0 as the whole LOOP_TEST_FLAGS word, so any other bit in that word is
        /// written as 0.
        /// </summary>
        private void LoopTest_Write(bool v, object[] args, ref object[] output)
        {
            BlockSettingsAbstract settings;
            byte devAddr = (byte)args[0];
            DeviceSettingsDict ActSettings = Device_t.Instance.GetActualSettings();

            bool success = ActSettings.TryGetValue(devAddr, out settings);
            Device_t.enum_rxtx_hf_settings_identity enumVal = Device_t.enum_rxtx_hf_settings_identity.LOOP_TEST_FLAGS;
            if (success)
            {
                uint value = (uint)(v ? 1 : 0);
                settings.SetSettingsValueFromObject(value, enumVal, -1, -1);
            }
        }

        /// <summary>
        /// Shows the loop-test fields when the block has settings and its RXTX HF specific-part
        /// version is not 6. Otherwise they are shown only if the receive or transmit plan text is
        /// "КЕДР1КС3850". Example: part version 6 with the transmit plan "КЕДР1КС3850" is visible.
        /// The address comes from fLoopTest, not from f, so the period field gets the same answer.
        /// </summary>
        private void LoopTest_React(IFieldControl f, ref bool visible, ref bool enabled)
        {
            byte devAddr = (byte)fLoopTest.Args[0];
            BlockSettingsAbstract settings;

            DeviceSettingsDict ActSettings = Device_t.Instance.GetActualSettings();
            visible = ActSettings.TryGetValue(devAddr, out settings);
            if (visible)
            {
                // GetPartVersion is queried with SETT_SPECIFIC_PART_RXTX_HF_ID, the identity of
                // the high-frequency specific part of the settings.
                visible = (settings.GetPartVersion(UtilityHeader.IdStruct.SETT_SPECIFIC_PART_RXTX_HF_ID) != 6);
            }

            string freqRxStr = fFreqPlanRx.GetValueStr();
            string freqTxStr = fFreqPlanTx.GetValueStr();

            // The plan check runs only when the version test failed or no settings were found, so
            // a version other than 6 shows the fields whatever plan is chosen.
            if (!visible)
            {
                visible = visible || freqRxStr == "КЕДР1КС3850";
                visible = visible || freqTxStr == "КЕДР1КС3850";
            }
        }

        /// <summary>
        /// Returns the LOOP_TEST_PERIOD_S ushort, or 0 with success false.
        /// </summary>
        private decimal LoopTestPeriod_Read(object[] args, ref bool success, ref object[] output)
        {
            BlockSettingsAbstract settings;
            byte devAddr = (byte)args[0];
            DeviceSettingsDict ActSettings = Device_t.Instance.GetActualSettings();

            success = ActSettings.TryGetValue(devAddr, out settings);
            Device_t.enum_rxtx_hf_settings_identity enumVal = Device_t.enum_rxtx_hf_settings_identity.LOOP_TEST_PERIOD_S;
            ushort value = 0;
            if (success)
            {
                success = settings.TryGetSettingsUInt16(out value, enumVal, -1, -1);
            }
            return value;
        }

        /// <summary>
        /// Stores the period as a ushort. The control's 2000 to 65535 range keeps the cast in
        /// range.
        /// </summary>
        private void LoopTestPeriod_Write(decimal v, object[] args, ref object[] output)
        {
            BlockSettingsAbstract settings;
            byte devAddr = (byte)args[0];
            DeviceSettingsDict ActSettings = Device_t.Instance.GetActualSettings();

            bool success = ActSettings.TryGetValue(devAddr, out settings);
            Device_t.enum_rxtx_hf_settings_identity enumVal = Device_t.enum_rxtx_hf_settings_identity.LOOP_TEST_PERIOD_S;
            if (success)
            {
                ushort value = (ushort)v;
                settings.SetSettingsValueFromObject(value, enumVal, -1, -1);
            }
        }
        #endregion

        #region Digital Setting
        #region GRP
        /// <summary>
        /// Reads this channel's CHN_TYPE through an IdentityStruct of (CHN_TYPE, channel, 0) and
        /// turns it into a combo index via its display text. A value outside the four usages gets
        /// the text "Поле вне границ диапазона", which is not in the list, so -1 is returned and
        /// nothing is selected.
        /// </summary>
        private int DgChannel_Read(object[] args, ref bool success, ref object[] output)
        {
            BlockSettingsAbstract settings;
            byte devAddr = (byte)args[0];
            DeviceSettingsDict ActSettings = Device_t.Instance.GetActualSettings();
            // The channel index in Args[1] is the loop variable ch, boxed as an int by the
            // constructor.
            int channel = (int)args[1];

            success = ActSettings.TryGetValue(devAddr, out settings);
            var value = (ValueType)(byte)0;
            if (success)
            {
                IdentityStruct id = new IdentityStruct(Device_t.enum_rxtx_dgtl_settings_identity.CHN_TYPE, channel, 0);
                success = settings.GetSettingsValueToValueType(id, out value);
            }
            string str = "";

            if (success)
            {
                switch ((Device_t.ch_service_usage_t)value)
                {
                    case Device_t.ch_service_usage_t.CH_DISABLED:
                        str = "Прием/передача команд выключена";
                        break;
                    case Device_t.ch_service_usage_t.CH_RX:
                        str = "Только прием";
                        break;
                    case Device_t.ch_service_usage_t.CH_TX:
                        str = "Только передача";
                        break;
                    case Device_t.ch_service_usage_t.CH_RX_TX:
                        str = "Прием/Передача";
                        break;
                    default:
                        str = "Поле вне границ диапазона";
                        break;
                }
            }

            // This list must equal the items given to fChannelTypes in order, since IndexOf here
            // produces the index the combo selects.
            List<String> _list = new List<string>() { "Прием/передача команд выключена", "Прием/Передача", "Только прием", "Только передача" };
            return _list.IndexOf(str);
        }

        /// <summary>
        /// Maps the selected index through the same text list to a ch_service_usage_t and stores it
        /// as this channel's CHN_TYPE with the extra index 0.
        /// </summary>
        private void DgChannel_Write(int inx, object[] args, ref object[] output)
        {
            BlockSettingsAbstract settings;
            byte devAddr = (byte)args[0];
            DeviceSettingsDict ActSettings = Device_t.Instance.GetActualSettings();

            // -1 (an undefined use, no item shown) keeps the stored use.
            if (ActSettings.TryGetValue(devAddr, out settings) && inx > -1)
            {
                int channel = (int)args[1];

                List<String> _list = new List<string>() { "Прием/передача команд выключена", "Прием/Передача", "Только прием", "Только передача" };
                string newValue = _list[inx];
                // CH_DISABLED stays the value for any text that the switch below does not match.
                Device_t.ch_service_usage_t value = Device_t.ch_service_usage_t.CH_DISABLED;
                switch (newValue)
                {
                    case "Прием/передача команд выключена":
                        value = Device_t.ch_service_usage_t.CH_DISABLED;
                        break;
                    case "Только прием":
                        value = Device_t.ch_service_usage_t.CH_RX;
                        break;
                    case "Только передача":
                        value = Device_t.ch_service_usage_t.CH_TX;
                        break;
                    case "Прием/Передача":
                        value = Device_t.ch_service_usage_t.CH_RX_TX;
                        break;
                }
                settings.SetSettingsValueFromObject(value, Device_t.enum_rxtx_dgtl_settings_identity.CHN_TYPE, channel, 0);
            }
        }

        /// <summary>
        /// Reads this channel's CHN_PROTO and returns the position of its text in the protocol
        /// list. An unknown protocol leaves the text empty, so the result is -1. The react handlers
        /// then see an empty protocol and hide the fields that depend on it.
        /// </summary>
        private int DgProto_Read(object[] args, ref bool success, ref object[] output)
        {
            BlockSettingsAbstract settings;
            byte devAddr = (byte)args[0];
            DeviceSettingsDict ActSettings = Device_t.Instance.GetActualSettings();
            int channel = (int)args[1];

            success = ActSettings.TryGetValue(devAddr, out settings);
            var value = (ValueType)(byte)0;
            if (success)
            {
                success = settings.TryGetSettingsValueType(out value, Device_t.enum_rxtx_dgtl_settings_identity.CHN_PROTO, channel, 0);
            }

            String str = "";
            if (success)
            {
                switch ((Device_t.t_d_ch_proto)value)
                {
                    case Device_t.t_d_ch_proto.DGTL_CH_CEDAR1DOCL_PROTO:
                        str = "КЕДР1ВОЛС";
                        break;
                    case Device_t.t_d_ch_proto.DGTL_CH_FRAMER_PROTO:
                        str = "СИНХРОННЫЙ(Е1/С37.94)";
                        break;
                    case Device_t.t_d_ch_proto.DGTL_CH_CEDAR2DOCL_PROTO:
                        str = "КЕДР2ВОЛС";
                        break;
                    case Device_t.t_d_ch_proto.DGTL_CH_CH1CEDAR1DOCL_CH2FRAMER_PROTO:
                        str = "КЕДР1ВОЛС(1 канал)/ Е1(2 канал)";
                        break;
                }
            }
            // The order must match the items of fChnlProto. In particular, "КЕДР2ВОЛС" is second
            // here, though the switch lists it third.
            List<String> _list = new List<string>() { "КЕДР1ВОЛС", "КЕДР2ВОЛС", "СИНХРОННЫЙ(Е1/С37.94)", "КЕДР1ВОЛС(1 канал)/ Е1(2 канал)" };
            return _list.IndexOf(str);
        }

        /// <summary>
        /// Stores the selected protocol for this channel. Nothing is written while no item is
        /// selected (-1) or the address has no settings.
        /// </summary>
        private void DgProto_Write(int inx, object[] args, ref object[] output)
        {
            BlockSettingsAbstract settings;
            byte devAddr = (byte)args[0];
            DeviceSettingsDict ActSettings = Device_t.Instance.GetActualSettings();
            bool success = ActSettings.TryGetValue(devAddr, out settings);
            if (inx > -1 & success)
            {
                int channel = (int)args[1];

                List<String> _list = new List<string>() { "КЕДР1ВОЛС", "КЕДР2ВОЛС", "СИНХРОННЫЙ(Е1/С37.94)", "КЕДР1ВОЛС(1 канал)/ Е1(2 канал)" };
                string newValue = _list[inx];
                // The first protocol is the fallback for a text not matched in the switch.
                Device_t.t_d_ch_proto value = Device_t.t_d_ch_proto.DGTL_CH_CEDAR1DOCL_PROTO;
                switch (newValue)
                {
                    case "КЕДР1ВОЛС":
                        value = Device_t.t_d_ch_proto.DGTL_CH_CEDAR1DOCL_PROTO;
                        break;
                    case "СИНХРОННЫЙ(Е1/С37.94)":
                        value = Device_t.t_d_ch_proto.DGTL_CH_FRAMER_PROTO;
                        break;
                    case "КЕДР2ВОЛС":
                        value = Device_t.t_d_ch_proto.DGTL_CH_CEDAR2DOCL_PROTO;
                        break;
                    case "КЕДР1ВОЛС(1 канал)/ Е1(2 канал)":
                        value = Device_t.t_d_ch_proto.DGTL_CH_CH1CEDAR1DOCL_CH2FRAMER_PROTO;
                        break;
                }
                settings.SetSettingsValueFromObject(value, Device_t.enum_rxtx_dgtl_settings_identity.CHN_PROTO, channel, 0);
            }
        }

        /// <summary>
        /// Reads this channel's LINE_TYPE. Copper maps to index 0 and optical to 1. The undefined
        /// type becomes "Не определен", which is not in the list, so it gives -1.
        /// </summary>
        private int LineType_Read(object[] args, ref bool success, ref object[] output)
        {
            BlockSettingsAbstract settings;
            byte devAddr = (byte)args[0];
            DeviceSettingsDict ActSettings = Device_t.Instance.GetActualSettings();
            int channel = (int)args[1];

            success = ActSettings.TryGetValue(devAddr, out settings);
            var value = (ValueType)(byte)0;
            if (success)
            {
                success = settings.TryGetSettingsValueType(out value, Device_t.enum_rxtx_dgtl_settings_identity.LINE_TYPE, channel, 0);
            }

            String str = "";

            if (success)
            {
                switch ((Device_t.t_d_ch_line_types)value)
                {
                    case Device_t.t_d_ch_line_types.S_PDH_LINE_TYPE_NONE:
                        str = "Не определен";
                        break;
                    case Device_t.t_d_ch_line_types.S_PDH_LINE_TYPE_COOPPER:
                        str = "Медный";
                        break;
                    case Device_t.t_d_ch_line_types.S_PDH_LINE_TYPE_OPTIC:
                        str = "Оптический";
                        break;
                }
            }
            // Must match the two items of fLineType in order.
            List<String> _list = new List<string>() { "Медный", "Оптический" };
            return _list.IndexOf(str);
        }

        /// <summary>
        /// Stores the chosen line type for this channel. The list has only copper and optical, so
        /// those are the only values written from the combo.
        /// </summary>
        private void LineType_Write(int inx, object[] args, ref object[] output)
        {
            BlockSettingsAbstract settings;
            byte devAddr = (byte)args[0];
            DeviceSettingsDict ActSettings = Device_t.Instance.GetActualSettings();

            // -1 (an undefined line type, no item shown) keeps the stored type.
            if (ActSettings.TryGetValue(devAddr, out settings) && inx > -1)
            {
                int channel = (int)args[1];

                List<String> _list = new List<string>() { "Медный", "Оптический" };
                string newValue = _list[inx];
                Device_t.t_d_ch_line_types value = Device_t.t_d_ch_line_types.S_PDH_LINE_TYPE_NONE;
                switch (newValue)
                {
                    case "Не определен":
                        value = Device_t.t_d_ch_line_types.S_PDH_LINE_TYPE_NONE;
                        break;
                    case "Медный":
                        value = Device_t.t_d_ch_line_types.S_PDH_LINE_TYPE_COOPPER;
                        break;
                    case "Оптический":
                        value = Device_t.t_d_ch_line_types.S_PDH_LINE_TYPE_OPTIC;
                        break;
                }
                settings.SetSettingsValueFromObject(value, Device_t.enum_rxtx_dgtl_settings_identity.LINE_TYPE, channel, 0);
            }
        }

        /// <summary>
        /// Reads this channel's CHN_CODING_TYPE and returns its position among "HDB3", "AMI",
        /// "CMI", "NRZ". An unknown code gives -1.
        /// </summary>
        private int Coding_Read(object[] args, ref bool success, ref object[] output)
        {
            BlockSettingsAbstract settings;
            byte devAddr = (byte)args[0];
            DeviceSettingsDict ActSettings = Device_t.Instance.GetActualSettings();
            int channel = (int)args[1];

            success = ActSettings.TryGetValue(devAddr, out settings);
            var value = (ValueType)(byte)0;
            if (success)
            {
                success = settings.TryGetSettingsValueType(out value, Device_t.enum_rxtx_dgtl_settings_identity.CHN_CODING_TYPE, channel, 0);
            }

            String str = "";

            if (success)
            {
                switch ((Device_t.t_d_ch_coding_types)value)
                {
                    case Device_t.t_d_ch_coding_types.S_PDH_CODING_TYPE_HDB3:
                        str = "HDB3";
                        break;
                    case Device_t.t_d_ch_coding_types.S_PDH_CODING_TYPE_AMI:
                        str = "AMI";
                        break;
                    case Device_t.t_d_ch_coding_types.S_PDH_CODING_TYPE_CMI:
                        str = "CMI";
                        break;
                    case Device_t.t_d_ch_coding_types.S_PDH_CODING_TYPE_NRZ:
                        str = "NRZ";
                        break;
                }
            }
            List<String> _list = new List<string>() { "HDB3", "AMI", "CMI", "NRZ" };
            return _list.IndexOf(str);
        }

        /// <summary>
        /// Stores the chosen coding for this channel, skipping -1 (no selection) and a missing
        /// address.
        /// </summary>
        private void Coding_Write(int inx, object[] args, ref object[] output)
        {
            BlockSettingsAbstract settings;
            byte devAddr = (byte)args[0];
            DeviceSettingsDict ActSettings = Device_t.Instance.GetActualSettings();

            bool success = ActSettings.TryGetValue(devAddr, out settings);
            if (inx > -1 & success)
            {
                int channel = (int)args[1];

                List<String> _list = new List<string>() { "HDB3", "AMI", "CMI", "NRZ" };
                string newValue = _list[inx];
                // HDB3 is the fallback for a text the switch does not match.
                Device_t.t_d_ch_coding_types value = Device_t.t_d_ch_coding_types.S_PDH_CODING_TYPE_HDB3;
                switch (newValue)
                {
                    case "HDB3":
                        value = Device_t.t_d_ch_coding_types.S_PDH_CODING_TYPE_HDB3;
                        break;
                    case "AMI":
                        value = Device_t.t_d_ch_coding_types.S_PDH_CODING_TYPE_AMI;
                        break;
                    case "CMI":
                        value = Device_t.t_d_ch_coding_types.S_PDH_CODING_TYPE_CMI;
                        break;
                    case "NRZ":
                        value = Device_t.t_d_ch_coding_types.S_PDH_CODING_TYPE_NRZ;
                        break;
                }
                settings.SetSettingsValueFromObject(value, Device_t.enum_rxtx_dgtl_settings_identity.CHN_CODING_TYPE, channel, 0);
            }
        }

        /// <summary>
        /// Shows the coding field only when the channel's protocol text is set and is neither
        /// "КЕДР1ВОЛС" nor "КЕДР2ВОЛС", so for the synchronous and the mixed protocol. enabled is
        /// left as passed in.
        /// </summary>
        private void Coding_React(IFieldControl f, ref bool visible, ref bool enabled)
        {
            // Uses the field's own channel from Args[1] to pick the matching protocol combo.
            int channel = (int)f.Args[1];
            string ch_proto = fChnlProto[channel].GetValueStr();
            visible = ch_proto != "" && ch_proto != "КЕДР1ВОЛС" && ch_proto != "КЕДР2ВОЛС";
        }

        /// <summary>
        /// Returns this channel's TX_ADD byte, or 0 with success false.
        /// </summary>
        private decimal TxAdd_Read(object[] args, ref bool success, ref object[] output)
        {
            BlockSettingsAbstract settings;
            byte devAddr = (byte)args[0];
            DeviceSettingsDict ActSettings = Device_t.Instance.GetActualSettings();
            int channel = (int)args[1];

            success = ActSettings.TryGetValue(devAddr, out settings);
            byte value = 0;
            if (success)
            {
                success = settings.TryGetSettingsByte(out value, Device_t.enum_rxtx_dgtl_settings_identity.TX_ADD, channel, 0);
            }
            return value;
        }

        /// <summary>
        /// Stores the address as one byte for this channel. The react handler keeps it within 1 to
        /// 255, or 1 to 9.
        /// </summary>
        private void TxAdd_Write(decimal v, object[] args, ref object[] output)
        {
            BlockSettingsAbstract settings;
            byte devAddr = (byte)args[0];
            DeviceSettingsDict ActSettings = Device_t.Instance.GetActualSettings();

            if (ActSettings.TryGetValue(devAddr, out settings))
            {
                int channel = (int)args[1];

                byte value = (byte)v;
                settings.SetSettingsValueFromObject(value, Device_t.enum_rxtx_dgtl_settings_identity.TX_ADD, channel, 0);
            }
        }

        /// <summary>
        /// Adjusts the range, enabled state and visibility of the transmitter address from the
        /// channel's protocol. With the synchronous protocol, or the mixed protocol on the second
        /// channel (index 1), the range becomes 1 to 9; otherwise it is 1 to 255.
        /// </summary>
        private void TxAdd_React(IFieldControl f, ref bool visible, ref bool enabled)
        {
            int channel = (int)f.Args[1];
            string ch_proto = fChnlProto[channel].GetValueStr();

            if (ch_proto == "СИНХРОННЫЙ(Е1/С37.94)" || (ch_proto == "КЕДР1ВОЛС(1 канал)/ Е1(2 канал)" && channel == 1))
            {
                ((FieldControlUDNum)f).ValueMax = 9;
                ((FieldControlUDNum)f).ValueMin = 1;
            }
            else
            {
                ((FieldControlUDNum)f).ValueMax = 255;
                ((FieldControlUDNum)f).ValueMin = 1;
            }

            // enabled is only cleared here, never set, so outside these two cases the value passed
            // in is kept. On the mixed protocol the first channel is disabled and the second stays
            // editable.
            if (ch_proto == "КЕДР1ВОЛС" || (ch_proto == "КЕДР1ВОЛС(1 канал)/ Е1(2 канал)" && channel == 0))
            {
                enabled = false;
            }
            // With "КЕДР1ВОЛС" the field is hidden, and with an empty protocol as well. The mixed
            // protocol keeps it visible even where it is disabled.
            visible = ch_proto != "" && ch_proto != "КЕДР1ВОЛС";
        }

        /// <summary>
        /// Returns this channel's TX_ADD_OPPOSITE byte, or 0 with success false.
        /// </summary>
        private decimal TxAddOppos_Read(object[] args, ref bool success, ref object[] output)
        {
            BlockSettingsAbstract settings;
            byte devAddr = (byte)args[0];
            DeviceSettingsDict ActSettings = Device_t.Instance.GetActualSettings();
            int channel = (int)args[1];

            success = ActSettings.TryGetValue(devAddr, out settings);
            byte value = 0;
            if (success)
            {
                success = settings.TryGetSettingsByte(out value, Device_t.enum_rxtx_dgtl_settings_identity.TX_ADD_OPPOSITE, channel, 0);
            }
            return value;
        }

        /// <summary>
        /// Stores the opposite transmitter's address as one byte for this channel.
        /// </summary>
        private void TxAddOppos_Write(decimal v, object[] args, ref object[] output)
        {
            BlockSettingsAbstract settings;
            byte devAddr = (byte)args[0];
            DeviceSettingsDict ActSettings = Device_t.Instance.GetActualSettings();

            if (ActSettings.TryGetValue(devAddr, out settings))
            {
                int channel = (int)args[1];

                byte value = (byte)v;
                settings.SetSettingsValueFromObject(value, Device_t.enum_rxtx_dgtl_settings_identity.TX_ADD_OPPOSITE, channel, 0);
            }
        }

        /// <summary>
        /// Same range and visibility rule as TxAdd_React: 1 to 9 for the synchronous protocol or
        /// the mixed protocol on the second channel, else 1 to 255. It is hidden for an empty
        /// protocol or "КЕДР1ВОЛС". This handler never changes enabled.
        /// </summary>
        private void TxAddOppos_React(IFieldControl f, ref bool visible, ref bool enabled)
        {
            int channel = (int)f.Args[1];
            string ch_proto = fChnlProto[channel].GetValueStr();

            if (ch_proto == "СИНХРОННЫЙ(Е1/С37.94)" || (ch_proto == "КЕДР1ВОЛС(1 канал)/ Е1(2 канал)" && channel == 1))
            {
                ((FieldControlUDNum)f).ValueMax = 9;
                ((FieldControlUDNum)f).ValueMin = 1;
            }
            else
            {
                ((FieldControlUDNum)f).ValueMax = 255;
                ((FieldControlUDNum)f).ValueMin = 1;
            }

            visible = ch_proto != "" && ch_proto != "КЕДР1ВОЛС";
        }

        /// <summary>
        /// Builds one two-bit duration index per command from the channel's COM_DRTN bitmaps. Words
        /// 0 and 1 hold the low and high bit of commands 0 to 31, and words 2 and 3 do the same for
        /// commands 32 to 63. success is reset at the end, so it reports whether any command was
        /// decoded.
        /// </summary>
        private static int[] ComDrtn_Read(object[] args, ref bool success, ref object[] output)
        {
            byte devAddr = (byte)args[0];
            int channel = (int)args[1];
            DeviceSettingsDict ActSettings = Device_t.Instance.GetActualSettings();
            BlockSettingsAbstract settings;
            success = ActSettings.TryGetValue(devAddr, out settings);
            List<int> result = new List<int>();
            if (success)
            {
                int com_type_count;
                // A firmware version string containing "2.9.17" gets 32 commands, any other gets
                // 64. ComDrtn_Write and TestCmd_Read use the same test, so the counts stay
                // aligned.
                if (Device_t.Instance.GetFirmwareVerString(devAddr).Contains("2.9.17"))
                {
                    com_type_count = 32;
                }
                else
                {
                    com_type_count = 64;
                }

                // A null array leaves the result empty, which makes success false at the end.
                uint[] commands = settings.GetSettingsArrayUInt32(Device_t.enum_rxtx_dgtl_settings_identity.COM_DRTN, channel, -1);
                if (commands != null)
                {
                    for (int i = 0; i < com_type_count; i++)
                    {
                        byte j = (byte)i;
                        int indexer = 0;
                        int indexer2 = 1;
                        // Commands from 32 on move to the second pair of words, with the bit
                        // position restarted at 0.
                        if (j >= 32)
                        {
                            indexer += 2;
                            indexer2 += 2;
                            j -= 32;
                        }
                        // CMD_NON_CONTINUOUS_ШИРИНА_ИМПУЛЬСА_0/1
                        byte w0 = ((commands[indexer] & (1UL << j)) > 0) ? (byte)1 : (byte)0;
                        // CMD_NON_CONTINUOUS_ШИРИНА_ИМПУЛЬСА_2/3
                        byte w1 = (byte)(((commands[indexer2] & (1UL << j)) > 0) ? (byte)1 : (byte)0);
                        // Example: command 35 uses bit 3 of words 2 and 3. If word 2 has it clear
                        // and word 3 has it set, the index is (1 << 1) | 0 = 2.
                        int onstatw = (int)((w1 << 1) | w0);
                        result.Add(onstatw);
                    }
                }
            }
            // This overrides the earlier lookup result, so settings found but with an empty or
            // null array still report failure.
            success = result.Count > 0;
            return result.ToArray();
        }

        /// <summary>
        /// Rebuilds the channel's COM_DRTN bitmaps from the displayed indices. Bit 0 of each index
        /// goes to word 0 or 2 and bit 1 to word 1 or 3. It then stores the words and their CRC16
        /// under COM_DRTN_CRC. The input needs one entry per command counted, 32 or 64.
        /// </summary>
        private static void ComDrtn_Write(int[] input, object[] args, ref object[] output)
        {
            byte devAddr = (byte)args[0];
            int channel = (int)args[1];
            BlockSettingsAbstract settings;
            bool success = Device_t.Instance.GetActualSettings().TryGetValue(devAddr, out settings);

            // runner is added to the input index but stays 0 inside the loop, so command i reads
            // input[i].
            int runner = 0;
            int com_type_count;

            if (Device_t.Instance.GetFirmwareVerString(devAddr).Contains("2.9.17"))
            {
                com_type_count = 32;
            }
            else
            {
                com_type_count = 64;
            }
            uint[] commands = null;

            // The current array is read only to get its length and to confirm the setting exists.
            // Nothing is written if either the address or the array is missing.
            if (success && settings.TryGetSettingsArrayUInt32(out commands, Device_t.enum_rxtx_dgtl_settings_identity.COM_DRTN, channel, -1))
            {
                ushort crc16 = 0;
                // A new zeroed array replaces the stored one, so every bit comes only from the
                // input. On 32-command firmware, words 2 and 3 are left all zero. With 64 commands
                // the stored array must have at least four words.
                commands = new uint[commands.Length];
                for (int i = 0; i < com_type_count; i++)
                {
                    int j = i;
                    int indexer = 0;
                    int indexer2 = 1;
                    if (j >= 32)
                    {
                        indexer += 2;
                        indexer2 += 2;
                        j -= 32;
                    }
                    // Example: command 5 with index 2 gives w0 = 0 and w1 = 1, so only bit 5 of
                    // word 1 is set.
                    int t = input[i + runner];
                    byte w0 = (byte)(t & 0x0000001);
                    byte w1 = (byte)((t & 0x0000002) >> 1);
                    commands[indexer] = (uint)(commands[indexer] | ((uint)w0 << j));
                    commands[indexer2] = (uint)(commands[indexer2] | ((uint)w1 << j));
                    int stream_i = 0;
                    byte[] data;
                    // The words are serialized with BitConverter, in the machine's byte order, one
                    // after another. The CRC is taken over those bytes.
                    byte[] _data = new byte[commands.Length * 4];
                    for (int k = 0; k < commands.Length; k++)
                    {
                        data = BitConverter.GetBytes(commands[k]);
                        data.CopyTo(_data, stream_i);
                        stream_i += data.Length;
                    }
                    // The CRC is recomputed on every pass. The value left after the last command
                    // covers the finished array, and that value is stored.
                    crc16 = (ushort)CommClassLib.Utils.CrcTool.CRC16ArrTable(_data, _data.Length);
                }
                runner += com_type_count;

                // The bitmaps and their CRC are stored one after the other, so the stored CRC
                // always matches the words written with it.
                settings.SetSettingsValueFromObject(commands, Device_t.enum_rxtx_dgtl_settings_identity.COM_DRTN, channel, -1);
                settings.SetSettingsValueFromObject(crc16, Device_t.enum_rxtx_dgtl_settings_identity.COM_DRTN_CRC, channel, -1);
            }
        }

        /// <summary>
        /// Reads this channel's SET_TIMEOUT with the same flag rule as the high-frequency fault
        /// timeout: above 0x8000 the flag is removed, otherwise 5000 is shown. The rule is applied
        /// even when the read failed, in which case value is 0 and 5000 is returned with success
        /// false.
        /// </summary>
        private decimal SetTimeout_Read(object[] args, ref bool success, ref object[] output)
        {
            byte devAddr = (byte)args[0];
            DeviceSettingsDict ActSettings = Device_t.Instance.GetActualSettings();
            BlockSettingsAbstract settings;
            success = ActSettings.TryGetValue(devAddr, out settings);
            int channel = (int)args[1];
            ushort value = 0;
            if (success)
            {
                success = settings.TryGetSettingsUInt16(out value, Device_t.enum_rxtx_dgtl_settings_identity.SET_TIMEOUT, channel, -1);
                if (value > 0x8000)
                {
                    value -= 0x8000;
                }
                else
                {
                    value = 5000;
                }
            }
            return value;
        }

        /// <summary>
        /// Stores the shown timeout plus 0x8000 for this channel, but only when the current
        /// SET_TIMEOUT can be read. Example: 1500 is stored as 34268.
        /// </summary>
        private void SetTimeout_Write(decimal value, object[] args, ref object[] output)
        {
            byte devAddr = (byte)args[0];
            DeviceSettingsDict ActSettings = Device_t.Instance.GetActualSettings();
            BlockSettingsAbstract settings;
            bool success = ActSettings.TryGetValue(devAddr, out settings);
            int channel = (int)args[1];
            if (success)
            {
                ushort value0;
                ushort timeout = (ushort)value;
                if (settings.TryGetSettingsUInt16(out value0, Device_t.enum_rxtx_dgtl_settings_identity.SET_TIMEOUT, channel, -1))
                {
                    timeout = (ushort)(timeout + 0x8000);
                    settings.SetSettingsValueFromObject(timeout, Device_t.enum_rxtx_dgtl_settings_identity.SET_TIMEOUT, channel, -1);
                }
            }
        }

        private void SetTimeout_React(IFieldControl f, ref bool visible, ref bool enabled)
        {
            byte devAddr = (byte)f.Args[0];
            int channel = (int)f.Args[1];
            ushort fieldValue = (ushort)(decimal)f.Source.Get();

            if (ReqManager.Connection == CommClassLib.Utils.t_ConnectionStat.Good && Device.CompareFirmwareVersion(devAddr, "1.0.2-2.11.0.0/0") < 0 && fieldValue != 0)
            {
                fieldValue = 0;
                f.Source.Set((decimal)fieldValue);
                f.Read();
            }

            enabled = ReqManager.Connection != CommClassLib.Utils.t_ConnectionStat.Good || Device.CompareFirmwareVersion(devAddr, "1.0.2-2.11.0.0/0") >= 0;

            var ch_proto = fChnlProto[channel].GetValueStr();
        }

        /// <summary>
        /// Expands the 64-bit own-use mask named by the identity in Args[1] into 64 checkboxes, bit
        /// i to box i. Example: 0x5 checks boxes 0 and 2. On failure all 64 are false and success
        /// is false.
        /// </summary>
        private bool[] OwnUse_Read(object[] args, ref bool success, ref object[] output)
        {
            byte devAddr = (byte)args[0];
            DeviceSettingsDict ActSettings = Device_t.Instance.GetActualSettings();
            BlockSettingsAbstract settings;
            success = ActSettings.TryGetValue(devAddr, out settings);
            var id = (IdentityStruct)args[1];

            ulong value = 0;
            if (success)
            {
                success = settings.TryGetSettingsUInt64(id, out value);
            }
            bool[] result = new bool[64];
            if (success)
            {
                for (int i = 0; i < result.Length; i++)
                {
                    result[i] = (value & (1UL << i)) != 0;
                }
            }
            return result;
        }

        /// <summary>
        /// Rebuilds the 64-bit mask from the checkboxes, setting bit i for each checked box i, and
        /// stores it under the identity. Boxes not checked become 0, so the whole mask is replaced.
        /// </summary>
        private void OwnUse_Write(bool[] arr, object[] args, ref object[] output)
        {

            byte devAddr = (byte)args[0];
            DeviceSettingsDict ActSettings = Device_t.Instance.GetActualSettings();
            BlockSettingsAbstract settings;
            bool success = ActSettings.TryGetValue(devAddr, out settings);
            var id = (IdentityStruct)args[1];
            if (success)
            {
                ulong value = 0;
                for (int i = 0; i < arr.Length; i++)
                {
                    if (arr[i])
                        value |= 1UL << i;
                }
                settings.SetSettingsValueFromObject(id, value);
            }
        }

        /// <summary>
        /// Returns the low nibble of this channel's RELAYING_DIR as the direction index: 0 is
        /// "НЕТ", 1 and 2 are the digital channels. Bits 0x80 and 0x40 belong to the two checkboxes
        /// and are masked off. A failed read returns -1.
        /// </summary>
        private int TranslDir_Read(object[] args, ref bool success, ref object[] output)
        {
            byte devAddr = (byte)args[0];
            DeviceSettingsDict ActSettings = Device_t.Instance.GetActualSettings();
            BlockSettingsAbstract settings;
            success = ActSettings.TryGetValue(devAddr, out settings);
            int channel = (int)args[1];
            byte value = 0;
            if (success)
            {
                success = settings.TryGetSettingsByte(out value, Device_t.enum_rxtx_dgtl_settings_identity.RELAYING_DIR, channel, -1);
            }

            int offset = -1;
            if (success)
            {
                value = (byte)(value & 0x0F);
                offset = value;
            }

            return offset;
        }

        /// <summary>
        /// Keeps bits 0x80 and 0x40 of RELAYING_DIR and replaces everything else with the selected
        /// index. Example: stored 0xC1 with index 2 becomes 0xC2. Nothing is written if the current
        /// byte cannot be read.
        /// </summary>
        private void TranslDir_Write(int inx, object[] args, ref object[] output)
        {
            byte devAddr = (byte)args[0];
            DeviceSettingsDict ActSettings = Device_t.Instance.GetActualSettings();
            BlockSettingsAbstract settings;
            bool success = ActSettings.TryGetValue(devAddr, out settings);
            int channel = (int)args[1];
            byte value = 0;
            if (success)
            {
                success = settings.TryGetSettingsByte(out value, Device_t.enum_rxtx_dgtl_settings_identity.RELAYING_DIR, channel, -1);
            }
            if (success)
            {
                value = (byte)((value & 0x80) | (value & 0x40) | inx);
                settings.SetSettingsValueFromObject(value, Device_t.enum_rxtx_dgtl_settings_identity.RELAYING_DIR, channel, -1);
            }
        }

        /// <summary>
        /// Runs on the direction combo's BeforeWrite event with the old and new index. Changing to
        /// 0 ("НЕТ") saves this channel's relaying mask, direction and shift to the configuration
        /// and then zeroes them. Changing from 0 to a channel restores the saved values. A change
        /// between the two channels does nothing here.
        /// </summary>
        private void TranslDir_OnWriting(object sender, ChangedResultEventArgs<int> e)
        {
            FieldControlCombo field = (FieldControlCombo)sender;
            byte devAddr = (byte)field.Args[0];
            int channel = (int)field.Args[1];

            // The block number, not the address, goes into the configuration keys. Each block and
            // channel pair has its own saved set, for example "SavedRelayingMask_3_1" for block 3,
            // channel 1.
            byte dn = Device_t.GetBlockNum_b(devAddr);

            BlockSettingsAbstract settings;
            if (Device_t.Instance.GetActualSettings().TryGetValue(devAddr, out settings))
            {
                // The three values are read with the non-Try getters, because both branches need
                // the current values.
                ulong mask = settings.GetSettingsUInt64(Device_t.enum_rxtx_dgtl_settings_identity.RELAYING_MASK, channel, 0);
                byte dir = settings.GetSettingsByte(Device_t.enum_rxtx_dgtl_settings_identity.RELAYING_DIR, channel, -1);
                sbyte shift = settings.GetSettingsSByte(Device_t.enum_rxtx_dgtl_settings_identity.RELAYING_SHIFT, channel, 0);

                int newValue = e.New;
                int oldValue = e.Old;
                if (newValue != oldValue)
                {
                    if (newValue == 0)
                    {
                        // The save branch assigns through the AppSettings indexer, which returns
                        // null for a missing key, so all three keys must already exist in
                        // appSettings for this assignment to succeed.
                        Config.AppSettings.Settings["SavedRelayingMask_" + dn + "_" + channel].Value = mask.ToString();
                        Config.AppSettings.Settings["SavedRelayingDir_" + dn + "_" + channel].Value = dir.ToString();
                        Config.AppSettings.Settings["SavedRelayingShift_" + dn + "_" + channel].Value = shift.ToString();

                        // ConfigurationSaveMode.Modified writes the changed settings back to the
                        // executable's configuration file, so the saved values outlast the
                        // session.
                        Config.Save(ConfigurationSaveMode.Modified);

                        //OFF

                        if (mask != 0)
                        {
                            // Each value is cleared only if it is non-zero, which avoids writing
                            // settings that already hold 0.
                            settings.SetSettingsValueFromObject(0UL, Device_t.enum_rxtx_dgtl_settings_identity.RELAYING_MASK, channel, 0);
                        }
                        if (dir != 0)
                        {
                            settings.SetSettingsValueFromObject((byte)0, Device_t.enum_rxtx_dgtl_settings_identity.RELAYING_DIR, channel, -1);
                        }
                        if (shift != 0)
                        {
                            settings.SetSettingsValueFromObject((sbyte)0, Device_t.enum_rxtx_dgtl_settings_identity.RELAYING_SHIFT, channel, 0);
                        }
                    }
                    else if (oldValue == 0)
                    {
                        // Every restore step has its own try/catch, so a missing key or an
                        // unparsable value resets only that one value to 0.
                        try
                        {
                            mask = UInt64.Parse(Config.AppSettings.Settings["SavedRelayingMask_" + dn + "_" + channel].Value, System.Globalization.NumberStyles.Integer);
                        }
                        catch (Exception)
                        {
                            mask = 0;
                        }
                        try
                        {
                            // The restored direction byte carries the 0x80 and 0x40 bits as well
                            // as the direction nibble, since the whole byte was saved.
                            dir = Byte.Parse(Config.AppSettings.Settings["SavedRelayingDir_" + dn + "_" + channel].Value, System.Globalization.NumberStyles.Integer);
                        }
                        catch (Exception)
                        {
                            dir = 0;
                        }
                        try
                        {
                            shift = SByte.Parse(Config.AppSettings.Settings["SavedRelayingShift_" + dn + "_" + channel].Value, System.Globalization.NumberStyles.Integer);
                        }
                        catch (Exception)
                        {
                            shift = 0;
                        }

                        // All three values are written even when they came back as 0, so the
                        // restore always overwrites the current settings.
                        settings.SetSettingsValueFromObject(mask, Device_t.enum_rxtx_dgtl_settings_identity.RELAYING_MASK, channel, 0);
                        settings.SetSettingsValueFromObject(dir, Device_t.enum_rxtx_dgtl_settings_identity.RELAYING_DIR, channel, -1);
                        settings.SetSettingsValueFromObject(shift, Device_t.enum_rxtx_dgtl_settings_identity.RELAYING_SHIFT, channel, 0);

                    }

                }
            }
        }

        /// <summary>
        /// Same expansion as OwnUse_Read, but the identity sits in Args[2], because Args[1] holds
        /// the channel for Relaying_React.
        /// </summary>
        private bool[] RelayingMask_Read(object[] args, ref bool success, ref object[] output)
        {
            byte devAddr = (byte)args[0];
            DeviceSettingsDict ActSettings = Device_t.Instance.GetActualSettings();
            BlockSettingsAbstract settings;
            success = ActSettings.TryGetValue(devAddr, out settings);
            var id = (IdentityStruct)args[2];

            ulong value = 0;
            if (success)
            {
                success = settings.TryGetSettingsUInt64(id, out value);
            }
            bool[] result = new bool[64];
            if (success)
            {
                for (int i = 0; i < result.Length; i++)
                {
                    result[i] = (value & (1UL << i)) != 0;
                }
            }
            return result;
        }

        /// <summary>
        /// Rebuilds the relaying mask from the 64 checkboxes and stores it under the identity in
        /// Args[2]. Unchecked boxes clear their bits.
        /// </summary>
        private void RelayingMask_Write(bool[] arr, object[] args, ref object[] output)
        {
            byte devAddr = (byte)args[0];
            DeviceSettingsDict ActSettings = Device_t.Instance.GetActualSettings();
            BlockSettingsAbstract settings;
            bool success = ActSettings.TryGetValue(devAddr, out settings);
            var id = (IdentityStruct)args[2];
            if (success)
            {
                ulong value = 0;
                for (int i = 0; i < arr.Length; i++)
                {
                    if (arr[i])
                        value |= 1UL << i;
                }
                settings.SetSettingsValueFromObject(id, value);
            }
        }

        /// <summary>
        /// Shows the relaying detail fields while the channel's direction text is neither empty nor
        /// "НЕТ". enabled is left as passed in.
        /// </summary>
        private void Relaying_React(IFieldControl f, ref bool visible, ref bool enabled)
        {
            int channel = (int)f.Args[1];
            string transl_dir = fTranslDir[channel].GetValueStr();
            visible = transl_dir != "" && transl_dir != "НЕТ";
        }

        /// <summary>
        /// Returns whether the bit given by Args[2] (0x80 or 0x40) is set in this channel's
        /// RELAYING_DIR. A failed read leaves value 0, so it returns false.
        /// </summary>
        private bool RelayingDir_Read(object[] args, ref bool success, ref object[] output)
        {
            byte devAddr = (byte)args[0];
            DeviceSettingsDict ActSettings = Device_t.Instance.GetActualSettings();
            BlockSettingsAbstract settings;
            success = ActSettings.TryGetValue(devAddr, out settings);
            int channel = (int)args[1];
            byte mask = (byte)args[2];

            byte value = 0;
            if (success)
            {
                success = settings.TryGetSettingsByte(out value, Device_t.enum_rxtx_dgtl_settings_identity.RELAYING_DIR, channel, -1);
            }
            return ((value & mask) > 0);
        }

        /// <summary>
        /// Read-modify-write on one bit of RELAYING_DIR: clears the mask bit, then sets it if
        /// checked. Example: 0x41 with mask 0x80 checked becomes 0xC1. The direction nibble and the
        /// other checkbox bit are kept.
        /// </summary>
        private void RelayingDir_Write(bool chk, object[] args, ref object[] output)
        {
            byte devAddr = (byte)args[0];
            DeviceSettingsDict ActSettings = Device_t.Instance.GetActualSettings();
            BlockSettingsAbstract settings;
            bool success = ActSettings.TryGetValue(devAddr, out settings);
            int channel = (int)args[1];
            byte mask = (byte)args[2];

            byte value = 0;
            if (success)
            {
                success = settings.TryGetSettingsByte(out value, Device_t.enum_rxtx_dgtl_settings_identity.RELAYING_DIR, channel, -1);
            }

            if (success)
            {
                value = (byte)((value & ~mask) | (chk ? mask : 0));
                settings.SetSettingsValueFromObject(value, Device_t.enum_rxtx_dgtl_settings_identity.RELAYING_DIR, channel, -1);
            }
        }

        /// <summary>
        /// Shows the stored RELAYING_SHIFT plus 1. Example: a stored -1 shows 0, and 126 shows 127.
        /// A failed read leaves 0, so 1 is shown, with success false.
        /// </summary>
        private decimal RelayingShift_Read(object[] args, ref bool success, ref object[] output)
        {
            byte devAddr = (byte)args[0];
            DeviceSettingsDict ActSettings = Device_t.Instance.GetActualSettings();
            BlockSettingsAbstract settings;
            success = ActSettings.TryGetValue(devAddr, out settings);
            int channel = (int)args[1];

            sbyte value = 0;
            if (success)
            {
                success = settings.TryGetSettingsSByte(out value, Device_t.enum_rxtx_dgtl_settings_identity.RELAYING_SHIFT, channel, 0);
            }
            return (value + 1);
        }

        /// <summary>
        /// Stores the shown shift minus 1 as an sbyte, the inverse of RelayingShift_Read: 0 is
        /// stored as -1 and 127 as 126.
        /// </summary>
        private void RelayingShift_Write(decimal v, object[] args, ref object[] output)
        {
            byte devAddr = (byte)args[0];
            DeviceSettingsDict ActSettings = Device_t.Instance.GetActualSettings();
            BlockSettingsAbstract settings;

            if (ActSettings.TryGetValue(devAddr, out settings))
            {
                int channel = (int)args[1];
                sbyte value = (sbyte)(v - 1);
                settings.SetSettingsValueFromObject(value, Device_t.enum_rxtx_dgtl_settings_identity.RELAYING_SHIFT, channel, 0);
            }
        }
        #endregion

        #region PLT
        /// <summary>
        /// Returns whether the channel's bit, 0x01 or 0x02 from Args[1], is set in the loop-test
        /// Params byte. A failed read gives false.
        /// </summary>
        private bool Params_Read(object[] args, ref bool success, ref object[] output)
        {
            byte devAddr = (byte)args[0];
            DeviceSettingsDict ActSettings = Device_t.Instance.GetActualSettings();
            BlockSettingsAbstract settings;
            success = ActSettings.TryGetValue(devAddr, out settings);
            byte value = 0;
            byte mask = (byte)args[1];

            if (success)
            {
                success = settings.TryGetSettingsByte(out value, Device_t.t_loop_test_enum.Params, -1, -1);
            }
            return (value & mask) > 0;
        }

        /// <summary>
        /// Sets or clears only this channel's bit in the Params byte and keeps the other channel's
        /// bit. Example: 0x01 with mask 0x02 checked becomes 0x03.
        /// </summary>
        private void Params_Write(bool chk, object[] args, ref object[] output)
        {
            byte devAddr = (byte)args[0];
            DeviceSettingsDict ActSettings = Device_t.Instance.GetActualSettings();
            BlockSettingsAbstract settings;
            bool success = ActSettings.TryGetValue(devAddr, out settings);
            byte mask = (byte)args[1];
            byte value = 0;

            if (success)
            {
                success = settings.TryGetSettingsByte(out value, Device_t.t_loop_test_enum.Params, -1, -1);
            }

            if (success)
            {
                value = (byte)((value & ~mask) | (chk ? mask : 0));
                settings.SetSettingsValueFromObject(value, Device_t.t_loop_test_enum.Params, -1, -1);
            }
        }

        /// <summary>
        /// Shows the field only when the block's subtype is the digital channel subtype, so
        /// high-frequency blocks do not see the second-channel activation.
        /// </summary>
        private void Params_React(IFieldControl f, ref bool visible, ref bool enabled)
        {
            CommClassLib.Utils.t_cbnt_ntwrk_dev_subtype sub_type = Device_t.GetDeviceSubTypeFromDevAdd((byte)f.Args[0]);
            visible = sub_type == CommClassLib.Utils.t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_RX_TX_DIGITAL_CHANNEL;
        }

        /// <summary>
        /// Before reading, sets the field passed in Args[1] to a maximum of 32 when the firmware
        /// version string contains "2.9.17", else 64. This happens even when the settings lookup
        /// fails. It then returns the TestCmd byte, or 0 with success false.
        /// </summary>
        private decimal TestCmd_Read(object[] args, ref bool success, ref object[] output)
        {
            byte devAddr = (byte)args[0];
            DeviceSettingsDict ActSettings = Device_t.Instance.GetActualSettings();
            BlockSettingsAbstract settings;
            success = ActSettings.TryGetValue(devAddr, out settings);

            int com_type_count;
            if (Device.GetFirmwareVerString(devAddr).Contains("2.9.17"))
            {
                com_type_count = 32;
            }
            else
            {
                com_type_count = 64;
            }
            ((FieldControlUDNum)args[1]).ValueMax = com_type_count;
            byte value = 0;
            if (success)
            {
                success = settings.TryGetSettingsByte(out value, Device_t.t_loop_test_enum.TestCmd, -1, -1);
            }
            return value;
        }

        /// <summary>
        /// Stores the test command number as one byte under TestCmd.
        /// </summary>
        private void TestCmd_Write(decimal v, object[] args, ref object[] output)
        {
            byte devAddr = (byte)args[0];
            DeviceSettingsDict ActSettings = Device_t.Instance.GetActualSettings();
            BlockSettingsAbstract settings;

            if (ActSettings.TryGetValue(devAddr, out settings))
            {
                byte value = (byte)v;
                settings.SetSettingsValueFromObject(value, Device_t.t_loop_test_enum.TestCmd, -1, -1);
            }
        }

        /// <summary>
        /// Returns the PeriodM ushort as the period in minutes, or 0 with success false.
        /// </summary>
        private decimal PeriodM_Read(object[] args, ref bool success, ref object[] output)
        {
            byte devAddr = (byte)args[0];
            DeviceSettingsDict ActSettings = Device_t.Instance.GetActualSettings();
            BlockSettingsAbstract settings;
            success = ActSettings.TryGetValue(devAddr, out settings);
            ushort value = 0;
            if (success)
            {
                success = settings.TryGetSettingsUInt16(out value, Device_t.t_loop_test_enum.PeriodM, -1, -1);
            }
            return value;
        }

        /// <summary>
        /// Stores the period as a ushort under PeriodM. The field's 0 to 65535 range matches the
        /// cast.
        /// </summary>
        private void PeriodM_Write(decimal v, object[] args, ref object[] output)
        {
            byte devAddr = (byte)args[0];
            DeviceSettingsDict ActSettings = Device_t.Instance.GetActualSettings();
            BlockSettingsAbstract settings;

            if (ActSettings.TryGetValue(devAddr, out settings))
            {
                ushort value = (ushort)v;
                settings.SetSettingsValueFromObject(value, Device_t.t_loop_test_enum.PeriodM, -1, -1);
            }
        }
        #endregion
        #endregion
        #endregion
    }
}
