/*
 * Builds the receive/transmit part of a report as a list of two-string rows (label, value) from
 * one block's settings. GetRxSettings branches on the block subtype. The HF channel branch reads
 * many identities through GetSettingsField, TryGetSettingsByte and TryGetSettingsUInt16, and
 * filters its rows by the channel type text. Every other subtype is reported as a two-channel
 * digital block, followed by a loop-test group. Several timeouts are decoded by one repeated rule
 * that depends on the block's firmware version from Device_t.Instance.BlocksFirmwareDict, and the
 * class's device field supplies master settings and firmware strings. Rows appear in the order the
 * code adds them, and header rows carry an empty value.
 */
using CommClassLib.Device;
using CommClassLib.Utils;
using PdfSharp.Pdf;
using PdfSharp.Pdf.IO;
using System;
using System.Collections.Generic;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Linq;
using System.Windows.Forms;

namespace CommClassLib.ReportManager
{
    public partial class ReportManager
    {

        /// <summary>
        /// Returns the rows in display order. Each row is a two-element array: index 0 holds the
        /// label and index 1 the value text. A setting that is absent, or that is boxed as an
        /// unexpected type where a type test is made, simply produces no row, so the list holds
        /// only what the block actually reports.
        /// </summary>
        private List<string[]> GetRxSettings(BlockSettingsAbstract _settings)
        {
            // Rows are appended in the order they appear in the report, so reordering the blocks
            // below reorders the printed section.
            List<string[]> parround = new List<string[]>();
            // The list keeps references to the arrays it holds, so every later row allocates a new
            // string[2] before filling it. Reusing an array that is already in the list would
            // overwrite an earlier row. This first array is used by the channel-type row.
            string[] array = new string[2];
            // The subtype alone decides which of the two layouts below is used.
            t_cbnt_ntwrk_dev_subtype blockSubtype = _settings.GetBlockSubtype();
            // Holds the receiver and transmitter plan strings between the moment they are read and
            // the moment their rows are added.
            ReportManager.HFChannelParamsPayload hfparamsloc = default(ReportManager.HFChannelParamsPayload);
            // HF channel blocks get their own layout. The digital subtype and any subtype not
            // listed share the two-channel layout further down.
            switch (blockSubtype)
            {
                case t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_RX_TX_HF_CHANNEL:
                    {
                        // The master block's settings carry the device version word. Its bit 0
                        // becomes ver2, which later decides whether the loop-test rows of this HF
                        // branch are shown at all.
                        BlockSettingsAbstract masterValues = device.GetMasterSettings();
                        masterValues.TryGetSettingsUInt16(new IdentityStruct(Device_t.CommonPartSettingsEnum.DEV_VERSION, -1, -1), out ushort verBits);
                        // Only bit 0 is tested. Example: verBits 0x0003 gives ver2 true, while
                        // 0x0002 gives false.
                        bool ver2 = (verBits & (1 << 0)) == (1 << 0);

                        // The presence of CHANNEL_TYPE only controls its own row. The display
                        // string is fetched either way and is compared below against "ПРМ", "ПРД",
                        // "ПРД/ПРМ" and "ВЫКЛЮЧЕН" to decide which receiver-side and
                        // transmitter-side rows appear.
                        bool found = _settings.GetSettingsField(new IdentityStruct(Device_t.enum_rxtx_hf_settings_identity.CHANNEL_TYPE, -1, -1), out object data34);
                        string channelType = _settings.GetStringForEnum(new IdentityStruct(Device_t.enum_rxtx_hf_settings_identity.CHANNEL_TYPE, -1, -1));
                        if (found)
                        {
                            // This row reuses the array allocated at the top of the method. Every
                            // row after it allocates its own.
                            array[0] = "Тип канала";
                            array[1] = channelType;
                            parround.Add(array);
                        }
                        // Presence is tested on FREQ_PLAN_NUM, but the text shown comes from the
                        // separate FREQ_PLAN_NUM_DISP identity.
                        found = _settings.GetSettingsField(new IdentityStruct(Device_t.enum_rxtx_hf_settings_identity.FREQ_PLAN_NUM, -1, -1), out object data35);
                        if (found)
                        {
                            string stringForEnum3 = _settings.GetStringForEnum(new IdentityStruct(Device_t.enum_rxtx_hf_settings_identity.FREQ_PLAN_NUM_DISP, -1, -1));
                            array = new string[2];
                            array[0] = "Функциональный план";
                            array[1] = stringForEnum3;
                            parround.Add(array);
                        }
                        // The receive plan string is read before the presence check, so the field
                        // is filled even when the row below is skipped.
                        hfparamsloc.strPlanRx = _settings.GetStringForEnum(new IdentityStruct(Device_t.enum_rxtx_hf_settings_identity.FREQUENCY_PLAN_RX, -1, -1));
                        found = _settings.GetSettingsField(new IdentityStruct(Device_t.enum_rxtx_hf_settings_identity.FREQUENCY_PLAN_RX, -1, -1), out object data71);
                        // Receive-side rows such as this one appear for "ПРМ" and for the combined
                        // "ПРД/ПРМ" type. Transmit-side rows further down use "ПРД" and the
                        // combined type. A type text matching none of these hides both groups.
                        if (found && (channelType == "ПРМ" || channelType == "ПРД/ПРМ"))
                        {
                            array = new string[2];
                            array[0] = "Функциональный план приемника";
                            array[1] = hfparamsloc.strPlanRx;
                            parround.Add(array);
                        }
                        // Same pattern for the transmit plan: read first, then shown only for the
                        // transmit-only and combined channel types.
                        hfparamsloc.strPlanTx = _settings.GetStringForEnum(new IdentityStruct(Device_t.enum_rxtx_hf_settings_identity.FREQUENCY_PLAN_TX, -1, -1));
                        found = _settings.GetSettingsField(new IdentityStruct(Device_t.enum_rxtx_hf_settings_identity.FREQUENCY_PLAN_TX, -1, -1), out object data36);
                        if (found && (channelType == "ПРД" || channelType == "ПРД/ПРМ"))
                        {
                            array = new string[2];
                            array[0] = "Функциональный план передатчика";
                            array[1] = hfparamsloc.strPlanTx;
                            parround.Add(array);
                        }
                        // The frequency must be boxed as uint. Any other boxed type suppresses the
                        // row even when the field is found.
                        found = _settings.GetSettingsField(new IdentityStruct(Device_t.enum_rxtx_hf_settings_identity.FREQUENCY_RX, -1, -1), out object data37);
                        if (found && data37 is uint && (channelType == "ПРМ" || channelType == "ПРД/ПРМ"))
                        {
                            array = new string[2];
                            array[0] = "Частота ПРМ, ";
                            array[0] += "Fн (Гц)";
                            // The displayed value is the stored frequency minus the shift returned
                            // by GetRxFrequencyShift for the same settings. The transmit row below
                            // uses GetTxFrequencyShift in the same way.
                            array[1] = ((uint)data37 - GetRxFrequencyShift(_settings)).ToString();
                            parround.Add(array);
                        }
                        // Transmit frequency, shown only for transmit-capable channel types and
                        // only when boxed as uint.
                        found = _settings.GetSettingsField(new IdentityStruct(Device_t.enum_rxtx_hf_settings_identity.FREQUENCY_TX, -1, -1), out object data38);
                        if (found && data38 is uint && (channelType == "ПРД" || channelType == "ПРД/ПРМ"))
                        {
                            array = new string[2];
                            array[0] = "Частота ПРД, ";
                            array[0] += "Fн (Гц)";
                            array[1] = ((uint)data38 - GetTxFrequencyShift(_settings)).ToString();
                            parround.Add(array);
                        }
                        // COMMAND_TX_PRIO is expected to be an array with one element per command.
                        // One row lists every command as "№n=value".
                        found = _settings.GetSettingsField(new IdentityStruct(Device_t.enum_rxtx_hf_settings_identity.COMMAND_TX_PRIO, -1, -1), out object data39);
                        if (found && data39 is Array && (channelType == "ПРД" || channelType == "ПРД/ПРМ"))
                        {
                            array = new string[2];
                            array[0] = "Приоритет команды ПРД";
                            // Each element is unboxed as byte, so the array's elements must be
                            // bytes. Stored priorities start at zero and are shown starting at
                            // one. Example: stored {0, 2} gives "№1=1  №2=3  ".
                            decimal[] val = new decimal[((Array)data39).Length];
                            for (int k = 0; k < ((Array)data39).Length; k++)
                            {
                                val[k] = (decimal)((byte)((Array)data39).GetValue(k) + 1);
                                // array[1] starts as null. Concatenating onto null yields just the
                                // appended text, so the first entry needs no initial empty string.
                                ref string reference = ref array[1];
                                reference = reference + "№" + (k + 1) + "=" + val[k].ToString() + "  ";
                            }
                            parround.Add(array);
                        }
                        // TX_COM_FLAGS_DRTN packs three per-command values into each byte and
                        // yields three rows. The low nibble indexes COM_DRTN_STR for the duration,
                        // bit 0x20 is the long-command flag, and bit 0x10 selects type A or Б.
                        found = _settings.GetSettingsField(new IdentityStruct(Device_t.enum_rxtx_hf_settings_identity.TX_COM_FLAGS_DRTN, -1, -1), out object data40);
                        if (found && data40 is Array && (channelType == "ПРД" || channelType == "ПРД/ПРМ"))
                        {
                            array = new string[2];
                            byte[] array5 = new byte[((Array)data40).Length];
                            for (int i = 0; i < ((Array)data40).Length; i++)
                            {
                                // Example: byte 0x35 gives duration index 5, long-command "Вкл"
                                // (0x20 set) and type "A" (0x10 set). Byte 0x02 gives index 2,
                                // "Откл" and "Б".
                                array5[i] = (byte)((byte)((Array)data40).GetValue(i) & 0xF);
                                // An index beyond the COM_DRTN_STR table is skipped entirely, so
                                // that command's number is missing from the row rather than shown
                                // with a placeholder.
                                if (array5[i] < Device_t.COM_DRTN_STR.Length)
                                {
                                    ref string reference = ref array[1];
                                    reference = reference + "№" + (i + 1) + "=" + Device_t.COM_DRTN_STR[array5[i]] + "  ";
                                }
                            }
                            array[0] = "Длительность команды ПРД (мс)";
                            parround.Add(array);
                            // A fresh array is required here because the duration row just added
                            // still references the previous one.
                            array = new string[2];
                            bool[] array6 = new bool[((Array)data40).Length];
                            for (int j = 0; j < ((Array)data40).Length; j++)
                            {
                                array6[j] = ((byte)((byte)((Array)data40).GetValue(j) & 0x20) > 0);
                                ref string reference = ref array[1];
                                reference = reference + "№" + (j + 1) + "=" + (array6[j] ? "Вкл" : "Откл") + "  ";
                            }
                            array[0] = "Длительная команда ПРД";
                            parround.Add(array);
                            array = new string[2];
                            bool[] array7 = new bool[((Array)data40).Length];
                            for (int m = 0; m < ((Array)data40).Length; m++)
                            {
                                array7[m] = ((byte)((byte)((Array)data40).GetValue(m) & 0x10) > 0);
                                ref string reference = ref array[1];
                                reference = reference + "№" + (m + 1) + "=" + (array7[m] ? "A" : "Б") + "  ";
                            }
                            array[0] = "Тип команды ПРД (A/Б)";
                            parround.Add(array);
                        }
                        // The transmission level must be boxed as byte and is shown only for
                        // transmit-capable channel types.
                        found = _settings.GetSettingsField(new IdentityStruct(Device_t.enum_rxtx_hf_settings_identity.TRANSMISSION_LEVEL, -1, -1), out object hflevels);
                        if (found && hflevels is byte && (channelType == "ПРД" || channelType == "ПРД/ПРМ"))
                        {
                            byte level = (byte)hflevels;
                            // Scales the stored byte against 47 and rounds to a whole number.
                            // Examples: 47 gives 100, 20 gives 42.55… shown as 43, and 0 gives 0.
                            float levelPercent = (float)level * 100f / 47f;
                            level = (byte)Math.Round(levelPercent);
                            array = new string[2];
                            array[0] = "Уровень передачи КС в %";
                            array[1] = level.ToString();
                            parround.Add(array);
                        }
                        // Warning margin level, a byte shown raw, for receive-capable channel
                        // types only.
                        found = _settings.GetSettingsField(new IdentityStruct(Device_t.enum_rxtx_hf_settings_identity.GUARD_MARGIN_WARN, -1, -1), out object data41);
                        if (found && data41 is byte && (channelType == "ПРМ" || channelType == "ПРД/ПРМ"))
                        {
                            array = new string[2];
                            array[0] = "Уровень запаса по КС, включающий сигнализацию \"Предупреждение\"";
                            array[1] = ((byte)data41).ToString();
                            parround.Add(array);
                        }
                        // Fault margin level, handled the same way as the warning level above it.
                        found = _settings.GetSettingsField(new IdentityStruct(Device_t.enum_rxtx_hf_settings_identity.GUARD_MARGIN_FAULT, -1, -1), out object data42);
                        if (found && data42 is byte && (channelType == "ПРМ" || channelType == "ПРД/ПРМ"))
                        {
                            array = new string[2];
                            array[0] = "Уровень запаса по КС, включающий сигнализацию \"Неисправность\"";
                            array[1] = ((byte)data42).ToString();
                            parround.Add(array);
                        }
                        found = _settings.GetSettingsField(new IdentityStruct(Device_t.enum_rxtx_hf_settings_identity.SNR_THRESHOLD, -1, -1), out object data43);
                        // Unlike its neighbours, the signal-to-noise row has no channel-type
                        // filter. It appears for any type, including an off channel, whenever the
                        // field is a byte.
                        if (found && data43 is byte)
                        {
                            array = new string[2];
                            array[0] = "Отношение сигнал/шум ниже допустимого";
                            array[1] = data43.ToString();
                            parround.Add(array);
                        }
                        // The fault-set timeout row appears whenever the field is found. The value
                        // itself goes through the firmware-dependent decoding below.
                        found = _settings.GetSettingsField(new IdentityStruct(Device_t.enum_rxtx_hf_settings_identity.NO_RX_FAULT_SET_TIMEOUT_MS, -1, -1), out object data44);
                        if (found)
                        {
                            Device_t.FirmwareVersion fs;
                            try
                            {
                                // Looks up the block's firmware version by its address. Any
                                // exception from the lookup, such as a missing key, falls back to
                                // a newly constructed FirmwareVersion, so the comparison below
                                // always runs.
                                fs = Device_t.Instance.BlocksFirmwareDict[_settings.GetAddr()];
                            }
                            catch
                            {
                                fs = new Device_t.FirmwareVersion();
                            }
                            // ret_ver is true when the block firmware compares equal to or newer
                            // than the fixed version string.
                            bool ret_ver = fs.CompareFirmwareVer("1.0.2-2.11.0.0/0") >= 0;

                            // The boxed value must be a ushort for this unboxing to succeed. A raw
                            // value above 32768, on firmware where ret_ver is true, is shown minus
                            // 32768. Every other value, including exactly 32768 and any value on
                            // older firmware, is replaced by the fixed 5000. Example: raw 34768
                            // with ret_ver true shows 2000, while raw 2000 shows 5000.
                            ushort _data = (ushort)data44;
                            // With bool operands, the non-short-circuit & gives the same result as
                            // &&. Both sides are already computed, so nothing extra is evaluated.
                            if ((_data > 32768) & ret_ver)
                                _data -= 32768;
                            else
                                _data = 5000;
                            array = new string[2];
                            array[0] = "Выдержка времени установки сигнала \"Пропадание КС\", мс";
                            array[1] = _data.ToString();
                            parround.Add(array);
                        }
                        // The recovery timeout uses the same decoding rule but falls back to
                        // 30000. Example: raw 65535 on new-enough firmware shows 32767, and raw
                        // 100 shows 30000.
                        found = _settings.GetSettingsField(new IdentityStruct(Device_t.enum_rxtx_hf_settings_identity.NO_RX_RECOVER_TIMEOUT_MS, -1, -1), out object data45);
                        if (found)
                        {
                            Device_t.FirmwareVersion fs;
                            try
                            {
                                fs = Device_t.Instance.BlocksFirmwareDict[_settings.GetAddr()];
                            }
                            catch
                            {
                                fs = new Device_t.FirmwareVersion();
                            }
                            bool ret_ver = fs.CompareFirmwareVer("1.0.2-2.11.0.0/0") >= 0;

                            ushort _data = (ushort)data45;
                            if ((_data > 32768) & ret_ver)
                                _data -= 32768;
                            else
                                _data = 30000;
                            array = new string[2];
                            array[0] = "Выдержка времени возврата сигнала \"Пропадание КС\", мс";
                            array[1] = _data.ToString();
                            parround.Add(array);
                        }
                        // This overload of TryGetSettingsByte serves only as a presence test for
                        // the Normal interval. The whole АПК group, with all of its sub-headers,
                        // is emitted only when it succeeds; otherwise none of those rows exist.
                        if (_settings.TryGetSettingsByte(out byte apkSet, Device_t.enum_apk_intervals_identity.Normal, -1, -1))
                        {
                            // Header rows carry an empty value, so the report shows them as
                            // section titles.
                            array = new string[2];
                            array[0] = "Настройки АПК";
                            array[1] = "";
                            parround.Add(array);
                            array = new string[2];
                            array[0] = "   Интервалы";
                            array[1] = "";
                            parround.Add(array);


                            // Re-reads Normal through the IdentityStruct overload. Each later
                            // field of the group is read the same way and shown raw only when
                            // found.
                            if (_settings.TryGetSettingsByte(new IdentityStruct(Device_t.enum_apk_intervals_identity.Normal, -1, -1), out apkSet))
                            {
                                array = new string[2];
                                array[0] = "   Интервал нормальной периодичности проверок (час)";
                                array[1] = apkSet.ToString();
                                parround.Add(array);
                            }
                            if (_settings.TryGetSettingsByte(new IdentityStruct(Device_t.enum_apk_intervals_identity.Fast, -1, -1), out apkSet))
                            {
                                array = new string[2];
                                array[0] = "   Интервал ускоренной периодичности проверок (мин)";
                                array[1] = apkSet.ToString();
                                parround.Add(array);
                            }
                            if (_settings.TryGetSettingsByte(new IdentityStruct(Device_t.enum_apk_intervals_identity.Debug, -1, -1), out apkSet))
                            {
                                array = new string[2];
                                array[0] = "   Интервал отладочной периодичности проверок (сек)";
                                array[1] = apkSet.ToString();
                                parround.Add(array);
                            }
                            if (_settings.TryGetSettingsByte(new IdentityStruct(Device_t.enum_apk_intervals_identity.RetestingNormalFast, -1, -1), out apkSet))
                            {
                                array = new string[2];
                                array[0] = "   Интервал до повтора проверки при нормальной и ускоренной периодичностях проверки канала";
                                array[1] = apkSet.ToString();
                                parround.Add(array);
                            }
                            if (_settings.TryGetSettingsByte(new IdentityStruct(Device_t.enum_apk_intervals_identity.RetestingDebug, -1, -1), out apkSet))
                            {
                                array = new string[2];
                                array[0] = "   Интервал до повтора проверки при беглой периодичности проверки канала";
                                array[1] = apkSet.ToString();
                                parround.Add(array);
                            }

                            // Sub-headers inside the АПК group are added unconditionally, so a
                            // header can appear with no rows under it when none of its fields
                            // exist.
                            array = new string[2];
                            array[0] = "   Основные настройки";
                            array[1] = "";
                            parround.Add(array);
                            // ProtocolType, AutocontrolType and AutocontrolPeriod are unboxed to
                            // their enum types and turned into text by the matching *Ex helper
                            // rather than by the enum's own ToString.
                            if (_settings.GetSettingsField(new IdentityStruct(Device_t.enum_apk_settings_identity.ProtocolType, -1, -1), out object protocol))
                            {
                                array = new string[2];
                                array[0] = "   Тип протокола";
                                array[1] = Device_t.ApkProtocolTypeEx.ToString((Device_t.ApkProtocolType)protocol);
                                parround.Add(array);
                            }
                            if (_settings.GetSettingsField(new IdentityStruct(Device_t.enum_apk_settings_identity.AutocontrolType, -1, -1), out object at))
                            {
                                array = new string[2];
                                array[0] = "   Тип автоконтроля";
                                array[1] = Device_t.ApkAutocontrolTypeEx.ToString((Device_t.ApkAutocontrolType)at);
                                parround.Add(array);
                            }
                            if (_settings.GetSettingsField(new IdentityStruct(Device_t.enum_apk_settings_identity.AutocontrolPeriod, -1, -1), out object ap))
                            {
                                array = new string[2];
                                array[0] = "   Период автоконтроля";
                                array[1] = Device_t.ApkAutocontrolPeriodEx.ToString((Device_t.ApkAutocontrolPeriod)ap);
                                parround.Add(array);
                            }
                            // Post count and post number are plain bytes shown as numbers.
                            if (_settings.TryGetSettingsByte(new IdentityStruct(Device_t.enum_apk_settings_identity.PostsCount, -1, -1), out apkSet))
                            {
                                array = new string[2];
                                array[0] = "   Количество постов";
                                array[1] = apkSet.ToString();
                                parround.Add(array);
                            }
                            if (_settings.TryGetSettingsByte(new IdentityStruct(Device_t.enum_apk_settings_identity.PostNumber, -1, -1), out apkSet))
                            {
                                array = new string[2];
                                array[0] = "   Номер поста";
                                array[1] = apkSet.ToString();
                                parround.Add(array);
                            }
                            // Commissioning duration is shown raw; the minutes unit appears only
                            // in the label.
                            if (_settings.TryGetSettingsByte(new IdentityStruct(Device_t.enum_apk_settings_identity.CommissioningDuration, -1, -1), out apkSet))
                            {
                                array = new string[2];
                                array[0] = "   Длительность наладочного пуска, минут";
                                array[1] = apkSet.ToString();
                                parround.Add(array);
                            }
                            // The Flags byte yields six rows, one for each of bits 0 to 5. Bit 3
                            // is read inversely: clear shows "Вкл" and set shows "Откл". Example:
                            // 0x05 (bits 0 and 2) shows "Есть", "Выкл", "Да", "Вкл", "Нет", "Нет".
                            if (_settings.TryGetSettingsByte(new IdentityStruct(Device_t.enum_apk_settings_identity.Flags, -1, -1), out apkSet))
                            {
                                array = new string[2];
                                array[0] = "   Наличие модема ОМП";
                                array[1] = ((apkSet & (1 << 0)) == 0) ? "Нет" : "Есть";
                                parround.Add(array);

                                array = new string[2];
                                array[0] = "   Контроль чётности АПК";
                                array[1] = ((apkSet & (1 << 1)) == 0) ? "Выкл" : "Вкл";
                                parround.Add(array);

                                array = new string[2];
                                array[0] = "   Протокол СТО - к-во квитанций = к-ву постов";
                                array[1] = ((apkSet & (1 << 2)) == 0) ? "Нет, всегда 3" : "Да";
                                parround.Add(array);

                                array = new string[2];
                                array[0] = "   АПК";
                                array[1] = ((apkSet & (1 << 3)) == 0) ? "Вкл" : "Откл";
                                parround.Add(array);

                                array = new string[2];
                                array[0] = "   Совместимо с ПВЗУ-2.0";
                                array[1] = ((apkSet & (1 << 4)) == 0) ? "Нет" : "Да";
                                parround.Add(array);

                                array = new string[2];
                                array[0] = "   Защита запаса";
                                array[1] = ((apkSet & (1 << 5)) == 0) ? "Нет" : "Да";
                                parround.Add(array);
                            }




                            // The parameter fields below are bytes shown as stored, with no
                            // scaling or unit conversion.
                            array = new string[2];
                            array[0] = "   Параметры";
                            array[1] = "";
                            parround.Add(array);
                            if (_settings.TryGetSettingsByte(new IdentityStruct(Device_t.enum_apk_params_identity.TimeWithoutManipulationMinutes, -1, -1), out apkSet))
                            {
                                array = new string[2];
                                array[0] = "   Допустимое время без манипуляции";
                                array[1] = apkSet.ToString();
                                parround.Add(array);
                            }
                            if (_settings.TryGetSettingsByte(new IdentityStruct(Device_t.enum_apk_params_identity.InterferenceIntervalTesting, -1, -1), out apkSet))
                            {
                                array = new string[2];
                                array[0] = "   Допустимый интервал помехи при проверке";
                                array[1] = apkSet.ToString();
                                parround.Add(array);
                            }
                            if (_settings.TryGetSettingsByte(new IdentityStruct(Device_t.enum_apk_params_identity.ThresholdDFZ, -1, -1), out apkSet))
                            {
                                array = new string[2];
                                array[0] = "   Порог срабатывания ДФЗ";
                                array[1] = apkSet.ToString();
                                parround.Add(array);
                            }
                            if (_settings.TryGetSettingsByte(new IdentityStruct(Device_t.enum_apk_params_identity.TimeWithoutManipulationHours, -1, -1), out apkSet))
                            {
                                array = new string[2];
                                array[0] = "   Допустимое время без манипуляции";
                                array[1] = apkSet.ToString();
                                parround.Add(array);
                            }

                            // The label names a 4..60 second range, but the value is printed as
                            // stored, with no range check here.
                            if (_settings.TryGetSettingsByte(new IdentityStruct(Device_t.enum_apk_params_identity.DelayAPC, -1, -1), out apkSet))
                            {
                                array = new string[2];
                                array[0] = "   Задержка АПК после пуска защиты 4..60 сек";
                                array[1] = apkSet.ToString();
                                parround.Add(array);
                            }

                            array = new string[2];
                            array[0] = "   Настройки протокола «Стандартный произвольный»";
                            array[1] = "";
                            parround.Add(array);

                            // Pulse durations of the standard protocol are single bytes shown raw.
                            // Each row depends only on its own field being found.
                            if (_settings.TryGetSettingsByte(new IdentityStruct(Device_t.enum_apk_standard_proto_identity.CallPulseDuration, -1, -1), out apkSet))
                            {
                                array = new string[2];
                                array[0] = "   Длительность импульса \"Вызов\"";
                                array[1] = apkSet.ToString();
                                parround.Add(array);
                            }
                            if (_settings.TryGetSettingsByte(new IdentityStruct(Device_t.enum_apk_standard_proto_identity.PausePulseDuration, -1, -1), out apkSet))
                            {
                                array = new string[2];
                                array[0] = "   Длительность импульса паузы";
                                array[1] = apkSet.ToString();
                                parround.Add(array);
                            }
                            if (_settings.TryGetSettingsByte(new IdentityStruct(Device_t.enum_apk_standard_proto_identity.LogPulseDuration0, -1, -1), out apkSet))
                            {
                                array = new string[2];
                                array[0] = "   Длительность импульса лог. \"0\"";
                                array[1] = apkSet.ToString();
                                parround.Add(array);
                            }
                            if (_settings.TryGetSettingsByte(new IdentityStruct(Device_t.enum_apk_standard_proto_identity.LogPulseDuration1, -1, -1), out apkSet))
                            {
                                array = new string[2];
                                array[0] = "   Длительность импульса лог. \"1\"";
                                array[1] = apkSet.ToString();
                                parround.Add(array);
                            }
                            if (_settings.TryGetSettingsByte(new IdentityStruct(Device_t.enum_apk_standard_proto_identity.ReceiptPulseDuration, -1, -1), out apkSet))
                            {
                                array = new string[2];
                                array[0] = "   Длительность импульса квитанции";
                                array[1] = apkSet.ToString();
                                parround.Add(array);
                            }
                            if (_settings.TryGetSettingsByte(new IdentityStruct(Device_t.enum_apk_standard_proto_identity.ResponsePulseDuration, -1, -1), out apkSet))
                            {
                                array = new string[2];
                                array[0] = "   Длительность импульса паузы при ответах";
                                array[1] = apkSet.ToString();
                                parround.Add(array);
                            }

                            array = new string[2];
                            array[0] = "   Прочее";
                            array[1] = "";
                            parround.Add(array);

                            // The "Прочее" fields are 16-bit, so they are read with
                            // TryGetSettingsUInt16 instead of the byte reader. A byte reader would
                            // not match their stored width.
                            if (_settings.TryGetSettingsUInt16(new IdentityStruct(Device_t.enum_apk_other_identity.ProtectionStartUpDuration, -1, -1), out ushort word))
                            {
                                array = new string[2];
                                array[0] = "   Длительность пуска от защиты";
                                array[1] = word.ToString();
                                parround.Add(array);
                            }

                            // This field is read into its own ushort variable and shown only when
                            // found.
                            if (_settings.TryGetSettingsUInt16(new IdentityStruct(Device_t.enum_apk_other_identity.AKPeriodAfterProtectionWithdrawal, -1, -1), out ushort AKPeriodAfterProtectionWithdrawal))
                            {
                                array = new string[2];
                                array[0] = "   Период АК после вывода защиты";
                                array[1] = AKPeriodAfterProtectionWithdrawal.ToString();
                                parround.Add(array);
                            }
                        }


                        // The "Дополнительные настройки" header is shown for every channel type
                        // except "ВЫКЛЮЧЕН", including an empty type text. The rows under it have
                        // their own channel-type filters.
                        if (channelType != "ВЫКЛЮЧЕН")
                        {
                            array = new string[2];
                            array[0] = "Дополнительные настройки";
                            array[1] = "";
                            parround.Add(array);
                        }
                        // The programmable attenuator is a byte shown raw for receive-capable
                        // channel types.
                        found = _settings.GetSettingsField(new IdentityStruct(Device_t.enum_rxtx_hf_settings_identity.PRG_ATT, -1, -1), out object data46);
                        if (found && data46 is byte && (channelType == "ПРМ" || channelType == "ПРД/ПРМ"))
                        {
                            array = new string[2];
                            array[0] = "  Программный аттенюатор";
                            array[1] = ((byte)data46).ToString();
                            parround.Add(array);
                        }
                        found = _settings.GetSettingsField(new IdentityStruct(Device_t.enum_rxtx_hf_settings_identity.GUARD_POW_SENSE_LVL, -1, -1), out object data72);
                        // The float sensitivity is formatted with float.ToString(), so its decimal
                        // separator follows the current culture.
                        if (found && data72 is float && (channelType == "ПРМ" || channelType == "ПРД/ПРМ"))
                        {
                            array = new string[2];
                            array[0] = "  Уровень чувствительности по КС";
                            array[1] = ((float)data72).ToString();
                            parround.Add(array);
                        }
                        // This DEV_VERSION comes from the block's own settings, not from the
                        // master settings used for ver2, and is shown only for receive-capable
                        // types.
                        found = _settings.GetSettingsField(new IdentityStruct(Device_t.enum_rxtx_hf_settings_identity.DEV_VERSION, -1, -1), out object data73);
                        if (found && data73 is ushort && (channelType == "ПРМ" || channelType == "ПРД/ПРМ"))
                        {
                            array = new string[2];
                            array[0] = "  Версия";
                            array[1] = ((ushort)data73).ToString();
                            parround.Add(array);
                        }
                        // The guard threshold is a byte shown for receive-capable channel types.
                        found = _settings.GetSettingsField(new IdentityStruct(Device_t.enum_rxtx_hf_settings_identity.GUARD_TRESHOLD, -1, -1), out object data47);
                        if (found && data47 is byte && (channelType == "ПРМ" || channelType == "ПРД/ПРМ"))
                        {
                            array = new string[2];
                            array[0] = "  Порог срабатывания КС";
                            array[1] = ((byte)data47).ToString();
                            parround.Add(array);
                        }
                        found = _settings.GetSettingsField(new IdentityStruct(Device_t.enum_rxtx_hf_settings_identity.RX_TX_MODE_KEY, -1, -1), out object data74);
                        // RX_TX_MODE_KEY yields two rows from one byte and is shown for every type
                        // except "ВЫКЛЮЧЕН".
                        if (found && data74 is byte && channelType != "ВЫКЛЮЧЕН")
                        {
                            array = new string[2];
                            // The low three bits choose the telemechanics mode. Only 1, 2 and 6
                            // have texts; 0, 3, 4, 5 and 7 show the invalid-value text. Example:
                            // 0x0E has low bits 6 and bit 3 set, so it shows the inversion mode
                            // and "Включена" in the next row.
                            byte tmode = (byte)((byte)data74 & 0x7);
                            switch (tmode)
                            {
                                case 1: array[1] = "ТМ выключена"; break;
                                case 2: array[1] = "ТМ включена без инверсии входных данных"; break;
                                case 6: array[1] = "ТМ включена с инверсией входных данных"; break;
                                default: array[1] = "Задано неверное значение"; break;
                            }
                            array[0] = "  Управление режимом телемеханики (ТМ)";
                            parround.Add(array);

                            array = new string[2];
                            array[0] = "  Фиксация одновременного приема КС и сигнала команд";
                            array[1] = (((byte)data74 & (1 << 3)) == 0) ? "Выключена" : "Включена";
                            parround.Add(array);
                        }

                        // Loop-test rows of the HF branch require ver2 from the master version
                        // word, and the flags must be boxed as uint. Bit 0 of the flags is the
                        // enable shown in the first row.
                        found = _settings.GetSettingsField(new IdentityStruct(Device_t.enum_rxtx_hf_settings_identity.LOOP_TEST_FLAGS, -1, -1), out object data48);
                        if (ver2 && found && data48 is uint)
                        {
                            array = new string[2];
                            array[0] = "Настройки петлевого теста (КЕДР1КС3850)";
                            array[1] = "";
                            parround.Add(array);

                            array = new string[2];
                            array[0] = "  Разрешение петлевого теста";
                            array[1] = (((uint)data48 & 1) > 0) ? "Вкл" : "Выкл";
                            parround.Add(array);

                            // The period is nested under the flags check, so it never appears
                            // without them, and it must be boxed as ushort.
                            found = _settings.GetSettingsField(new IdentityStruct(Device_t.enum_rxtx_hf_settings_identity.LOOP_TEST_PERIOD_S, -1, -1), out object data50);
                            if (found && data50 is ushort)
                            {
                                array = new string[2];
                                array[0] = "  Период петлевого теста в секундах ";
                                array[1] = data50.ToString();
                                parround.Add(array);
                            }
                        }

                    }
                    break;
                // The explicit digital case and the default share this body, so any subtype other
                // than the HF channel is reported as a two-channel digital block.
                case t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_RX_TX_DIGITAL_CHANNEL:
                default:
                    {
                        // A scratch slot reused by many later reads. Each read overwrites it, so
                        // its value is meaningful only right after the read that filled it.
                        object data74 = null;
                        // Channels 0 and 1 are shown as №1 and №2. The channel index goes into the
                        // second IdentityStruct argument of each channel-specific read.
                        for (int chan = 0; chan < 2; chan++)
                        {
                            IdentityStruct settingsIdentity = new IdentityStruct(Device_t.enum_rxtx_dgtl_settings_identity.CHN_TYPE, chan, 0);
                            // The channel header and type rows are added whether or not the type
                            // field exists. In that case the value is whatever GetStringForEnum
                            // returns.
                            string type = _settings.GetStringForEnum(settingsIdentity);
                            array = new string[2];
                            array[0] = "Канал №" + (chan + 1);
                            array[1] = "";
                            parround.Add(array);
                            array = new string[2];
                            array[0] = "  Тип канала №" + (chan + 1);
                            array[1] = type;
                            parround.Add(array);


                            settingsIdentity = new IdentityStruct(Device_t.enum_rxtx_dgtl_settings_identity.CHN_PROTO, chan, 0);
                            string proto = _settings.GetStringForEnum(settingsIdentity);
                            array = new string[2];
                            array[0] = "  Протокол канала №" + (chan + 1);
                            array[1] = proto;
                            parround.Add(array);

                            // Two protocol strings mark a VOLS-type channel. For these, the coding
                            // type, both transmitter addresses and the ushort-typed timeouts are
                            // left out, while the command tables and relaying rows are still
                            // shown.
                            bool isVolsProto = (proto == "КЕДР1ВОЛС") ||
                                                (proto == "КЕДР2ВОЛС");
                            if (!isVolsProto)
                            {
                                settingsIdentity = new IdentityStruct(Device_t.enum_rxtx_dgtl_settings_identity.CHN_CODING_TYPE, chan, 0);
                                array = new string[2];
                                array[0] = "  Тип кодирования канала №" + (chan + 1);
                                array[1] = _settings.GetStringForEnum(settingsIdentity);
                                parround.Add(array);
                            }

                            settingsIdentity = new IdentityStruct(Device_t.enum_rxtx_dgtl_settings_identity.TX_ADD, chan, 0);
                            // Everything else for this channel, including timeouts, command tables
                            // and the relaying rows, is nested under this TX_ADD check. A channel
                            // without a byte TX_ADD shows only its header, type, protocol and
                            // coding rows.
                            bool tmp = _settings.GetSettingsField(settingsIdentity, out object tx_add);
                            if (tmp && (tx_add is byte))
                            {
                                if (!isVolsProto)
                                {
                                    array = new string[2];
                                    array[0] = "  Адрес ПРД для канала №" + (chan + 1);
                                    array[1] = ((byte)tx_add).ToString();
                                    parround.Add(array);
                                }

                                settingsIdentity = new IdentityStruct(Device_t.enum_rxtx_dgtl_settings_identity.TX_ADD_OPPOSITE, chan, 0);
                                // tx_add is reused for the opposite transmitter address and must
                                // again be a byte.
                                tmp = _settings.GetSettingsField(settingsIdentity, out tx_add);
                                if ((!isVolsProto) && (tmp && (tx_add is byte)))
                                {
                                    array = new string[2];
                                    array[0] = "  Адрес встречного ПРД для канала №" + (chan + 1);
                                    array[1] = ((byte)tx_add).ToString();
                                    parround.Add(array);
                                }

                                // Command durations are stored as a uint[] of bitmaps rather than
                                // one value per command.
                                settingsIdentity = new IdentityStruct(Device_t.enum_rxtx_dgtl_settings_identity.COM_DRTN, chan, -1);
                                tmp = _settings.GetSettingsField(settingsIdentity, out object tx_drtn);
                                if (tmp && (tx_drtn is uint[]))
                                {
                                    array = new string[2];
                                    uint[] array3 = (uint[])tx_drtn;
                                    // Firmware strings containing "2.9.17" get 32 commands and all
                                    // others get 64. Commands 1–32 use words 0 and 1, and commands
                                    // 33–64 use words 2 and 3. The array therefore needs at least
                                    // two words for 32 commands and four for 64.
                                    byte arSize = (byte)((device.GetFirmwareVerString(_settings.GetAddr()).Contains("2.9.17")) ? 32 : 64);
                                    byte[] array4 = new byte[arSize];
                                    for (int j = 0; j < arSize; j++)
                                    {

                                        // Maps command index j to a bit position i and a word
                                        // pair: word j2 gives the low bit of the code and word
                                        // num3 the high bit. Example: j = 33 gives i = 1, j2 = 2
                                        // and num3 = 3.
                                        int i = j;
                                        int j2 = 0;
                                        int num3 = 1;
                                        if (i >= 32)
                                        {
                                            j2 += 2;
                                            num3 += 2;
                                            i -= 32;
                                        }

                                        byte new_cedr1 = (byte)(((array3[j2] & (1 << i)) > 0) ? 1 : 0);
                                        byte new_cedr5 = (byte)(((array3[num3] & (1 << i)) > 0) ? 1 : 0);
                                        // Combines the two bits into a code from 0 to 3. Example:
                                        // bit set in the low word and clear in the high word gives
                                        // 1; both set gives 3. A code beyond
                                        // STR_DGTL_RX_COM_DRTN_ARR leaves that command out of the
                                        // row.
                                        array4[j] = (byte)(new_cedr5 << 1 | new_cedr1);

                                        if (array4[j] < Device_t.STR_DGTL_RX_COM_DRTN_ARR.Length)
                                        {
                                            ref string reference = ref array[1];
                                            reference = reference + "№" + (j + 1) + "=" + Device_t.STR_DGTL_RX_COM_DRTN_ARR[array4[j]] + "  ";
                                        }
                                    }
                                    array[0] = "  Длительность команды ПРД для канала №" + (chan + 1) + " (мс)";
                                    parround.Add(array);
                                }
                                // When SET_TIMEOUT is a uint[], only element 0 is used. The cast
                                // keeps its low 16 bits, and the firmware rule then applies with a
                                // fallback of 5000. Example: 35768 on new-enough firmware shows
                                // 3000.
                                settingsIdentity = new IdentityStruct(Device_t.enum_rxtx_dgtl_settings_identity.SET_TIMEOUT, chan, -1);
                                tmp = _settings.GetSettingsField(settingsIdentity, out object set_tm);
                                if (tmp && (set_tm is uint[]))
                                {
                                    Device_t.FirmwareVersion fs;
                                    try
                                    {
                                        fs = Device_t.Instance.BlocksFirmwareDict[_settings.GetAddr()];
                                    }
                                    catch
                                    {
                                        fs = new Device_t.FirmwareVersion();
                                    }
                                    bool ret_ver = fs.CompareFirmwareVer("1.0.2-2.11.0.0/0") >= 0;

                                    ushort _data = (ushort)((uint[])set_tm)[0];
                                    if ((_data > 32768) & ret_ver)
                                        _data -= 32768;
                                    else
                                        _data = 5000;
                                    array = new string[2];
                                    array[0] = "  Выдержка времени установки сигнала \"Пропадание КС\" для канала №" + (chan + 1) + ", мс";
                                    array[1] = _data.ToString();
                                    parround.Add(array);
                                }
                                // The reset timeout follows the same uint[] path but falls back to
                                // 10000.
                                settingsIdentity = new IdentityStruct(Device_t.enum_rxtx_dgtl_settings_identity.RESET_TIMEOUT, chan, -1);
                                tmp = _settings.GetSettingsField(settingsIdentity, out object res_tm);
                                if (tmp && (res_tm is uint[]))
                                {
                                    Device_t.FirmwareVersion fs;
                                    try
                                    {
                                        fs = Device_t.Instance.BlocksFirmwareDict[_settings.GetAddr()];
                                    }
                                    catch
                                    {
                                        fs = new Device_t.FirmwareVersion();
                                    }
                                    bool ret_ver = fs.CompareFirmwareVer("1.0.2-2.11.0.0/0") >= 0;

                                    ushort _data = (ushort)((uint[])res_tm)[0];
                                    if ((_data > 32768) & ret_ver)
                                        _data -= 32768;
                                    else
                                        _data = 10000;
                                    array = new string[2];
                                    array[0] = "  Выдержка времени возврата сигнала \"Пропадание КС\" для канала №" + (chan + 1) + ", мс";
                                    array[1] = _data.ToString();
                                    parround.Add(array);
                                }

                                // The same SET_TIMEOUT identity is read again, this time expecting
                                // a plain ushort. One boxed value cannot be both uint[] and
                                // ushort, so at most one of the two set-timeout rows appears per
                                // channel. This ushort form is also skipped for VOLS protocols;
                                // the uint[] form is not.
                                settingsIdentity = new IdentityStruct(Device_t.enum_rxtx_dgtl_settings_identity.SET_TIMEOUT, chan, -1);
                                tmp = !isVolsProto && _settings.GetSettingsField(settingsIdentity, out data74) &&
                                    (data74 is ushort);
                                if (tmp)
                                {
                                    Device_t.FirmwareVersion fs;
                                    try
                                    {
                                        fs = Device_t.Instance.BlocksFirmwareDict[_settings.GetAddr()];
                                    }
                                    catch
                                    {
                                        fs = new Device_t.FirmwareVersion();
                                    }
                                    bool ret_ver = fs.CompareFirmwareVer("1.0.2-2.11.0.0/0") >= 0;

                                    ushort _data = (ushort)data74;
                                    if ((_data > 32768) & ret_ver)
                                        _data -= 32768;
                                    else
                                        _data = 5000;
                                    array = new string[2];
                                    array[0] = "  Выдержка времени установки сигнала \"Пропадание КС\" для канала №" + (chan + 1) + ", мс";
                                    array[1] = _data.ToString();
                                    parround.Add(array);
                                }
                                settingsIdentity = new IdentityStruct(Device_t.enum_rxtx_dgtl_settings_identity.RESET_TIMEOUT, chan, -1);
                                // Same dual handling for RESET_TIMEOUT: the ushort form with its
                                // 10000 fallback, skipped for VOLS protocols.
                                tmp = !isVolsProto && _settings.GetSettingsField(settingsIdentity, out data74) &&
                                    (data74 is ushort res_tm1);
                                if (tmp)
                                {
                                    Device_t.FirmwareVersion fs;
                                    try
                                    {
                                        fs = Device_t.Instance.BlocksFirmwareDict[_settings.GetAddr()];
                                    }
                                    catch
                                    {
                                        fs = new Device_t.FirmwareVersion();
                                    }
                                    bool ret_ver = fs.CompareFirmwareVer("1.0.2-2.11.0.0/0") >= 0;

                                    ushort _data = (ushort)data74;
                                    if ((_data > 32768) & ret_ver)
                                        _data -= 32768;
                                    else
                                        _data = 10000;
                                    array = new string[2];
                                    array[0] = "  Выдержка времени возврата сигнала \"Пропадание КС\" для канала №" + (chan + 1) + ", мс";
                                    array[1] = _data.ToString();
                                    parround.Add(array);
                                }


                                // RX_OWN_USE must be a ulong. Its 64 bits map to commands 1–64, so
                                // bit j is command j+1. Example: RxIn = 0x5 shows №1 and №3 as
                                // "Вкл" and all others as "Откл".
                                if (_settings.GetSettingsField(new IdentityStruct(Device_t.enum_rxtx_dgtl_settings_identity.RX_OWN_USE, chan, 0), out data74) &&
                                    (data74 is ulong RxIn))
                                {
                                    array = new string[2];
                                    array[0] = "   Разрешение отработки команд канала №" + (chan + 1);
                                    array[1] = "";
                                    parround.Add(array);

                                    array = new string[2];
                                    bool[] array3 = new bool[64];
                                    for (int j = 0; j < array3.Length; j++)
                                    {
                                        if ((RxIn & ((ulong)1 << j)) != 0)
                                        {
                                            array3[j] = true;
                                        }
                                        ref string reference = ref array[1];
                                        reference = reference + "№" + (j + 1) + "=" + (array3[j] ? "Вкл" : "Откл") + "  ";
                                    }
                                    array[0] = "   Разрешение отработки на прием";
                                    parround.Add(array);


                                    settingsIdentity = new IdentityStruct(Device_t.enum_rxtx_dgtl_settings_identity.TX_OWN_USE, chan, -1);
                                    // The TX_OWN_USE result is not checked, and the value is
                                    // unboxed as ulong, so this part relies on that field being
                                    // present as a ulong whenever RX_OWN_USE is.
                                    _ = _settings.GetSettingsField(settingsIdentity, out data74);
                                    array = new string[2];
                                    array3 = new bool[64];
                                    for (int j = 0; j < array3.Length; j++)
                                    {
                                        if (((ulong)data74 & ((ulong)1 << j)) != 0)
                                        {
                                            array3[j] = true;
                                        }
                                        ref string reference = ref array[1];
                                        reference = reference + "№" + (j + 1) + "=" + (array3[j] ? "Вкл" : "Откл") + "  ";
                                    }
                                    array[0] = "   Разрешение отработки на передачу";
                                    parround.Add(array);
                                }

                                // The relaying header is added for every channel that reached this
                                // point, even when no relaying rows follow it.
                                array = new string[2];
                                array[0] = "  Ретрансляция команд канала №" + (chan + 1);
                                array[1] = "";
                                parround.Add(array);
                                // relayingEnable ends false only when TRANSL_DIR has non-empty
                                // text other than "НЕТ". The mask, direction-flag and shift rows
                                // below are shown only in that case. With empty text the flag
                                // stays true, and with "НЕТ" it becomes true, so those rows are
                                // skipped.
                                bool relayingEnable = true;
                                settingsIdentity = new IdentityStruct(Device_t.enum_rxtx_dgtl_settings_identity.TRANSL_DIR, chan, -1);
                                type = _settings.GetStringForEnum(settingsIdentity);
                                if (type != string.Empty)
                                {
                                    array = new string[2];
                                    array[0] = "  Направление ретрансляции команд канала №" + (chan + 1);
                                    // The display string is fetched a second time for the row; its
                                    // text matches the one already held in type.
                                    array[1] = _settings.GetStringForEnum(settingsIdentity);
                                    parround.Add(array);
                                    relayingEnable = type == "НЕТ";
                                }

                                settingsIdentity = new IdentityStruct(Device_t.enum_rxtx_dgtl_settings_identity.RELAYING_MASK, chan, 0);
                                // When relayingEnable is true, the && skips the read and tmp is
                                // false, so the row is never added no matter what data74 still
                                // holds.
                                tmp = !relayingEnable && _settings.GetSettingsField(settingsIdentity, out data74);
                                // The relaying mask is a 64-bit map laid out like the own-use
                                // maps: bit j controls command j+1.
                                if (tmp && (data74 is ulong enbl))
                                {
                                    array = new string[2];
                                    bool[] array3 = new bool[64];
                                    for (int j = 0; j < array3.Length; j++)
                                    {
                                        if ((enbl & ((ulong)1 << j)) != 0)
                                        {
                                            array3[j] = true;
                                        }
                                        ref string reference = ref array[1];
                                        reference = reference + "№" + (j + 1) + "=" + (array3[j] ? "Вкл" : "Откл") + "  ";
                                    }
                                    array[0] = "    Разрешение ретрансляции команд";
                                    parround.Add(array);
                                }

                                settingsIdentity = new IdentityStruct(Device_t.enum_rxtx_dgtl_settings_identity.RELAYING_DIR, chan, -1);
                                tmp = !relayingEnable && _settings.GetSettingsField(settingsIdentity, out data74);
                                // RELAYING_DIR must be a byte. Bit 7 drives the first row and bit
                                // 6 the second. Example: 0x80 shows "Разрешено" then "Запрещено".
                                if (tmp && (data74 is byte))
                                {
                                    array = new string[2];
                                    array[0] = "  Разрешить все команды на отработку и включить отображение принятых ретранслированных команд канала №" + (chan + 1);
                                    array[1] = ((byte)data74 & (1 << 7)) > 0 ? "Разрешено" : "Запрещено";
                                    parround.Add(array);
                                    array = new string[2];
                                    array[0] = "  Разрешить отображение переданных ретранслированных команд канала №" + (chan + 1);
                                    array[1] = ((byte)data74 & (1 << 6)) > 0 ? "Разрешено" : "Запрещено";
                                    parround.Add(array);
                                }

                                settingsIdentity = new IdentityStruct(Device_t.enum_rxtx_dgtl_settings_identity.RELAYING_SHIFT, chan, 0);
                                tmp = !relayingEnable && _settings.GetSettingsField(settingsIdentity, out data74);
                                // Only presence is tested here. The value is unboxed as sbyte, so
                                // the field must be a boxed sbyte, and a negative shift prints
                                // with its sign, for example "-2".
                                if (tmp)
                                {
                                    array = new string[2];
                                    array[0] = "  Сдвиг команд на ретрансляцию";
                                    array[1] = ((sbyte)data74).ToString();
                                    parround.Add(array);
                                }
                            }

                        }


                        // The loop-test group is read once per block, after both channels, without
                        // a channel index. The Params byte carries per-channel enables: bit 0 for
                        // channel 1 and bit 1 for channel 2.
                        IdentityStruct settings2 = new IdentityStruct(Device_t.t_loop_test_enum.Params, -1, -1);
                        if (_settings.GetSettingsField(settings2, out object data57))
                        {

                            array = new string[2];
                            array[0] = "Периодический контроль канала (Петлевой тест)";
                            array[1] = "";
                            parround.Add(array);

                            byte LTEST_CH1_EN = 1, LTEST_CH2_EN = 2;
                            // Example: Params 0x02 shows channel 1 "Откл" and channel 2 "Вкл", and
                            // 0x03 shows both "Вкл".
                            byte ENBL = (byte)data57;

                            array = new string[2];
                            array[0] = "   Активация теста для 1 канала";
                            array[1] = ((ENBL & LTEST_CH1_EN) > 0) ? "Вкл" : "Откл";
                            parround.Add(array);

                            array = new string[2];
                            array[0] = "   Активация теста для 2 канала";
                            array[1] = ((ENBL & LTEST_CH2_EN) > 0) ? "Вкл" : "Откл";
                            parround.Add(array);

                            // The test command and period are nested under Params and are unboxed
                            // as byte and UInt16 respectively, so their stored types must match
                            // exactly.
                            settings2 = new IdentityStruct(Device_t.t_loop_test_enum.TestCmd, -1, -1);
                            if (_settings.GetSettingsField(settings2, out data57))
                            {
                                byte CMD = (byte)data57;
                                array = new string[2];
                                array[0] = "   Номер тестовой команды";
                                array[1] = CMD.ToString();
                                parround.Add(array);
                            }

                            settings2 = new IdentityStruct(Device_t.t_loop_test_enum.PeriodM, -1, -1);
                            if (_settings.GetSettingsField(settings2, out data57))
                            {
                                UInt16 PERIOD = (UInt16)data57;
                                array = new string[2];
                                array[0] = "   Период тестирования";
                                array[1] = PERIOD.ToString();
                                parround.Add(array);
                            }

                        }
                    }
                    break;
            }
            // Returns the accumulated rows. Both branches only append, so the caller receives them
            // in the order built above.
            return parround;
        }

    }
}
