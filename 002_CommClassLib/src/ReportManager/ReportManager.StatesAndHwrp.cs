/*
 * Builds two-column print tables of label and value rows for a device report, with an empty value
 * marking a section header. The state methods append rows to a list the caller supplies. They
 * decode bit masks from parsed device state into one row per input, relay or LED, and turn LPA
 * measurements and state codes into Russian text. GetHWRP picks a block's hardware-parameter
 * settings by address, reads the device type and subtype from that address, and hands off to a
 * builder. Each builder adds a row only when GetSettingsField reports that the field exists. Some
 * builders unpack packed registers, or fall back from the hardware-parameter block to the
 * actual-settings block. The methods keep no state of their own; they read through the `device`
 * field and Device_t.
 */
using CommClassLib;
using CommClassLib.Device;
using PdfSharp.Pdf;
using System;
using System.Collections.Generic;
using System.Text;


namespace CommClassLib.ReportManager
{
    public partial class ReportManager
    {
        #region Статус устройства (состояния устройства)

        /// <summary>
        /// Добавление в результирующий массив общих состояний, связанных со сканированием состояния входов устройства
        /// </summary>
        private void GetStates_Common_InputStateScan(List<String[]> result, Device_t.InputStateScanStates_t states)
        {
            // The header row goes in before the count is checked, so it appears even when no input
            // rows follow.
            result.Add(new string[] { "Состояние входов", "" });
            int inputes_amnt_in_byte;
            // Counts from 1 to 7 take one byte. A count of 8 means 1 byte, 9–16
            // means 2, and anything above 16 means 4. Each byte adds eight rows, so 12 inputs
            // print 16 rows, and a count of 0 prints only the header.
            if (states.inputs_for_state_scan_amnt < 8)
            {
                // A count of zero gives zero bytes, so both loops below do nothing and only the
                // header remains.
                inputes_amnt_in_byte = (states.inputs_for_state_scan_amnt > 0) ? 1 : 0;
            }
            else if (states.inputs_for_state_scan_amnt < 9)
                inputes_amnt_in_byte = 1;
            else if (states.inputs_for_state_scan_amnt < 17)
                inputes_amnt_in_byte = 2;
            else
                inputes_amnt_in_byte = 4;

            // The array always covers whole bytes, so the report lists every bit of those bytes,
            // not just the declared inputs. For example, 3 declared inputs still print rows for
            // inputs 1 to 8.
            bool[] states_decode = new bool[inputes_amnt_in_byte * 8];
            // Bit i of binary_indication maps to input i+1. For example, binary_indication 0x05
            // with one byte marks inputs 1 and 3 as receiving and inputs 2 and 4 to 8 as idle.
            for (int i = 0; i < inputes_amnt_in_byte * 8; i++)
                states_decode[i] = ((states.InputStateScan_state.binary_indication & (1 << i)) != 0) ? true : false;

            for (int i = 0; i < states_decode.Length; i++)
            {
                // A set bit prints as receiving an action, and a clear bit prints as no action.
                // Labels are numbered from 1.
                result.Add(new string[] { " Вход №" + (i + 1).ToString(), states_decode[i] ? "Прием воздействия" : "Нет воздействия" });
            }
        }


        /// <summary>
        /// Добавление в результирующий массив общих состояний, связанных с самотестированием входов устройства
        /// </summary>
        private void GetStates_Common_InputForSelftest(List<String[]> result, Device_t.InputForSelftestStates_t states)
        {
            // The header row always appears, whatever the declared selftest input count.
            result.Add(new string[] { "Состояние самотестирования входов", "" });
            int inputes_amnt_in_byte;
            // Unlike the scan method, there is no zero case here, so a count of 0 still takes one
            // byte and prints eight rows. Counts 9 to 16 take two bytes, and counts above 16 take
            // four bytes, which is 32 rows.
            if (states.inputs_for_selftest_amnt < 9)
                inputes_amnt_in_byte = 1;
            else if (states.inputs_for_selftest_amnt < 17)
                inputes_amnt_in_byte = 2;
            else
                inputes_amnt_in_byte = 4;

            bool[] states_decode = new bool[inputes_amnt_in_byte * 8];
            for (int i = 0; i < inputes_amnt_in_byte * 8; i++)
                states_decode[i] = ((states.InputForSelftest_state.binary_err_indi & (1 << i)) != 0) ? true : false;

            for (int i = 0; i < states_decode.Length; i++)
            {
                result.Add(new string[] { " Вход №" + (i + 1).ToString(), states_decode[i] ? "Неисправен" : "Исправен" });
            }
        }


        /// <summary>
        /// Добавление в результирующий массив общих состояний, связанных с контролем напряжения входов устройства
        /// </summary>
        private void GetStates_Common_InputVol(List<String[]> result, Device_t.InputVolCntrlStates_t states)
        {
        }


