using CommClassLib.Utils;
using System;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Serialization;
using static CommClassLib.Device.Device_t;

namespace CommClassLib.Device {
    /// <summary>
    /// Holds GOOSE publisher settings in either the 32-command or the 64-command layout; the Type
    /// field records which one Data holds.
    /// </summary>
    public class Controller61850_GCB_Settings {
        #region --Nested objects--
        /// <summary>
        /// Every accessor switches on this value, so it must always change together with Data.
        /// </summary>
        private enum _gcb_type {
            _none,
            _32_cmd,
            _64_cmd
        }
        #endregion

        #region --Поля--
        private object Data;
        private _gcb_type Type;
        #endregion

        #region --Конструкторы класса--
        /// <summary>
        /// Конструктор класса
        /// </summary>
        public Controller61850_GCB_Settings() {
            this.Type = _gcb_type._none;
        }
        /// <summary>
        /// Конструктор класса при принятии массива byte[]
        /// </summary>
        /// <param name="data">принятый массив</param>
        public Controller61850_GCB_Settings(Byte[] data) {
            // If the block fits neither layout, Type stays _none and Data stays null.
            this.TryParse(data);
        }
        /// <summary>
        /// Конструктор класса принимающий параметром структуру настроек GOOSE 64
        /// </summary>
        /// <param name="_publisher">структура настроек GOOSE 64</param>
        public Controller61850_GCB_Settings(t_server61850_publisher_64cmd _publisher) {
            this.Data = _publisher;
            this.Type = _gcb_type._64_cmd;
        }

        /// <summary>
        /// Конструктор класса принимающий параметром структуру настроек GOOSE 32
        /// </summary>
        /// <param name="_publisher">структура настроек GOOSE 32</param>
        public Controller61850_GCB_Settings(t_server61850_publisher_32cmd _publisher) {
            this.Data = _publisher;
            this.Type = _gcb_type._32_cmd;
        }
        #endregion

        #region --Методы класса--
        /// <summary>
        /// Метод TryParse преобразует полученный byte массив в структуру, и устанавливает нужные значения в зависимости от типа GCB (GOOSE 32 или GOOSE 64)
        /// </summary>
        /// <param name="data">Входной массив</param>
        /// <returns>
        /// Возвращает true, если данные в байтовом массиве удалось преобразовать к нужному типу структуры, false — в противном случае.
        /// </returns>
        public bool TryParse(Byte[] data) {
            bool _return = false;
            // The layout is chosen only by exact byte length: a block equal to the 64-command size
            // is taken as that layout first, then the 32-command size is tried.
            if (data != null) {
                // try 64
                t_server61850_publisher_64cmd _cfg = (t_server61850_publisher_64cmd)CommonUtils.MarshallArrayToStruct(data, typeof(t_server61850_publisher_64cmd));
                int size = System.Runtime.InteropServices.Marshal.SizeOf(_cfg);
                // Because the 64-command layout is tried first, it would win if both layouts ever
                // had the same marshalled size.
                if (data.Length == size) {
                    // Data and Type are assigned directly here rather than through Set, but with
                    // the same pairing.
                    this.Data = (t_server61850_publisher_64cmd)CommonUtils.MarshallArrayToStruct(data, typeof(t_server61850_publisher_64cmd));
                    this.Type = _gcb_type._64_cmd;
                    return true;
                } else {
                    // try 32
                    t_server61850_publisher_32cmd _cfg_32 = (t_server61850_publisher_32cmd)CommonUtils.MarshallArrayToStruct(data, typeof(t_server61850_publisher_32cmd));                    
                    size = System.Runtime.InteropServices.Marshal.SizeOf(_cfg_32);
                    if (data.Length == size) {
                        this.Data = (t_server61850_publisher_32cmd)CommonUtils.MarshallArrayToStruct(data, typeof(t_server61850_publisher_32cmd));
                        this.Type = _gcb_type._32_cmd;
                        return true;
                    }
                }
            }
            // On false the previous Data and Type are kept unchanged.
            return _return;
        }

        /// <summary>
        /// Метод TryDeserialize десериализует настройки из xml файла, и устанавливает нужные значения в зависимости от типа GCB (GOOSE 32 или GOOSE 64)
        /// </summary>
        /// <param name="filename">Имя файла с настройками</param>
        /// <param name="name">Имя секции xml с настройками GCB</param>
        /// <param name="globalname">Глобальное имя</param>
        /// <param name="globalval">Глобальное значение</param>
        /// <returns>
        /// Возвращает true, если данные удалось десериализовать к нужному типу структуры, false — в противном случае.
        /// </returns>
        public bool TryDeserialize(String filename, String name, String globalname, String globalval) {
            bool _ret = false;
            XmlSerializer ser = new XmlSerializer(typeof(t_server61850_publisher_32cmd), new XmlRootAttribute(name));
            XmlSerializer ser2 = new XmlSerializer(typeof(t_server61850_publisher_64cmd), new XmlRootAttribute(name));
            using (XmlReader xml = XmlReader.Create(filename)) {
                // When both global values are given, the search for the section starts only after
                // the element whose text equals globalval.
                if ((globalname != null) && (globalname.Length > 0) && (globalval != null) && (globalval.Length > 0)) {
                    while (xml.ReadToFollowing(globalname)) {
                        if (xml.ReadElementContentAsString(globalname, String.Empty) == globalval) {
                            break;
                        }
                    }
                }
                // A missing section, including one never reached after the global search, ends
                // the method with false.
                if (!xml.IsStartElement(name) && !xml.ReadToFollowing(name)) {
                    return _ret;
                }
                // Both layouts use the same root name, so the 64-command layout is told by its
                // cmd_33_64 element; without it the 32-command layout is read.
                XmlNode node = new XmlDocument().ReadNode(xml);
                if (node["cmd_33_64"] != null && ser2.CanDeserialize(new XmlNodeReader(node))) {
                    this.Data = (t_server61850_publisher_64cmd)ser2.Deserialize(new XmlNodeReader(node));
                    this.Type = _gcb_type._64_cmd;
                    _ret = true;
                } else if (ser.CanDeserialize(new XmlNodeReader(node))) {
                    this.Data = (t_server61850_publisher_32cmd)ser.Deserialize(new XmlNodeReader(node));
                    this.Type = _gcb_type._32_cmd;
                    _ret = true;
                }
            }
            return _ret;
        }

