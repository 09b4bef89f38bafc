/*
 * Turns raw device event records into readable text and supports the event-filter, group,
 * duplicate-check, address and raw-parameter helpers of Device_t. GetEventDesсription takes the
 * event code, parameter and device address from a t_Event and clears bit 7 of the code. It tries
 * the common table devEventTypes first, and otherwise dispatches on the device type and subtype
 * derived from the address. A last pass replaces each "#PARAM" marker through
 * GetEventParamDescription. GetLstEvForFltrLst builds filter entries from the same per-type
 * tables, picked by the addresses passed in. GetAddrFromTypeSybtypeAndNum and GetBlockNum_b add
 * and subtract the same base per type and subtype.
 */
using CommClassLib;
using CommClassLib.Device;
using CommClassLib.Utils;
using System;
using System.Collections.Generic;
using System.Linq;
namespace CommClassLib.Device
{
    public partial class Device_t{
        #region ДЕВАЙС
        /// <summary>Получить описание события по структуре</summary>
        public string GetEventDesсription(t_Event e){
            // The code comes from obj_ie, the parameter from hb_add_ie and the device network
            // address from lb_add_ie; the parameter may be changed further down (FPA button
            // release) before the placeholder step uses it.
            byte _code = e.obj_ie;
            byte _param = e.hb_add_ie;
            byte _addr = e.lb_add_ie;
            // Type and subtype are derived only from the address byte; no device context is
            // consulted, so the same address always selects the same description tables.
            byte CBNT_NTWRK_DEV_TYPE = Device_t.CBNT_NTWRK_DEV_TYPE_GET(_addr);
            t_cbnt_ntwrk_dev_subtype CBNT_NTWRK_DEV_SUBTYPE = GetDeviceSubTypeFromDevAdd(_addr);
            // The fallback text is the decimal value of the raw code, taken before bit 7 is
            // cleared, so an unmatched code 0x85 shows as "133" rather than "5".
            string sDescription = _code.ToString(); //по умолчанию - код события

            // Clearing bit 7 lets codes with and without that bit share one table entry; for
            // example 0x83 is looked up as 0x03, and the cleared code is also what the #PARAM step
            // receives.
            if ((_code & 0x80) != 0){
                _code ^= 0x80;
            }
            // The common table takes priority: a code found in devEventTypes never reaches the
            // device-type dispatch, whatever the address.
            if (devEventTypes.ContainsKey(_code)){
                //общее для всех устройств
                if (_code == Device_t.EVENT_DIAGNOSTIC_EVENT){
                    // For the diagnostic event the text depends only on the parameter; parameters
                    // outside 1..7 leave the numeric fallback, because the common table text is
                    // not used on this branch.
                    switch (_param){
                        case (byte)0x01:
                            sDescription = "Низкий уровень заряда батареи"; break;
                        case (byte)0x02:
                            sDescription = "Уровень заряда батареи восстановлен"; break;
                        case (byte)0x03:
                            sDescription = "Нарушение температурного режима устройства"; break;
                        case (byte)0x04:
                            sDescription = "Температурный режим устройства в нормальном диапазоне"; break;
                        case (byte)0x05:
                            sDescription = "Отказ встроенного ПО"; break;
                        case (byte)0x06:
                            sDescription = "Отказ ПЗУ"; break;
                        case (byte)0x07:
                            sDescription = "Отказ ОЗУ"; break;
                    }
                } else {
                    // Other common codes start from their table text, which the access-rights case
                    // below may extend or replace.
                    sDescription = devEventTypes[_code];
                    if (_code == Device_t.EVENT_LINK_SESSION_ACCESS_RIGHTS_CHANGE)
                    {
                        // A positive parameter appends parameter minus one and the level name from
                        // DevUtils.AccessLvl2String; for example parameter 3 appends " 2. "
                        // followed by the name for level 3.
                        if (_param > (byte)0) sDescription += " " + (_param - 1) + ". " + DevUtils.AccessLvl2String(_param); 
                        // Parameter 0 replaces the whole text, including the table text set above,
                        // with the access-refused message.
                        if (_param == (byte)0) sDescription = "В доступе отказано";
                    }
                }
            }else{
                // Device-specific lookup keyed by the type byte from the address; a type with no
                // case here, or a code missing from that type's table, keeps the numeric fallback.
                switch (CBNT_NTWRK_DEV_TYPE){
                    case (Device_t.DEV_TYPE_ERM):
                        if (devEventTypesERM.ContainsKey(_code)){
                                sDescription = devEventTypesERM[_code];
                        }
                        break;
                    case (Device_t.DEV_TYPE_MM):
                        if (devEventTypesMM.ContainsKey(_code)){
                                sDescription = devEventTypesMM[_code];
                        }
                        break;
                    case (Device_t.DEV_TYPE_RXTX):
                        // RXTX devices are split by subtype; an address outside both channel
                        // ranges yields DEV_SUBTYPE_NONE and uses the no-subtype table.
                        switch (Device_t.GetDeviceSubTypeFromDevAdd(_addr)) {
                            case t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_RX_TX_DIGITAL_CHANNEL:
                                if (devEventTypesRxTx_dgtl.ContainsKey(_code)){
                                    sDescription = devEventTypesRxTx_dgtl[_code];
                                }
                                break;
                            case t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_RX_TX_HF_CHANNEL:
                                // Only codes present in devEventTypesRxTx_hf enter the refinement
                                // switch, so a code handled below but absent from that table still
                                // keeps the numeric fallback.
                                if (devEventTypesRxTx_hf.ContainsKey(_code))
                                {
                                    switch (_code){
                                        case (Device_t.EVENT_HF_CH_TX_APK):
                                            // For APK transmission the parameter itself is the key
                                            // into a separate table; a parameter not found there
                                            // falls back to the generic HF text for the code.
                                            if (devEventTypesRxTx_hf_APK.ContainsKey((byte)_param))
                                            {
                                                sDescription = devEventTypesRxTx_hf_APK[_param];
                                            }
                                            else
                                            {
                                                sDescription = devEventTypesRxTx_hf[_code];
                                            }
                                            break;
                                        case (Device_t.EVENT_HF_CH_TX_PROTECT_OFF):
                                            // Parameter 0 means the relay released and 1 that it
                                            // operated; any other value uses the generic HF text.
                                            switch (_param)
                                            {
                                                case (byte)0x00:
                                                    sDescription = "Отпускание реле ВЫВОД ЗАЩИТЫ";
                                                    break;
                                                case (byte)0x01:
                                                    sDescription = "Срабатывание реле ВЫВОД ЗАЩИТЫ";
                                                    break;
                                                default:
                                                    sDescription = devEventTypesRxTx_hf[_code];
                                                    break;
                                            }
                                            break;
                                        case (Device_t.EVENT_HF_RX_OFF):
                                        // RX off and RX on share this parameter switch: parameter
                                        // 1 gives the same text for both, parameter 2 depends on
                                        // which code it is, 3 and 4 give one common text, and
                                        // others use the generic HF text.
                                        case (Device_t.EVENT_HF_RX_ON):
                                            switch (_param){
                                                case ((byte)0x01):
                                                    sDescription = "Зафиксировано снижение уровня ВЧ-сигнала ниже порога ПРЕДУПРЕЖДЕНИЕ"; break;
                                                case ((byte)0x02):
                                                    if (_code == Device_t.EVENT_HF_RX_OFF) sDescription = "Зафиксировано снижение уровня ВЧ-сигнала ниже порога НЕИСПРАВНОСТЬ";
                                                    if (_code == Device_t.EVENT_HF_RX_ON) sDescription = "Зафиксировано появление ВЧ - сигнала выше порога ПРЕДУПРЕЖДЕНИЕ";
                                                    break;
                                                case ((byte)0x03):
                                                case ((byte)0x04):
                                                    sDescription = "Зафиксировано появление ВЧ-сигнала выше порога НЕИСПРАВНОСТЬ";
                                                    break;
                                                default:
                                                    sDescription = devEventTypesRxTx_hf[_code];
                                                    break;
                                            }
                                            break;
                                        case (Device_t.EVENT_HF_CH_TX_LongTxRx): 
                                            // This case and the loop-test and SNR cases have no
                                            // default branch, so an unlisted parameter keeps the
                                            // numeric fallback instead of the generic HF text.
                                            switch (_param){
                                                case (byte)0x00: sDescription = "Длительная передача, уровень передаваемого сигнала снижен вдвое"; break;
                                                case (byte)0x01: sDescription = "Длительный приём ВЧ сигнала"; break; 
                                            }break;
                                        case Device_t.EVENT_HF_CH_LOOP_TEST_EVENT: 
                                            switch (_param){
                                                case (byte)0x01: sDescription = "Петлевой тест не пройден 1 или 2 раза"; break;
                                                case (byte)0x02: sDescription = "Петлевой тест не пройден 3 раза подряд"; break;
                                                case (byte)0x03: sDescription = "Петлевой тест пройден после ошибки"; break;
                                            }   break;
                                        case (Device_t.EVENT_HF_CH_SNR_EVENT):
                                            switch (_param){
                                                case (byte)0x01: sDescription = "Низкое отношение сигнал/шум";break;
                                                case (byte)0x02: sDescription = "Восстановление уровня сигнал/шум";break;
                                            } break;
                                        default:
                                            // HF codes without parameter-specific handling use
                                            // their table text directly; the ContainsKey check
                                            // above guarantees the key exists.
                                            sDescription = devEventTypesRxTx_hf[_code];
                                            break;
                                    }
                                }
                                break;
                            default:
                                // The no-subtype table is also used for RXTX addresses that fall
                                // in neither the HF nor the digital channel range.
                                if (devEventTypesRxTx_nosubtype.ContainsKey(_code)){
                                    sDescription = devEventTypesRxTx_nosubtype[_code];
                                }
                                break;
                        }
                        break;
                    case (Device_t.DEV_TYPE_COMMON):
                        switch (Device_t.GetDeviceSubTypeFromDevAdd(_addr))
                        {
                            case t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_INPUT:
                                // COMMON devices are split by subtype from the same address ranges
                                // that GetDeviceSubTypeFromDevAdd defines.
                                if (devEventTypesIn.ContainsKey(_code))
                                {
                                    sDescription = devEventTypesIn[_code];
                                    // For discrete-input fail start and end, the parameter with
                                    // bit 0 cleared is appended in decimal, e.g. parameter 5
                                    // appends "4" and parameter 4 also appends "4".
                                    if (Device_t.EVENT_CCM_DISCRETE_INPUT_STARTED_TO_FAIL == _code || Device_t.EVENT_CCM_DISCRETE_INPUT_ENDED_TO_FAIL == _code)
                                    {
                                        byte temp = (byte)(_param & 0xfe);
                                        sDescription += temp.ToString();
                                    } 
                                }
                                break;
                            case t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_OUTPUT:
                                if (devEventTypesOut.ContainsKey(_code)){
                                    sDescription = devEventTypesOut[_code];
                                }
                                break;
                            case t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_FPA:
                                // Table text wins for FPA; only codes missing from
                                // devEventTypesFpa reach the button and service-port cases, and
                                // other missing codes keep the numeric fallback.
                                if (devEventTypesFpa.ContainsKey(_code))
                                {
                                    sDescription = devEventTypesFpa[_code];
                                }
                                else
                                {
                                    switch (_code){
                                        case (Device_t.EVENT_BUTTON_ON_FPA_WAS_PRESSED):
                                            // Parameters up to and including 0x80 mean a press and
                                            // stay unchanged; larger ones mean a release and lose
                                            // 0x80, so 0x83 becomes 3 before the #PARAM
                                            // substitution at the end receives it.
                                            if (_param <= 0x80)
                                            {
                                                sDescription = "Нажата кнопка #PARAM";
                                            }
                                            else
                                            {
                                                sDescription = "Отпущена кнопка #PARAM";
                                                _param -= 0x80;
                                            }
                                            break;
                                        case (Device_t.EVENT_USER_CONN_ON_FPA_NEW_STATE):
                                            // Parameter zero means the service-port connection
                                            // closed; any non-zero value means it opened.
                                            if (_param == 0x00)
                                            {
                                                sDescription = "Закрыто соединение через сервисный порт";
                                            }
                                            else
                                            {
                                                sDescription = "Открыто соединение через сервисный порт";
                                            }
                                            break;
                                    }
                                }
                                break;
                            case t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_LPA:
                                if (devEventTypesLpa.ContainsKey(_code)){
                                    sDescription = devEventTypesLpa[_code];
                                }
                                break;
                            // These subtypes have no COMMON-specific table, so the numeric
                            // fallback stays.
                            case t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_CCM:
                            case t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_NONE:
                            case t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_POWER_SUPPLY:
                            case t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_RX_TX_DIGITAL_CHANNEL:
                            case t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_RX_TX_HF_CHANNEL:
                            case t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_OTHER:
                            case t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_TEST:
                            default:
                                break;
                        }
                        break;
                    case (Device_t.DEV_TYPE_CCM): //ВВ600ЗД
                        // The alarm-relay change event uses the parameter, not the code, as the
                        // key into devEventTypesAlarmCCM; an unknown parameter keeps the fallback.
                        if (_code == EVENT_CCM_ALARM_RELAY_CHANGE_EVENT_NOT_COMMON)
                        {
                            if (devEventTypesAlarmCCM.ContainsKey(_param))
                            {
                                sDescription = devEventTypesAlarmCCM[_param];
                            }
                        } 
                        else 
                        {
                            if (_code == EVENT_CCM_KEY_SWITCHED_ON)
                            {
                                // Parameters 0x82 to 0x85 name specific keys; any other parameter
                                // produces a text with #PARAM, later filled in by
                                // GetEventParamDescription from the code, parameter and address.
                                switch( _param){
                                    case 0x82: sDescription = "Ключ SAC1 - Ввод ПРМ"; break;
                                    case 0x83: sDescription = "Местное управление"; break;
                                    case 0x84: sDescription = "Открытие двери шкафа"; break;
                                    case 0x85: sDescription = "Ключ управления отправкой GOOSE сообщений (ВКЛ)"; break;
                                    default: sDescription = "ВКЛ КУ №#PARAM"; break;
                                }
                            }
                            else if (_code == EVENT_CCM_KEY_SWITCHED_OFF)
                            {
                                switch (_param)
                                {
                                    case 0x82: sDescription = "Ключ SAC1 - Вывод ПРМ"; break;
                                    case 0x83: sDescription = "Дистанционное управление"; break;
                                    case 0x84: sDescription = "Закрытие двери шкафа"; break;
                                    case 0x85: sDescription = "Ключ управления отправкой GOOSE сообщений (ВЫКЛ)"; break;
                                    default: sDescription = "ВЫКЛ КУ №#PARAM"; break;
                                }
                            }
                            else if(_code == EVENT_CCM_KEY_CHANGED_FROM_OUTSIDE)
                            {
                                switch(_param){
                                    case 0x82: sDescription = "Удаленный запрос на изменение положения ключа SAC1 Ввод/вывод ПРМ"; break;
                                    // Parameters other than 0x82 index devEventTypesCCM by code
                                    // without a ContainsKey check, so this branch relies on that
                                    // table holding this code.
                                    default: sDescription = devEventTypesCCM[_code]; break;
                                }
                            }
                            else if (_code == EVENT_CCM_BRIDGE_ALARM){
                                // Bridge alarms try the module table by parameter first; only
                                // parameters missing there use the built-in list 0x11 to 0x20, and
                                // anything else keeps the numeric fallback.
                                if (devEventTypesModuleCCM.ContainsKey(_param)){
                                    sDescription = devEventTypesModuleCCM[_param];
                                }else{
                                    switch (_param){
                                        case (0x11):  sDescription = "Источник синхронизации времени найден"; break;
                                        case (0x12):  sDescription = "Источник синхронизации времени потерян"; break;
                                        case (0x13):  sDescription = "Состояние порт А: подключено"; break;
                                        case (0x14):  sDescription = "Состояние порт В: подключено"; break;
                                        case (0x15):  sDescription = "Состояние порт А: отключено"; break;
                                        case (0x16):  sDescription = "Состояние порт В: отключено"; break;
                                        case (0x17):  sDescription = "Потеряна связь с одним источником GOOSE по порту А (подробнее в журнале сетевого модуля)"; break;
                                        case (0x18):  sDescription = "Потеряна связь с одним источником GOOSE по порту В (подробнее в журнале сетевого модуля)"; break;
                                        case (0x19):  sDescription = "Восстановлена связь с источником GOOSE по порту А (подробнее в журнале сетевого модуля)"; break;
                                        case (0x1A):  sDescription = "Восстановлена связь с источником GOOSE по порту В (подробнее в журнале сетевого модуля)"; break;
                                        case (0x1B):  sDescription = "Потеряна связь с шиной станции по порту А (подробнее в журнале сетевого модуля)"; break;
                                        case (0x1C):  sDescription = "Потеряна связь с шиной станции по порту В (подробнее в журнале сетевого модуля)"; break;
                                        case (0x1D):  sDescription = "Восстановлена связь с шиной станции по порту А (подробнее в журнале сетевого модуля)"; break;
                                        case (0x1E):  sDescription = "Восстановлена связь с шиной станции по порту В (подробнее в журнале сетевого модуля)"; break;
                                        case (0x1F):  sDescription = "Установлен атрибут invalid в GOOSE сообщении (подробнее в журнале сетевого модуля)"; break;
                                        case (0x20):  sDescription = "Сброшен атрибут invalid в GOOSE сообщении (подробнее в журнале сетевого модуля)"; break;
                                    }
                                }
                            }
                            else if (_code == EVENT_CCM_DEV_MODE_CHANGED) {
                                // Mode-change parameters 1 to 5 are named; other values keep the
                                // numeric fallback.
                                switch (_param) {
                                    case (0x01): sDescription = "Режим работы аппарата: введен"; break;
                                    case (0x02): sDescription = "Режим работы аппарата: тест"; break;
                                    case (0x03): sDescription = "Режим работы аппарата: выведен"; break;
                                    case (0x04): sDescription = "Режим моделирования ВКЛючен"; break;
                                    case (0x05): sDescription = "Режим моделирования ВЫКЛючен"; break;
                                }
                            }else if (_code == EVENT_CCM_SUB_SIGNALS_ACTIVE){
                                // The parameter is the GOOSE message number, appended in decimal,
                                // e.g. parameter 7 ends the text with "№7".
                                sDescription = "Активный сигнал команды в GOOSE сообщении №" + _param.ToString();                            
                            }else if (_code == EVENT_CCM_SUB_SIGNALS_INACTIVE){
                                sDescription = "Сброшен сигнал команды в GOOSE сообщении №" + _param.ToString();                            
                            }else if (_code == EVENT_CCM_BLOCK_SUBSCTITUTION)
                            {
                                // Only parameters 0 (substitution allowed) and 1 (forbidden) are
                                // named; other values keep the fallback.
                                if (_param == 0)
                                {
                                    sDescription = "Пользователем разрешена подмена блоков";
                                }
                                else if (_param == 1)
                                {
                                    sDescription = "Пользователем запрещена подмена блоков";
                                }
                            }
                            else{
                                // All other CCM codes come from devEventTypesCCM when present
                                // there.
                                if (devEventTypesCCM.ContainsKey(_code)){
                                    sDescription = devEventTypesCCM[_code];
                                }
                            }
                        }
                        break;
                }
            }

            // The loop replaces every "#PARAM" marker, searching from the start of the string each
            // time; text without a marker is returned as built above.
            while (true)
            {
                int pos = sDescription.IndexOf("#PARAM");
                if (pos == -1) { 
                    break; 
                }
                // GetEventParamDescription is called once per marker with the cleared code, the
                // possibly adjusted parameter and the address.
                string eventParamDescr = GetEventParamDescription(_code, _param, _addr);
                // The marker is cut out and the parameter text spliced into its place, leaving the
                // text before and after it intact.
                sDescription = sDescription.Substring(0, pos) + eventParamDescr + sDescription.Substring(pos + "#PARAM".Length);
            }
            return sDescription;
        }

