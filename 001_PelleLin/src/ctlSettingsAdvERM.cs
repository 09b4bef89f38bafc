/*
 * Builds a settings panel for the device at one network address: a bold "Задержки" group with two
 * relay delay arrays and a bold "Прочие настройки" group with the cabinet position. Each field
 * control carries the address in Args[0], plus a relay setting id in Args[1] for arrays. Its
 * ReadFunc and WriteFunc look up that device's block in Device_t.Instance.GetActualSettings() and
 * convert between the raw stored value and what the control shows. The remaining callbacks pack a
 * device type and a flag into bits of the DEV_TYPE byte. They also share one
 * RELAY_SELFTEST_PERIOD_MS byte between a self-test on/off state and its period, with 0xff meaning
 * off. The constructor calls Read() last, after every field has been added, so all controls are
 * filled from the current settings.
 */
using System;
using System.Xml.Serialization;
using System.Windows.Forms;
using System.Drawing;

using CommClassLib.Controls;
using CommClassLib.Controls.FieldControl;
using CommClassLib.Device;
using CommClassLib.Utils;
using CommClassLib.Scripts;

namespace PelleLin
{
    public partial class ctlSettingsAdvERM : FieldsPanel
    {
        private Device_t Device = Device_t.Instance;
        private ScriptMachine ScriptMachine = ScriptMachine.Instance;
        /// <summary>
        /// Checkbox whose value SelftestPeriod_React reads to decide whether the period field is
        /// enabled.
        /// </summary>
        private FieldControlBool fSelftestState = new FieldControlBool();
        public ctlSettingsAdvERM(byte devAddr)
        {
            // Both calls take only the address, and their results are not kept.
            Device_t.CBNT_NTWRK_DEV_TYPE_GET(devAddr);
            Device_t.GetDeviceSubTypeFromDevAdd(devAddr);

            FieldControlGrp fcgDelay = new FieldControlGrp();
            fcgDelay.Text = "Задержки";
            fcgDelay.Font = new Font(fcgDelay.Font, FontStyle.Bold);
            Fields.Add(fcgDelay);

            FieldControlArrayNum fcRelayOnDelay = new FieldControlArrayNum();
            fcRelayOnDelay.Text = "   Задержка на включение реле, мс";
            // Bounds match the ushort range, so the (ushort) conversion in UInt16Arr_Write cannot
            // overflow for values entered here.
            fcRelayOnDelay.ValueMax = 65535;
            fcRelayOnDelay.ValueMin = 0;
            fcRelayOnDelay.DecimalPlaces = 0;
            fcRelayOnDelay.Args.Add(devAddr);
            // Args[1] selects which relay array UInt16Arr_Read and UInt16Arr_Write operate on; the
            // same pair of callbacks serves both delay fields.
            fcRelayOnDelay.Args.Add(Device_t.t_relay_driver_settings_nt_enum.RELAY_ON_DELAY_MS_0);
            fcRelayOnDelay.ReadFunc = UInt16Arr_Read;
            fcRelayOnDelay.WriteFunc = UInt16Arr_Write;
            fcgDelay.Fields.Add(fcRelayOnDelay);

            FieldControlArrayNum fcRelayOffDelay = new FieldControlArrayNum();
            fcRelayOffDelay.Text = "   Задержка на выключение реле, мс";
            fcRelayOffDelay.ValueMax = 65535;
            fcRelayOffDelay.ValueMin = 0;
            fcRelayOffDelay.DecimalPlaces = 0;
            fcRelayOffDelay.Args.Add(devAddr);
            fcRelayOffDelay.Args.Add(Device_t.t_relay_driver_settings_nt_enum.RELAY_OFF_DELAY_MS_0);
            fcRelayOffDelay.ReadFunc = UInt16Arr_Read;
            fcRelayOffDelay.WriteFunc = UInt16Arr_Write;
            fcgDelay.Fields.Add(fcRelayOffDelay);


            FieldControlGrp fcgOtherSettings = new FieldControlGrp();
            fcgOtherSettings.Text = "Прочие настройки";
            fcgOtherSettings.Font = new Font(fcgOtherSettings.Font, FontStyle.Bold);
            Fields.Add(fcgOtherSettings);

            FieldControlUDNum fModuleLocation = new FieldControlUDNum();
            // Limits the position to 0..11, which keeps the (byte) cast in Location_Write in
            // range.
            fModuleLocation.ValueMax = 11;
            fModuleLocation.ValueMin = 0;
            fModuleLocation.Element.Increment = 1;
            fModuleLocation.Text = "   Положение в шкафу";
            fModuleLocation.Args.Add(devAddr);
            fModuleLocation.ReadFunc = Location_Read;
            fModuleLocation.WriteFunc = Location_Write;
            fcgOtherSettings.Fields.Add(fModuleLocation);

            Read();
        }

        

