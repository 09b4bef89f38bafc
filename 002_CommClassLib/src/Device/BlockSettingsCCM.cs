/*
 * Wraps one device's settings block: it decodes a raw byte buffer into either a single
 * t_ccm_settings structure or a BlockSettingsObjV1 made of parts, depending on the generalized
 * settings version reported by the shared StructuresVersion object, and encodes it again for
 * sending. TryParse builds two separate objects from the same bytes: dataObject, which edits
 * change, and rd_dataObject, which keeps the values as read, so IsDataObjChanged can compare their
 * encodings. Edits travel through a list of SavingSettingsClass entries built by
 * GetSavingSettingsObj and written back with SetFieldDataToObj. The enum-string methods translate
 * between display texts and the byte codes stored in array or single-byte fields. The parsing and
 * encoding methods first check that StructuresVersion is present and parsed; otherwise they return
 * an empty array, an empty list or false, though ConvertLstSscToprimaryStruct still reports true.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using static CommClassLib.Device.Device_t;
using CommClassLib.Utils;
using CommClassLib.Device.DevDataTypes.BlockSettings;

namespace CommClassLib.Device
{
    /// <summary>
    /// Класс для работы с данными типа НС.ЦП3хх
    /// </summary>
    public class BlockSettingsCCM : BlockSettingsAbstract
    {
        /// <summary>
        /// Структура общих свойств устройства (определяются декодированием)
        /// </summary>
        private CommonDevProperties DevProperties;

        /// <summary>
        /// Конструктор
        /// </summary>
        /// <param name="_addr">Адрес устройства</param>
        /// <param name="_data">Массив данных для разбора</param>
        /// <param name="_structuresVersion">Класс для работы с версиями структур настроек</param>
        /// <param name="_dev_properties">Данные с устройства</param>
        public BlockSettingsCCM(byte _addr, byte[] _data, StructuresVersion _structuresVersion, CommonDevProperties _dev_properties)
        {
            // Type, subtype and block number below are all extracted from this one address byte by
            // helpers imported statically from Device_t.
            Addr = _addr;
            DevType = (t_cbnt_ntwrk_dev_type)CBNT_NTWRK_DEV_TYPE_GET(_addr);
            DevSub = GetDeviceSubTypeFromDevAdd(_addr);
            BlockNum = GetBlockNum_b(_addr);

            // structuresVersion and DevProperties must be assigned before TryParse runs below,
            // because TryParse reads the version to choose a decoding and hands DevProperties to
            // BlockSettingsObjV1.
            structuresVersion = _structuresVersion;
            data_array = _data;

            DevProperties = _dev_properties;

            // A null buffer skips decoding entirely, and so does a failed parse; in both cases
            // this constructor leaves lst_SavingSettingsObj unassigned.
            if (_data != null && TryParse(_data))
            {
                // The editable list is built only after a successful parse, from the freshly
                // decoded dataObject.
                lst_SavingSettingsObj = GetSavingSettingsObj();
            }
        }
        
        /// <summary>
        /// Конструктор
        /// </summary>
        /// <param name="_addr">Адрес устройства</param>
        /// <param name="lst_ssc">Класс для работы с данными, считанными и полученными для записи на устройство</param>
        public BlockSettingsCCM(byte _addr, List<SavingSettingsClass> lst_ssc)
        {
            // Takes an already prepared list of settings entries instead of raw bytes; nothing is
            // decoded here, and structuresVersion, data_array and DevProperties are not assigned
            // by this constructor.
            lst_SavingSettingsObj = lst_ssc;

            Addr = _addr;
            DevType = (t_cbnt_ntwrk_dev_type)CBNT_NTWRK_DEV_TYPE_GET(_addr);
            DevSub = GetDeviceSubTypeFromDevAdd(_addr);
            BlockNum = GetBlockNum_b(_addr);

            // Marks the block as parsed even though no buffer was decoded, since the list is
            // supplied ready-made.
            _Parsed = true;
        }

        /// <summary>
        /// Builds the list of editable entries from dataObject. Version 0 gives exactly one entry
        /// wrapping the whole structure; version 1 gives one entry per element of
        /// lst_partOfSettings, in list order. Every entry carries Addr. Any other version, or a
        /// missing or unparsed StructuresVersion, yields an empty list rather than null.
        /// </summary>
        public override List<SavingSettingsClass> GetSavingSettingsObj()
        {
            List<SavingSettingsClass> _lst_ssc = new List<SavingSettingsClass>();
            
            if (structuresVersion != null && structuresVersion.IsParsed)
            {
                if (structuresVersion.GetGeneralizedSettingsVer() == 0)
                {
                    object _data = dataObject;
                    SavingSettingsClass _ssc = new SavingSettingsClass(Addr, _data);
                    _lst_ssc.Add(_ssc);
                }
                else if (structuresVersion.GetGeneralizedSettingsVer() == 1)
                {
                    // Each part's dataStruct becomes its own entry; a part with a null dataStruct
                    // still gets an entry here, whereas UpdateDataObj skips such parts.
                    foreach (PartOfSettings _pos in ((BlockSettingsObjV1)dataObject).lst_partOfSettings)
                    {
                        object _data = _pos.dataStruct;
                        SavingSettingsClass _ssc = new SavingSettingsClass(Addr, _data);
                        _lst_ssc.Add(_ssc);
                    }
                }
            }

            return _lst_ssc;
        }

        /// <summary>
        /// Обновить объект c данными
        /// </summary>
        /// <returns>Успешность обновления объекта с данными</returns>
        public override bool UpdateDataObj()
        {
            // Applies every entry of lst_SavingSettingsObj to the data object, passing -1 as the
            // second argument in each call. Returns true once version 0 or 1 has been processed,
            // even when the list is empty, and false when the version is unavailable or has any
            // other number.
            bool _success = false;

            if (structuresVersion != null && structuresVersion.IsParsed)
            {
                if (structuresVersion.GetGeneralizedSettingsVer() == 0)
                {
                    // For version 0 dataObject is passed by reference, so SetFieldDataToObj can
                    // replace the stored object itself.
                    foreach (SavingSettingsClass _ssc in lst_SavingSettingsObj)
                    {
                        _ssc.SetFieldDataToObj(ref dataObject, -1);
                    }
                    _success = true;
                }
                else if (structuresVersion.GetGeneralizedSettingsVer() == 1)
                {
                    // For version 1 every entry is offered to every part: with 3 parts and 3
                    // entries, SetFieldDataToObj is called 9 times, each time on a local reference
                    // to that part's dataStruct.
                    foreach (PartOfSettings _pos in ((BlockSettingsObjV1)dataObject).lst_partOfSettings)
                    {
                        object _data = _pos.dataStruct;
                        // Parts whose dataStruct is null are skipped, so no entry is applied to a
                        // missing structure.
                        if (_data == null)
                            continue;

                        foreach (SavingSettingsClass _ssc in lst_SavingSettingsObj)
                        {
                            _ssc.SetFieldDataToObj(ref _data, -1);
                        }
                    }
                    _success = true;
                }
            }

            return _success;
        }

        /// <summary>
        /// Decides whether the edited settings differ from those read from the device by encoding
        /// both and comparing bytes. The edited side goes through GetSettingsArrayToSent, which
        /// recomputes the CRC into the structure, while the baseline goes through
        /// GetSettingsRdArray, which rewrites its trailing two bytes with a recomputed CRC.
        /// </summary>
        public override bool IsDataObjChanged()
        {
            byte[] _rd_data = GetSettingsArrayToSent();
            byte[] _null_rd_data = GetSettingsRdArray();

            // Only version 0 is trimmed; version 1 arrays are compared in full. When the version
            // is unavailable both sides are empty arrays, and since this branch is not taken,
            // Array.Resize never receives a negative length.
            if (structuresVersion != null && structuresVersion.IsParsed && structuresVersion.GetGeneralizedSettingsVer() == 0)
            {
                // Уменьшим массивы на 2, т.к. в структуре через StructLayout прописывается CRC16, 
                // в котором мы храним значения, посчитанные до записи
                Array.Resize(ref _rd_data, _rd_data.Length - 2);
                Array.Resize(ref _null_rd_data, _null_rd_data.Length - 2);
            }

            // Any differing encoding counts as a change; equal encodings mean no edit altered a
            // compared byte. Example: two 40-byte version 0 encodings are compared over their
            // first 38 bytes.
            if (!_rd_data.ByteArraysAreEqual(_null_rd_data))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Pushes the entry list into the data object or its parts in the same way as
        /// UpdateDataObj, then rebuilds lst_SavingSettingsObj from the result so the list mirrors
        /// the structures. Unlike UpdateDataObj, it checks the list and dataObject for null and
        /// does not skip null parts. It returns true also when the version is unavailable and
        /// nothing was done.
        /// </summary>
        public override bool ConvertLstSscToprimaryStruct()
        {
            try
            {
                if (structuresVersion != null && structuresVersion.IsParsed)
                {
                    if (structuresVersion.GetGeneralizedSettingsVer() == 0)
                    {
                        // Version 0 works through a local reference to dataObject; the null checks
                        // below guard the loop, not this assignment.
                        object _dataObject = dataObject;
                        if (lst_SavingSettingsObj != null && dataObject != null)
                        {
                            foreach (SavingSettingsClass _ssc in lst_SavingSettingsObj)
                            {
                                _ssc.SetFieldDataToObj(ref _dataObject, -1);
                            }
                        }
                    }
                    else if (structuresVersion.GetGeneralizedSettingsVer() == 1)
                    {
                        foreach (PartOfSettings _pos in ((BlockSettingsObjV1)dataObject).lst_partOfSettings)
                        {
                            object _data = _pos.dataStruct;

                            // These null checks sit inside the part loop, so they only decide
                            // whether entries are applied to the current part; the cast and
                            // enumeration above run before them.
                            if (lst_SavingSettingsObj != null && dataObject != null)
                            {
                                foreach (SavingSettingsClass _ssc in lst_SavingSettingsObj)
                                {
                                    _ssc.SetFieldDataToObj(ref _data, -1);
                                }
                            }
                        }
                    }

                    // Обновляем список значений
                    lst_SavingSettingsObj = GetSavingSettingsObj();
                };

                return true;
            }
            catch
            {
                // Any exception, whether from the cast, a null list of parts or SetFieldDataToObj,
                // ends the conversion before the rebuild, so lst_SavingSettingsObj keeps its
                // previous contents.
                return false;
            }
        }

        /// <summary>
        /// Decodes _data according to the generalized settings version and records the outcome in
        /// _Parsed. The buffer is decoded by two separate calls, giving dataObject and
        /// rd_dataObject as distinct objects; IsDataObjChanged depends on the baseline not being
        /// touched by edits.
        /// </summary>
        public override bool TryParse(byte[] _data)
        {
            bool _success = false;

            if (structuresVersion != null && structuresVersion.IsParsed)
            {
                if (structuresVersion.GetGeneralizedSettingsVer() == 0)
                {
                    dataObject = (t_ccm_settings)_data.MarshallArrayToStruct(typeof(t_ccm_settings));
                    rd_dataObject = (t_ccm_settings)_data.MarshallArrayToStruct(typeof(t_ccm_settings));
                }
                else if (structuresVersion.GetGeneralizedSettingsVer() == 1)
                {
                    dataObject = new BlockSettingsObjV1(_data, DevProperties);
                    rd_dataObject = new BlockSettingsObjV1(_data, DevProperties);
                }

                // Success only means dataObject is non-null; a version other than 0 or 1 leaves
                // dataObject unchanged here, so the result then depends on whatever it already
                // held.
                _success = dataObject != null; 
            }

            // _Parsed is overwritten on every call, so a failed reparse clears an earlier
            // successful state.
            _Parsed = _success;
            return _success;
        }

        /// <summary>
        /// Encodes dataObject into the bytes to send. For version 0 the structure is serialized,
        /// its trailing 2 CRC bytes are dropped, a CRC16 is computed over the rest, placed in the
        /// crc field of _temp and the structure serialized again; for version 1 the encoding comes
        /// from BlockSettingsObjV1.GetByteArray.
        /// </summary>
        public override byte[] GetSettingsArrayToSent()
        {
            // Starts as an empty array, so an unavailable version returns zero bytes rather than
            // null.
            byte[] data = new byte[0];

            if (structuresVersion != null && structuresVersion.IsParsed)
            {
                if (structuresVersion.GetGeneralizedSettingsVer() == 0)
                {
                    byte[] _dataToSent = ((object)dataObject).MarshallStructToArray();

                    // Так как структура хранит указанные поля, нужно удалить CRC
                    Array.Resize(ref _dataToSent, _dataToSent.Length - 2);

                    // Считаем crc наших настроек
                    t_ccm_settings _temp = (t_ccm_settings)dataObject;
                    // Worked example: a 40-byte structure is marshalled to 40 bytes, cut to 38,
                    // the CRC is computed over those 38 bytes, and the final serialization yields
                    // 40 bytes again carrying the new crc value.
                    _temp.crc = (ushort)_dataToSent.CRC16ArrTable(_dataToSent.Length);
                    data = ((object)_temp).MarshallStructToArray();
                }
                else if (structuresVersion.GetGeneralizedSettingsVer() == 1)
                {
                    data = ((BlockSettingsObjV1)dataObject).GetByteArray();
                }
            }

            return data;
        }

        /// <summary>
        /// Encodes the as-read baseline rd_dataObject. For version 0 a CRC16 is recomputed over all
        /// bytes except the last two and written into those two bytes, replacing whatever CRC value
        /// the baseline held; version 1 again uses GetByteArray, and an unavailable version gives
        /// an empty array.
        /// </summary>
        public override byte[] GetSettingsRdArray()
        {
            byte[] data = new byte[0];

            if (structuresVersion != null && structuresVersion.IsParsed)
            {
                if (structuresVersion.GetGeneralizedSettingsVer() == 0)
                {
                    byte[] _dataRd = ((object)rd_dataObject).MarshallStructToArray();
                    UInt16 _computedCrc = (ushort)_dataRd.CRC16ArrTable(_dataRd.Length - 2);

                    // High byte first: a computed CRC of 0x1A2B puts 0x1A at index Length-2 and
                    // 0x2B at index Length-1.
                    _dataRd[_dataRd.Length - 2] = (byte)(_computedCrc >> 8);
                    _dataRd[_dataRd.Length - 1] = (byte)(_computedCrc >> 0);

                    data = _dataRd;
                }
                else if (structuresVersion.GetGeneralizedSettingsVer() == 1)
                {
                    data = ((BlockSettingsObjV1)rd_dataObject).GetByteArray();
                }
            }

            return data;
        }

        /// <summary>
        /// Установка для выбранного поля нужного значения из перечисления
        /// </summary>
        /// <param name="identity">Идентификатор поля</param>
        /// <param name="str">Значение для записи</param>
        /// <returns>Успешность получения информации</returns>
        public override bool SetStringToEnum(IdentityStruct identity, string str)
        {
            // Maps a display text to its enum code and writes it into the field named by identity.
            // For ALARM_RELAY and both external key identities the field is an array: it is read
            // whole with both parameters -1, the element at Param1 is replaced, and the whole
            // array is written back. Identities from another enum type, or unhandled members,
            // return false without writing.
            bool _success = false;

            if (identity.PoleIdentity is enum_ccm_settings_identity)
            {
                switch ((enum_ccm_settings_identity)identity.PoleIdentity)
                {
                    case enum_ccm_settings_identity.ALARM_RELAY:
                        // An unmatched text keeps this default, and the write below still runs
                        // with it; only the return value reflects the mismatch.
                        alarm_relay_scenario_t _alarm_relay_scenario = alarm_relay_scenario_t.ANY_CMD;
                        // Comparisons are exact and case-sensitive, so the texts must match
                        // GetStringForEnum's output character for character for a value to
                        // round-trip.
                        if (str == "Неисправность")
                        {
                            _alarm_relay_scenario = alarm_relay_scenario_t.ANY_FAULT;
                            _success = true;
                        }
                        else if (str == "Предупреждение") 
                        {
                            _alarm_relay_scenario = alarm_relay_scenario_t.ANY_WARNING;
                            _success = true;
                        }
                        else if (str == "Команда ПРД")
                        {
                            _alarm_relay_scenario = alarm_relay_scenario_t.TX_CMD;
                            _success = true;
                        }
                        else if (str == "Команда ПРМ")
                        {
                            _alarm_relay_scenario = alarm_relay_scenario_t.RX_CMD;
                            _success = true;
                        }
                        else if (str == "Команда")
                        {
                            _alarm_relay_scenario = alarm_relay_scenario_t.ANY_CMD;
                            _success = true;
                        }
                        else if (str == "ПРМ выведен")
                        {
                            _alarm_relay_scenario = alarm_relay_scenario_t.RX_DISABLE;
                            _success = true;
                        }
                        else if (str == "Не назначено")
                        {
                            _alarm_relay_scenario = alarm_relay_scenario_t.V7;
                            _success = true;
                        }
                        else if (str == "8")
                        {
                            // The text "8" selects ALWAYS_ON and "Не назначено" selects V7;
                            // GetStringForEnum has no case for either, so both read back as "Не
                            // назначено" through its default branch.
                            _alarm_relay_scenario = alarm_relay_scenario_t.ALWAYS_ON;
                            _success = true;
                        }
						else if (str == "Срабатывание ВХ")
        				{
				            _alarm_relay_scenario = alarm_relay_scenario_t.ANY_INPUT;
				            _success = true;
        				}
				        else if (str == "Срабытывание ВЫХ")
				        {
				            _alarm_relay_scenario = alarm_relay_scenario_t.ANY_OUTPUT;
				            _success = true;
				        }
				        else if (str == "Срабатывание ВХ/ВЫХ")
				        {
				            _alarm_relay_scenario = alarm_relay_scenario_t.OUTPUT_OR_INPUT;
				            _success = true;
				        }
						else
						{
						    _success = false; 
						}
				
						// The write result of SetSettingsValueFromObject is not used in this case;
						// the return value reflects only whether the text matched.
						IdentityStruct _alarm_relay_identity = new IdentityStruct(
     				   		enum_ccm_settings_identity.ALARM_RELAY, -1, -1);

                        if (GetSettingsField(_alarm_relay_identity, out object _alarm_relay_settings))
                        {
                            if (_alarm_relay_settings is Array array)
                            {
                                // Param1 selects the array element; an index outside the array
                                // makes SetValue throw, and this method does not catch it.
                                array.SetValue((byte)_alarm_relay_scenario, (int)identity.Param1);
                                SetSettingsValueFromObject(_alarm_relay_identity, _alarm_relay_settings);
                            }
                        }
                        break;

                    // Both external key identities share one text table; the incoming identity,
                    // rather than a fixed one, picks which array is read and written, so each
                    // keeps its own array.
                    case enum_ccm_settings_identity.EXT_KEY_ASSIGNMENT:
                    case enum_ccm_settings_identity.EXT_GROUP_KEY_ASSIGNMENT:
                        ext_key_assgnmt_t _ext_key_assgnmnt = ext_key_assgnmt_t.EXT_KEY_NONE;
                        if (str == "Не используется")
                        {
                            _ext_key_assgnmnt = ext_key_assgnmt_t.EXT_KEY_NONE;
                            _success = true;
                        }
                        else if (str == "Управление местн./дист.")
                        {
                            _ext_key_assgnmnt = ext_key_assgnmt_t.EXT_KEY_MANAGEMENT;
                            _success = true;
                        }
                        else if (str == "Запрет/Разреш. приема GOOSE")
                        {
                            _ext_key_assgnmnt = ext_key_assgnmt_t.EXT_KEY_GOOSE_ENABLE;
                            _success = true;
                        }
                        else if (str == "Дверь шкафа")
                        {
                            _ext_key_assgnmnt = ext_key_assgnmt_t.EXT_KEY_CABINET_DOOR;
                            _success = true;
                        }
                        else if (str == "Работа/вывод приемника (SAC1)")
                        {
                            _ext_key_assgnmnt = ext_key_assgnmt_t.EXT_KEY_RSAC;
                            _success = true;
                        }
                        else if (str == "Ввод/вывод ретрансляции ЦКС1.1")
                        {
                            _ext_key_assgnmnt = ext_key_assgnmt_t.EXT_KEY_RELAYING_DGTL1_1;
                            _success = true;
                        }
                        else if (str == "Ввод/вывод ретрансляции ЦКС1.2")
                        {
                            _ext_key_assgnmnt = ext_key_assgnmt_t.EXT_KEY_RELAYING_DGTL1_2;
                            _success = true;
                        }
                        else if (str == "Ввод/вывод ретрансляции ЦКС2.1")
                        {
                            _ext_key_assgnmnt = ext_key_assgnmt_t.EXT_KEY_RELAYING_DGTL2_1;
                            _success = true;
                        }
                        else if (str == "Ввод/вывод ретрансляции ЦКС2.2")
                        {
                            _ext_key_assgnmnt = ext_key_assgnmt_t.EXT_KEY_RELAYING_DGTL2_2;
                            _success = true;
                        }
                        else if (str == "Ввод/вывод ретрансляции ЦКС1")
                        {
                            _ext_key_assgnmnt = ext_key_assgnmt_t.EXT_KEY_RELAYING_DGTL1_BOTH;
                            _success = true;
                        }
                        else if (str == "Ввод/вывод ретрансляции ЦКС2")
                        {
                            _ext_key_assgnmnt = ext_key_assgnmt_t.EXT_KEY_RELAYING_DGTL2_BOTH;
                            _success = true;
                        }
                        else if (str == "Работа/вывод передатчика (TSAC)")
                        {
                            _ext_key_assgnmnt = ext_key_assgnmt_t.EXT_KEY_TSAC;
                            _success = true;
                        }
                        else if (str == "Ввод/вывод ретрансляции ЦКС")
                        {
                            _ext_key_assgnmnt = ext_key_assgnmt_t.EXT_KEY_RELAYING_DGTL_ALL;
                            _success = true;
                        }
                        else
                        {
                            _success = false;
                        }

                        IdentityStruct inputs_identity = new IdentityStruct(
                                (enum_ccm_settings_identity)identity.PoleIdentity, -1, -1);

                        if (GetSettingsField(inputs_identity, out object inputs_settings))
                        {
                            if (inputs_settings is Array array)
                            {
                                // Here the write result replaces _success; when GetSettingsField
                                // fails or the field is not an array, _success keeps the outcome
                                // of the text match.
                                array.SetValue((byte)_ext_key_assgnmnt, (int)identity.Param1);
                                _success = SetSettingsValueFromObject(inputs_identity, inputs_settings);
                            }
                        }
                        break;
                    // The device button is a single byte field, not an array, so the incoming
                    // identity is used directly and Param1 plays no part.
                    case enum_ccm_settings_identity.DEVICE_BUTTON_ASSIGNMENT:
                        device_button_assgnmt_t _device_key_assgnmnt = device_button_assgnmt_t.DEVICE_KEY_NONE;
                        if (str == "Кнопка не назначена")
                        {
                            _device_key_assgnmnt = device_button_assgnmt_t.DEVICE_KEY_NONE;
                            _success = true;
                        }
                        else if (str == "Кнопка \"Работа/вывод приемника(SAC1)")
                        {
                            _device_key_assgnmnt = device_button_assgnmt_t.DEVICE_KEY_RSAC;
                            _success = true;
                        }
                        else
                        {
                            _success = false;
                        }

                        // The field is read only to confirm it exists; it is then replaced whole
                        // by the byte code, and the write result does not affect the return value.
                        if (GetSettingsField(identity, out object device_button_settings))
                        {
                            SetSettingsValueFromObject(identity, (byte)_device_key_assgnmnt);
                        }
                        break;
                }
            }

            return _success;
        }

        /// <summary>
        /// Получить строку, отображающую выбранное значение из перечисления
        /// </summary>
        /// <param name="identity">Идентификатор поля</param>
        /// <returns>Возвращаемая строка</returns>
        public override string GetStringForEnum(IdentityStruct identity)
        {
            // Reads the field behind identity and turns its stored code into display text. Returns
            // an empty string when identity is not an enum_ccm_settings_identity, when the field
            // cannot be read or is not of the expected shape, or when the code has no text.
            string str = string.Empty;

            if (identity.PoleIdentity is enum_ccm_settings_identity)
            {
                switch ((enum_ccm_settings_identity)identity.PoleIdentity)
                {
                    // For alarm relays any code without its own case falls to the default "Не
                    // назначено", so this case returns a non-empty text whenever the array element
                    // was read.
                    case enum_ccm_settings_identity.ALARM_RELAY:
                        IdentityStruct alarm_relay_identity = new IdentityStruct(
                             enum_ccm_settings_identity.ALARM_RELAY, -1, -1);

                        if (GetSettingsField(alarm_relay_identity, out object _alarm_relay_settings))
                        {
                            if (_alarm_relay_settings is Array array)
                            {
                                // Param1 selects the element of the whole relay array read with
                                // parameters -1, mirroring how SetStringToEnum writes it.
                                alarm_relay_scenario_t _alarm_relay_scenario = (alarm_relay_scenario_t)array.GetValue((int)identity.Param1);
                                switch (_alarm_relay_scenario)
                                {
                                    case alarm_relay_scenario_t.ANY_FAULT:
                                        str = "Неисправность";
                                        break;
                                    case alarm_relay_scenario_t.ANY_WARNING:
                                        str = "Предупреждение";
                                        break;
                                    case alarm_relay_scenario_t.TX_CMD:
                                        str = "Команда ПРД";
                                        break;
                                    case alarm_relay_scenario_t.RX_CMD:
                                        str = "Команда ПРМ";
                                        break;
                                    case alarm_relay_scenario_t.ANY_CMD:
                                        str = "Команда";
                                        break;
                                    case alarm_relay_scenario_t.RX_DISABLE:
                                        str = "ПРМ выведен";
                                        break;
                                    case alarm_relay_scenario_t.ANY_INPUT:
                                        str = "Срабатывание ВХ";
                                        break;
                                    case alarm_relay_scenario_t.ANY_OUTPUT:
                                        str = "Срабытывание ВЫХ";
                                        break;
                                    case alarm_relay_scenario_t.OUTPUT_OR_INPUT:
                                        str = "Срабатывание ВХ/ВЫХ";
                                        break;
                                    default:
                                        str = "Не назначено";
                                        break;
                                }
                            }
                        }
                        break;

                    case enum_ccm_settings_identity.EXT_KEY_ASSIGNMENT:
                    case enum_ccm_settings_identity.EXT_GROUP_KEY_ASSIGNMENT:
                        IdentityStruct inputs_identity = new IdentityStruct(
                             (enum_ccm_settings_identity)identity.PoleIdentity, -1, -1);

                        if (GetSettingsField(inputs_identity, out object _inputs_settings))
                        {
                            if (_inputs_settings is Array array)
                            {
                                // There is no default branch here, so an external key code without
                                // a case leaves str empty.
                                ext_key_assgnmt_t _ext_key_assgnmt = (ext_key_assgnmt_t)array.GetValue((int)identity.Param1);
                                switch (_ext_key_assgnmt)
                                {
                                    case ext_key_assgnmt_t.EXT_KEY_NONE:
                                        str = "Не используется";
                                        break;
                                    case ext_key_assgnmt_t.EXT_KEY_CABINET_DOOR:
                                        str = "Дверь шкафа";
                                        break;
                                    case ext_key_assgnmt_t.EXT_KEY_MANAGEMENT:
                                        str = "Управление местн./дист.";
                                        break;
                                    case ext_key_assgnmt_t.EXT_KEY_GOOSE_ENABLE:
                                        str = "Запрет/Разреш. приема GOOSE";
                                        break;
                                    case ext_key_assgnmt_t.EXT_KEY_RSAC:
                                        str = "Работа/вывод приемника (SAC1)";
                                        break;
                                    case ext_key_assgnmt_t.EXT_KEY_RELAYING_DGTL1_1:
                                        str = "Ввод/вывод ретрансляции ЦКС1.1";
                                        break;
                                    case ext_key_assgnmt_t.EXT_KEY_RELAYING_DGTL1_2:
                                        str = "Ввод/вывод ретрансляции ЦКС1.2";
                                        break;
                                    case ext_key_assgnmt_t.EXT_KEY_RELAYING_DGTL2_1:
                                        str = "Ввод/вывод ретрансляции ЦКС2.1";
                                        break;
                                    case ext_key_assgnmt_t.EXT_KEY_RELAYING_DGTL2_2:
                                        str = "Ввод/вывод ретрансляции ЦКС2.2";
                                        break;
                                    case ext_key_assgnmt_t.EXT_KEY_RELAYING_DGTL1_BOTH:
                                        str = "Ввод/вывод ретрансляции ЦКС1";
                                        break;
                                    case ext_key_assgnmt_t.EXT_KEY_RELAYING_DGTL2_BOTH:
                                        str = "Ввод/вывод ретрансляции ЦКС2";
                                        break;
                                    case ext_key_assgnmt_t.EXT_KEY_TSAC:
                                        str = "Работа/вывод передатчика (TSAC)";
                                        break;
                                    case ext_key_assgnmt_t.EXT_KEY_RELAYING_DGTL_ALL:
                                        str = "Ввод/вывод ретрансляции ЦКС";
                                        break;
                                }
                            }
                        }
                        break;

                    case enum_ccm_settings_identity.DEVICE_BUTTON_ASSIGNMENT:
                        // The button value must be a boxed byte and a defined
                        // device_button_assgnmt_t value before the cast, so an unknown code yields
                        // an empty string.
                        bool _sCom = GetSettingsField(identity, out object device_button_settings);
                        if (_sCom && device_button_settings is byte && Enum.IsDefined(typeof(device_button_assgnmt_t), 
                                (byte)device_button_settings))
                        {
                            device_button_assgnmt_t _device_button_assgnmt = (device_button_assgnmt_t)device_button_settings;
                            switch (_device_button_assgnmt)
                            {
                                case device_button_assgnmt_t.DEVICE_KEY_NONE:
                                    str = "Кнопка не назначена";
                                    break;
                                case device_button_assgnmt_t.DEVICE_KEY_RSAC:
                                    str = "Кнопка \"Работа/вывод приемника(SAC1)";
                                    break;
                            }
                        }
                        break;
                }
            }

            return str;
        }
    }
}
