/*
 * Builds the report table for one block's ЦКС settings as a list of two-cell string rows (caption,
 * value), reading each field from the block's settings object and turning enum fields into text
 * through GetStringForEnum. Rows are appended in a fixed order: version, alarm relays, an optional
 * architecture row, discrete inputs, button and default-mode rows (first CCM address only), key
 * type, group key selection, control mask and group key assignments. The local helper __Add writes
 * into the same dataArray, details and identity variables as the enclosing method, so its rows
 * appear at the point where it is called.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using CommClassLib.Device;
using CommClassLib.Utils;
using Svg;
using CommClassLib;
using System.Drawing;
using NPOI.XWPF.UserModel;
using NPOI.XSSF.UserModel;
using NPOI.SS.UserModel;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using PdfSharp.Drawing;
using PdfSharp.Pdf;
using Bitmap = System.Drawing.Bitmap;
using Color = System.Drawing.Color;
using RectangleF = System.Drawing.RectangleF;
using SizeF = System.Drawing.SizeF;

namespace CommClassLib.ReportManager
{
    public partial class ReportManager
    {
        /// <summary>
        /// Список настроек ЦКС.
        /// </summary>
        private List<string[]> GetCcmSettings(byte addr, BlockSettingsAbstract _settings)
        {
            IdentityStruct identity;
            object result;
            string strEnum;

            List<string[]> dataArray = new List<string[]>();
            string[] details = new string[2];

            Device_t.HardwareVersion hardwareVersion = null;
            try
            {
                // If addr is not in the dictionary, the indexer throws and the empty catch
                // swallows it, so hardwareVersion stays null and the key limit below stays at 2.
                hardwareVersion = device.BlocksHardwareDict[addr];
            }
            catch { }

            // Выставлено программно ограничение числа ключей
            int maxKeysNumber = 2;
            // Only hardware version 3 reads a third external key assignment. extKeyAssignment has
            // eight slots, but only indices below maxKeysNumber are filled and the rest stay null.
            // The architecture check reads only slots 0 and 1.
            if (hardwareVersion != null && hardwareVersion.HWVersion == 3)
                maxKeysNumber = 3;

            BlockSettingsAbstract masterSettings = device.GetMasterSettings();
            ushort pr;
            identity = new IdentityStruct(Device_t.CommonPartSettingsEnum.DEV_VERSION, -1, -1);
            masterSettings.TryGetSettingsUInt16(identity, out pr);
            identity = new IdentityStruct(Device_t.enum_ccm_settings_identity.DEV_VERSION, -1, -1);
            // If the version field cannot be read or is not a ushort, details keeps two null
            // cells, and that row is still added at the next step.
            if (_settings.GetSettingsField(identity, out result) && result is ushort)
            {
                details[0] = "  Версия";
                details[1] = ((ushort)result).ToString();
            }

            dataArray.Add(details);
            // __Add is a local function declared at the end of the method. It appends a header row
            // and then four relay rows with indices 0 to 3 and channel index -1.
            __Add(Device_t.enum_ccm_settings_identity.ALARM_RELAY, -1, "Реле сигнализации");

            string[] extKeyAssignment = new string[8];
            for (int i=0; i< maxKeysNumber; i++)
            {
                identity = new IdentityStruct(Device_t.enum_ccm_settings_identity.EXT_KEY_ASSIGNMENT, i, -1);//пример как вызвать
                extKeyAssignment[i] = _settings.GetStringForEnum(identity);
            }


            string DevButtonAssignment;

            DevButtonAssignment =  _settings.GetStringForEnum(Device_t.enum_ccm_settings_identity.DEVICE_BUTTON_ASSIGNMENT, -1, -1);//пример как вызвать две функции через одну строку
            // Bit 0 of CONTROL_SETTINGS selects the mode text, where 0 means remote and 1 means
            // local. Bit 1 clear makes _KeyTripleneutrality true. For example, 5 (binary 101)
            // gives "Местное" and true, and bit 2 also gives "С фиксацией" further down.
            uint value = _settings.GetSettingsUInt32(Device_t.enum_ccm_settings_identity.CONTROL_SETTINGS, -1, -1);
            string CONTROL_SETTINGS_device = (value & 1) == 0 ? "Дистанционное" : "Местное";//пример как вызвать и сразу преобразовать значение в строку

            bool _KeyTripleneutrality;
            _KeyTripleneutrality = (value & 2) == 0;//пример как вызвать через переменную и сразу сделать проверку

            identity = new IdentityStruct(Device_t.enum_ccm_settings_identity.DEVICE_BUTTON_ASSIGNMENT, -1, -1);
            bool resultDevButtonAssignment = _settings.GetSettingsField(identity, out result);//пример как вызвать две функции через переменную

            if (resultDevButtonAssignment)
            {
                string Section;
                Section = "Пользовательская";
                // Architecture 1 requires all of the following: input 1 is SAC1, input 2 is the
                // cabinet door, local mode, no button assigned, and bit 1 of CONTROL_SETTINGS set.
                // Architecture 2 requires its own exact strings. Any mismatch leaves
                // "Пользовательская", and the row is written only if the button field could be
                // read.
                if (string.Compare(extKeyAssignment[0], "Работа/вывод приемника (SAC1)") == 0 && string.Compare(extKeyAssignment[1], "Дверь шкафа") == 0 && string.Compare(CONTROL_SETTINGS_device, "Местное") == 0 && string.Compare(DevButtonAssignment, "Кнопка не назначена") == 0 && _KeyTripleneutrality == false)  //пример сравнения стринг переменных
                {
                    Section = "Архитектура 1";
                }
                else if (string.Compare(extKeyAssignment[0], "Управление местн./дист.") == 0 && string.Compare(extKeyAssignment[1], "Дверь шкафа") == 0 && string.Compare(CONTROL_SETTINGS_device, "Дистанционное") == 0 && string.Compare(DevButtonAssignment, "Кнопка \"Работа/вывод приемника(SAC1)") == 0 && _KeyTripleneutrality == false)
                {
                    Section = "Архитектура 2";
                }


                details = new string[2];
                details[0] = "Архитектура ШЭТ УПАСК";
                details[1] = Section;
                dataArray.Add(details);
                 
            }
            details = new string[2];
            details[0] = "Назначение дискретных входов";
            details[1] = "";
            dataArray.Add(details);

            // Exactly two input rows are written, whatever the maxKeysNumber value.
            for (int i=0; i< 2; i++)
            {
                details = new string[2];
                details[0] = "  Вход №" + (i+1).ToString();
                identity = new IdentityStruct(Device_t.enum_ccm_settings_identity.EXT_KEY_ASSIGNMENT, i, -1);//пример как вызвать
                details[1] = _settings.GetStringForEnum(identity);
                dataArray.Add(details);
            }


            // The button and default-mode rows exist only for the first CCM address. The repeated
            // addr check in the inner conditions always holds here, and the non-short-circuit &
            // evaluates both operands.
            if (addr == Device.Consts.DevAddrs.CCM_First)
            {
                identity = new IdentityStruct(Device_t.enum_ccm_settings_identity.DEVICE_BUTTON_ASSIGNMENT, -1, -1);//пример как вызвать
                bool resultButton = _settings.GetSettingsField(identity, out result);
                if (addr == Device.Consts.DevAddrs.CCM_First & resultButton)
                {
                    details = new string[2];
                    details[0] = "Назначение кнопки 1";
                    details[1] = _settings.GetStringForEnum(identity);
                    dataArray.Add(details);
                }

                identity = new IdentityStruct(Device_t.enum_ccm_settings_identity.CONTROL_SETTINGS, -1, -1);//пример как вызвать
                    bool result3 = _settings.GetSettingsField(identity, out result);
                if (addr == Device.Consts.DevAddrs.CCM_First & result3)
                {
                    details = new string[2];
                    details[0] = "Режим управления по умолчанию ";
                    // The double cast requires result to be a boxed uint; any other boxed type
                    // throws InvalidCastException.
                    int index3 = (int)(uint)result & 0x0001;
                    details[1] = index3 > 0 ? "Местное" : "Дистанционное";

                    dataArray.Add(details);
                    details = new string[2];
                    details[0] = "Переводить ключ SAC1 в положение \"Вывод приемника\" при выводе службы ПРМ ";
                    // The meaning of bit 1 is inverted: when set, the report says "Нет" (do not
                    // move SAC1); when clear, it says "Да".
                    details[1] = ((uint)result & 0x0002) > 0 ? "Нет" : "Да";
                    dataArray.Add(details);

                }
                    
            }
                

            {
                // Unlike the block above, this row is written for every address. It reports bit 2
                // of CONTROL_SETTINGS as a latching or non-latching key.
                identity = new IdentityStruct(Device_t.enum_ccm_settings_identity.CONTROL_SETTINGS, -1, -1);
                bool localDistanceTypeKeySelectionResult = _settings.GetSettingsField(identity, out result);
                if (localDistanceTypeKeySelectionResult)
                {
                    details = new string[2];
                    details[0] = "Тип ключа переключения режима управления";
                    int index3 = ((uint)result & 0x0004) > 0 ? 1 : 0;
                    details[1] = index3 == 1 ? "С фиксацией" : "Без фиксации";
                    dataArray.Add(details);
                }
            }
            {
                identity = new IdentityStruct(Device_t.enum_ccm_settings_identity.EXT_GROUP_KEY_INDEX, -1, -1);
                bool localDistanceKeySelectionResult = _settings.GetSettingsField(identity, out result);
                if (localDistanceKeySelectionResult)
                {
                    // Index 0 means nothing is selected. Indices 1 to 12 map to the address text
                    // for 34 to 45, so index 3 shows Addr2String(36). A value above 12 has no
                    // entry in the list, and the indexer throws.
                    byte ldksIndex = (byte)result;
                    List<string> comboBoxItems = new List<string>();
                    comboBoxItems.Add("Не выбрано");
                    for (int i = 1; i <= 12; i++)
                    {
                        comboBoxItems.Add(DevUtils.Addr2String((byte)(34 + (i - 1))));
                    }

                    details = new string[2];
                    details[0] = "Выбор ключей управления режимами";
                    details[1] = comboBoxItems[ldksIndex];
                    dataArray.Add(details);

                }
            }
            identity = new IdentityStruct(Device_t.enum_ccm_settings_identity.EXT_GROUP_KEY_MASK, -1, -1);//пример как вызвать
            bool resultControlMask = _settings.GetSettingsField(identity, out result);
            if (resultControlMask)
            {
                // Each of the eight mask bits becomes one row, with bit i on key i+1. For example,
                // 0x05 shows keys 1 and 3 as "Вкл" and the rest as "Откл".
                byte ControlMask = (byte)result;

                details = new string[2];
                details[0] = "Маска управления";
                details[1] = "";
                dataArray.Add(details);

                bool[] ControlKeysMask = new bool[8];
                for (int i = 0; i < ControlKeysMask.Length; i++)
                {
                    details = new string[2];
                    details[0] = "  №" + (i + 1).ToString();
                    details[1] = (ControlMask & (1 << i)) > 0 ? "Вкл" : "Откл";
                    dataArray.Add(details);

                }
            }

            details = new string[2];
            details[0] = "Назначение ключей";
            details[1] = "";
            dataArray.Add(details);

            // All eight group key rows are always added, each using whatever text GetStringForEnum
            // returns for that index.
            for (int i = 0; i < 8; i++)
            {
                identity = new IdentityStruct(Device_t.enum_ccm_settings_identity.EXT_GROUP_KEY_ASSIGNMENT, i, -1);
                strEnum = _settings.GetStringForEnum(identity);
                details = new string[2];
                details[0] = "  Ключ №" + (i + 1).ToString();
                details[1] = strEnum;
                dataArray.Add(details);
            }

            return dataArray;

            // The helper reassigns the captured details and identity, so after the call details
            // refers to the last relay row. That is why every later row allocates a new array
            // before filling it.
            void __Add(Device_t.enum_ccm_settings_identity enumValueIdentity, int channelIndex, string title)
            {
                details = new string[2];
                details[0] = title;
                details[1] = "";
                dataArray.Add(details);

                for (int i = 0; i < 4; i++)
                {
                    details = new string[2];
                    details[0] = "  Реле сигнализации №" + (i + 1).ToString();
                    identity = new IdentityStruct(enumValueIdentity, i, channelIndex);
                    details[1] = _settings.GetStringForEnum(identity);
                    dataArray.Add(details);
                }
            }
        }
    }
}