        #region Функции работы с полями

        /// <summary>
        /// Maps the DEV_TYPE byte to a selector index. Bit 0 set gives 1, otherwise bit 1 set gives
        /// 2, otherwise 0, and a failed lookup gives -1. Bit 0 wins when both are set, so 0x03
        /// reads as 1 and 0x06 reads as 2.
        /// </summary>
        private int DevType_Read(object[] args, ref bool success, ref object[] output)
        {
            BlockSettingsAbstract sttngs;
            success = Device_t.Instance.GetActualSettings().TryGetValue((byte)args[0], out sttngs);

            byte val = 0;
            if (success)
            {
                success = sttngs.TryGetSettingsByte(out val, Device_t.enum_erm_settings_identity.DEV_TYPE, -1, -1); 
            }

            int ret = -1;
            if (success)
            {
                if ((val & 0x01) > 0)
                {
                    ret = 1;
                }
                else if ((val & 0x02) > 0)
                {
                    ret = 2;
                }
                else
                {
                    ret = 0;
                }                
            }

            return ret;
        }
        /// <summary>
        /// Inverse of DevType_Read. Index 0 clears bits 0 and 1, and indexes 1 and 2 set their own
        /// bit and clear the other. Every other bit is kept, including bit 2 owned by
        /// NoBlock_Write. An index outside 0..2 writes the byte back unchanged.
        /// </summary>
        private void DevType_Write(int inx, object[] args, ref object[] output)
        {
            BlockSettingsAbstract sttngs;
            byte val;
            if (Device_t.Instance.GetActualSettings().TryGetValue((byte)args[0], out sttngs) &&
                sttngs.TryGetSettingsByte(out val, Device_t.enum_erm_settings_identity.DEV_TYPE, -1, -1))
            {                
                if (inx == 0)
                {
                    val = (byte)(val & ~0x01);
                    val = (byte)(val & ~0x02);
                }
                else if (inx == 1)
                {
                    val = (byte)(val | 0x01);
                    val = (byte)(val & ~0x02);
                }
                else if (inx == 2)
                {
                    val = (byte)(val | 0x02);
                    val = (byte)(val & ~0x01);
                }

                sttngs.SetSettingsValueFromObject(val, Device_t.enum_erm_settings_identity.DEV_TYPE, -1, -1);
            }
        }