        /// <summary>
        /// Добавление в результирующий массив общих состояний, связанных с контролем "Короткого замыкания" входов устройства
        /// </summary>
        private void GetStates_Common_InputShortCircuit(List<String[]> result, Device_t.InputShortCircuitStates_t states)
        {

        }


        /// <summary>
        /// Добавление в результирующий массив общих состояний, связанных с срабатываниями реле
        /// </summary>
        private void GetStates_Common_RelaySpiDriver(List<String[]> result, Device_t.RelayDriverStates_t states)
        {
            // When the relay state was not parsed, nothing is added, not even the section header.
            if (states.isParsed)
            {
                result.Add(new string[] { "Состояние реле", "" });
                // One outer pass per relay driver, up to relay_drivers_amnt. Each driver's bits
                // are read from element [row][0] of bRelay_state.
                for (int row = 0; row < states.relay_drivers_amnt; row++)
                {
                    // Bits per driver come from the marshalled size of that element's type. A
                    // one-byte element gives 8 relays per driver, and a two-byte element gives 16.
                    for (int bit_num = 0; bit_num < System.Runtime.InteropServices.Marshal.SizeOf(states.Relay_driver_state.bRelay_state[row][0].GetType()) * 8; bit_num++)
                    {
                        // Relay numbers run on across drivers and start at 1. With 8-bit elements,
                        // row 1 bit 2 becomes relay 1*8+2+1 = 11.
                        int absolute_bit_num = row * (System.Runtime.InteropServices.Marshal.SizeOf(states.Relay_driver_state.bRelay_state[row][0].GetType()) * 8) + bit_num + 1;
                        // A set bit prints as triggered, and a clear bit prints as not triggered.
                        result.Add(new string[] { " Реле №" + absolute_bit_num.ToString(), ((states.Relay_driver_state.bRelay_state[row][0] & (1 << bit_num)) > 0) ? "Сработано" : "Не сработано" });
                    }
                }
            }
        }


        /// <summary>
        /// Добавление в результирующий массив общих состояний, связанных с устройством LPA Work Manager
        /// </summary>
        private void GetStates_Common_LpaWorkManager(List<String[]> result, byte addr, Device_t.LpaWorkManagerStates_t states)
        {
            result.Add(new string[] { "Параметры ЛУМ", "" });
            // Measured values print through their own ToString, with no scaling or rounding
            // applied here.
            result.Add(new string[] { " U0", states.LPA_Work_Manager_state.U_0.ToString() });
            // The input voltage row is added only when the block at this address reports hardware
            // version 2 or higher. Older hardware omits this row and prints the rest unchanged.
            if (device.GetHardwareVersion(addr) >= 2)
            {
                result.Add(new string[] { " Uвх, В", states.LPA_Work_Manager_state.U_in.ToString() });
            }
            result.Add(new string[] { " Uлум, В", states.LPA_Work_Manager_state.U_LPA.ToString() });
            result.Add(new string[] { " Iлум, А", states.LPA_Work_Manager_state.I_LPA.ToString() });
            result.Add(new string[] { " Rлум, Ом", states.LPA_Work_Manager_state.R_LPA.ToString() });
            result.Add(new string[] { " Uлф, В", states.LPA_Work_Manager_state.U_LF.ToString() });
            result.Add(new string[] { " Iлф, А", states.LPA_Work_Manager_state.I_LF.ToString() });
            result.Add(new string[] { " Rлф, Ом", states.LPA_Work_Manager_state.R_LF.ToString() });
            result.Add(new string[] { " F, Гц", states.LPA_Work_Manager_state.Freq.ToString() });
            result.Add(new string[] { " T, град С°", states.LPA_Work_Manager_state.Tempr.ToString() });
            result.Add(new string[] { "Текущее состояние ЛУМ", "" });
            string state = "";
            // Any State value not listed in the switch leaves state as an empty string, so the
            // state row then prints with an empty value.
            switch (states.LPA_Work_Manager_state.State)
            {
                case Device_t.lpa_state_e.LPA_OFF_AFTER_FAULT:
                    state = "ЛУМ выключился после сбоя";
                    break;
                case Device_t.lpa_state_e.LPA_TRIES_TO_TURN_ON:
                    state = "ЛУМ пытается включиться";
                    break;
                case Device_t.lpa_state_e.LPA_CHECKS_STATE_AFTER_FAULT:
                    state = "ЛУМ проверяет параметры после сбоя";
                    break;
                case Device_t.lpa_state_e.LPA_OK:
                    state = "ЛУМ в порядке";
                    break;
                case Device_t.lpa_state_e.LPA_WARN:
                    state = "предупреждение ЛУМ";
                    break;
            }
            result.Add(new string[] { " Состояние", state });
            // Only flag indices 2 to 7, 9, 10 and 12 are reported, each as its own row, and the
            // other indices are skipped. Every reported flag row carries the state text from the
            // switch above as its value.
            bool[] af_Fouls = states.LPA_Work_Manager_state.GetBoolFlags();
            if (af_Fouls[2])
            {
                result.Add(new string[] { " Высокая температура ЛУМ", state });
            }
            if (af_Fouls[3])
            {
                result.Add(new string[] { " Низкое напряжение передачи ЛУМ", state });
            }
            if (af_Fouls[4])
            {
                result.Add(new string[] { " Завышено напряжение передачи ЛУМ", state });
            }
            if (af_Fouls[5])
            {
                result.Add(new string[] { " Низкая нагрузка ЛУМ", state });
            }
            if (af_Fouls[6])
            {
                result.Add(new string[] { " Завышена нагрузка ЛУМ", state });
            }
            if (af_Fouls[7])
            {
                result.Add(new string[] { " Сработала защита", state });
            }
            if (af_Fouls[9])
            {
                result.Add(new string[] { " Низкое входное напряжение ЛУМ", state });
            }
            if (af_Fouls[10])
            {
                result.Add(new string[] { " Завышено входное напряжение ЛУМ", state });
            }
            if (af_Fouls[12])
            {
                result.Add(new string[] { " Завышен ток ЛУМ", state });
            }
        }


