/*
 * Turns device settings into report rows. Each row is a two-string array: cell 0 holds the label
 * and cell 1 holds the value text. GetSettings takes the block type from the address and calls a
 * set of per-block helpers. Each helper reads single fields from a BlockSettingsAbstract through
 * GetSettingsField, using IdentityStruct keys, and adds a row only when the read succeeds and the
 * value has the expected type. GetSettingsFromConfigurator works separately on a flat configurator
 * dictionary and groups its rows into transmit, timer, receive and МИР sections. The helpers share
 * the class's device object and Device_t.Instance for dictionaries keyed by block address.
 */
using CommClassLib.Device;
using CommClassLib.Utils;
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Net;
using System.Windows.Forms;
using static CommClassLib.Device.Device_t;

namespace CommClassLib.ReportManager
{
    /// <summary>
    /// Класс служит для подготовки данных отчета об установленных параметрах устройства
    /// </summary>
    public partial class ReportManager
    {
        /// <summary>
        /// Reads every configurator entry once and sorts it into one of four section lists. Each
        /// entry is matched by the runtime type and value of PoleIdentity, and some branches also
        /// check Param1/Param2. Entries that match no branch are left out. The sections are always
        /// joined as transmit, timers, receive, МИР, whatever order the dictionary yields. Inside a
        /// section, rows keep the dictionary's enumeration order. Each value is cast to the array
        /// type its branch expects, so a value stored with another array type fails at the cast.
        /// </summary>
        private List<string[]> GetSettingsFromConfigurator(Dictionary<CommClassLib.Device.IdentityStruct, object> Settings)
        {
            List<string[]> list = new List<string[]>();
            // Three sections get their header row first, so the header comes before any rows added
            // in the loop. A header's value cell is left null. The timers section has no header.
            List<string[]> TxSettingsList = new List<string[]>();
            string[] strLine_Header1 = new string[2];
            string[] strLine_Header2 = new string[2];
            string[] strLine_Header_RXmir = new string[2];
            List<string[]> TimersDisaHfButb = new List<string[]>();
            List<string[]> RxSettingsList = new List<string[]>();
            List<string[]> RxMirSettingsList = new List<string[]>();
            strLine_Header1[0] = "Параметры ПЕРЕДАЧИ сигналов команд";
            TxSettingsList.Add(strLine_Header1);

            strLine_Header2[0] = "Параметры ПРИЕМА сигналов команд (ВЫХ)";
            RxSettingsList.Add(strLine_Header2);

            strLine_Header_RXmir[0] = "Параметры ПРИЕМА сигналов команд (МИР)";
            RxMirSettingsList.Add(strLine_Header_RXmir);

            // The branches form one else-if chain, so the first match wins and each entry adds at
            // most one row.
            foreach (var settPos in Settings)
            {
                // The is-check comes first and && short-circuits. A key whose identity belongs to
                // a different enum therefore cannot match just because its numeric value is equal.
                if ((settPos.Key.PoleIdentity is Device_t.enum_rxtx_hf_settings_identity) && ((Device_t.enum_rxtx_hf_settings_identity)settPos.Key.PoleIdentity == Device_t.enum_rxtx_hf_settings_identity.COMMAND_LONG))
                {
                    string[] strLine = new string[2];
                    var longCmdIsO = (bool[])settPos.Value;

                    // The value cell starts null, and += on a null string acts like concatenation
                    // with an empty string. Example: {true, false} gives "№1=I  №2=O  ", with the
                    // trailing two spaces kept. An empty array leaves the value cell null.
                    for (int i = 0; i < longCmdIsO.Length; i++)
                    {
                        strLine[1] += "№" + (i + 1).ToString() + "=";
                        strLine[1] += longCmdIsO[i] == true ? "I" : "O";
                        strLine[1] += "  ";
                    }

                    strLine[0] = "Длительная команда";
                    TxSettingsList.Add(strLine);
                }
                else if ((settPos.Key.PoleIdentity is Device_t.t_input_state_scan_settings_nt_enum) && ((Device_t.t_input_state_scan_settings_nt_enum)settPos.Key.PoleIdentity == Device_t.t_input_state_scan_settings_nt_enum.ANTIBOUNCE_PERIOD))
                {
                    string[] strLine = new string[2];
                    // Antibounce values come as ushort[] and are printed as plain numbers, one
                    // numbered entry per input.
                    var antibouncIsO = (ushort[])settPos.Value;

                    for (int i = 0; i < antibouncIsO.Length; i++)
                    {
                        strLine[1] += "№" + (i + 1).ToString() + "=";
                        strLine[1] += antibouncIsO[i].ToString();
                        strLine[1] += "  ";
                    }

                    strLine[0] = "Задержка начала передачи сигнала команды после фиксации управляющего воздействия (диапазон 1 - 10  с шагом 1 мс)";
                    TxSettingsList.Add(strLine);
                }
                else if ((settPos.Key.PoleIdentity is Device_t.enum_rxtx_hf_settings_identity) && ((Device_t.enum_rxtx_hf_settings_identity)settPos.Key.PoleIdentity == Device_t.enum_rxtx_hf_settings_identity.COMMAND_DURATION) &&
                    (settPos.Key.Param1 is Utils.t_cbnt_ntwrk_dev_type) && ((Utils.t_cbnt_ntwrk_dev_type)settPos.Key.Param1 == Utils.t_cbnt_ntwrk_dev_type.RXTX) &&
                    (settPos.Key.Param2 is Utils.t_cbnt_ntwrk_dev_subtype) && ((Utils.t_cbnt_ntwrk_dev_subtype)settPos.Key.Param2 == Utils.t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_RX_TX_HF_CHANNEL))
                {
                    // Matches COMMAND_DURATION only for keys tagged as an RXTX device with the
                    // HF-channel subtype. Keys with the same identity but another device type or
                    // subtype fall through the chain.
                    string[] strLine = new string[2];
                    var commDrtn = (byte[])settPos.Value;

                    for (int i = 0; i < commDrtn.Length; i++)
                    {
                        // Each byte is an index into COM_DRTN_STR. An index at or past the table
                        // length is skipped with no placeholder, so the numbering shows a gap: for
                        // {0, 99, 1} with a shorter table, only №1 and №3 appear.
                        if (commDrtn[i] < Device_t.COM_DRTN_STR.Length)
                        {
                            strLine[1] += "№" + (i + 1).ToString() + "=";
                            strLine[1] += Device_t.COM_DRTN_STR[commDrtn[i]].ToString();
                            strLine[1] += "  ";
                        }
                    }

                    strLine[0] = "Продолжительность передачи сигнала команды, диапазон 30 - 100 с шагом 10 мс - СФС (среда передачи ВЧ)";
                    TxSettingsList.Add(strLine);
                }
                else if ((settPos.Key.PoleIdentity is Device_t.enum_rxtx_dgtl_settings_identity) && ((Device_t.enum_rxtx_dgtl_settings_identity)settPos.Key.PoleIdentity == Device_t.enum_rxtx_dgtl_settings_identity.COM_DRTN))
                {
                    string[] strLine = new string[2];
                    // Digital command durations are listed per channel and command-unit pair. Each
                    // such key adds its own row rather than being merged into one row.
                    var commDrtnDgtl = (byte[])settPos.Value;

                    for (int i = 0; i < commDrtnDgtl.Length; i++)
                    {
                        // Same bounds check as the HF branch, but indices go into
                        // STR_DGTL_RX_COM_DRTN_ARR. Out-of-range bytes are skipped and leave a gap
                        // in the numbering.
                        if (commDrtnDgtl[i] < Device_t.STR_DGTL_RX_COM_DRTN_ARR.Length)
                        {
                            strLine[1] += "№" + (i + 1).ToString() + "=";
                            strLine[1] += Device_t.STR_DGTL_RX_COM_DRTN_ARR[commDrtnDgtl[i]].ToString();
                            strLine[1] += "  ";
                        }
                    }

                    // Both key parameters are shown 1-based: Param2 = 0 and Param1 = 2 give
                    // "ЦКС/ЦКУ №1 … канал №3".
                    strLine[0] = "Продолжительность передачи сигнала команды - ЦКС/ЦКУ №" + ((byte)settPos.Key.Param2 + 1).ToString() + "  (среда передачи ВОЛС/MUX), канал №" + ((int)settPos.Key.Param1 + 1).ToString();
                    TxSettingsList.Add(strLine);
                }
                else if ((settPos.Key.PoleIdentity is Device_t.t_input_state_scan_settings_nt_enum) && ((Device_t.t_input_state_scan_settings_nt_enum)settPos.Key.PoleIdentity == Device_t.t_input_state_scan_settings_nt_enum.DISA_PERIOD))
                {
                    string[] strLine = new string[2];
                    // Block periods go to the timers list, which is joined between the transmit
                    // and receive sections.
                    var disaPeriod = (int[])settPos.Value;

                    for (int i = 0; i < disaPeriod.Length; i++)
                    {
                        strLine[1] += "№" + (i + 1).ToString() + "=";
                        strLine[1] += disaPeriod[i].ToString();
                        strLine[1] += "  ";
                    }

                    strLine[0] = "Задержка повторной передачи команд";
                    TimersDisaHfButb.Add(strLine);
                }
                else if ((settPos.Key.PoleIdentity is Device_t.t_relay_driver_settings_nt_enum) && ((Device_t.t_relay_driver_settings_nt_enum)settPos.Key.PoleIdentity == Device_t.t_relay_driver_settings_nt_enum.RELAY_ON_DELAY_MS_0) &&
                    (settPos.Key.Param1 is Utils.t_cbnt_ntwrk_dev_type) && ((Utils.t_cbnt_ntwrk_dev_type)settPos.Key.Param1 == Utils.t_cbnt_ntwrk_dev_type.COMMON))
                {
                    // Relay-on delays keyed with device type COMMON belong to the ВЫХ receive
                    // section. The same identity keyed with ERM is handled further down and goes
                    // to the МИР section.
                    string[] strLine = new string[2];
                    var onDelay = (int[])settPos.Value;
                    for (int i = 0; i < onDelay.Length; i++)
                    {
                        strLine[1] += "№" + (i + 1).ToString() + "=";
                        strLine[1] += onDelay[i].ToString();
                        strLine[1] += "  ";
                    }

                    strLine[0] = "Время задержки на включение выходного реле, диапазон 0-1500, с шагом 1 мс";
                    RxSettingsList.Add(strLine);
                }
                else if ((settPos.Key.PoleIdentity is Device_t.t_relay_driver_settings_nt_enum) && ((Device_t.t_relay_driver_settings_nt_enum)settPos.Key.PoleIdentity == Device_t.t_relay_driver_settings_nt_enum.RELAY_OFF_DELAY_MS_0) &&
                    (settPos.Key.Param1 is Utils.t_cbnt_ntwrk_dev_type) && ((Utils.t_cbnt_ntwrk_dev_type)settPos.Key.Param1 == Utils.t_cbnt_ntwrk_dev_type.COMMON))
                {
                    string[] strLine = new string[2];
                    var offDelay = (int[])settPos.Value;
                    for (int i = 0; i < offDelay.Length; i++)
                    {
                        strLine[1] += "№" + (i + 1).ToString() + "=";
                        strLine[1] += offDelay[i].ToString();
                        strLine[1] += "  ";
                    }

                    strLine[0] = "Время задержки на выключение выходного реле (время удержания), диапазон 0-1500, с шагом 1 мс";
                    RxSettingsList.Add(strLine);
                }
                else if ((settPos.Key.PoleIdentity is Device_t.t_relay_driver_settings_nt_enum) && ((Device_t.t_relay_driver_settings_nt_enum)settPos.Key.PoleIdentity == Device_t.t_relay_driver_settings_nt_enum.RELAY_ON_DELAY_MS_0) &&
                    (settPos.Key.Param1 is Utils.t_cbnt_ntwrk_dev_type) && ((Utils.t_cbnt_ntwrk_dev_type)settPos.Key.Param1 == Utils.t_cbnt_ntwrk_dev_type.ERM))
                {
                    // ERM-typed relay-on delay. Each ERM key adds a separate row whose label
                    // carries the 1-based relay group number taken from Param2.
                    string[] strLine = new string[2];
                    var onDelay = (int[])settPos.Value;
                    for (int i = 0; i < onDelay.Length; i++)
                    {
                        strLine[1] += "№" + (i + 1).ToString() + "=";
                        strLine[1] += onDelay[i].ToString();
                        strLine[1] += "  ";
                    }

                    // Param2 is shown 1-based, so Param2 = 1 prints "реле МИР 2".
                    strLine[0] = "Время задержки на включение реле МИР " + ((byte)settPos.Key.Param2 + 1).ToString() + ", диапазон 0-1500, с шагом 1 мс";
                    RxMirSettingsList.Add(strLine);
                }
                else if ((settPos.Key.PoleIdentity is Device_t.t_relay_driver_settings_nt_enum) && ((Device_t.t_relay_driver_settings_nt_enum)settPos.Key.PoleIdentity == Device_t.t_relay_driver_settings_nt_enum.RELAY_OFF_DELAY_MS_0) &&
                    (settPos.Key.Param1 is Utils.t_cbnt_ntwrk_dev_type) && ((Utils.t_cbnt_ntwrk_dev_type)settPos.Key.Param1 == Utils.t_cbnt_ntwrk_dev_type.ERM))
                {
                    // ERM-typed relay-off delay. It is formatted the same way as the on-delay and
                    // goes to the МИР section.
                    string[] strLine = new string[2];
                    var offDelay = (int[])settPos.Value;
                    for (int i = 0; i < offDelay.Length; i++)
                    {
                        strLine[1] += "№" + (i + 1).ToString() + "=";
                        strLine[1] += offDelay[i].ToString();
                        strLine[1] += "  ";
                    }

                    strLine[0] = "Время задержки на выключение реле МИР " + ((byte)settPos.Key.Param2 + 1).ToString() + ", диапазон 0-1500, с шагом 1 мс";
                    RxMirSettingsList.Add(strLine);
                }

            }

            // A new array is made instead of overwriting the old header array. The old array is
            // already in TxSettingsList, so writing into it would change the transmit header. This
            // blank-label row closes the timers section as a separator.
            strLine_Header1 = new string[2];
            strLine_Header1[0] = " ";
            TimersDisaHfButb.Add(strLine_Header1);

            // Same approach for the receive section: a fresh blank row, so the ВЫХ header stays as
            // it is. The МИР section gets no trailing blank row.
            strLine_Header2 = new string[2];
            strLine_Header2[0] = " ";
            RxSettingsList.Add(strLine_Header2);


            // The order of these AddRange calls sets the section order in the report.
            list.AddRange(TxSettingsList);
            list.AddRange(TimersDisaHfButb);
            list.AddRange(RxSettingsList);
            list.AddRange(RxMirSettingsList);

            return list;

        }

