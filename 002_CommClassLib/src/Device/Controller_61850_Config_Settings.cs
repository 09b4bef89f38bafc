using CommClassLib.Utils;
using System;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Serialization;
using static CommClassLib.Device.Device_t;

namespace CommClassLib.Device {
    /// <summary>
    /// Класс с настройками сервера МЭК 61850
    /// </summary>
    public class Controller_61850_Config_Settings {
        /// <summary>
        /// Tags which structure Data holds; every accessor switches on it, so Data and Type must
        /// always be set together.
        /// </summary>
        private enum _config_settings_type {
            _none,
            _v1,
            _v2
        }

        #region --Поля--
        private object Data;
        private _config_settings_type Type;
        /// <summary>
        /// This buffer is sized to the v2 structure but nothing in this class reads or writes it.
        /// </summary>
        byte[] mas = new byte[System.Runtime.InteropServices.Marshal.SizeOf(typeof(t_server61850_config_v2))];
        #endregion

        #region --Конструкторы класса--
        /// <summary>
        /// Конструктор класса
        /// </summary>
        public Controller_61850_Config_Settings() {
            this.Type = _config_settings_type._none;
        }
        /// <summary>
        /// Конструктор класса при принятии массива byte[]
        /// </summary>
        /// <param name="data">принятый массив</param>
        public Controller_61850_Config_Settings(Byte[] data) {
            // A failed parse leaves Type at _none and Data null, so callers must check isNotNull
            // or the getters' zero results rather than rely on this constructor.
            this.TryParse(data);
        }
        /// <summary>
        /// Конструктор класса принимающий параметром структуру с настройками сервера МЭК 61850 с версией v2
        /// </summary>
        /// <param name="_cnfg">структура с настройками сервера МЭК 61850 с версией v2</param>
        public Controller_61850_Config_Settings(t_server61850_config_v2 _cnfg) {
            this.Data = _cnfg;
            this.Type = _config_settings_type._v2;
        }
        /// <summary>
        /// Конструктор класса принимающий параметром структуру с настройками сервера МЭК 61850 с версией v1
        /// </summary>
        /// <param name="_cnfg">структура с настройками сервера МЭК 61850 с версией v1</param>
        public Controller_61850_Config_Settings(t_server61850_config_v1 _cnfg) {
            this.Data = _cnfg;
            this.Type = _config_settings_type._v1;
        }
        #endregion

        #region --Методы класса--
        /// <summary>
        /// Метод TryParse преобразует полученный byte массив в структуру, и устанавливает нужные значения в зависимости от типа настроек сервера МЭК 61850 (v2 или v1)
        /// </summary>
        /// <param name="data">Входной массив</param>
        /// <returns>
        /// Возвращает true, если данные в байтовом массиве удалось преобразовать к нужному типу структуры, false — в противном случае.
        /// </returns>
        public bool TryParse(Byte[] data) {
            // Versions are told apart only by exact byte length: a block equal to the v2 size is
            // taken as v2, otherwise as v1 if it matches that size, otherwise nothing is stored.
            bool _return = false;
            if (data != null) {
                // try v2
                t_server61850_config_v2 _cfg = (t_server61850_config_v2)CommonUtils.MarshallArrayToStruct(data, typeof(t_server61850_config_v2));
                int size = System.Runtime.InteropServices.Marshal.SizeOf(_cfg);
                // v2 is tried first, so if both structures ever had the same marshalled size every
                // block would be read as v2.
                if (data.Length == size) {
                    // The block is marshalled a second time here and stored through Set, which
                    // keeps Data and Type in step.
                    this.Set((t_server61850_config_v2)CommonUtils.MarshallArrayToStruct(data, typeof(t_server61850_config_v2)));
                    _return = true;
                } else {
                    // try v1
                    t_server61850_config_v1 _cfg_v1 = (t_server61850_config_v1)CommonUtils.MarshallArrayToStruct(data, typeof(t_server61850_config_v1));
                    size = System.Runtime.InteropServices.Marshal.SizeOf(_cfg_v1);
                    if (data.Length == size) {
                        this.Set((t_server61850_config_v1)CommonUtils.MarshallArrayToStruct(data, typeof(t_server61850_config_v1)));
                        _return = true;
                    }
                }
            }
            // On false the previous Data and Type are kept unchanged.
            return _return;
        }