        /// <summary>
        /// Добавление в результирующий массив общих состояний, связанных с устройством Fpa Indi Driver
        /// </summary>
        private void GetStates_Common_FpaIndi(List<String[]> result, Device_t.FpaIndiDriverStates states)
        {
            // The panel has two services. Transmit (ПРД) reads index 0 of Display and Section, and
            // receive (ПРМ) reads index 1, with the same row layout for both.
            result.Add(new string[] { "Индикация фронтальной панели аппарата", "" });
            result.Add(new string[] { "Служба ПРД", "" });
            // There are 32 command LEDs per service. Bit i of the service's Display word prints as
            // LED i+1 with the value "1" or "0".
            ushort bitNum = 32;
            result.Add(new string[] { "Светодиоды команд", "" });
            string CS1, CS2;
            for (int i = 0; i < bitNum; i++)
            {
                // For example, a Display[0,0,0] value of 0x00000003 shows LEDs 1 and 2 lit and
                // LEDs 3 to 32 off.
                bool sts = (states.Display[0, 0, 0] & (1 << i)) != 0 ? true : false;
                result.Add(new string[] { " №" + (i + 1).ToString(), sts ? "1" : "0" });
            }
            result.Add(new string[] { "Контрольный сигнал", "" });
            // Bit 0 of CS is control signal 1 and bit 1 is control signal 2. For example, CS =
            // 0x02 prints КС1 absent and КС2 present.
            if ((states.Section[0, 0].CS & 0x01) > 0)
                CS1 = "Присутствует";
            else
                CS1 = "Oтсутствует";
            result.Add(new string[] { " КC1", CS1 });
            if ((states.Section[0, 0].CS & 0x02) > 0)
                CS2 = "Присутствует";
            else
                CS2 = "Oтсутствует";
            result.Add(new string[] { " КC2", CS2 });
            result.Add(new string[] { "Служба ПРМ", "" });
            result.Add(new string[] { "Светодиоды команд", "" });
            for (int i = 0; i < bitNum; i++)
            {
                // The receive service repeats the transmit layout using the second index of
                // Display and Section.
                bool sts = (states.Display[1, 0, 0] & (1 << i)) != 0 ? true : false;
                result.Add(new string[] { " №" + (i + 1).ToString(), sts ? "1" : "0" });
            }
            result.Add(new string[] { "Контрольный сигнал", "" });
            if ((states.Section[1, 0].CS & 0x01) > 0)
                CS1 = "Присутствует";
            else
                CS1 = "Oтсутствует";
            result.Add(new string[] { " КC1", CS1 });
            if ((states.Section[1, 0].CS & 0x02) > 0)
                CS2 = "Присутствует";
            else
                CS2 = "Oтсутствует";
            result.Add(new string[] { " КC2", CS2 });
        }