        /// <summary>
        /// Builds the rows for one block address. The block type comes from the address through
        /// CBNT_NTWRK_DEV_TYPE_GET, not from the stored settings object. If the address has actual
        /// settings, the type picks which helpers run, and types without a case give an empty list.
        /// If the address has no entry, only the ALL type produces rows, through
        /// GetOneForAllSettings. A null settings entry also gives an empty list.
        /// </summary>
        private List<string[]> GetSettings(byte addr)
        {
            List<string[]> strList = new List<string[]>();

            Utils.t_cbnt_ntwrk_dev_type dType = (Utils.t_cbnt_ntwrk_dev_type)CBNT_NTWRK_DEV_TYPE_GET(addr);

            var actSett = device.GetActualSettings();

            if (actSett.ContainsKey(addr) == true)
            {
                var temp = actSett[addr];
               

                if (temp != null)
                {
                    // The order of the AddRange calls inside each case is the order of the rows in
                    // the report for that block type.
                    switch (dType)
                    {
                        case Utils.t_cbnt_ntwrk_dev_type.ERM:
                            {
                                strList.AddRange(GetErmSettings(temp));
                                strList.AddRange(GetRelaySpiDriver(temp));
                                strList.AddRange(GetCommonPart(temp));
                            }
                            break;

                        case Utils.t_cbnt_ntwrk_dev_type.MM:
                            {
                                strList.AddRange(GetMmSettings(temp));
                                strList.AddRange(GetCommonPart(temp));
                            }
                            break;

                        case Utils.t_cbnt_ntwrk_dev_type.RXTX:
                            {
                                // RXTX blocks use only GetRxSettings and no shared part.
                                strList.AddRange(GetRxSettings(temp));
                            }
                            break;

                        case Utils.t_cbnt_ntwrk_dev_type.COMMON:
                            {
                                // COMMON blocks also need the address, because the LPA helper
                                // looks up per-address version and hardware data.
                                strList.AddRange(GetCommonDevSettings(addr, temp));
                            }
                            break;

                        case Utils.t_cbnt_ntwrk_dev_type.CCM:
                            {
                                // CCM uses the same relay-driver and input-scan helpers as COMMON
                                // output and input blocks, after its own rows.
                                strList.AddRange(GetCcmSettings(addr, temp));
                                strList.AddRange(GetRelaySpiDriver(temp));
                                strList.AddRange(GetInputStateScan(temp));
                            }
                            break;
                    }
                }
            }
            else 
            {
                if (dType == Utils.t_cbnt_ntwrk_dev_type.ALL)
                {
                    strList.AddRange(GetOneForAllSettings());
                }
            }

            return strList;
        }