        /// <summary>
        /// Получить список групп событий
        /// </summary>
        /// <returns></returns>
        public List<EventGroup> GetEventTypeGroupsDescriptions()
        {
            // The stored list itself is returned, so changes made by a caller are visible to the
            // index-based group methods below.
            return devEventTypeGroups;
        }
        /// <summary>Получить кол-во групп событий</summary>
        public  int GetEventTypeGroupsCount()
        {
            return devEventTypeGroups.Count;
        }
        /// <summary>Получить описания групп событий</summary>
        public string GetEventTypeGroupDescriptionByIndex(int _index)
        {
            string ret_val = string.Empty;
            // Only the upper bound is checked; an index past the end gives an empty string, while
            // a negative index reaches the List indexer, which throws ArgumentOutOfRangeException.
            if (_index < devEventTypeGroups.Count) return devEventTypeGroups[_index].Description;
            return ret_val;
        }
        /// <summary>Получить тип групп событий по индексу</summary>
        public t_event_group_type GetEventTypeGroupTypeByIndex(int _index)
        {
            t_event_group_type ret_val = t_event_group_type.t_event_group_type_none;
            // An index past the end yields t_event_group_type_none; the same upper-bound-only
            // check applies as for the description.
            if (_index < devEventTypeGroups.Count) return devEventTypeGroups[_index].EvType;
            return ret_val;
        }
        /// <summary>Событие входит в группу с указанным индексом</summary>
        public bool IsEventInGroup(t_Event _event, int _group_index)
        {
            bool ret_val = false;
            // An out-of-range group gives an empty list, so the result is false; the raw obj_ie is
            // compared without clearing bit 7, unlike GetEventDesсription.
            List<int> eventsInGroup = GetEventTypeGroupEventsByIndex(_group_index);
            foreach (var item in eventsInGroup)
            {
                // The group's event numbers are matched against the event's obj_ie field, which
                // holds the event code.
                if (item == _event.obj_ie)
                {
                    return true;
                }
            }
            return ret_val;
        }
        /// <summary>
        /// Получить список событий для фильтрации устройства/группы
        /// </summary>
        public List<stFiltrationSet> GetLstEvForFltrLst(List<byte> lst_addr)
        {
            // These lists collect each distinct type and subtype present among the addresses,
            // without duplicates.
            List<t_cbnt_ntwrk_dev_type> lstDev = new List<t_cbnt_ntwrk_dev_type>();
            List<t_cbnt_ntwrk_dev_subtype> lstDevSubtypes = new List<t_cbnt_ntwrk_dev_subtype>();
            List<stFiltrationSet> lstEvents = new List<stFiltrationSet>();

            //Определяем тип устройств для отображения событий
            foreach (var itemaddr in lst_addr)
            {
                // The type byte from the address is cast to the enum so it can be compared with
                // the enum cases below.
                t_cbnt_ntwrk_dev_type _type = (t_cbnt_ntwrk_dev_type)CBNT_NTWRK_DEV_TYPE_GET(itemaddr);
                t_cbnt_ntwrk_dev_subtype _subtype = GetDeviceSubTypeFromDevAdd(itemaddr);
                if (!lstDev.Contains(_type)) lstDev.Add(_type);
                if (!lstDevSubtypes.Contains(_subtype)) lstDevSubtypes.Add(_subtype);
            }

            //Общие события 
            foreach (var item in devEventTypes) lstEvents.Add(FltSetIni(t_cbnt_ntwrk_dev_type.ALL, t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_NONE, item.Key));
            //События для ВВ600ЗД
            if (lstDev.Contains(t_cbnt_ntwrk_dev_type.CCM))
                foreach (var item in devEventTypesCCM) lstEvents.Add(FltSetIni(t_cbnt_ntwrk_dev_type.CCM, t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_NONE, item.Key));

            // COMMON subtype tables are added only for subtypes that some address actually maps
            // to, so an input-only selection gets no output, FPA or LPA events.
            if (lstDev.Contains(t_cbnt_ntwrk_dev_type.COMMON))
            {
                if(lstDevSubtypes.Contains(t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_FPA))
                    foreach (var item in devEventTypesFpa) lstEvents.Add(FltSetIni(t_cbnt_ntwrk_dev_type.COMMON, t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_FPA, item.Key));
                if(lstDevSubtypes.Contains(t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_INPUT))
                    foreach (var item in devEventTypesIn) lstEvents.Add(FltSetIni(t_cbnt_ntwrk_dev_type.COMMON, t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_INPUT, item.Key));
                if(lstDevSubtypes.Contains(t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_OUTPUT))
                    foreach (var item in devEventTypesOut) lstEvents.Add(FltSetIni(t_cbnt_ntwrk_dev_type.COMMON, t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_OUTPUT, item.Key));
                if(lstDevSubtypes.Contains(t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_LPA))
                    foreach (var item in devEventTypesLpa) lstEvents.Add(FltSetIni(t_cbnt_ntwrk_dev_type.COMMON, t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_LPA, item.Key));
            }
            //События Мультиплексоров ЕРМ600
            if (lstDev.Contains(t_cbnt_ntwrk_dev_type.ERM))
                foreach (var item in devEventTypesERM) lstEvents.Add(FltSetIni(t_cbnt_ntwrk_dev_type.ERM, t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_NONE, item.Key));

            //События Мультиплексоров ММ600
            if (lstDev.Contains(t_cbnt_ntwrk_dev_type.MM))
                foreach (var item in devEventTypesMM) lstEvents.Add(FltSetIni(t_cbnt_ntwrk_dev_type.MM, t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_NONE, item.Key));

            //События приемников - передатчиков
            if (lstDev.Contains(t_cbnt_ntwrk_dev_type.RXTX))
            {
                if (lstDevSubtypes.Contains(t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_RX_TX_DIGITAL_CHANNEL))
                    foreach (var item in devEventTypesRxTx_dgtl) lstEvents.Add(FltSetIni(t_cbnt_ntwrk_dev_type.RXTX, t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_RX_TX_DIGITAL_CHANNEL, item.Key));
                if (lstDevSubtypes.Contains(t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_RX_TX_HF_CHANNEL))
                    foreach (var item in devEventTypesRxTx_hf) lstEvents.Add(FltSetIni(t_cbnt_ntwrk_dev_type.RXTX, t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_RX_TX_HF_CHANNEL, item.Key));
                // RXTX no-subtype events are added whenever any RXTX address is present, whatever
                // its subtype.
                foreach (var item in devEventTypesRxTx_nosubtype) lstEvents.Add(FltSetIni(t_cbnt_ntwrk_dev_type.RXTX, t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_NONE, item.Key));
            }
            // Entries are not deduplicated: a code that appears in two tables yields two entries
            // with different type or subtype tags, in the order common, CCM, COMMON subtypes, ERM,
            // MM, RXTX.
            return lstEvents;
        }
        /// <summary>Вернуть список событий группы по индексу в devEventTypeGroups</summary>
        public List<int> GetEventTypeGroupEventsByIndex(int _index)
        {
            List<int> ret_val = new List<int>();
            // Each call builds a new list of num_event values, so callers may change it without
            // affecting the stored group.
            if (_index < devEventTypeGroups.Count)
            {
                List<int> Events = new List<int>();
                foreach (var item in devEventTypeGroups[_index].Events){
                    Events.Add(item.num_event);
                }
                return Events;
            }
            return ret_val;
        }
        /// <summary> Проверить не было ли добавлено данное событие</summary>
        public bool EventAlreadyInList(t_Event _event)
        {
            bool ret_val = false;
            // What counts as already present is decided by t_Event's Equals override, if any;
            // otherwise reference equality applies.
            if (Events.Exists(x => x.Equals(_event))) ret_val = true;
            return ret_val;
        }
        /// <summary>Проверить не было ли добавлено данное сообщение журнала</summary>
        public bool LogMessAlreadyInList(t_dev_logs_class _log)
        {
            bool ret_val = false;
            // As with events, duplicate detection for log messages is delegated to
            // t_dev_logs_class's Equals.
            if (dev_logs.Exists(x => x.Equals(_log))) ret_val = true;
            return ret_val;
        }
        /// <summary>Проверить не было ли добавлено данное событие</summary>
        public bool TestEventalreadyInList(t_Event _event)
        {
            // Test events match on num_ev only, so two events with the same number but other
            // different fields count as duplicates.
            return dev_test_events.Exists(x => (x.num_ev == _event.num_ev));
        }
        /// <summary>Добавить ФРАМ только не существующие значения</summary>
        public void FRAM_Value_Add(t_fram _fram_struct, byte _device)
        {
            int i = 0;
            // The FRAM bucket index is derived from the address by its type: for type 1 it is 18
            // minus the address, for type 2 it is 34 minus the address, and any other type uses
            // bucket 0.
            if (CBNT_NTWRK_DEV_TYPE_GET(_device) == 1)
            {
                i = 18 - _device;
            }
            if (CBNT_NTWRK_DEV_TYPE_GET(_device) == 2)
            {
                i = 34 - _device;
            }
            var cur_dev = FRAM[i];
            // A value is added only when no entry has the same _addr and _value; the same _addr
            // with a different _value adds a second entry.
            if (cur_dev.FindIndex(x => (x._addr == _fram_struct._addr) && (x._value == _fram_struct._value)) == -1) cur_dev.Add(_fram_struct);
        }
        /// <summary>Очистить ФРАМ</summary>
        public void FRAM_Values_Clear()
        {
            // Each bucket is emptied in place; the array and its lists stay allocated for later
            // FRAM_Value_Add calls.
            for (int i = 0; i < FRAM.Length; i++){
                FRAM[i].Clear();
            }
        }
        /// <summary> Прочитать уровень доступа</summary>
        public cntxt_session_state_t CurrentRightsLevelGet()
        {
            // The session state is cast directly, so whatever number session_info.State holds
            // becomes the returned rights level.
            return (cntxt_session_state_t)session_info.State;
        }
        #endregion
        #region OTHER_METHODS
        /// <summary>
        /// Получить информацию о приемопередатчике(-ах) сети ЦБНТ по сетевому номеру устройства
        /// </summary>
        public CbntNtwrkContext GetCbntInfoByDevNum(byte _devnum)
        {
            var key = new DataStorageKey(_devnum);
            // Absent devices give null rather than an exception, so callers must check the result.
            if (CbntNtwrkContexts.Contains(key))
            {
                return CbntNtwrkContexts.Get(key);
            }
            else
            {
                return null;
            }
        }
        /// <summary>
        /// Получить подтип устройства из контекста сети ЦБНТ по сетевому номеру устройства
        /// </summary>
        public byte GetDeviceSubTypeFromContext(byte _devnum)
        {
            // When no context exists for the device number, CBNT_NTWRK_DEV_ADD_COMMON_FPA is
            // returned as the default value.
            CbntNtwrkContext ctx = GetCbntInfoByDevNum(_devnum);
            if (ctx != null)
            {
                return GetCbntInfoByDevNum(_devnum).GetDeviceSubType();
            }
            return CBNT_NTWRK_DEV_ADD_COMMON_FPA;
        }
        /// <summary>
        /// Получить сетевой номер устройства по типу(ERM, RXTX), подтипу(пример:LPA), и половине шкафа (пример:1,2)
        /// </summary>
        public static byte GetAddrFromTypeSybtypeAndNum(t_cbnt_ntwrk_dev_type _type, t_cbnt_ntwrk_dev_subtype _subtype, byte num)
        {
            // Each address is a per-type or per-subtype base plus num, with byte arithmetic
            // wrapping modulo 256; a type or subtype without a case gives 0.
            byte ret_val = 0;

            switch (_type)
            {
                case t_cbnt_ntwrk_dev_type.CCM:
                    // The CCM base here is EVENT_POWER_REDUCTION_OFF, the same constant
                    // GetBlockNum_b subtracts for CCM.
                    ret_val = (byte)((byte)Device_t.EVENT_POWER_REDUCTION_OFF + num);
                    break;
                case t_cbnt_ntwrk_dev_type.ERM:
                    ret_val = (byte)((byte)Device_t.CBNT_NTWRK_DEV_ADD_ERM_1 + num);
                    break;
                case t_cbnt_ntwrk_dev_type.MM:
                    // num is 0-based, as GetBlockNum_b gives it, so the two stay inverse.
                    ret_val = (byte)((byte)Device_t.CBNT_NTWRK_DEV_ADD_MM_1 + num);
                    break;
                case t_cbnt_ntwrk_dev_type.RXTX:
                    switch (_subtype)
                    {
                        // HF channel and no-subtype RXTX share the RXTX base, so both produce the
                        // same address for the same num.
                        case t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_RX_TX_HF_CHANNEL: ret_val = (byte)(Device_t.CBNT_NTWRK_DEV_ADD_RXTX + num); break;
                        case t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_RX_TX_DIGITAL_CHANNEL: ret_val = (byte)(Device_t.CBNT_NTWRK_DEV_ADD_DTTP + num); break;
                        case t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_NONE: ret_val = (byte)(Device_t.CBNT_NTWRK_DEV_ADD_RXTX + num); break;
                    }
                    break;
                case t_cbnt_ntwrk_dev_type.COMMON:
                    switch (_subtype)
                    {
                        case t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_INPUT: ret_val = (byte)(Device_t.CBNT_NTWRK_DEV_ADD_INPUT + num); break;
                        case t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_OUTPUT: ret_val = (byte)(Device_t.CBNT_NTWRK_DEV_ADD_OUTPUT + num); break;
                        case t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_LPA: ret_val = (byte)(Device_t.CBNT_NTWRK_DEV_ADD_LPA + num); break;
                        case t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_FPA: ret_val = (byte)(Device_t.CBNT_NTWRK_DEV_ADD_COMMON_FPA + num); break;
                        case t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_POWER_SUPPLY: ret_val = (byte)(Device_t.CBNT_NTWRK_DEV_ADD_POWER_SUPPLY + num); break;
                        case t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_OTHER: ret_val = (byte)(Device_t.CBNT_NTWRK_DEV_ADD_OTHER + num); break;
                    }
                    break;
            }

            return ret_val;
        }
        /// <summary>
        /// Получить номер блока из 0 по сетевому номеру устройства
        /// </summary>
        public static byte GetBlockNum_b(byte addr)
        {
            // The block number is the address minus the base chosen by type and subtype; a type or
            // subtype without a case gives 0, and an address below its base wraps around in the
            // byte cast.
            byte _type = Device_t.CBNT_NTWRK_DEV_TYPE_GET(addr);
            byte ret_val = 0;

            switch (_type)
            {
                case Device_t.DEV_TYPE_CCM:
                    ret_val = (byte)(addr - Device_t.EVENT_POWER_REDUCTION_OFF);
                    break;
                case Device_t.DEV_TYPE_ERM:
                    ret_val = (byte)(addr - Device_t.CBNT_NTWRK_DEV_ADD_ERM_1);
                    break;
                case Device_t.DEV_TYPE_MM:
                    // This gives a 0-based MM index, the num used to build the address.
                    ret_val = (byte)(addr - Device_t.CBNT_NTWRK_DEV_ADD_MM_1);
                    break;
                case Device_t.DEV_TYPE_RXTX:
                    // The subtype comes from the address ranges in GetDeviceSubTypeFromDevAdd, so
                    // an RXTX address outside both channel ranges is measured from the RXTX base.
                    switch (Device_t.GetDeviceSubTypeFromDevAdd(addr))
                    {
                        case t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_RX_TX_HF_CHANNEL: ret_val = (byte)(addr - Device_t.CBNT_NTWRK_DEV_ADD_RXTX); break;
                        case t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_RX_TX_DIGITAL_CHANNEL: ret_val = (byte)(addr - Device_t.CBNT_NTWRK_DEV_ADD_DTTP); break;
                        case t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_NONE: ret_val = (byte)(addr - Device_t.CBNT_NTWRK_DEV_ADD_RXTX); break;
                    }
                    break;
                case Device_t.DEV_TYPE_COMMON:
                    // GetDeviceSubTypeFromDevAdd never yields DEV_SUBTYPE_OTHER, so a COMMON
                    // address built with the OTHER base comes back as block 0.
                    switch (Device_t.GetDeviceSubTypeFromDevAdd(addr))
                    {
                        case t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_INPUT: ret_val = (byte)(addr - Device_t.CBNT_NTWRK_DEV_ADD_INPUT); break;
                        case t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_OUTPUT: ret_val = (byte)(addr - Device_t.CBNT_NTWRK_DEV_ADD_OUTPUT); break;
                        case t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_LPA: ret_val = (byte)(addr - Device_t.CBNT_NTWRK_DEV_ADD_LPA); break;
                        case t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_FPA: ret_val = (byte)(addr - Device_t.CBNT_NTWRK_DEV_ADD_COMMON_FPA); break;
                        case t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_POWER_SUPPLY: ret_val = (byte)(addr - Device_t.CBNT_NTWRK_DEV_ADD_POWER_SUPPLY); break;
                        case t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_OTHER: ret_val = (byte)(addr - Device_t.CBNT_NTWRK_DEV_ADD_OTHER); break;
                    }
                    break;
            }
            return ret_val;
        }
        /// <summary>
        /// Получить номер блока от 1 по сетевому номеру устройства в виде строки
        /// </summary>
        public static string GetBlockNum(byte addr)
        {
            // The 0-based block number is shifted to 1-based for display, e.g. block 2 becomes
            // "3".
            string ret_val = (GetBlockNum_b(addr) + 1).ToString();
            return ret_val;
        }
        /// <summary>
        /// Получить подтип приемопередатчика по сетевому номеру устройства
        /// </summary>
        public static t_cbnt_ntwrk_dev_subtype GetDeviceSubTypeFromDevAdd(byte _devnum)
        {
            // Each range is inclusive: input and output cover four addresses each, LPA, FPA and
            // power supply one each, HF and digital channels two each; the checks run in order, so
            // a later range wins on overlap, and addresses outside all of them yield
            // DEV_SUBTYPE_NONE.
            t_cbnt_ntwrk_dev_subtype ret_val = t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_NONE;
            if ((_devnum >= Device_t.CBNT_NTWRK_DEV_ADD_INPUT) && (_devnum <= Device_t.CBNT_NTWRK_DEV_ADD_INPUT + 3)) ret_val = t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_INPUT;
            if ((_devnum >= Device_t.CBNT_NTWRK_DEV_ADD_OUTPUT) && (_devnum <= Device_t.CBNT_NTWRK_DEV_ADD_OUTPUT + 3)) ret_val = t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_OUTPUT;
            if ((_devnum >= Device_t.CBNT_NTWRK_DEV_ADD_LPA) && (_devnum <= Device_t.CBNT_NTWRK_DEV_ADD_LPA + 0)) ret_val = t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_LPA;
            if ((_devnum >= Device_t.CBNT_NTWRK_DEV_ADD_COMMON_FPA) && (_devnum <= Device_t.CBNT_NTWRK_DEV_ADD_COMMON_FPA + 0)) ret_val = t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_FPA;
            if ((_devnum >= Device_t.CBNT_NTWRK_DEV_ADD_POWER_SUPPLY) && (_devnum <= Device_t.CBNT_NTWRK_DEV_ADD_POWER_SUPPLY + 0)) ret_val = t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_POWER_SUPPLY;

            if ((_devnum >= Device_t.CBNT_NTWRK_DEV_ADD_RXTX) && (_devnum <= Device_t.CBNT_NTWRK_DEV_ADD_RXTX + 1)) ret_val = t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_RX_TX_HF_CHANNEL;
            if ((_devnum >= Device_t.CBNT_NTWRK_DEV_ADD_DTTP) && (_devnum <= Device_t.CBNT_NTWRK_DEV_ADD_DTTP + 1)) ret_val = t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_RX_TX_DIGITAL_CHANNEL;

            return ret_val;
        }
        /// <summary>
        /// Обработать температурный датчик
        /// </summary>
        /// <param name="_raw_data"></param>
        public void RxTxTempSet(byte[] _raw_data)
        {
            float v_tmep = 0;
            // The raw value is built from two bytes, low byte first: byte 1 times
            // UTILITIES_SETTINGS_BYTESIZE plus byte 0; the array must hold at least two bytes.
            int temp_uint32 = ((_raw_data[1]) * UTILITIES_SETTINGS_BYTESIZE + (_raw_data[0]));
            v_tmep = temp_uint32;
            // The ADC count is scaled to a voltage by V3_3 / MCU_ADCMaxValue before the
            // temperature formula.
            v_tmep = (float)(v_tmep * V3_3 / MCU_ADCMaxValue);
            // Temperature follows a linear model: voltage minus MCU_Voltage25C, divided by
            // MCU_AVGSlope, plus T25C; the result replaces self_temper in rxtx_prop.
            this.rxtx_prop.self_temper = (float)((v_tmep - MCU_Voltage25C) / MCU_AVGSlope) + T25C;
        }
        /// <summary>
        /// Обработать параметр Сдвиг компенсации дрейфа настройки модулятора
        /// </summary>
        /// <param name="_raw_data"></param>
        public void RxTx_Tx_I_ShiftSet(byte[] _raw_data)
        {
            // BitConverter.ToSingle reads four bytes from offset 0 in the machine's byte order, so
            // the array must hold at least four bytes.
            this.rxtx_prop.tx_i_shift = BitConverter.ToSingle(_raw_data, 0);
        }
        /// <summary>
        /// Обработать параметр Сдвиг компенсации дрейфа настройки модулятора
        /// </summary>
        /// <param name="_raw_data"></param>
        public void RxTx_Tx_Q_ShiftSet(byte[] _raw_data)
        {
            this.rxtx_prop.tx_q_shift = BitConverter.ToSingle(_raw_data, 0);
        }
        /// <summary>
        /// Обработать параметры Сдвиг компенсации дрейфа настройки модулятора
        /// </summary>
        /// <param name="_raw_data"></param>
        public void RxTx_Tx_I_Q_ShiftSet(byte[] _raw_data)
        {
            this.rxtx_prop.tx_i_shift = BitConverter.ToSingle(_raw_data, 0);
            this.rxtx_prop.tx_q_shift = BitConverter.ToSingle(_raw_data, 4);
        }
        #endregion
    }
}
