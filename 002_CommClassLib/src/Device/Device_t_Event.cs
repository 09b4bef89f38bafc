/*
 * Decodes raw device event buffers into event objects and supplies lookup tables and helpers for
 * the device description. GetEventsVersion checks the first frame of a buffer to choose between
 * two fixed-size frame layouts. GetEventsCountFromByteArray and GetEventsFromByteArray then cut
 * the buffer into frames of that size and can keep only frames whose last two bytes match a CRC16
 * of the rest. The error and indication description getters return table text only for codes that
 * FillErrMessTypes or FillIndiModeTypes has added, and fall back to the enum name otherwise.
 * FltSetIni picks an event-name table by device type and subtype to label a filter entry, and the
 * static methods list the serializable types keyed by t_DevSerializeTypes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;

using CommClassLib.Utils;

namespace CommClassLib.Device
{
    /// <summary>
    /// описание устройства
    /// </summary>
    public partial class Device_t
    {
#pragma warning disable IDE1006 // Стили именования

        /// <summary>
        /// количество событий в массиве (с учётом контрольных сумм, если требуется)
        /// </summary>
        /// <param name="_array">входной массив</param>
        /// <param name="check_crc">учитывать контрольные суммы событий?</param>
        /// <returns>количество событий</returns>
        public int GetEventsCountFromByteArray(byte[] _array, bool check_crc)
        {
            // Stays 0 when the array is null, so a null buffer counts as holding no events.
            var _ret_value = 0;

            if (_array != null)
            {
                Type ts = typeof (t_Event_simple);

                // The version is judged from the first frame only, and that result fixes the
                // layout used for every frame in the buffer.
                var vers = GetEventsVersion(_array);
                if (vers == 2)
                    ts = typeof(t_Event_simple_v2);

                // An instance is created so that Marshal.SizeOf can measure the unmanaged size of
                // the chosen layout. The same variable later holds each decoded frame.
                var tpCheck = Activator.CreateInstance(ts);

                var sizeofFrame = Marshal.SizeOf(tpCheck);
                // Integer division drops trailing bytes that do not fill a whole frame. For
                // example, a buffer two and a half frames long counts as 2 frames.
                var numOfFrames = _array.Length/sizeofFrame;
                // With CRC checking off, every whole frame counts without being decoded. With zero
                // whole frames, the else branch also gives 0.
                if ((numOfFrames>0)&check_crc)
                {
                    for (var i = 0; i < numOfFrames; i++)
                    {
                        // Each frame is copied into its own buffer so it can be marshalled and
                        // then shortened without changing the caller's array.
                        var arrayTmpFrame = new byte[sizeofFrame];
                        Array.Copy(_array, i * sizeofFrame, arrayTmpFrame, 0, sizeofFrame);
                        tpCheck = CommonUtils.MarshallArrayToStruct(arrayTmpFrame, ts);

                        // The CRC is computed over every byte of the frame except the last two,
                        // which are the bytes compared against the stored crc value.
                        Array.Resize(ref arrayTmpFrame,(arrayTmpFrame.Length-2)); // отрезаем два байта CRC
                        var tmpCRC = CrcTool.CRC16ArrTable(arrayTmpFrame, arrayTmpFrame.Length);
                        
                        // The crc field is read through reflection because the layout type is only
                        // known at run time. The unboxing cast to UInt16 throws
                        // InvalidCastException unless the field holds a ushort.
                        if (tmpCRC == (UInt16)ts.GetField("crc").GetValue(tpCheck)) //совпали CRC
                        {
                            _ret_value++;
                        }
                    }
                }
                else
                {
                    _ret_value = numOfFrames;
                }   
            }
            return _ret_value;
        }

        /// <summary>
        /// определение версии пакета: возвращает 1, если первая, 2, если вторая
        /// </summary>
        /// <param name="_array">входной массив</param>
        /// <returns>версия пакета</returns>
        private int GetEventsVersion(byte[] _array)
        {
            // Version 1 is the default for a null or empty buffer and for any buffer that fails
            // the version 2 test below.
            var _ret_vers = 1;

            if (_array != null)
            {
                // Version 2 is only considered when the buffer length is a positive exact multiple
                // of the version 2 frame size.
                if (_array.Length > 0 && (_array.Length % Marshal.SizeOf(new t_Event_simple_v2())) == 0)
                {
                    var _tmp_buff = new byte[Marshal.SizeOf(new t_Event_simple_v2())];
                    Array.Copy(_array, 0, _tmp_buff, 0, Marshal.SizeOf(new t_Event_simple_v2()));
                    // Only the first frame is decoded here. Its CRC alone decides the version for
                    // the whole buffer.
                    var struct_t_Event_simple_v2 =
                        (t_Event_simple_v2) CommonUtils.MarshallArrayToStruct(_tmp_buff,
                            typeof (t_Event_simple_v2));

                    Array.Resize(ref _tmp_buff, (_tmp_buff.Length - 2)); // отрезаем два байта CRC

                    var tmpCRC = CrcTool.CRC16ArrTable(_tmp_buff, _tmp_buff.Length);
                    // On a CRC mismatch the buffer is treated as version 1, even if its length
                    // fits the version 2 size.
                    if (tmpCRC == struct_t_Event_simple_v2.crc)//совпали CRC
                    {
                        _ret_vers = 2;
                    }
                }
            }
            return _ret_vers;
        }


        /// <summary>
        /// получить контакты реле №n
        /// </summary>
        /// <param name="_relay_num">номер реле</param>
        /// <returns>массив контактов</returns>
        public static byte[] GetRelayContacts(int _relay_num)
        {
            // Relay numbers outside 1..24 return the zero-filled array {0, 0}.
            var _ret_contacts = new byte[2];
            if (_relay_num >= 1 && _relay_num <= 24)
            {
                // Converts to zero-based. Relays then form groups of three, and each group takes a
                // block of six contact numbers.
                _relay_num--;
                var _tens = _relay_num / 3;
                var _units = _relay_num - (_tens * 3);
                // Worked values: relay 1 gives index 0, group 0, offset 0, contact 1. Relay 4
                // gives group 1, offset 0, contact 7. Relay 24 gives index 23, group 7, offset 2,
                // contact 7*6+2+1 = 45.
                _ret_contacts[0] = (byte)(_tens * 6 + _units + 1);
                // The paired contact is always the first contact plus 3. For example, relay 1
                // gives {1, 4} and relay 24 gives {45, 48}.
                _ret_contacts[1] = (byte)(_ret_contacts[0] + 3);
            }
            return _ret_contacts;
        }


        /// <summary>
        /// получить упорядоченный список событий из полученного массива <br></br>
        /// имя исторически оставлено от старого Device_t.t_Event
        /// </summary>
        /// <param name="_array"></param>
        /// <param name="_check_crc">учитывать контрольные суммы событий?</param>
        /// <returns></returns>
        public List<t_Event_simple> GetEventsFromByteArray(byte[] _array, bool _check_crc)
        {
            // The result is an empty list rather than null when the input is null or holds no
            // whole frame.
            var _ret_value = new List<t_Event_simple>();

            if (_array != null)
            {
                Type ts = typeof(t_Event_simple);
                if (GetEventsVersion(_array) == 2)
                    ts = typeof(t_Event_simple_v2);

                var tpCheck = Activator.CreateInstance(ts);
                // Reset at the start of each frame below, so a rejected frame does not suppress
                // the frames after it.
                var shouldUse = true;

                var sizeofFrame = Marshal.SizeOf(tpCheck);
                var numOfFrames = _array.Length/sizeofFrame;

                // A buffer shorter than one frame has zero whole frames and produces the empty
                // list; trailing partial bytes are ignored.
                if (numOfFrames > 0)
                {
                    for (var i = 0; i < numOfFrames; i++)
                    {
                        shouldUse = true;
                        var arrayTmpFrame = new byte[sizeofFrame];
                        Array.Copy(_array, i * sizeofFrame, arrayTmpFrame, 0, sizeofFrame);
                        tpCheck = CommonUtils.MarshallArrayToStruct(arrayTmpFrame, ts);
                        // The frame is trimmed even when CRC checking is off. The decoded object
                        // has already been taken, so trimming only affects the CRC input.
                        Array.Resize(ref arrayTmpFrame, arrayTmpFrame.Length - 2); // отрезаем два байта CRC

                        if (_check_crc)
                        {
                            var tmpCRC = CrcTool.CRC16ArrTable(arrayTmpFrame, arrayTmpFrame.Length);
                            // Same reflection and UInt16 unboxing rule as in
                            // GetEventsCountFromByteArray. A mismatch skips the frame without
                            // stopping the loop.
                            if (tmpCRC != (UInt16)ts.GetField("crc").GetValue(tpCheck)) //не совпали CRC
                            {
                                shouldUse = false;
                            }
                        }

                        if (shouldUse) //добавляем событие в выходной массив
                        {
                            // The as casts compile only because both event layouts are reference
                            // types. Frames are added in the order they appear in the buffer.
                            var tSS = tpCheck as t_Event_simple;

                            if (tSS != null)
                                _ret_value.Add(tSS);
                            else
                            {
                                var tSSv2 = tpCheck as t_Event_simple_v2;
                                if (tSSv2 != null)
                                {
                                    // Version 2 frames go through CreateEvent so the caller always
                                    // gets t_Event_simple items. A frame that matches neither cast
                                    // is silently left out.
                                    _ret_value.Add(CreateEvent(tSSv2));
                                }
                            }
                        }
                    }
                }
            }
            return _ret_value;
        }



        /// <summary>
        /// функция, возвращающая массив структурных объектов, и
        /// их соответствий их типам для сериализации The Future
        /// </summary>
        /// <returns></returns>
        public static Dictionary<t_DevSerializeTypes,Type> GetSupportedSerializableTypesDictionary()
        {
            // A new dictionary is built on every call, so callers can change the result without
            // affecting anyone else.
            var _retDict = new Dictionary<t_DevSerializeTypes,Type>();
            // Dictionary.Add throws on a duplicate key, so each t_DevSerializeTypes value may be
            // added only once. The same Type may still appear under several keys.
            _retDict.Add(t_DevSerializeTypes.t_WHOLE_MM_SETTINGS, typeof(t_mm_settings_struct[]));
            _retDict.Add(t_DevSerializeTypes.t_WHOLE_ERM_SETTINGS, typeof(t_erm_settings_struct[]));
            _retDict.Add(t_DevSerializeTypes.t_WHOLE_RXTX_HF_SETTINGS, typeof(t_rxtx_hf_settings_struct[]));
            _retDict.Add(t_DevSerializeTypes.t_WHOLE_COMMON_SETTINGS, typeof(DeviceSettings.CommonSettingSerializationStuct[]));
            _retDict.Add(t_DevSerializeTypes.t_101_SETTINGS, typeof(t_iec101_settings));
            // specType decides which network spec layout is registered. If it matches neither
            // version, t_CBNT_NTWRK_SPEC is left out of the dictionary.
            if (specType == typeof(t_cbnt_ntwrk_spec_v1))
                _retDict.Add(t_DevSerializeTypes.t_CBNT_NTWRK_SPEC, typeof(t_cbnt_ntwrk_spec_v1));
            else if (specType == typeof(t_cbnt_ntwrk_spec_v2))
                _retDict.Add(t_DevSerializeTypes.t_CBNT_NTWRK_SPEC, typeof(t_cbnt_ntwrk_spec_v2));
            _retDict.Add(t_DevSerializeTypes.t_SESSION_INFO, typeof(t_cbnt_session_info_struct));
            _retDict.Add(t_DevSerializeTypes.t_CBNT_INFO, typeof(t_cbnt_info_struct));
            _retDict.Add(t_DevSerializeTypes.t_WHOLE_COMM_MX, typeof(t_erm_pa_comm_mx_v2_struct[][]));
            _retDict.Add(t_DevSerializeTypes.t_WHOLE_COMM_MX_BYTE_ARR, typeof(DeviceCommMx.CommMxByteArray));
            _retDict.Add(t_DevSerializeTypes.t_WHOLE_COMM_MX_BYTE_ARR_FROM_VALBELOR, typeof(CommMx.Mx));
            _retDict.Add(t_DevSerializeTypes.t_EVENTS_ARR, typeof(t_Event[]));
            _retDict.Add(t_DevSerializeTypes.t_UID, typeof (DevID));
            _retDict.Add(t_DevSerializeTypes.t_UIDLIST, typeof(DevID[]));
            // This key and the next one both map to the same array type.
            _retDict.Add(t_DevSerializeTypes.t_COMM_MX_ONE_DEVICE, typeof (Device_t.t_erm_pa_comm_mx_v2_struct[]));
            _retDict.Add(t_DevSerializeTypes.t_COMM_MX_ONE_DEVICE_FROM_VALBELOR,
                typeof (Device_t.t_erm_pa_comm_mx_v2_struct[]));
            _retDict.Add(t_DevSerializeTypes.t_MM_SETTINGS_ONE_DEVICE, typeof (t_mm_settings_struct));
            _retDict.Add(t_DevSerializeTypes.t_ERM_SETTINGS_ONE_DEVICE, typeof (t_erm_settings_struct));
            _retDict.Add(t_DevSerializeTypes.t_RXTX_HF_SETTINGS_ONE_DEVICE, typeof (t_rxtx_hf_settings_struct));
            _retDict.Add(t_DevSerializeTypes.t_CCM_SETTINGS_ONE_DEVICE, typeof(Device_t.t_ccm_settings[]));
            _retDict.Add(t_DevSerializeTypes.t_WHOLE_CCM_SETTINGS, typeof(t_ccm_settings));
            _retDict.Add(t_DevSerializeTypes.t_FIELD, typeof(DevDataTypes.BlockSettings.SavingSettingsClass));
            return _retDict;
        }
        /// <summary>
        /// все поддерживаемые типы
        /// </summary>
        /// <returns></returns>
        public static Type[] GetSupportedSerializeableTypes()
        {
            // The values are collected in dictionary enumeration order. Duplicate types are kept,
            // so t_erm_pa_comm_mx_v2_struct[] appears twice in the result.
            var _retDict = new List<Type>();

            var _Dict = GetSupportedSerializableTypesDictionary();
            if (_Dict != null)
            {
                foreach(var _val in _Dict.Values)
                {
                    _retDict.Add(_val);
                }
            }
            
            return _retDict.ToArray();
        }


        /// <summary>
        /// Maps each listed err_mess code to display text. Any code not added here is shown by
        /// GetErrMessDescription as its enum name.
        /// </summary>
        private void FillErrMessTypes()
        {
            devErrMess.Add(err_mess.ERR_CBNT_NTRWK_NO_RX_FAIL
                , @"Нет приема по шкафной сети");
            devErrMess.Add(err_mess.ERR_RELAY_OPEN_LOOP
                , @"Обрыв в обмотке реле");
            devErrMess.Add(err_mess.ERR_RELAY_SHORT_CIRCUIT
                , @"Короткое замыкание в обмотке реле");
            devErrMess.Add(err_mess.ERR_KEY
                , @"Ошибка автоконтроля цепи КУ");
            devErrMess.Add(err_mess.ERR_UPASK_INPUT
                , @"Ошибка автоконтроля цепи входа управления");
            devErrMess.Add(err_mess.ERR_SOME_DEV_LOST_FROM_CBNT_NTWRK
                , @"Потеря модуля из ШС");
            devErrMess.Add(err_mess.ERR_DEV_IS_NOT_IN_OPERATE
                , @"Устройство не было введено в работу при старте");
            devErrMess.Add(err_mess.ERR_CBNT_NTRWK_NO_TX_FAIL
                , @"Нет передачи в шкафную сеть");
            devErrMess.Add(err_mess.ERR_ERM_DEV_WRONG_PA_COMM_MX
                , @"Обнаружен МИР, содержащий неверную исполнительную схему");
            devErrMess.Add(err_mess.ERR_FRAM_CRC_INCORRECT
                , @"Ошибка при чтении из ЭНП");
            devErrMess.Add(err_mess.ERR_KICK_FROM_OPERATE_BY_CBNT_NTWRK
                , String.Empty);
            devErrMess.Add(err_mess.ERR_SELFKICK_FROM_OPERATE
                , @"Выведен из работы  после холодного старта");
            devErrMess.Add(err_mess.ERR_ALARM_RELAY_IS_CLOSED
                , "Замкнуты контакты реле СИГН");
            devErrMess.Add(err_mess.ERR_DEV_WRONG_SETTINGS
                , @"Обнаружен модуль содержащий неправильные настройки");
            devErrMess.Add(err_mess.ERR_FOREIGN_DEV_ON_FIRE
                , "Устройство, которое должено было подменить отсутстствующее, неисправно");
            devErrMess.Add(err_mess.ERR_TRANSLATION_BREAK_BY_RPT,
                @"Трансляция по ШС прекращена по кол-ву повторов");

            //ошибки инициализации
            devErrMess.Add(err_mess.ERR_WRONG_SETTINGS_INIT, @"При инициализации обнаружены неправильные настройки");
            devErrMess.Add(err_mess.ERR_WRONG_PA_COMM_MX_INIT, @"При инициализации обнаружена неправильная схема");

            //прочие ошибки
            devErrMess.Add(err_mess.ERR_MCU_COMM_NO_RX, @"Сломался межпроцессорный обмен");

            //СПЕЦИФИЧЕСКИЕ ОШИБКИ ДЛЯ СФС

            //превышен порог предупреждения по нагреву усилителя
            devErrMess.Add(err_mess.ERR_HF_TX_AMPL_TEMPR_WARN_LVL, @"Температура ВЧ-усилителя превысила порог ""предупреждения""");

            //превышен порог критического нагрева усилителя
            devErrMess.Add(err_mess.ERR_HF_TX_AMPL_TEMPR_ERR_LVL, @"Температура ВЧ-усилителя превысила все допустимые значения. Похоже, "+
              @"ВЧ-усилитель сейчас сгорит. Уже чувствуете запах дыма?");

            //превышен интервал по времени ожидания отправки команды из основного проца в модуль трансляции СФС
            devErrMess.Add(err_mess.ERR_TX_TRSM_HF_COM_DRTN_EXCDD_LMT_WARN, @"Превышено время ожидания передачи команды");

        }


        /// <summary>
        /// возвращает описание состояния
        /// </summary>
        /// <param name="_mess">код состояния</param>
        /// <returns>описание кода</returns>
        public string GetErrMessDescription(err_mess _mess)
        {
            // The enum name is the fallback text for any code without an entry in devErrMess.
            var _retMess = _mess.ToString();
            // Keys.Contains here is the LINQ Contains extension over the key collection, checked
            // before indexing so a missing code never reaches the indexer.
            if (devErrMess.Keys.Contains(_mess))
            {
                _retMess = devErrMess[_mess];
            }
            return _retMess;
        }


        /// <summary>
        /// Maps each listed indi_mode code to display text. Unlisted codes fall back to the enum
        /// name in GetIndiModeDescription.
        /// </summary>
        private void FillIndiModeTypes()
        {
            devIndiMode.Add(indi_mode.INDI_ERROR, "Ошибка");
            devIndiMode.Add(indi_mode.INDI_CBNT_NTWRK_DEV_ADD, "Устройство");
            devIndiMode.Add(indi_mode.INDI_USB_DEV_STATE, "Подключен по USB");
            devIndiMode.Add(indi_mode.INDI_PA_NBR, "Команда ПА");
            devIndiMode.Add(indi_mode.INDI_DEV_WRONG_SETTINGS_ADD, "Неверные настройки");
            devIndiMode.Add(indi_mode.INDI_DEV_FIRMWARE_ONGOING, "Идёт обновление ВПО");
            devIndiMode.Add(indi_mode.INDI_ERM_DEV_WRONG_PA_COMM_MX_ADD, "Неверная исполнительная схема");
            devIndiMode.Add(indi_mode.INDI_TIME_SEC_STATE, "Старт после длительного остутсвия питания");
            devIndiMode.Add(indi_mode.INDI_EXE_APP_AREA, "Область исполнения приложения");
            devIndiMode.Add(indi_mode.INDI_HRDW_FLT, "Всё, превед, у нас хардфаулт");
            devIndiMode.Add(indi_mode.INDI_LINK_QUALITY, "Качество связи по шкафной сети");
            devIndiMode.Add(indi_mode.INDI_TEST, "Запущен тест");
            devIndiMode.Add(indi_mode.INDI_CBNT_NTWRK_TRANSLATES, "Трансляция по шкафной сети");
            devIndiMode.Add(indi_mode.INDI_TEST_ONGOING, "Тест в процессе");
            devIndiMode.Add(indi_mode.INDI_CBNT_NTWRK_LOST_DEV_ADD, "Потеряно устройство");
            devIndiMode.Add(indi_mode.INDI_DBG, "Похоже, что-то отладочное");
            devIndiMode.Add(indi_mode.INDI_BCKP_ONGOING, "Процесс создания бэкапа");

        }


        /// <summary>
        /// возвращает описание индикации
        /// </summary>
        /// <param name="_mess">код индикации</param>
        /// <returns>описание кода</returns>
        public string GetIndiModeDescription(indi_mode _mess)
        {
            // The enum name is the fallback, as in GetErrMessDescription.
            var _retMess = _mess.ToString();
            if (devIndiMode.Keys.Contains(_mess))
            {
                _retMess = devIndiMode[_mess];
            }
            return _retMess;
        }


        /// <summary>
        /// инициализация структуры для параметров фильтрации
        /// </summary>
        /// <param name="type"></param>
        /// <param name="subtype"></param>
        /// <param name="num_ev"></param>
        /// <returns></returns>
        private stFiltrationSet FltSetIni(t_cbnt_ntwrk_dev_type type, t_cbnt_ntwrk_dev_subtype subtype, int num_ev)
        {
            var _value_no_type =
                "";

            var fltSet = new stFiltrationSet();
            fltSet.block_type = type;
            fltSet.block_subtype= subtype;
            fltSet.num_event = num_ev;

            // devEventTypes and an empty prefix stay in use for any type, or type and subtype
            // pair, not matched below, such as RXTX with an unlisted subtype.
            var _dict = devEventTypes;
            var _attr = _value_no_type;
            switch(type)
            {
                case t_cbnt_ntwrk_dev_type.NO_TYPE:
                case t_cbnt_ntwrk_dev_type.ALL:
                    _attr= ""; _dict = devEventTypes;
                    break;
                case t_cbnt_ntwrk_dev_type.ERM:
                    _attr= "МИР: ";_dict = devEventTypesERM;
                    break;
                case t_cbnt_ntwrk_dev_type.MM:
                    _attr = "ММ: ";_dict = devEventTypesMM;
                    break;
                case t_cbnt_ntwrk_dev_type.RXTX:
                    {
                        switch (subtype)
                        {
                            case t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_NONE:
                                _attr= "ПРМ/ПРД: ";_dict = devEventTypesRxTx_nosubtype;
                                break;
                            case t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_RX_TX_HF_CHANNEL:
                                _attr= "СФС: ";_dict = devEventTypesRxTx_hf;
                                break;
                            case t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_RX_TX_DIGITAL_CHANNEL:
                                _attr= "ЦКС/ЦКУ: ";_dict = devEventTypesRxTx_dgtl;
                                break;
                        }
                    }
                    break;
                case t_cbnt_ntwrk_dev_type.COMMON:
                    {
                        switch (subtype)
                        {
                            case t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_INPUT:
                                _attr= "ВХ: ";_dict = devEventTypesIn;
                                break;
                            case t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_OUTPUT:
                                _attr= "ВЫХ: ";_dict = devEventTypesOut;
                                break;
                            case t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_LPA:
                                _attr= "ЛУМ: ";_dict = devEventTypesLpa;
                                break;
                            case t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_FPA:
                                _attr= "ФПА: ";_dict = devEventTypesFpa;
                                break;
                        }
                    } break;
                case t_cbnt_ntwrk_dev_type.CCM:
                    _attr= "ЦКК: ";_dict = devEventTypesCCM;break;
            }

            // The returned set records the original type, subtype and event number, including the
            // test-event bit when it is set.
            var fltSetBack = new stFiltrationSet();
            fltSetBack.block_type = type;
            fltSetBack.block_subtype = subtype;
            fltSetBack.num_event = num_ev;
            // Bit 7 (value 128) marks a test event. It is cleared only for the table lookup, and a
            // test-event prefix is put before the device prefix. For example, 133 with type ERM
            // looks up event 5 in devEventTypesERM.
            if ((num_ev & 128) > 0)
            {
                num_ev = num_ev & (~128);
                _attr = "Тестовое событие " + _attr;
            }
            if (_dict.ContainsKey(num_ev))
            {
                // Text from the first '(' onward is cut off. For example, "Name (details)" becomes
                // "Name " with the trailing space kept.
                var index = _dict[num_ev].IndexOf('(');
                fltSetBack.desc = _attr + ((index > -1) ? _dict[num_ev].Substring(0, index) : _dict[num_ev]);
            }
            else
            {
                // An unknown event number shows a modal message box, which blocks the calling
                // thread until it is closed. desc is then left unset in the returned set.
                MessageBox.Show(@"Bip!");
            }
            return fltSetBack;
        }

    }
}