        /// <summary>
        /// Dispatches a COMMON block by its subtype. The block type is checked again on the
        /// settings object itself, so a COMMON address whose settings report another type gives an
        /// empty list. A subtype with no case also gives an empty list.
        /// </summary>
        private List<string[]> GetCommonDevSettings(byte addr, Device.BlockSettingsAbstract _settings)
        {
            List<string[]> strList = new List<string[]>();
            string[] strLine = new string[2];

            if (_settings != null)
            {
                var dVer = _settings.GetBlockType();

                if (dVer == Utils.t_cbnt_ntwrk_dev_type.COMMON)
                {
                    switch (_settings.GetBlockSubtype())
                    {
                        case Utils.t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_INPUT:
                            {
                                // Input blocks list their scan settings first, then the self-test
                                // period.
                                strList.AddRange(GetInputStateScan(_settings));
                                strList.AddRange(GetInputForSelftest(_settings));
                            }
                            break;

                        case Utils.t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_OUTPUT:
                            {
                                strList.AddRange(GetRelaySpiDriver(_settings));
                            }
                            break;

                        case Utils.t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_LPA:
                            {
                                strList.AddRange(GetLpaWorkManager(addr, _settings));
                            }
                            break;
                        case Utils.t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_FPA:
                        {
                            // FPA blocks list the Ethernet rows first, then the indication row.
                            strList.AddRange(GetEthComm(_settings));
                            strList.AddRange(GetFpaIndi(_settings));
                        }
                        break;
                    }
                }
            }
            return strList;
        }

