/*
 * Builds the catalogue of event groups for Device_t and turns raw event bytes into display text.
 * FillDevEventTypeGroups appends six EventGroup objects to devEventTypeGroups. Each group tags
 * event codes with the device type and subtype they apply to. The lookup methods start from a
 * device address: CBNT_NTWRK_DEV_TYPE_GET gives the type and GetDeviceSubTypeFromDevAdd gives the
 * subtype. Together with the event code, these pick a parameter table from EventParams (Generic,
 * FPA or CCM) or a hard-coded per-channel text. Parameters of events that carry a source address
 * are shown as addresses; all others are shown as numbers unless a table entry or a special case
 * replaces them.
 */
using CommClassLib.Utils;
using System;
using System.Collections.Generic;

namespace CommClassLib.Device
{
    public partial class Device_t
    {

        /// <summary>
        /// Appends six groups to devEventTypeGroups in a fixed order: restart, information
        /// security, command routine, operate mode on/off, errors and test. It does not clear the
        /// list first, so a second call adds six more groups after the first six. Each entry is
        /// built by FltSetIni from a device type, a subtype and an event code. The same code may
        /// therefore appear more than once, as long as the type or subtype differs.
        /// </summary>
        private void FillDevEventTypeGroups()
        {
            // One EventGroup variable is reused; each block replaces it with a new instance before
            // filling it, so groups added earlier keep their own Events lists.
            EventGroup gr = new EventGroup();
            gr.Description = "Включение/выключение устройства";
            gr.EvType = t_event_group_type.t_event_group_type_restart;

            // Events built with t_cbnt_ntwrk_dev_type.ALL and DEV_SUBTYPE_NONE are not tied to one
            // device type or subtype, unlike the ERM, MM and RXTX entries further down.
            gr.Events.Add(FltSetIni(t_cbnt_ntwrk_dev_type.ALL, t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_NONE, 1));

            gr.Events.Add(FltSetIni(t_cbnt_ntwrk_dev_type.ALL, t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_NONE, EVENT_POWER_REDUCTION_ON));
            gr.Events.Add(FltSetIni(t_cbnt_ntwrk_dev_type.ALL, t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_NONE, EVENT_POWER_REDUCTION_OFF));

            // The group is added only after its events are filled. A List keeps insertion order,
            // so the groups and their events stay in the order written here.
            devEventTypeGroups.Add(gr);

            gr = new EventGroup();
            gr.Description = "Информационная безопасность";
            gr.EvType = t_event_group_type.t_event_group_type_inf_security;

            // The security group lists only named constants except one numeric code; all of its
            // entries use ALL with DEV_SUBTYPE_NONE.
            gr.Events.Add(FltSetIni(t_cbnt_ntwrk_dev_type.ALL, t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_NONE, EVENT_LINK_PSSWRD_IS_CORRECT));
            gr.Events.Add(FltSetIni(t_cbnt_ntwrk_dev_type.ALL, t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_NONE, EVENT_LINK_PSSWRD_IS_INCORRECT));
            gr.Events.Add(FltSetIni(t_cbnt_ntwrk_dev_type.ALL, t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_NONE, EVENT_ERM_DEV_WRONG_PA_COMM_MX));
            gr.Events.Add(FltSetIni(t_cbnt_ntwrk_dev_type.ALL, t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_NONE, EVENT_LINK_SESSION_OPEN));
            gr.Events.Add(FltSetIni(t_cbnt_ntwrk_dev_type.ALL, t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_NONE, EVENT_LINK_SESSION_CLOSE));
            gr.Events.Add(FltSetIni(t_cbnt_ntwrk_dev_type.ALL, t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_NONE, EVENT_LINK_SESSION_ACCESS_RIGHTS_CHANGE));
            gr.Events.Add(FltSetIni(t_cbnt_ntwrk_dev_type.ALL, t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_NONE, EVENT_LINK_PSSWRD_CHANGED));
            gr.Events.Add(FltSetIni(t_cbnt_ntwrk_dev_type.ALL, t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_NONE, EVENT_COMM_MX_CHANGE_SUCC));
            gr.Events.Add(FltSetIni(t_cbnt_ntwrk_dev_type.ALL, t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_NONE, EVENT_COMM_MX_CHANGE_FAIL));
            gr.Events.Add(FltSetIni(t_cbnt_ntwrk_dev_type.ALL, t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_NONE, EVENT_DEV_SETTINGS_CHANGE_SUCC));
            gr.Events.Add(FltSetIni(t_cbnt_ntwrk_dev_type.ALL, t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_NONE, 0x58));
            gr.Events.Add(FltSetIni(t_cbnt_ntwrk_dev_type.ALL, t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_NONE, EVENT_FW_UPDATED));
            devEventTypeGroups.Add(gr);

            gr = new EventGroup();
            // The command-routine group mixes entries for several device types (ERM, MM, ALL and
            // RXTX). Within the MM block, codes are added in the order written, so 0x35 comes
            // before 0x33 in the list.
            gr.EvType = t_event_group_type.t_event_group_type_commands_routine;
            gr.Description = "Реализация команд";
            //////////// Command PA
            gr.Events.Add(FltSetIni(t_cbnt_ntwrk_dev_type.ERM, t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_NONE, 0x22));
            gr.Events.Add(FltSetIni(t_cbnt_ntwrk_dev_type.ERM, t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_NONE, 0x23));
            gr.Events.Add(FltSetIni(t_cbnt_ntwrk_dev_type.ERM, t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_NONE, 0x24));

            ///////////// Command MM   
            gr.Events.Add(FltSetIni(t_cbnt_ntwrk_dev_type.MM, t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_NONE, 0x30));
            gr.Events.Add(FltSetIni(t_cbnt_ntwrk_dev_type.MM, t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_NONE, 0x31));
            gr.Events.Add(FltSetIni(t_cbnt_ntwrk_dev_type.MM, t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_NONE, 0x35));
            gr.Events.Add(FltSetIni(t_cbnt_ntwrk_dev_type.MM, t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_NONE, 0x33));
            gr.Events.Add(FltSetIni(t_cbnt_ntwrk_dev_type.MM, t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_NONE, 0x34));
            gr.Events.Add(FltSetIni(t_cbnt_ntwrk_dev_type.MM, t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_NONE, 0x36));
            gr.Events.Add(FltSetIni(t_cbnt_ntwrk_dev_type.MM, t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_NONE, 0x40));
            gr.Events.Add(FltSetIni(t_cbnt_ntwrk_dev_type.MM, t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_NONE, 0x41));

            //////////// Command common
            gr.Events.Add(FltSetIni(t_cbnt_ntwrk_dev_type.ALL, t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_NONE, 0x10));
            gr.Events.Add(FltSetIni(t_cbnt_ntwrk_dev_type.ALL, t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_NONE, 0x11));

            /////////// Command FPA
            gr.Events.Add(FltSetIni(t_cbnt_ntwrk_dev_type.RXTX, t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_RX_TX_HF_CHANNEL, 0x40));
            // Codes 0x40 to 0x42 are registered here under RXTX with the HF channel subtype. The
            // same codes appear again for the digital-channel subtype and for DEV_SUBTYPE_NONE, so
            // each pairing is a separate entry.
            gr.Events.Add(FltSetIni(t_cbnt_ntwrk_dev_type.RXTX, t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_RX_TX_HF_CHANNEL, 0x41));
            gr.Events.Add(FltSetIni(t_cbnt_ntwrk_dev_type.RXTX, t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_RX_TX_HF_CHANNEL, 0x42));

            // The digital-channel subtype gets 0x40 through 0x45. These are the same codes whose
            // parameter is masked to seven bits in the two description methods below.
            gr.Events.Add(FltSetIni(t_cbnt_ntwrk_dev_type.RXTX, t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_RX_TX_DIGITAL_CHANNEL, 0x40));
            gr.Events.Add(FltSetIni(t_cbnt_ntwrk_dev_type.RXTX, t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_RX_TX_DIGITAL_CHANNEL, 0x41));
            gr.Events.Add(FltSetIni(t_cbnt_ntwrk_dev_type.RXTX, t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_RX_TX_DIGITAL_CHANNEL, 0x42));
            gr.Events.Add(FltSetIni(t_cbnt_ntwrk_dev_type.RXTX, t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_RX_TX_DIGITAL_CHANNEL, 0x43));
            gr.Events.Add(FltSetIni(t_cbnt_ntwrk_dev_type.RXTX, t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_RX_TX_DIGITAL_CHANNEL, 0x44));
            gr.Events.Add(FltSetIni(t_cbnt_ntwrk_dev_type.RXTX, t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_RX_TX_DIGITAL_CHANNEL, 0x45));
            // RXTX with DEV_SUBTYPE_NONE gets only 0x40 and 0x41, not the full range registered
            // for the channel subtypes.
            gr.Events.Add(FltSetIni(t_cbnt_ntwrk_dev_type.RXTX, t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_NONE, 0x40));
            gr.Events.Add(FltSetIni(t_cbnt_ntwrk_dev_type.RXTX, t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_NONE, 0x41));
            devEventTypeGroups.Add(gr);

            

            // The operate-mode group holds three decimal codes, all for ALL devices.
            gr = new EventGroup();
            gr.EvType = t_event_group_type.t_event_group_type_on_off_operate_mode;
            gr.Description = "Ввод/вывод устройства";
            gr.Events.Add(FltSetIni(t_cbnt_ntwrk_dev_type.ALL, t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_NONE, 9));
            gr.Events.Add(FltSetIni(t_cbnt_ntwrk_dev_type.ALL, t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_NONE, 10));
            gr.Events.Add(FltSetIni(t_cbnt_ntwrk_dev_type.ALL, t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_NONE, 12));
            devEventTypeGroups.Add(gr);


            // The errors group has entries for ALL devices first, then two ERM-only codes. Several
            // of its named constants (lost and unlost device, wrong settings) are also in the
            // address-parameter sets used by the description methods.
            gr = new EventGroup();
            gr.EvType = t_event_group_type.t_event_group_type_errors;
            gr.Description = "Неисправности";
            gr.Events.Add(FltSetIni(t_cbnt_ntwrk_dev_type.ALL, t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_NONE, 0x16));
            gr.Events.Add(FltSetIni(t_cbnt_ntwrk_dev_type.ALL, t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_NONE, 0x0b));
            gr.Events.Add(FltSetIni(t_cbnt_ntwrk_dev_type.ALL, t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_NONE, EVENT_LOST_RECEPTION_ON_CBNT_NTWRK));
            gr.Events.Add(FltSetIni(t_cbnt_ntwrk_dev_type.ALL, t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_NONE, 0x0c));
            gr.Events.Add(FltSetIni(t_cbnt_ntwrk_dev_type.ALL, t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_NONE, EVENT_CBNT_NTWRK_DECREASE_LINK_QUALITY_ON));
            gr.Events.Add(FltSetIni(t_cbnt_ntwrk_dev_type.ALL, t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_NONE, EVENT_CBNT_NTWRK_DECREASE_LINK_QUALITY_OFF));
            gr.Events.Add(FltSetIni(t_cbnt_ntwrk_dev_type.ALL, t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_NONE, EVENT_CBNT_NTWRK_LOST_DEVICE));
            gr.Events.Add(FltSetIni(t_cbnt_ntwrk_dev_type.ALL, t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_NONE, EVENT_CBNT_NTWRK_UNLOST_DEVICE));
            gr.Events.Add(FltSetIni(t_cbnt_ntwrk_dev_type.ALL, t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_NONE, EVENT_DEV_WRONG_SETTINGS));
            gr.Events.Add(FltSetIni(t_cbnt_ntwrk_dev_type.ALL, t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_NONE, EVENT_DEV_INFO_NOT_FILLED));
            gr.Events.Add(FltSetIni(t_cbnt_ntwrk_dev_type.ERM, t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_NONE, 0x20));
            gr.Events.Add(FltSetIni(t_cbnt_ntwrk_dev_type.ERM, t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_NONE, 0x21));
            devEventTypeGroups.Add(gr);


            //////Test events//////
            gr = new EventGroup();
            // The test group has a short ALL block, then MM, common and ERM blocks, each
            // registered under its own device type.
            gr.EvType = t_event_group_type.t_event_group_type_test;
            gr.Description = "События тестирования";
            gr.Events.Add(FltSetIni(t_cbnt_ntwrk_dev_type.ALL, t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_NONE, EVENT_EXTERNAL_TEST_START));
            gr.Events.Add(FltSetIni(t_cbnt_ntwrk_dev_type.ALL, t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_NONE, EVENT_EXTERNAL_TEST_END_OK));
			gr.Events.Add(FltSetIni(t_cbnt_ntwrk_dev_type.ALL, t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_NONE, 0x72));

            ///////MM/////
            gr.Events.Add(FltSetIni(t_cbnt_ntwrk_dev_type.MM, t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_NONE, 0xB0));
            gr.Events.Add(FltSetIni(t_cbnt_ntwrk_dev_type.MM, t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_NONE, 0xB1));
            gr.Events.Add(FltSetIni(t_cbnt_ntwrk_dev_type.MM, t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_NONE, 0xB5));
            gr.Events.Add(FltSetIni(t_cbnt_ntwrk_dev_type.MM, t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_NONE, 0xB3));
            gr.Events.Add(FltSetIni(t_cbnt_ntwrk_dev_type.MM, t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_NONE, 0xB4));
            gr.Events.Add(FltSetIni(t_cbnt_ntwrk_dev_type.MM, t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_NONE, 0xB6));
            gr.Events.Add(FltSetIni(t_cbnt_ntwrk_dev_type.MM, t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_NONE, 0xC0));
            gr.Events.Add(FltSetIni(t_cbnt_ntwrk_dev_type.MM, t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_NONE, 0xC1));

            /////////Common/////
            gr.Events.Add(FltSetIni(t_cbnt_ntwrk_dev_type.ALL, t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_NONE, 0x90));
            gr.Events.Add(FltSetIni(t_cbnt_ntwrk_dev_type.ALL, t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_NONE, 0x91));

            ////////ERM/////////
            gr.Events.Add(FltSetIni(t_cbnt_ntwrk_dev_type.ERM, t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_NONE, 0xA3));
            gr.Events.Add(FltSetIni(t_cbnt_ntwrk_dev_type.ERM, t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_NONE, 0xA4));
            gr.Events.Add(FltSetIni(t_cbnt_ntwrk_dev_type.ERM, t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_NONE, 0xA2));
            // The last group added; after this call devEventTypeGroups has six more entries than
            // before.
            devEventTypeGroups.Add(gr);
        }