        /// <summary>
        /// Добавление в результирующий массив общих состояний, связанных с устройством FPA Lcd Driver
        /// </summary>
        private void GetStates_Common_FpaLcd(List<String[]> result, Device_t.FpaLcdDriverStates_t states)
        {
            // LCD driver fields print raw, with their field names as labels and no unit
            // conversion.
            result.Add(new string[] { "LCD фронтальной панели аппарата", "" });
            result.Add(new string[] { " rx_guard_pow", states.FPA_Lcd_driver_state.rx_guard_pow.ToString() });
            result.Add(new string[] { " rx_guard_snr", states.FPA_Lcd_driver_state.rx_guard_snr.ToString() });
            result.Add(new string[] { " tx_out_lvl", states.FPA_Lcd_driver_state.tx_out_lvl.ToString() });
            result.Add(new string[] { " opp_rx_guard_snr", states.FPA_Lcd_driver_state.opp_rx_guard_snr.ToString() });
            result.Add(new string[] { " opp_rx_guard_pow", states.FPA_Lcd_driver_state.opp_rx_guard_pow.ToString() });
            result.Add(new string[] { " opp_tx_out_scale", states.FPA_Lcd_driver_state.opp_tx_out_scale.ToString() });
            result.Add(new string[] { " opp_last_rxd_com", states.FPA_Lcd_driver_state.opp_last_rxd_com.ToString() });
            result.Add(new string[] { " opp_last_txd_com", states.FPA_Lcd_driver_state.opp_last_txd_com.ToString() });
            result.Add(new string[] { " opp_rxd_com_cnt", states.FPA_Lcd_driver_state.opp_rxd_com_cnt.ToString() });
            result.Add(new string[] { " opp_txd_com_cnt", states.FPA_Lcd_driver_state.opp_txd_com_cnt.ToString() });
            // Only the first two debug counters are printed, whatever the length of dbg_cntr.
            result.Add(new string[] { " dbg_cntr[0]", states.FPA_Lcd_driver_state.dbg_cntr[0].ToString() });
            result.Add(new string[] { " dbg_cntr[1]", states.FPA_Lcd_driver_state.dbg_cntr[1].ToString() });
        }


        #endregion



        #region Параметры устройства (ХВРП)

        /// <summary>
        /// Получение таблицы параметров ХВРП блока для печати
        /// </summary>
        private List<string[]> GetHWRP(byte addr)
        {
            // hwrp stays null when the address has no structure-version entry or no
            // hardware-parameter entry. In that case the dispatch below is skipped and an empty
            // list is returned.
            BlockSettingsAbstract hwrp = null;
            if (device.DictBlockStructureVersion.ContainsKey(addr))
            {
                Dictionary<byte, BlockSettingsAbstract> blocksettings = device.GetActualSettings();
                Device_t.StructuresVersion vers = device.DictBlockStructureVersion[addr];
                int generalized_settings_ver = vers.GetGeneralizedSettingsVer();
                // The block is taken from BlockHWRParametersDict whatever the generalized settings
                // version is. GetHWRP_LPA does switch on that version.
                blocksettings = device.BlockHWRParametersDict;
                    if (blocksettings.ContainsKey(addr))
                    {
                        hwrp = blocksettings[addr];
                    }
            }

            List<string[]> output = new List<string[]>();
            // Both device type and subtype are decoded from the address byte alone, not from
            // stored settings.
            Utils.t_cbnt_ntwrk_dev_type dev_type = (Utils.t_cbnt_ntwrk_dev_type)Device_t.CBNT_NTWRK_DEV_TYPE_GET(addr);
            Utils.t_cbnt_ntwrk_dev_subtype dev_subtype = Device_t.GetDeviceSubTypeFromDevAdd(addr);
            // Only two combinations produce rows. An RXTX device with the HF-channel subtype goes
            // to the КЕДР-2 builder with the block found above. A COMMON device with the LPA
            // subtype goes to GetHWRP_LPA, which looks up its own settings. Any other combination
            // returns the empty list.
            if (hwrp != null)
                switch (dev_type)
                {
                    case Utils.t_cbnt_ntwrk_dev_type.RXTX:
                        if (dev_subtype == Utils.t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_RX_TX_HF_CHANNEL)
                        {
                            output = GetHWRP_RxHF_Kedr2(addr, hwrp);
                        }
                        break;
                    case Utils.t_cbnt_ntwrk_dev_type.COMMON:
                        if (dev_subtype == Utils.t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_LPA)
                        {
                            output = GetHWRP_LPA(addr);
                        }
                        break;
                }

            // The result is never null; the caller gets an empty list when nothing matched.
            return output;
        }