        /// <summary>
        /// Adds one indication row, but only when the stored field is a byte. The displayed text
        /// comes from GetStringForEnum for the same identity, not from the raw byte.
        /// </summary>
        private List<string[]> GetFpaIndi(Device.BlockSettingsAbstract _settings)
        {
            Device.IdentityStruct ids;
            bool retVal;
            object obj;

            List<string[]> strList = new List<string[]>();
            string[] strLine = new string[2];
            
            ids = new Device.IdentityStruct(Device_t.enum_fpa_identity.CMDS_CS_INDI_ROUTE,-1,-1);
            retVal = _settings.GetSettingsField(ids, out obj);
            if (retVal && obj is byte)
            {
                strLine[0] = "Настройка индикации";
                strLine[1] = _settings.GetStringForEnum(ids);
                strList.Add(strLine);
            }
            return strList;
        }

        /// <summary>
        /// Always adds the Ethernet header row, even when none of the three address fields can be
        /// read. Each field must be an array and is then cast to byte[] for IPAddress. IPAddress
        /// takes 4 bytes (IPv4) or 16 bytes (IPv6) and throws ArgumentException for other lengths.
        /// A 4-byte array prints in dotted-decimal form.
        /// </summary>
        private List<string[]> GetEthComm(Device.BlockSettingsAbstract _settings)
        {
            Device.IdentityStruct idsIP,idsGW,idsMASK;
            bool retValIP,retValGW,retValMASK;
            
            object objIP,objGW,objMask;

            List<string[]> strList = new List<string[]>();
            string[] strLine = new string[2];

            strLine[0] = "Настройки Ethernet"; 
            strLine[1] = "";
            strList.Add(strLine);
            
            idsIP = new Device.IdentityStruct(Device_t.enum_eth_comm_identity.IP,-1,-1);
            retValIP = _settings.GetSettingsField(idsIP, out objIP);
            if (retValIP && objIP is System.Array)
            {
                // A fresh array is needed for each row, because the previous array is already in
                // the list and reusing it would change that row.
                strLine = new string[2];
                strLine[0] = "  IP-адрес";

                IPAddress ipAby= new IPAddress((byte[])objIP);
                strLine[1] = ipAby.ToString();
                strList.Add(strLine);
            }
            
            idsGW = new Device.IdentityStruct(Device_t.enum_eth_comm_identity.GW,-1,-1);
            retValGW = _settings.GetSettingsField(idsGW, out objGW);
            if (retValGW && objGW is System.Array)
            {
                strLine = new string[2];
                strLine[0] = "  Шлюз";
                IPAddress ipAby= new IPAddress((byte[])objGW);
                strLine[1] = ipAby.ToString();
                strList.Add(strLine);
            }

            idsMASK = new Device.IdentityStruct(Device_t.enum_eth_comm_identity.MASK,-1,-1);
            retValMASK = _settings.GetSettingsField(idsMASK, out objMask);
            if (retValMASK && objMask is System.Array)
            {
                strLine = new string[2];
                strLine[0] = "  Маска подсети";
                IPAddress ipAby= new IPAddress((byte[])objMask);
                strLine[1] = ipAby.ToString();
                strList.Add(strLine);
            }
            
           
            return strList;
        }