        /// <summary>
        /// Метод Set устанавливает значения в параметры класса
        /// </summary>
        /// <param name="_publisher">Структура настроек GOOSE 64</param>
        public void Set(t_server61850_publisher_64cmd _publisher) {
            this.Data = _publisher;
            this.Type = _gcb_type._64_cmd;
        }

        /// <summary>
        /// Метод Set устанавливает значения в параметры класса
        /// </summary>
        /// <param name="_publisher">Структура настроек GOOSE 32</param>
        public void Set(t_server61850_publisher_32cmd _publisher) {
            this.Data = _publisher;
            this.Type = _gcb_type._32_cmd;
        }

        /// <summary>
        /// Метод Get возвращает структуру с настройками GCB (GOOSE 32 или GOOSE 64)
        /// </summary>
        /// <returns>Структура с настройками GCB (GOOSE 32 или GOOSE 64)</returns>
        public Object Get() {
            // The returned object is the 64-command structure, the 32-command structure or null,
            // depending on Type.
            return this.Data;
        }

        /// <summary>
        /// Метод isNotNull проверяет после парсинга, что объект создан корректно и структура s_data заполнена
        /// </summary>
        /// <returns>true - если создан на основе структуры с данными, false - иначе</returns>
        public bool isNotNull() {
            bool _ret = false;
            if (this.Type != _gcb_type._none) {
                if (this.Type == _gcb_type._64_cmd) {
                    t_server61850_publisher_64cmd s_data = (t_server61850_publisher_64cmd)this.Data;
                    return s_data.isNotNull();
                } else if (this.Type == _gcb_type._32_cmd) {
                    t_server61850_publisher_32cmd s_data = (t_server61850_publisher_32cmd)this.Data;
                    return s_data.isNotNull();
                }
            }
            return _ret;
        }
        #endregion

        #region --Свойства класса--
        /// <summary>
        /// Массив структур с настройками Guse1-32 (для 64 и 32)
        /// </summary>
        public t_one_gcb_settings cmd_1_32 {
            get {
                // Commands 1-32 exist in both layouts, so this property reads the same way
                // whichever one is held.
                if (this.Type == _gcb_type._64_cmd) return ((t_server61850_publisher_64cmd)this.Data).cmd_1_32;
                else if (this.Type == _gcb_type._32_cmd) return ((t_server61850_publisher_32cmd)this.Data).cmd_1_32;
                else return default(t_one_gcb_settings);

            }
            set {
                if (this.Type == _gcb_type._64_cmd) (this.Data as t_server61850_publisher_64cmd).cmd_1_32 = value;
                if (this.Type == _gcb_type._32_cmd) (this.Data as t_server61850_publisher_32cmd).cmd_1_32 = value;
            }
        }
        /// <summary>
        /// Массив структур с настройками Guse33-64 
        /// </summary>
        public t_one_gcb_settings cmd_33_64 {
            get {
                // The 32-command layout has no commands 33-64, so this getter returns the default
                // value for it, the same as for an empty object.
                if (this.Type == _gcb_type._64_cmd) return ((t_server61850_publisher_64cmd)this.Data).cmd_33_64;
                else if (this.Type == _gcb_type._32_cmd) return default(t_one_gcb_settings);
                else return default(t_one_gcb_settings);
            }
            set {
                // Writing commands 33-64 on a 32-command object is silently ignored.
                if (this.Type == _gcb_type._64_cmd) (this.Data as t_server61850_publisher_64cmd).cmd_33_64 = value;
            }
        }
        #endregion

        #region ----на будущее----
        /// <summary>
        /// Метод DeepCopy создаёт копию объекта класса Controller61850_GCB_Settings
        /// </summary>
        /// <returns>Возвращает копию объекта класса Controller61850_GCB_Settings</returns>
        public Controller61850_GCB_Settings DeepCopy() {
            // The copy shares the same Data object with the original, so changing the settings
            // through one also changes the other.
            Controller61850_GCB_Settings copy_object = (Controller61850_GCB_Settings)this.MemberwiseClone();
            return copy_object;
        }
        #endregion
    }
}