        /// <summary>
        /// Получение таблицы параметров ХВРП устройства КЕДР-2 для печати
        /// </summary>
        private List<string[]> GetHWRP_RxHF_Kedr2(byte addr, BlockSettingsAbstract hwrp)
        {
            // Every field uses the same pattern: build an identity with -1 for both extra
            // arguments, call GetSettingsField, and add a row only if the field exists. Section
            // headers are added unconditionally, so a block lacking all fields still prints both
            // headers.
            object res;
            bool exist;
            IdentityStruct identity;
            List<string[]> output = new List<string[]>();

            //Передатчик
            output.Add(new string[] { "Передатчик", "" });
            //Усиление в канале I
            identity = new IdentityStruct(Device_t.enum_rxtx_hf_settings_identity.TX_SCALE_I, -1, -1);
            exist = hwrp.GetSettingsField(identity, out res);
            if (exist)
            {
                // The value prints through the boxed object's ToString, so its format follows
                // whatever type the settings block stored.
                output.Add(new string[] { "  Усиление в канале I", res.ToString() });
            }

            //Усиление в канале Q
            identity = new IdentityStruct(Device_t.enum_rxtx_hf_settings_identity.TX_SCALE_Q, -1, -1);
            exist = hwrp.GetSettingsField(identity, out res);
            if (exist)
            {
                output.Add(new string[] { "  Усиление в канале Q", res.ToString() });
            }

            //Частотный сдвиг
            identity = new IdentityStruct(Device_t.enum_rxtx_hf_settings_identity.TX_FREQ_SHIFT, -1, -1);
            exist = hwrp.GetSettingsField(identity, out res);
            if (exist)
            {
                output.Add(new string[] { "  Частотный сдвиг", res.ToString() });
            }

            //Регистр фазы 1
            identity = new IdentityStruct(Device_t.enum_rxtx_hf_settings_identity.TX_DDS_PHASE_REG0CORR, -1, -1);
            exist = hwrp.GetSettingsField(identity, out res);
            if (exist)
            {
                output.Add(new string[] { "  Регистр фазы 1", res.ToString() });
            }

            //Регистр фазы 2
            identity = new IdentityStruct(Device_t.enum_rxtx_hf_settings_identity.TX_DDS_PHASE_REG2CORR, -1, -1);
            exist = hwrp.GetSettingsField(identity, out res);
            if (exist)
            {
                output.Add(new string[] { "  Регистр фазы 2", res.ToString() });
            }


            //Приемник
            output.Add(new string[] { "Приемник", "" });

            //Частотный сдвиг
            identity = new IdentityStruct(Device_t.enum_rxtx_hf_settings_identity.RX_FREQ_SHIFT, -1, -1);
            exist = hwrp.GetSettingsField(identity, out res);
            if (exist)
            {
                output.Add(new string[] { "  Частотный сдвиг", res.ToString() });
            }

            //Регистр фазы 1
            identity = new IdentityStruct(Device_t.enum_rxtx_hf_settings_identity.RX_DDS_PHASE_REG0CORR, -1, -1);
            exist = hwrp.GetSettingsField(identity, out res);
            if (exist)
            {
                output.Add(new string[] { "  Регистр фазы 1", res.ToString() });
            }

            //Регистр фазы 2
            identity = new IdentityStruct(Device_t.enum_rxtx_hf_settings_identity.RX_DDS_PHASE_REG2CORR, -1, -1);
            exist = hwrp.GetSettingsField(identity, out res);
            if (exist)
            {
                output.Add(new string[] { "  Регистр фазы 2", res.ToString() });
            }

            //Отношение сигнал/шум ниже допустимого
            identity = new IdentityStruct(Device_t.enum_rxtx_hf_settings_identity.SNR_THRESHOLD, -1, -1);
            exist = hwrp.GetSettingsField(identity, out res);
            if (exist)
            {
                output.Add(new string[] { "  Отношение сигнал/шум ниже допустимого", res.ToString() });
            }

            //Выдержка времени установки сигнала "Пропадание КС", мс
            identity = new IdentityStruct(Device_t.enum_rxtx_hf_settings_identity.NO_RX_FAULT_SET_TIMEOUT_MS, -1, -1);
            exist = hwrp.GetSettingsField(identity, out res);
            if (exist)
            {
                // The firmware version of this block decides how the timeout is decoded. If the
                // lookup throws, a default-constructed version is compared instead.
                Device_t.FirmwareVersion fw;
                try
                {
                    fw = Device_t.Instance.BlocksFirmwareDict[addr];
                }
                catch
                {
                    fw = new Device_t.FirmwareVersion();
                }
                // _bit30 is true when CompareFirmwareVer ranks the block's firmware at or above
                // the given version string.
                bool _bit30 = (fw.CompareFirmwareVer("1.0.2-2.11.0.0/0") >= 0);
                // This is an unboxing cast, so the stored field must be a boxed UInt16; any other
                // boxed type throws InvalidCastException.
                ushort num = (System.UInt16)res;
                // Bit 15 acts as a flag. When the raw value is above 32768 and the firmware is new
                // enough, the flag is removed and the rest is the timeout: 0x8000 + 2000 = 34768
                // prints 2000. Any other case, including exactly 32768, prints a fixed 5000.
                if (num > (1 << 15) & _bit30)
                    num -= (1 << 15);
                else
                    num = 5000;
                output.Add(new string[] { "  Выдержка времени установки сигнала \"Пропадание КС\", мс", num.ToString() });
            }

            //Выдержка времени возврата сигнала "Пропадание КС", мс
            identity = new IdentityStruct(Device_t.enum_rxtx_hf_settings_identity.NO_RX_RECOVER_TIMEOUT_MS, -1, -1);
            exist = hwrp.GetSettingsField(identity, out res);
            if (exist)
            {
                Device_t.FirmwareVersion fw;
                try
                {
                    fw = Device_t.Instance.BlocksFirmwareDict[addr];
                }
                catch
                {
                    fw = new Device_t.FirmwareVersion();
                }
                bool _bit30 = (fw.CompareFirmwareVer("1.0.2-2.11.0.0/0") >= 0);
                ushort num = (System.UInt16)res;
                // This uses the same bit-15 rule as the set timeout, but with a fixed value of
                // 30000. For example, a raw 42768 on new firmware prints 10000, and a raw 1000
                // prints 30000.
                if (num > (1 << 15) & _bit30)
                    num -= (1 << 15);
                else
                    num = 30000;
                output.Add(new string[] { "  Выдержка времени возврата сигнала \"Пропадание КС\", мс", num.ToString() });
            }
            return output;
        }