        /// <summary>
        /// Builds the LPA rows: LUM version, LF version, threshold, mode and DDS frequency. Each
        /// row depends on its own successful read from the given settings, so any of them can be
        /// missing on its own.
        /// </summary>
        private List<string[]> GetLpaWorkManager(byte addr, Device.BlockSettingsAbstract _settings)
        {
            Device.IdentityStruct ids;
            bool retVal;
            object obj;
            
            List<string[]> strList = new List<string[]>();
            string[] strLine = new string[2];
            Device.BlockSettingsAbstract bsTemp = null;

            var actSett = device.GetActualSettings();

            if (device.DictBlockStructureVersion.ContainsKey(addr) == true)
            {
                Device_t.StructuresVersion Ver = device.DictBlockStructureVersion[addr];

                if (Ver.GetGeneralizedSettingsVer() == 0)
                {
                    if (actSett.ContainsKey(addr) == true)
                    {
                        bsTemp = actSett[addr];
                    }
                }
                else if (Ver.GetGeneralizedSettingsVer() == 1)
                {
                    if (device.BlockHWRParametersDict.ContainsKey(addr) == true)
                    {
                        bsTemp = device.BlockHWRParametersDict[addr];
                    }
                }
            }

            // The LUM row appears only when the address has hardware parameters. The hardware
            // version byte is used directly as an index into LumVers.
            if (Device_t.Instance.BlockHWRParametersDict.ContainsKey(addr) == true)
            {
                byte byteVer = device.GetHardwareVersion(addr);
                strLine = new string[2];
                strLine[0] = "Версия ЛУМ";
                strLine[1] = Utils.CommAppConsts.LumVers[byteVer];
                strList.Add(strLine);
            }

            //Версия ЛФ
            ids = new Device.IdentityStruct(Device_t.enum_lpa_work_manager_identity.LF_VERSION,-1,-1);
            retVal = _settings.GetSettingsField(ids, out obj);
            // By C# precedence this condition is (retVal && byte) || LF_block_ver_core_part_t. An
            // object of the core-part type is therefore accepted even when retVal is false.
            if ((retVal && obj is byte) || obj is Device_t.LF_block_ver_core_part_t)
            {
                ids = new Device.IdentityStruct(Device_t.enum_lpa_work_manager_identity.LF_VERSION,-1,-1);
                strLine = new string[2];
                strLine[0] = "Версия ЛФ";
                strLine[1] = _settings.GetStringForEnum(ids);
                strList.Add(strLine);
            }
           

            //Порог срабатывания
            ids = new Device.IdentityStruct(Device_t.enum_lpa_work_manager_identity.THRESHOLD,-1,-1);
            retVal = _settings.GetSettingsField(ids, out obj);
            if (retVal)
            {
                // The threshold is stored as an Int16 in thousandths and converted with decimal
                // math. Example: 1500 × 0.001m = 1.500, which ToString prints with three decimals
                // using the current culture's separator. The unboxing cast needs the boxed value
                // to be exactly Int16.
                decimal th = (decimal)(Int16)obj * 0.001m;
                strLine = new string[2];
                strLine[0] = "Порог включения Кпрд, Вт";
                strLine[1] = th.ToString();
                strList.Add(strLine);
            }

            //Режим
            ids = new Device.IdentityStruct(Device_t.enum_lpa_work_manager_identity.MODE,-1,-1);
            retVal = _settings.GetSettingsField(ids, out obj);
            if (retVal)
            {
                // The boxed value is cast to LfMode, and its display text comes from
                // LfModeEx.ToString rather than the enum name.
                Device_t.LfMode md = (Device_t.LfMode)obj;
                strLine = new string[2];
                strLine[0] = "Режим работы";
                strLine[1] = Device_t.LfModeEx.ToString(md);
                strList.Add(strLine);
            }
            
            //Настройки DDS - частота
            ids = new Device.IdentityStruct(Device_t.enum_lpa_work_manager_identity.DDS_FREQ,-1,-1);
            retVal = _settings.GetSettingsField(ids, out obj);
            // The DDS frequency is printed as the raw UInt32 number, with no unit or scaling.
            if (retVal && obj is UInt32)
            {
                strLine = new string[2];
                strLine[0] = "Частота DDS";
                strLine[1] = ((UInt32)obj).ToString();
                strList.Add(strLine);
            }

            return strList;
        }