        /// <summary>
        /// Метод TryDeserialize десериализует настройки сервера МЭК 61850 из xml файла, и устанавливает нужные значения в зависимости от типа(v2 или v1)
        /// </summary>
        /// <param name="filename">Имя файла с настройками</param>
        /// <param name="name">Имя секции xml с настройками сервера МЭК 61850</param>
        /// <param name="globalname">Глобальное имя</param>
        /// <param name="globalval">Глобальное значение</param>
        /// <returns>
        /// Возвращает true, если данные удалось десериализовать к нужному типу структуры, false — в противном случае.
        /// </returns>
        public bool TryDeserialize(String filename, String name, String globalname, String globalval) {
            bool _ret = false;
            // Both serializers use the same root element name, so CanDeserialize alone accepts
            // either version; v2 is told by its version element.
            XmlSerializer ser = new XmlSerializer(typeof(t_server61850_config_v1), new XmlRootAttribute(name));
            XmlSerializer ser2 = new XmlSerializer(typeof(t_server61850_config_v2), new XmlRootAttribute(name));
            using (XmlReader xml = XmlReader.Create(filename)) {
                // When a global name and value are both given, the reader first skips forward to
                // the element whose text equals the value; the settings section is then searched
                // only after that point.
                if ((globalname != null) && (globalname.Length > 0) && (globalval != null) && (globalval.Length > 0)) {
                    // If no element matches, this loop runs to the end of the file, and the
                    // following search for the section then finds nothing.
                    while (xml.ReadToFollowing(globalname)) {
                        if (xml.ReadElementContentAsString(globalname, String.Empty) == globalval) {
                            break;
                        }
                    }
                }
                // If the section is missing, the method returns false and leaves Data and Type
                // as they were.
                if (!xml.IsStartElement(name) && !xml.ReadToFollowing(name)) return false;
                // Without a version element the section is read as v1.
                XmlNode node = new XmlDocument().ReadNode(xml);
                if (node["version"] != null && ser2.CanDeserialize(new XmlNodeReader(node))) {
                    this.Data = (t_server61850_config_v2)ser2.Deserialize(new XmlNodeReader(node));
                    this.Type = _config_settings_type._v2;
                    _ret = true;
                } else if (ser.CanDeserialize(new XmlNodeReader(node))) {
                    this.Data = (t_server61850_config_v1)ser.Deserialize(new XmlNodeReader(node));
                    this.Type = _config_settings_type._v1;
                    _ret = true;
                }
            }
            // Returns false when neither structure fits; the previous Data and Type are then left
            // as they were.
            return _ret;
        }

        /// <summary>
        /// Метод Set устанавливает значения в параметры класса
        /// </summary>
        /// <param name="_cnfg">Структура с настройками сервера МЭК 61850 с версией v2</param>
        public void Set(t_server61850_config_v2 _cnfg) {
            this.Data = _cnfg;
            this.Type = _config_settings_type._v2;
        }

        /// <summary>
        /// Метод Set устанавливает значения в параметры класса
        /// </summary>
        /// <param name="_cnfg">Структура с настройками сервера МЭК 61850 с версией v1</param>
        public void Set(t_server61850_config_v1 _cnfg) {
            this.Data = _cnfg;
            this.Type = _config_settings_type._v1;
        }

        /// <summary>
        /// Метод Get возвращает структуру с настройками сервера МЭК 61850 с версией v2 или v1
        /// </summary>
        /// <returns>Структура с настройками сервера МЭК 61850 с версией v2 или v1</returns>
        public Object Get() {
            // The returned object is v1, v2 or null depending on Type; callers have to cast it to
            // the matching structure.
            return this.Data;
        }

        /// <summary>
        /// Метод isNotNull проверяет после парсинга, что объект создан корректно и структура s_data заполнена
        /// </summary>
        /// <returns>true - если создан на основе структуры с данными, false - иначе</returns>
        public bool isNotNull() {
            // With Type _none this returns false without reading Data, which is null after the
            // parameterless constructor.
            bool _ret = false;
            if (this.Type != _config_settings_type._none) {
                if (this.Type == _config_settings_type._v2) {
                    t_server61850_config_v2 s_data = (t_server61850_config_v2)this.Data;
                    return s_data.isNotNull();
                } else if (this.Type == _config_settings_type._v1) {
                    t_server61850_config_v1 s_data = (t_server61850_config_v1)this.Data;
                    return s_data.isNotNull();
                }
            }
            return _ret;
        }