        /// <summary>
        /// Получение таблицы параметров ХВРП устройства ПВЗУ-2 для печати
        /// </summary>
        private List<string[]> GetHWRP_RxHF_Pvzu2(byte addr, BlockSettingsAbstract hwrp)
        {
            object res;
            bool exist;
            IdentityStruct identity;
            List<string[]> output = new List<string[]>();

            // The actual settings for this address decide which hardware-parameter rows appear. A
            // packed register is shown only while the actual-settings block lacks the matching
            // field (DT_EDGE_FALLING, RX_COMP_MAIN or RX_COMP_COARSE).
            Dictionary<byte, BlockSettingsAbstract> actualsettings;
            actualsettings = device.GetActualSettings();
            BlockSettingsAbstract block_setting = null;
            // TryGetValue leaves block_setting null when the address is missing, and every check
            // below treats null the same as a missing field.
            actualsettings.TryGetValue(addr, out block_setting);
            //Передатчик
            output.Add(new string[] { "Передатчик", "" });
            //Усиление в канале I
            identity = new IdentityStruct(Device_t.enum_rxtx_hf_settings_identity.TX_SCALE_I, -1, -1);
            exist = hwrp.GetSettingsField(identity, out res);
            if (exist)
            {
                output.Add(new string[] { "  Усиление в канале I", res.ToString() });
            }

            //Усиление в канале Q
            identity = new IdentityStruct(Device_t.enum_rxtx_hf_settings_identity.TX_SCALE_Q, -1, -1);
            exist = hwrp.GetSettingsField(identity, out res);
            if (exist)
            {
                output.Add(new string[] { "  Усиление в канале Q", res.ToString() });
            }

            //Регистр фазы 1
            if ((block_setting == null) || (!block_setting.ExistSettingsField(Device_t.enum_rxtx_hf_settings_identity.DT_EDGE_FALLING, -1,-1)))
            {
                identity = new IdentityStruct(Device_t.enum_rxtx_hf_settings_identity.TX_DDS_PHASE_REG0CORR, -1, -1);
                exist = hwrp.GetSettingsField(identity, out res);
                if (exist)
                {
                    // The register holds two byte values. BitConverter byte order follows the
                    // machine's endianness, so on little-endian hardware 0x0305 prints dТсп 5 and
                    // dТфр 3. The cast requires the field to be a boxed short.
                    Byte[] Tdc = BitConverter.GetBytes((short)res);
                    byte Tcp = Tdc[0];
                    byte Tvg = Tdc[1];
                    output.Add(new string[] { "  dТсп", Tcp.ToString() });
                    output.Add(new string[] { "  dТфр", Tvg.ToString() });
                }
            }

            //Приемник
            output.Add(new string[] { "Приемник", "" });

            // Both receiver comparator registers are printed only when HasCommands returns false
            // and the actual-settings block has no RX_COMP_MAIN field. Otherwise only the receiver
            // header is added.
            bool is_settings_no_cmd = device.HasCommands();
            if (!is_settings_no_cmd && ((block_setting == null) || (!block_setting.ExistSettingsField(Device_t.enum_rxtx_hf_settings_identity.RX_COMP_MAIN, -1, -1))))
            {
                //Регистр setting1
                identity = new IdentityStruct(Device_t.enum_rxtx_hf_settings_identity.RX_DDS_PHASE_REG0CORR, -1, -1);
                exist = hwrp.GetSettingsField(identity, out res);
                if (exist && ((block_setting == null) || (!block_setting.ExistSettingsField(Device_t.enum_rxtx_hf_settings_identity.RX_COMP_MAIN, -1, -1))))
                {
                    short tmp = (short)res;
                    // The low 10 bits are the threshold and the top 6 bits are the hysteresis. For
                    // example, 0x1432 gives threshold 50 and hysteresis 5. The hysteresis shift
                    // acts on the signed value, so when bit 15 is set the upper bits fill with
                    // ones before the cast to ushort.
                    UInt16 Port = (ushort)((ushort)(tmp << 6) >> 6);
                    UInt16 hysttrs = (ushort)(tmp >> 10);
                    output.Add(new string[] { "  Гистерезис компаратора основного приемника («К.ОСН»), мВ", hysttrs.ToString(), });
                    output.Add(new string[] { "  Порог компаратора основного приемника («К.ОСН»), мВ", Port.ToString(), });
                }

                //Регистр setting2
                identity = new IdentityStruct(Device_t.enum_rxtx_hf_settings_identity.RX_DDS_PHASE_REG2CORR, -1, -1);
                exist = hwrp.GetSettingsField(identity, out res);
                if (exist && ((block_setting == null) || (!block_setting.ExistSettingsField(Device_t.enum_rxtx_hf_settings_identity.RX_COMP_COARSE, -1, -1))))
                {
                    short tmp = (short)res;
                    // This uses the same 10/6 bit layout as setting1, but masking and shifting the
                    // unsigned value keeps the threshold in 0 to 1023 and the hysteresis in 0 to
                    // 63.
                    UInt16 Port = (ushort)((ushort)tmp & 1023);   // маска для удаления старших 6 бит, 1023 = 00001111111111;
                    UInt16 hysttrs = (ushort)((ushort)tmp >> 10);
                    output.Add(new string[] { "  Гистерезис компаратора грубого приёмника («К.ГРУБ»), мВ", hysttrs.ToString(), });
                    output.Add(new string[] { "  Порог компаратора грубого приёмника («К.ГРУБ»), мВ", Port.ToString(), });
                }
            }

            return output;
        }