        /// <summary>
        /// Adds a self-test header row and a period row together, only when the field is stored as
        /// UInt16. Otherwise it returns an empty list, so no lone header is left.
        /// </summary>
        private List<string[]> GetInputForSelftest(Device.BlockSettingsAbstract _settings)
        {
            Device.IdentityStruct ids;
            bool retVal;
            object obj;

            List<string[]> strList = new List<string[]>();
            string[] strLine = new string[2]; 
            
            //  Период самотестирования, мс
            ids = new Device.IdentityStruct(Device_t.t_input_for_selftest_settings_nt_enum.SLFTST_PERIOD,-1, -1);
            retVal = _settings.GetSettingsField(ids, out obj);
            if (retVal && obj is UInt16)
            {
                strLine = new string[2];
                strLine[0] = "Настройки самотестирования";
                strLine[1] = "";
                strList.Add(strLine);
                strLine = new string[2];
                strLine[0] = "  Период самотестирования, мс";
                strLine[1] = ((UInt16)obj).ToString();
                strList.Add(strLine);
            }

            return strList;
        }
        private List<string[]> GetInputStateScan(Device.BlockSettingsAbstract _settings)
        {
            Device.IdentityStruct ids;
            bool retVal;
            object obj;

            List<string[]> strList = new List<string[]>();
            string[] strLine = new string[2];
            
            Device_t.HardwareVersion Ver = new Device_t.HardwareVersion();
            // Any exception from the hardware lookup, for example an address missing from
            // BlocksHardwareDict, is swallowed, and the default-constructed value is kept.
            try
            {
                Ver =  Device_t.Instance.BlocksHardwareDict[_settings.GetAddr()];
            }
            catch
            {
            }

                // The input-settings header is added without condition, so it appears even when
                // neither array field can be read.
                strLine = new string[2];
                strLine[0] = "Настройки входов";
                strLine[1] = "";
                strList.Add(strLine);

            //ANTIBOUNCE  Задержка срабатывания дискретного входа, мс
            ids = new Device.IdentityStruct(Device_t.t_input_state_scan_settings_nt_enum.ANTIBOUNCE_PERIOD,-1, -1);
            retVal = _settings.GetSettingsField(ids, out obj);
            if (retVal && obj is System.Array)
            {
                    strLine = new string[2];
                    strLine[0] = "   Задержка срабатывания дискретного входа (защита от дребезга контактов), мс";
                    // Array.Copy into an int[] widens the stored elements, such as ushort, to int,
                    // so one loop can format any such source. An element type that cannot widen to
                    // int makes the copy throw.
                    int[] arrayAntibounce = new int[((System.Array)obj).Length];
                    System.Array.Copy((Array)obj, (Array)arrayAntibounce, ((System.Array)obj).Length);
                    for (int i = 0; i < arrayAntibounce.Length; i++)
                    {
                        strLine[1] += "№" + (i + 1).ToString() + "=";
                        strLine[1] += arrayAntibounce[i].ToString();
                        strLine[1] += "  ";
                    }
                    strList.Add(strLine);
            }

            //Задержка блокировки дискретного входа, мс
            ids = new Device.IdentityStruct(Device_t.t_input_state_scan_settings_nt_enum.DISA_PERIOD,-1, -1);
            retVal = _settings.GetSettingsField(ids, out obj);
            if (retVal && obj is System.Array)
            {
                    strLine = new string[2];
                    strLine[0] = "   Период блокировки, мс";
                    // Same widening copy as for antibounce. Each element becomes one numbered
                    // entry, "№n=value", in a single row.
                    int[] arrayDisPeriod = new int[((System.Array)obj).Length];
                    System.Array.Copy((Array)obj, (Array)arrayDisPeriod, ((System.Array)obj).Length);
                    for (int i = 0; i < arrayDisPeriod.Length; i++)
                    {
                        strLine[1] += "№" + (i + 1).ToString() + "=";
                        strLine[1] += arrayDisPeriod[i].ToString();
                        strLine[1] += "  ";
                    }

                    strList.Add(strLine);
            }

            return strList;
        }