        /// <summary>
        /// Reports bit 2 (value 4) of the DEV_TYPE byte; when the lookup fails val stays 0, so the
        /// result is false.
        /// </summary>
        private bool NoBlock_Read(object[] args, ref bool success, ref object[] output)
        {
            BlockSettingsAbstract sttngs;
            success = Device_t.Instance.GetActualSettings().TryGetValue((byte)args[0], out sttngs);

            byte val = 0;
            if (success)
            {
                success = sttngs.TryGetSettingsByte(out val, Device_t.enum_erm_settings_identity.DEV_TYPE, -1, -1);
            }

            return (val & 4) > 0;
        }
        /// <summary>
        /// Sets or clears only bit 2, leaving the type bits handled by DevType_Write intact.
        /// Nothing is written unless both the block and the byte were found.
        /// </summary>
        private void NoBlock_Write(bool v, object[] args, ref object[] output)
        {
            BlockSettingsAbstract sttngs;
            bool success = Device_t.Instance.GetActualSettings().TryGetValue((byte)args[0], out sttngs);

            byte val = 0;
            if (success)
            {
                success = sttngs.TryGetSettingsByte(out val, Device_t.enum_erm_settings_identity.DEV_TYPE, -1, -1);
            }

            if (success)
            {
                if (v)
                {
                    val = (byte)(val | 4);
                }
                else
                {
                    val = (byte)(val & ~4);
                }
                sttngs.SetSettingsValueFromObject(val, Device_t.enum_erm_settings_identity.DEV_TYPE, -1, -1);
            }
        }
        /// <summary>
        /// Returns DEV_VERSION as a decimal, or 0 when the block or value is missing.
        /// </summary>
        private decimal Vers_Read(object[] args, ref bool success, ref object[] output)
        {
            
            BlockSettingsAbstract sttngs;
            success = Device_t.Instance.GetActualSettings().TryGetValue((byte)args[0], out sttngs);

            ushort ret = 0;
            if (success)
            {
                success = sttngs.TryGetSettingsUInt16(out ret, Device_t.enum_erm_settings_identity.DEV_VERSION, -1, -1);
            }

            return (decimal)ret;
        }
        private void Vers_Write(decimal v, object[] args, ref object[] output)
        {
            BlockSettingsAbstract sttngs;
            if (Device_t.Instance.GetActualSettings().TryGetValue((byte)args[0], out sttngs))
            {
                // Explicit decimal-to-ushort conversion truncates fractions and throws
                // OverflowException outside 0..65535.
                sttngs.SetSettingsValueFromObject((ushort)v, Device_t.enum_erm_settings_identity.DEV_VERSION, -1, -1);
            }
        }
        /// <summary>
        /// Reads a relay setting array into a flat decimal list and returns one label per entry
        /// through output[0]. A nested ushort[][] is flattened row by row with k = j + i * cntr2.
        /// For 2 rows of 4, row 1 column 2 becomes k = 6 with label "Вход №7". A plain ushort[] is
        /// copied one to one. On failure both the values and the labels are empty.
        /// </summary>
        private decimal[] UInt16Arr_Read(object[] args, ref bool success, ref object[] output)
        {
            BlockSettingsAbstract sttngs;
            success = Device_t.Instance.GetActualSettings().TryGetValue((byte)args[0], out sttngs);
            Device_t.t_relay_driver_settings_nt_enum id = (Device_t.t_relay_driver_settings_nt_enum)args[1];

            Array arr = null;
            if (success)
            {
                success = sttngs.TryGetSettingsArray(out arr, id, -1, -1);
            }


            decimal[] ret;
            string[] ObjsName;

            if (success)
            {                
                // The nested branch is taken only when row 0 is itself a non-empty array; an empty
                // outer array or an empty first row falls to the flat branch.
                if (0 < arr.Length &&
                    arr.GetValue(0) is Array &&
                    0 < ((Array)arr.GetValue(0)).Length)
                {
                    Array arr1 = (Array)arr;
                    int cntr1 = arr1.Length;
                    // Row width comes from row 0, so every row must be at least that long.
                    int cntr2 = ((ushort[])arr1.GetValue(0)).Length;

                    ret = new decimal[cntr1 * cntr2];
                    ObjsName = new string[cntr1 * cntr2];

                    for (int i = 0; i < cntr1; i++)
                    {
                        for (int j = 0; j < cntr2; j++)
                        {                            
                            int k = j + i * cntr2;
                            ret[k] = (decimal)((ushort[])arr1.GetValue(i))[j];
                            ObjsName[k] = string.Format("Вход №{0}", k + 1);
                        }
                    }
                }                
                else
                {
                    ret = new decimal[arr.Length];
                    ObjsName = new string[arr.Length];
                    for (int i = 0; i < ret.Length; i++)
                    {
                        ret[i] = (decimal)(ushort)arr.GetValue(i);
                        ObjsName[i] = string.Format("Вход №{0}", i + 1);
                    }
                }
            }
            else
            {
                ret = new decimal[0];
                ObjsName = new string[0];
            }

            output = new object[] { ObjsName };

            return ret;
        }
        /// <summary>
        /// Writes the flat list back in the same row-major order that UInt16Arr_Read produced. The
        /// array is obtained from GetSettingsArray, its elements are overwritten in place, and it
        /// is passed to SetSettingsValueFromObject. The input must have at least rows × width
        /// entries in the nested case, or at least as many as it supplies in the flat case. Each
        /// value goes through a (ushort) conversion that throws outside 0..65535.
        /// </summary>
        private void UInt16Arr_Write(decimal[] arr, object[] args, ref object[] output)
        {
            BlockSettingsAbstract sttngs;
            bool success = Device_t.Instance.GetActualSettings().TryGetValue((byte)args[0], out sttngs);
            Device_t.t_relay_driver_settings_nt_enum id = (Device_t.t_relay_driver_settings_nt_enum)args[1];
            
            if (success)
            {
                Array arr1 = (Array)sttngs.GetSettingsArray(id, -1, -1);

                if (arr1.Length > 0 &&
                    arr1.GetValue(0) is Array &&
                    ((Array)arr1.GetValue(0)).Length > 0)
                {                    
                    int cntr0 = arr1.Length;
                    int cntr1 = ((ushort[])arr1.GetValue(0)).Length;

                    for (int i = 0; i < cntr0; i++)
                    {
                        for (int j = 0; j < cntr1; j++)
                        {
                            int k = j + i * cntr1;
                            ((ushort[])arr1.GetValue(i))[j] = (ushort)arr[k];
                        }
                    }
                }                
                else
                {
                    // The flat case assumes the stored array is a ushort[] at least as long as the
                    // incoming list.
                    ushort[] u16arr = (ushort[])arr1;
                    for (int i = 0; i < arr.Length; i++)
                    {
                        u16arr[i] = (ushort)arr[i];
                    }
                }

                sttngs.SetSettingsValueFromObject(arr1, id, -1, -1);
            }
        }