        /// <summary>
        /// Получение таблицы параметров ХВРП устройства LPA для печати
        /// </summary>
        private List<string[]> GetHWRP_LPA(byte addr)
        {
            object res;
            bool exist;
            IdentityStruct identity;
            List<string[]> output = new List<string[]>();

            // actlsettings_block holds the actual-settings block for this address, or null if the
            // address has none. It feeds the fallback rows at the end.
            BlockSettingsAbstract actlsettings_block = null;
            Dictionary<byte, BlockSettingsAbstract> actualsettings;
            actualsettings = device.GetActualSettings();
            if (actualsettings.ContainsKey(addr))
            {
                actlsettings_block = actualsettings[addr];
            }


            // The hardware-parameter source depends on the generalized settings version. Version 0
            // reuses the actual settings, and version 1 uses BlockHWRParametersDict. Any other
            // version, or a missing version entry, leaves hwrp_block null.
            BlockSettingsAbstract hwrp_block = null;
            if (device.DictBlockStructureVersion.ContainsKey(addr))
            {
                Device_t.StructuresVersion vers = device.DictBlockStructureVersion[addr];
                int generalized_settings_ver = vers.GetGeneralizedSettingsVer();
                switch (generalized_settings_ver)
                {
                    case 0:
                        actualsettings = device.GetActualSettings();
                        if (actualsettings.ContainsKey(addr))
                        {
                            hwrp_block = actualsettings[addr];
                        }
                        break;
                    case 1:
                        if (device.BlockHWRParametersDict.ContainsKey(addr))
                        {
                            hwrp_block = device.BlockHWRParametersDict[addr];
                        }
                        break;
                }
            }



            output.Add(new string[] { "Калибровка датчиков ЛУМ", "", });


            identity = new IdentityStruct(Device_t.t_lpa_work_manager_settings_nt_enum.U_LPA_coeff, -1, -1);
            exist = hwrp_block.GetSettingsField(identity, out res);
            if (exist)
            {
                // The LPA coefficients print through the object's ToString. The LF and input
                // coefficients below are unboxed as float, so those fields must hold boxed floats.
                output.Add(new string[] { "  Коэффициент напряжения ЛУМ", res.ToString() });
            }

            identity = new IdentityStruct(Device_t.t_lpa_work_manager_settings_nt_enum.I_LPA_coeff, -1, -1);
            exist = hwrp_block.GetSettingsField(identity, out res);
            if (exist)
            {
                output.Add(new string[] { "  Коэффициент тока ЛУМ", res.ToString() });
            }


            output.Add(new string[] { "Калибровка датчиков ЛФ", "" });

            identity = new IdentityStruct(Device_t.t_lpa_work_manager_settings_nt_enum.U_LF_coeff_1, -1, -1);
            exist = hwrp_block.GetSettingsField(identity, out res);
            if (exist)
            {
                // Float ToString uses the current culture, so the decimal separator in the printed
                // report follows the system locale.
                output.Add(new string[] { "  Коэффициент Uлф1", ((float)res).ToString() });
            }

            identity = new IdentityStruct(Device_t.t_lpa_work_manager_settings_nt_enum.U_LF_coeff_2, -1, -1);
            exist = hwrp_block.GetSettingsField(identity, out res);
            if (exist)
            {
                output.Add(new string[] { "  Коэффициент Uлф2", ((float)res).ToString() });
            }

            identity = new IdentityStruct(Device_t.t_lpa_work_manager_settings_nt_enum.I_LF_coeff, -1, -1);
            exist = hwrp_block.GetSettingsField(identity, out res);
            if (exist)
            {
                output.Add(new string[] { "  Коэффициент Iлф", ((float)res).ToString() });
            }

            identity = new IdentityStruct(Device_t.t_lpa_work_manager_settings_nt_enum.I_LF_coeff_0, -1, -1);
            exist = hwrp_block.GetSettingsField(identity, out res);
            if (exist)
            {
                output.Add(new string[] { "  Коэффициент Iлф0", ((float)res).ToString() });
            }

            identity = new IdentityStruct(Device_t.t_lpa_work_manager_settings_nt_enum.U_in_coeff, -1, -1);
            exist = hwrp_block.GetSettingsField(identity, out res);
            if (exist)
            {
                output.Add(new string[] { "  Коэффициент Uвх", ((float)res).ToString() });
            }

            identity = new IdentityStruct(Device_t.t_lpa_work_manager_settings_nt_enum.U_in_coeff_0, -1, -1);
            exist = hwrp_block.GetSettingsField(identity, out res);
            if (exist)
            {
                output.Add(new string[] { "  Коэффициент Uвх0", ((float)res).ToString() });
            }



            // This second pass reads the same coefficients through the actual-settings identities.
            // It prints one only when the hardware-parameter block is null or lacks the matching
            // field, so each coefficient appears at most once. With version 1 and U_LF_coeff_1
            // present in hardware parameters, only the indented row above is shown. Fallback rows
            // carry no leading spaces and follow the ЛФ section.
            identity = new IdentityStruct(Device_t.enum_lpa_work_manager_identity.U_LF_COEFF_1, -1, -1);
            exist = actlsettings_block.GetSettingsField(identity, out res);
            if (exist && ((hwrp_block == null) || (!hwrp_block.ExistSettingsField(Device_t.t_lpa_work_manager_settings_nt_enum.U_LF_coeff_1, -1, -1))))
            {
                output.Add(new string[] { "Коэффициент Uлф1", ((float)res).ToString() });
            }

            identity = new IdentityStruct(Device_t.enum_lpa_work_manager_identity.U_LF_COEFF_2, -1, -1);
            exist = actlsettings_block.GetSettingsField(identity, out res);
            if (exist && ((hwrp_block == null) || (!hwrp_block.ExistSettingsField(Device_t.t_lpa_work_manager_settings_nt_enum.U_LF_coeff_2, -1, -1))))
            {
                output.Add(new string[] { "Коэффициент Uлф2", ((float)res).ToString() });
            }

            identity = new IdentityStruct(Device_t.enum_lpa_work_manager_identity.I_LF_COEFF, -1, -1);
            exist = actlsettings_block.GetSettingsField(identity, out res);
            if (exist && ((hwrp_block == null) || (!hwrp_block.ExistSettingsField(Device_t.t_lpa_work_manager_settings_nt_enum.I_LF_coeff, -1, -1))))
            {
                output.Add(new string[] { "Коэффициент Iлф", ((float)res).ToString() });
            }

            identity = new IdentityStruct(Device_t.enum_lpa_work_manager_identity.I_LF_COEFF_0, -1, -1);
            exist = actlsettings_block.GetSettingsField(identity, out res);
            if (exist && ((hwrp_block == null) || (!hwrp_block.ExistSettingsField(Device_t.t_lpa_work_manager_settings_nt_enum.I_LF_coeff_0, -1, -1))))
            {
                output.Add(new string[] { "Коэффициент Iлф0", ((float)res).ToString() });
            }

            identity = new IdentityStruct(Device_t.enum_lpa_work_manager_identity.U_IN_COEFF, -1, -1);
            exist = actlsettings_block.GetSettingsField(identity, out res);
            if (exist && ((hwrp_block == null) || (!hwrp_block.ExistSettingsField(Device_t.t_lpa_work_manager_settings_nt_enum.U_in_coeff, -1, -1))))
            {
                output.Add(new string[] { "Коэффициент Uвх", ((float)res).ToString() });
            }

            identity = new IdentityStruct(Device_t.enum_lpa_work_manager_identity.U_IN_COEFF_0, -1, -1);
            exist = actlsettings_block.GetSettingsField(identity, out res);
            if (exist && ((hwrp_block == null) || (!hwrp_block.ExistSettingsField(Device_t.t_lpa_work_manager_settings_nt_enum.U_in_coeff_0, -1, -1))))
            {
                output.Add(new string[] { "Коэффициент Uвх0", ((float)res).ToString() });
            }
            // Rows are returned in calibration order: the LPA header and its coefficients, then
            // the ЛФ header with LF and input coefficients, then any fallback rows.
            return output;
        }

        #endregion
    }
}