        /// <summary>
        /// Reads the shared device-wide settings from the block at the first CCM address. If that
        /// address has no actual settings, it returns an empty list.
        /// </summary>
        private List<string[]> GetOneForAllSettings()
        {
            Device.IdentityStruct ids;
            bool retVal;
            object obj;
            string[] strLine; 

            List<string[]> strList = new List<string[]>();

            Device.BlockSettingsAbstract bs;

            var actSett = device.GetActualSettings();

            if (actSett.ContainsKey(Device.Consts.DevAddrs.CCM_First) == true)
            {
                bs = actSett[Device.Consts.DevAddrs.CCM_First];

                // сценарий отработки команд
                ids = new Device.IdentityStruct(Device_t.enum_one_for_all_settings_identity.CMDS_PROCESS_SCENARIO, -1, -1);
                retVal = bs.GetSettingsField(ids, out obj);
                if (retVal)
                {
                    // The unboxing cast needs the scenario field to be stored as a byte.
                    byte bByte = (byte)obj;

                    strLine = new string[2];
                    strLine[0] = "Сценарий отработки команд";

                    // Parse returns a nullable. A byte that does not match a known scenario is
                    // shown as its plain number instead of a name.
                    var sc2 = Device_t.CmdsProcessScenarioEx.Parse(bByte);
                    if (sc2.HasValue)
                    {
                        strLine[1] = Device_t.CmdsProcessScenarioEx.ToString(sc2.Value);
                    }
                    else
                    {
                        strLine[1] = bByte.ToString();
                    }

                    strList.Add(strLine);
                }

                // способ сброса сигнализации неисправности
                ids = new Device.IdentityStruct(Device_t.enum_one_for_all_settings_identity.GLOBAL_ALRM_SETT, -1, -1);
                retVal = bs.GetSettingsField(ids, out obj);
                if (retVal)
                {
                    // Each of bits 0–10 of the alarm mask sets one row. Example: 0x5 has bits 0
                    // and 2 set, so device fault and channel fault reset are "Автоматический" and
                    // warning reset is "Ручной". Bits 3–10 are clear here, so they print
                    // "Неисправность", "Ручной" or "Выключено" depending on the row. Bits above 10
                    // are not shown.
                    UInt32 u32 = (UInt32)obj;

                    strLine = new string[2];
                    // This header row has an empty value cell, and the indented rows that follow
                    // belong to it.
                    strLine[0] = "Настройка квитирования предупреждений и неисправностей";
                    strLine[1] = "";
                    strList.Add(strLine);

                    strLine = new string[2];
                    strLine[0] = "  Способ сброса сигнализации \"Неисправность устройства\"";
                    strLine[1] = ((u32 & 0x00000001) == 0) ? "Ручной" : "Автоматический";
                    strList.Add(strLine);

                    strLine = new string[2];
                    strLine[0] = "  Способ сброса сигнализации \"Предупреждение\"";
                    strLine[1] = ((u32 & 0x00000002) == 0) ? "Ручной" : "Автоматический";
                    strList.Add(strLine);

                    strLine = new string[2];
                    strLine[0] = "  Способ сброса сигнализации \"Неисправность канала\"";
                    strLine[1] = ((u32 & 0x00000004) == 0) ? "Ручной" : "Автоматический";
                    strList.Add(strLine);

                    strLine = new string[2];
                    strLine[0] = "  Ошибка автоконтроля выхода МИР";
                    strLine[1] = ((u32 & 0x00000008) == 0) ? "Неисправность" : "Предупреждение";
                    strList.Add(strLine);

                    strLine = new string[2];
                    strLine[0] = "  Ошибка автоконтроля выхода ВЫХ";
                    strLine[1] = ((u32 & 0x00000010) == 0) ? "Неисправность" : "Предупреждение";
                    strList.Add(strLine);

                    strLine = new string[2];
                    strLine[0] = "  Ошибка автоконтроля входа ВХ";
                    strLine[1] = ((u32 & 0x00000020) == 0) ? "Неисправность" : "Предупреждение";
                    strList.Add(strLine);

                    strLine = new string[2];
                    strLine[0] = "  Снижена изоляция в цепи ДВ";
                    strLine[1] = ((u32 & 0x00000040) == 0) ? "Неисправность" : "Предупреждение";
                    strList.Add(strLine);

                    strLine = new string[2];
                    strLine[0] = "  Замыкание на землю в цепях ВХ";
                    strLine[1] = ((u32 & 0x00000080) == 0) ? "Неисправность" : "Предупреждение";
                    strList.Add(strLine);

                    strLine = new string[2];
                    strLine[0] = "  Снятие блокировки приемника после исчезновения аппаратной неисправности";
                    strLine[1] = ((u32 & 0x00000100) == 0) ? "Ручной" : "Автоматический";
                    strList.Add(strLine);

                    strLine = new string[2];
                    strLine[0] = "  Снятие блокировки передатчика после исчезновения аппаратной неисправности";
                    strLine[1] = ((u32 & 0x00000200) == 0) ? "Ручной" : "Автоматический";
                    strList.Add(strLine);

                    strLine = new string[2];
                    strLine[0] = "  Отложенное срабатывание сигнализации (5 сек)";
                    strLine[1] = ((u32 & 0x00000400) == 0) ? "Выключено" : "Включено";
                    strList.Add(strLine);

                    // количество команд одновременно
                    ids = new Device.IdentityStruct(Device_t.enum_profile_exe_pa_identity.DESC, -1, -1);
                    retVal = bs.GetSettingsField(ids, out obj);
                    if (retVal && obj is byte)
                    {
                        strLine = new string[2];
                        strLine[0] = "Максимально разрешено одновременных команд";
                        strLine[1] = ((byte)obj).ToString();
                        strList.Add(strLine);
                    }
                }
            }
            return strList;

        }
    }
}