        /// <summary>
        /// The self-test counts as on unless the period byte is 0xff. Because ret starts at 0, a
        /// failed lookup also reads as on.
        /// </summary>
        private bool fSelftestState_Read(object[] args, ref bool success, ref object[] output)
        {
            BlockSettingsAbstract sttngs;
            success = Device_t.Instance.GetActualSettings().TryGetValue((byte)args[0], out sttngs);

            byte ret = 0;
            if (success)
            {
                success = sttngs.TryGetSettingsByte(out ret, Device_t.t_relay_driver_settings_nt_enum.RELAY_SELFTEST_PERIOD_MS, -1, -1);
            }

            return ret != 0xff;
        }
        /// <summary>
        /// Turning off stores 0xff. Turning on replaces 0xff with 100 and otherwise keeps the
        /// existing period. For example, on with a stored 25 keeps 25, and on with a stored 0xff
        /// writes 100.
        /// </summary>
        private void fSelftestState_Write(bool b, object[] args, ref object[] output)
        {
            BlockSettingsAbstract sttngs;
            bool success = Device_t.Instance.GetActualSettings().TryGetValue((byte)args[0], out sttngs);
            byte ret = 0;
            if (success)
            {
                success = sttngs.TryGetSettingsByte(out ret, Device_t.t_relay_driver_settings_nt_enum.RELAY_SELFTEST_PERIOD_MS, -1, -1);
            }
            if (success)
            {
                byte u8 = ret;

                if (!b)
                {
                    u8 = 0xff;
                }
                else
                {
                    if (u8 == 0xff)
                    {
                        u8 = 100;
                    }
                }

                // Writes only on an actual change, so toggling on with an existing period leaves
                // the setting untouched.
                if (ret != u8)
                {
                    sttngs.SetSettingsValueFromObject(u8, Device_t.t_relay_driver_settings_nt_enum.RELAY_SELFTEST_PERIOD_MS, -1, -1);
                }
            }
        }
        /// <summary>
        /// Converts the stored byte to milliseconds by multiplying by 100, so 25 shows as 2500. An
        /// off value of 0xff shows as the default 100, giving 10000.
        /// </summary>
        private decimal SelftestPeriod_Read(object[] args, ref bool success, ref object[] output)
        {
            BlockSettingsAbstract sttngs;
            success = Device_t.Instance.GetActualSettings().TryGetValue((byte)args[0], out sttngs);

            byte ret = 0;
            if (success)
            {
                success = sttngs.TryGetSettingsByte(out ret, Device_t.t_relay_driver_settings_nt_enum.RELAY_SELFTEST_PERIOD_MS, -1, -1);
            }
            if (ret == 0xff)
            {
                ret = 100;
            }

            return ret * 100;
        }
        /// <summary>
        /// Stores the period as d / 100, where the byte conversion truncates (2550 becomes 25) and
        /// throws above 25599. While the byte is 0xff the entered period is ignored and 0xff is
        /// written back, so the state set by fSelftestState_Write survives.
        /// </summary>
        private void SelftestPeriod_Write(decimal d, object[] args, ref object[] output)
        {
            BlockSettingsAbstract sttngs;
            bool success = Device_t.Instance.GetActualSettings().TryGetValue((byte)args[0], out sttngs);

            byte ret = 0;
            if (success)
            {
                success = sttngs.TryGetSettingsByte(out ret, Device_t.t_relay_driver_settings_nt_enum.RELAY_SELFTEST_PERIOD_MS, -1, -1);
            }

            if (success)
            {
                if (ret != 0xff)
                {
                    ret = (byte)(d / 100);
                }
                sttngs.SetSettingsValueFromObject(ret, Device_t.t_relay_driver_settings_nt_enum.RELAY_SELFTEST_PERIOD_MS, -1, -1);
            }
        }
        /// <summary>
        /// Refreshes the period field, then enables it only while the self-test checkbox shows on.
        /// </summary>
        private void SelftestPeriod_React(IFieldControl f, ref bool visible, ref bool enabled)
        {
            f.Read();
            enabled = fSelftestState.GetValue();
        }

        /// <summary>
        /// success reflects only the block lookup; if the LOCATION byte is missing the position
        /// reads as 0.
        /// </summary>
        private decimal Location_Read(object[] args, ref bool success, ref object[] output)
        {
            BlockSettingsAbstract sttngs;
            success = Device_t.Instance.GetActualSettings().TryGetValue((byte)args[0], out sttngs);

            byte ret = 0;
            if (success)
            {
                sttngs.TryGetSettingsByte(out ret, Device_t.CommonPartSettingsEnum.LOCATION, -1, -1);
            }

            return (decimal)ret;
        }
        private void Location_Write(decimal d, object[] args, ref object[] output)
        {
            BlockSettingsAbstract sttngs;
            if (Device_t.Instance.GetActualSettings().TryGetValue((byte)args[0], out sttngs))
            {
                byte b = (byte)d;
                sttngs.SetSettingsValueFromObject(b, Device_t.CommonPartSettingsEnum.LOCATION, -1, -1);
            }
        }        
        #endregion Функции работы с полями

    }
}