        /// <summary>
        /// Maps a journal number to its display name: 0 technological, 1 operational, 2
        /// triggerings, 3 informational. Any other byte, such as 4 or 255, falls to the default
        /// text for an unknown type.
        /// </summary>
        public string GetTxtNameJournalByNum(byte num)
        {
            switch (num)
            {
                case 0:
                    {
                        return "Технологический";
                    }
                case 1:
                    {
                        return "Оперативный";
                    }
                case 2:
                    {
                        return "Срабатываний";
                    }
                case 3:
                    {
                        return "Информационный";
                    }
                default:
                    {
                        return "Неизвестный тип";
                    }
            }
        }
        /// <summary>
        /// Looks up the text for an event code in devEventTypes. When the code has no entry, it
        /// returns the code as a decimal string; for example, a code of 200 with no entry gives
        /// "200".
        /// </summary>
        public string GetEventDesсription(byte obj_ie)
        {
            string s = obj_ie.ToString();
            // ContainsKey is checked first so that a missing code returns the numeric fallback
            // instead of the indexer throwing.
            if (devEventTypes.ContainsKey(obj_ie))
            {
                s = devEventTypes[obj_ie];
            }
            return s;
        }

        /// <summary>
        /// Builds the parameter text for the int overload of GetEventParamDescription. The
        /// address-carrying events render their parameter as an address and all others as a decimal
        /// number. The RXTX digital-channel subtype masks certain codes to seven bits. Finally, an
        /// EventParams table entry for the exact event and parameter overrides any of that. Unlike
        /// the byte overload, it has no per-channel texts and never selects the CCM table.
        /// </summary>
        private string getEventParamDesc(t_cbnt_ntwrk_dev_type _device_type, t_cbnt_ntwrk_dev_subtype _device_subtype, int event_type, int param)
        {

            // The set of events whose parameter is a source address. It is rebuilt on every call
            // and is used both here and in the type switch below.
            List<object> lstSrcAddr = new List<object>();
            lstSrcAddr.Add(EVENT_ERM_DEV_WRONG_PA_COMM_MX);
            lstSrcAddr.Add(EVENT_DEV_WRONG_SETTINGS);
            lstSrcAddr.Add(EVENT_CBNT_NTWRK_LOST_DEVICE);
            lstSrcAddr.Add(EVENT_CBNT_NTWRK_UNLOST_DEVICE);
            lstSrcAddr.Add(EVENT_CBNT_NTWRK_FIND_DEVICE_ON_FIRE);
            string s;
            if (lstSrcAddr.Contains(event_type))
            {
                // The cast keeps only the low eight bits of param; for example, 0x1234 is passed
                // as 0x34.
                s = DevUtils.AddrToString((byte)param);
            }
            else
            {
                s = param.ToString();
            }


            // Generic is the default table. Only COMMON with the FPA subtype switches to
            // EventParams.FPA; every other type and subtype keeps Generic.
            Dictionary<int, Dictionary<int, string>> dictEvVal = EventParams.Generic;

            // For COMMON and for RXTX subtypes other than the digital channel, s keeps the text
            // computed above. The default branch recomputes the same address-or-number text.
            switch (_device_type)
            {

                case t_cbnt_ntwrk_dev_type.COMMON:
                    switch (_device_subtype)
                    {
                        case t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_FPA:
                            dictEvVal = EventParams.FPA;
                            break;
                    }
                    break;
                case t_cbnt_ntwrk_dev_type.RXTX:
                    switch (_device_subtype)
                    {
                        case t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_RX_TX_DIGITAL_CHANNEL:
                            {
                                // For these codes on the digital channel, only the low seven bits
                                // are shown; for example, param 0x85 (133) yields "5". The address
                                // rule is repeated for the remaining codes.
                                if (event_type == 0x10 || event_type == 0x11 || event_type == 0x40 || event_type == 0x41 || event_type == 0x42 || event_type == 0x43 ||
                                    event_type == 0x44 || event_type == 0x45)
                                {
                                    s = ((param & 0x7f)).ToString();
                                }
                                else
                                    if (lstSrcAddr.Contains(event_type))
                                    {
                                        s = DevUtils.AddrToString((byte)param);
                                    }
                                    else
                                    {
                                        s = param.ToString();
                                    }
                                break;
                            }
                    }
                    break;
                default:
                    if (lstSrcAddr.Contains(event_type))
                    {
                        s = DevUtils.AddrToString((byte)param);
                    }
                    else
                    {
                        s = param.ToString();
                    }
                    break;
            }

            // The table lookup runs last, so a matching entry for both the event code and the
            // exact param replaces the address or masked text. If either key is missing, the
            // earlier text stands.
            if (dictEvVal.ContainsKey(event_type))
            {
                Dictionary<int, string> dictVal = dictEvVal[event_type];
                if (dictVal.ContainsKey(param))
                {
                    s = dictVal[param];
                }
            }

            return s;
        }