        #region ----на будущее----

        /// <summary>
        /// Метод DeepCopy создаёт копию объекта класса Controller_61850_Config_Settings
        /// </summary>
        /// <returns>Возвращает копию объекта класса Controller_61850_Config_Settings</returns>
        public Controller_61850_Config_Settings DeepCopy() {
            // MemberwiseClone copies the Data reference, so the copy and the original share one
            // settings object.
            return (Controller_61850_Config_Settings)this.MemberwiseClone();
        }
        #endregion
        #endregion

        #region --Свойства класса--
        /// <summary>
        /// Тип считанной структуры
        /// </summary>
        public Byte type {
            // Each getter returns zero when nothing has been parsed or set.
            get {
                if (this.Type == _config_settings_type._v1) return ((t_server61850_config_v1)this.Data).type;
                else if (this.Type == _config_settings_type._v2) return ((t_server61850_config_v2)this.Data).type;
                else return (byte)0;
            }
            set {
                // The as-casts assume the structures are reference types; setters do nothing while
                // Type is _none.
                if (this.Type == _config_settings_type._v1) (this.Data as t_server61850_config_v1).type = value;
                if (this.Type == _config_settings_type._v2) (this.Data as t_server61850_config_v2).type = value;
            }
        }

        /// <summary>
        /// Версия структуры
        /// </summary>
        public UInt32 version {
            get {
                // Only v2 has a version field; v1 and an empty object both report 0.
                if (this.Type == _config_settings_type._v2) return ((t_server61850_config_v2)this.Data).version;
                return (UInt32)0;
            }
            set {
                // Writing the version on a v1 object is silently ignored.
                if (this.Type == _config_settings_type._v2) (this.Data as t_server61850_config_v2).version = value;;
            }
        }

        /// <summary>
        /// Функции которые поддерживает сервер 61850
        /// </summary>
        public UInt32 functions_config
        {
            get
            {
                // functions_config exists in both versions, so it reads the same way whichever
                // structure is held.
                if (this.Type == _config_settings_type._v1) return ((t_server61850_config_v1)this.Data).functions_config;
                else if (this.Type == _config_settings_type._v2) return ((t_server61850_config_v2)this.Data).functions_config;
                else return (UInt32)0;
            }
            set
            {
                if (this.Type == _config_settings_type._v1) (this.Data as t_server61850_config_v1).functions_config = value;
                if (this.Type == _config_settings_type._v2) (this.Data as t_server61850_config_v2).functions_config = value;
            }
        }

        /// <summary>
        /// Количество входов в GCD (GCD), используемого в настоящее время
        /// </summary>
        public byte inputs_count {
            // inputs_count is present in both versions and reads as 0 when the object is empty.
            get {
                if (this.Type == _config_settings_type._v1) return ((t_server61850_config_v1)this.Data).inputs_count;
                else if (this.Type == _config_settings_type._v2) return ((t_server61850_config_v2)this.Data).inputs_count;
                else return (byte)0;
            }
            set {
                if (this.Type == _config_settings_type._v1) (this.Data as t_server61850_config_v1).inputs_count = value;
                if (this.Type == _config_settings_type._v2) (this.Data as t_server61850_config_v2).inputs_count = value;
            }
        }

        /// <summary>
        /// Количество выходов в GCD (GCD), используемого в настоящее время
        /// </summary>
        public byte outputs_count
        {
            get
            {
                // outputs_count is present in both versions and reads as 0 when the object is
                // empty.
                if (this.Type == _config_settings_type._v1) return ((t_server61850_config_v1)this.Data).outputs_count;
                else if (this.Type == _config_settings_type._v2) return ((t_server61850_config_v2)this.Data).outputs_count;
                else return (byte)0;
            }
            set
            {
                if (this.Type == _config_settings_type._v1) (this.Data as t_server61850_config_v1).outputs_count = value;
                if (this.Type == _config_settings_type._v2) (this.Data as t_server61850_config_v2).outputs_count = value;
            }
        }
        #endregion
    }
}