        /// <summary>
        /// Unpacks an event record and forwards to the byte overload. The event code is obj_ie,
        /// hb_add_ie is used as the parameter byte, and lb_add_ie is used as the device address
        /// from which the type and subtype are derived.
        /// </summary>
        public string GetEventParamDescription(t_Event e)
        {
            byte type = e.obj_ie;
            byte addr_obj = e.hb_add_ie;
            byte addr_dev = e.lb_add_ie;

            return GetEventParamDescription(type, addr_obj, addr_dev);
        }


        /// <summary>
        /// Returns display text for one event parameter. Address-carrying codes are formatted as
        /// addresses before any device-type logic runs. Other codes choose text by device type and
        /// subtype: the FPA or CCM table, fixed channel texts for the RXTX digital channel,
        /// start/end text for the HF channel, or plain decimal. A matching EventParams entry then
        /// overrides the result. The decimal string of eParam is the fallback whenever nothing else
        /// matches.
        /// </summary>
        public string GetEventParamDescription(byte eType, byte eParam, byte devAddr)
        {
            // Both the type and the subtype are derived from the device address byte, so events
            // from the same device always resolve against the same table.
            t_cbnt_ntwrk_dev_type type =  (t_cbnt_ntwrk_dev_type)CBNT_NTWRK_DEV_TYPE_GET(devAddr);
            t_cbnt_ntwrk_dev_subtype subtype = GetDeviceSubTypeFromDevAdd(devAddr);

            String s = eParam.ToString();
            switch (eType)
            {
                // Decimal 3 and 73 share the address formatting with the named address-carrying
                // events. For these codes the device type plays no part and no EventParams table
                // is consulted.
                case 3:
                case 73:
                case (byte)EVENT_ERM_DEV_WRONG_PA_COMM_MX:
                case (byte)EVENT_DEV_WRONG_SETTINGS:
                case (byte)EVENT_CBNT_NTWRK_LOST_DEVICE:
                case (byte)EVENT_CBNT_NTWRK_UNLOST_DEVICE:
                case (byte)EVENT_CBNT_NTWRK_FIND_DEVICE_ON_FIRE:
                    // If Addr2String returns text beginning with a space, the parameter is shown
                    // as two-digit hex instead. For example, eParam 10 becomes "0x0A".
                    s = DevUtils.Addr2String(eParam);
                    if (s.StartsWith(" "))
                    {
                        s = "0x"+eParam.ToString("X2");
                    }
                    break;
                default:
                    // As in getEventParamDesc, Generic is the default table. COMMON with the FPA
                    // subtype selects FPA, CCM selects the CCM table, and any other type keeps
                    // Generic.
                    Dictionary<int, Dictionary<int, string>> dictEvVal = EventParams.Generic;

                    switch (type)
                    {
                        case t_cbnt_ntwrk_dev_type.COMMON:
                            switch (subtype)
                            {
                                case t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_FPA:
                                    dictEvVal = EventParams.FPA;
                                    break;
                            }
                            break;
                        case t_cbnt_ntwrk_dev_type.RXTX:
                            switch (subtype)
                            {
                                case t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_RX_TX_DIGITAL_CHANNEL:
                                    {
                                        // For the digital channel, codes 0x30 to 0x34 map
                                        // particular parameter bytes to fixed channel texts. The
                                        // bytes 0x0b, 0x0c and 0x0d refer to channel 1, and 0x15,
                                        // 0x16 and 0x17 refer to channel 2. Any other byte for
                                        // these codes keeps the decimal fallback.
                                        if (eType == 0x30)
                                        {
                                            switch (eParam)
                                            {
                                                case 0x0b:
                                                    s = "Канал 1. Петлевой тест не пройден 1 или 2 раза";
                                                    break;
                                                case 0x0c:
                                                    s = "Канал 1. Петлевой тест не пройден 3 раза подряд";
                                                    break;
                                                case 0x0d:
                                                    s = "Канал 1. Петлевой тест пройден после ошибки";
                                                    break;
                                                case 0x15:
                                                    s = "Канал 2. Петлевой тест не пройден 1 или 2 раза";
                                                    break;
                                                case 0x16:
                                                    s = "Канал 2. Петлевой тест не пройден 3 раза подряд";
                                                    break;
                                                case 0x17:
                                                    s = "Канал 2. Петлевой тест пройден после ошибки";
                                                    break;
                                            }
                                        }

                                        // Code 0x31 handles only the set and reset bytes for each
                                        // channel; 0x0d and 0x17 have no text here.
                                        if (eType == 0x31)
                                        {
                                            switch (eParam)
                                            {
                                                case 0x0b:
                                                    {
                                                        s = "Канал 1. Прием индикации удаленного отказа (RDI)";
                                                        break;
                                                    }
                                                case 0x0c:
                                                    {
                                                        s = "Канал 1. Сброс индикации удаленного отказа (RDI)";
                                                        break;
                                                    }
                                                case 0x15:
                                                    {
                                                        s = "Канал 2. Прием индикации удаленного отказа (RDI)";
                                                        break;
                                                    }
                                                case 0x16:
                                                    {
                                                        s = "Канал 2. Сброс индикации удаленного отказа (RDI)";
                                                        break;
                                                    }
                                            }
                                        }


                                        if (eType == 0x32)
                                        {
                                            switch (eParam)
                                            {
                                                case 0x0b:
                                                    {
                                                        s = "Канал 1.Потеря принимаемых данных";
                                                        break;
                                                    }
                                                case 0x0c:
                                                    {
                                                        s = "Канал 1.Прием данных восстановлен";
                                                        break;
                                                    }
                                                case 0x15:
                                                    {
                                                        s = "Канал 2.Потеря принимаемых данных";
                                                        break;
                                                    }
                                                case 0x16:
                                                    {
                                                        s = "Канал 2.Прием данных восстановлен";
                                                        break;
                                                    }
                                            }
                                        }


                                        if (eType == 0x33)
                                        {
                                            switch (eParam)
                                            {
                                                case 0x0b:
                                                    {
                                                        s = "Канал 1.Потеря принимаемых данных";
                                                        break;
                                                    }
                                                case 0x0c:
                                                    {
                                                        s = "Канал 1.Прием данных восстановлен";
                                                        break;
                                                    }
                                                case 0x15:
                                                    {
                                                        s = "Канал 2.Потеря принимаемых данных";
                                                        break;
                                                    }
                                                case 0x16:
                                                    {
                                                        s = "Канал 2.Прием данных восстановлен";
                                                        break;
                                                    }
                                            }
                                        }

                                        // The else-if that follows is attached only to this 0x34
                                        // test. So for 0x30 to 0x33 the later branches are also
                                        // evaluated, and the final condition leaves their channel
                                        // text untouched.
                                        if (eType == 0x34)
                                        {
                                            switch (eParam)
                                            {
                                                case 0x0b:
                                                    {
                                                        s = "Канал 1.Высокая вероятность ошибок в канале";
                                                        break;
                                                    }
                                                case 0x0c:
                                                    {
                                                        s = "Канал 1.Недопустимо высокая вероятность ошибок в канале";
                                                        break;
                                                    }
                                                case 0x0d:
                                                    {
                                                        s = "Канал 1.Вероятность ошибок в канале в норме";
                                                        break;
                                                    }
                                                case 0x15:
                                                    {
                                                        s = "Канал 2.Высокая вероятность ошибок в канале";
                                                        break;
                                                    }
                                                case 0x16:
                                                    {
                                                        s = "Канал 2.Недопустимо высокая вероятность ошибок в канале";
                                                        break;
                                                    }
                                                case 0x17:
                                                    {
                                                        s = "Канал 2.Вероятность ошибок в канале в норме";
                                                        break;
                                                    }

                                            }
                                        }
                                        else if ( eType == 0x40 || eType == 0x41 || eType == 0x10 || eType == 0x11 ||
                                               eType == 0x42 || eType == 0x43 || eType == 0x44 || eType == 0x45 )
                                            {
                                            // Masks off the top bit, so for example 0x83 gives
                                            // "3". 0x10 and 0x11 are masked here as well even
                                            // though they are common command codes.
                                            s = ((eParam & 0x7f)).ToString();
                                        }
                                        else if (eType != 0x30 && eType != 0x31 && eType != 0x32 && eType != 0x33)
                                        {
                                            // Only codes outside 0x30 to 0x34 and outside the
                                            // masked set reach this branch, so the channel texts
                                            // chosen above are never overwritten here.
                                            s = eParam.ToString();
                                        }

                                        break;
                                    }
                                // On the HF channel only code 0x22 has special text: parameter 0
                                // gives the end text and 1 gives the start text. Other values keep
                                // the decimal fallback.
                                case t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_RX_TX_HF_CHANNEL:
                                    switch (eType)
                                    {
                                        case 0x22:
                                            {
                                                if (eParam == 0x00)
                                                {
                                                    s = "Конец";
                                                }
                                                else if (eParam == 0x01)
                                                {
                                                    {
                                                        s = "Начало";
                                                    }
                                                }
                                                break;
                                            }
                                    }
                                    break;
                            }
                            break;

                        // CCM devices always use the CCM table, regardless of subtype.
                        case t_cbnt_ntwrk_dev_type.CCM:
                            dictEvVal = EventParams.CCM;
                            break;
                        // Unknown device types reset s to the decimal value but still go through
                        // the Generic table lookup below.
                        default:
                            s = eParam.ToString();
                            break;

                    }
                    // A matching table entry overrides any text set above, including the channel
                    // texts, whenever the selected table has the exact event code and parameter
                    // byte.
                    if (dictEvVal.ContainsKey(eType))
                    {
                        Dictionary<int, string> dictVal = dictEvVal[eType];
                        if (dictVal.ContainsKey(eParam))
                        {
                            s = dictVal[eParam];
                        }
                        else
                        {
                            // When the event code is in the table but the parameter byte is not,
                            // the two CCM discrete-input codes still get text from bit 0 of the
                            // parameter. Any other code keeps its earlier text.
                            if (EVENT_CCM_DISCRETE_INPUT_STARTED_TO_FAIL == eType ||
                            EVENT_CCM_DISCRETE_INPUT_ENDED_TO_FAIL == eType)
                            {
                                // Shifting bit 0 into bit 7 gives lvl either 0x00 or 0x80. For
                                // example, eParam 0x05 gives 0x80 and eParam 0x04 gives 0x00, so
                                // exactly one of the two branches below is taken.
                                byte lvl = (byte)((eParam & 0x01) << 7);
                                if (lvl == 0x00)
                                {
                                    s = "Тест под воздействием извне";
                                }
                                else if (lvl == 0x80)
                                {
                                    s = "Тест в покое";
                                }
                            }

                        }
                    }
                    break;
            }
            // s is never null here: it starts as the decimal parameter, and every branch either
            // leaves it alone or assigns a string.
            return s;
        }

        /// <summary>
        /// Int variant. It derives the type and subtype from the device address in the same way as
        /// the byte overload, but it delegates to getEventParamDesc. Address events therefore use
        /// AddrToString instead of Addr2String, and the digital-channel texts and CCM table are not
        /// applied.
        /// </summary>
        public string GetEventParamDescription(int event_type, int param, byte addr_dev)
        {
            t_cbnt_ntwrk_dev_subtype subtype = GetDeviceSubTypeFromDevAdd(addr_dev);
            t_cbnt_ntwrk_dev_type type = (t_cbnt_ntwrk_dev_type)CBNT_NTWRK_DEV_TYPE_GET(addr_dev);
            return getEventParamDesc(type, subtype, event_type, param);
        }
    }
}
