/*
 * Builds a flat settings panel for the device at one network address. It has four read-only
 * byte-array fields for key and input antibounce delays and lock periods, followed by a
 * cabinet-position field. Every control keeps the address in Args[0], and array controls also keep
 * an enum_mm_settings_identity in Args[1]. The shared Array_Read and Array_Write pick the setting
 * through that id. All callbacks fetch the device's settings block from
 * Device_t.Instance.GetActualSettings() by address, convert the raw value for display, and write
 * changes back with SetSettingsValueFromObject. Read() runs last in the constructor to fill every
 * added field.
 */
using System;
using System.Windows.Forms;

using CommClassLib.Controls;
using CommClassLib.Controls.FieldControl;
using CommClassLib.Scripts;
using CommClassLib.Device;


namespace PelleLin
{
    public partial class ctlSettingsAdvMM : FieldsPanel
    {
        private Device_t Device = Device_t.Instance;
        private ScriptMachine ScriptMachine = ScriptMachine.Instance;
        

        public ctlSettingsAdvMM(byte devAddr )
            
        {

            Device_t.CBNT_NTWRK_DEV_TYPE_GET(devAddr);

            Device_t.GetDeviceSubTypeFromDevAdd(devAddr);

            #region Контроллер

            FieldControlArrayNum fKeyActiveDelayed = new FieldControlArrayNum();
            fKeyActiveDelayed.Text = "Задержка фиксации ключей, мс";
            fKeyActiveDelayed.DecimalPlaces = 0;
            fKeyActiveDelayed.Args.Add(devAddr);
            fKeyActiveDelayed.Args.Add(Device_t.enum_mm_settings_identity.KEY_ANTIBOUNCE);
            fKeyActiveDelayed.ReadFunc = Array_Read;
            fKeyActiveDelayed.WriteFunc = Array_Write;
            // Shown but not editable, though Array_Write is still attached.
            fKeyActiveDelayed.MarkReadonly();
            Fields.Add(fKeyActiveDelayed);

            FieldControlArrayNum fKeyActivePeriod = new FieldControlArrayNum();
            fKeyActivePeriod.Text = "Период блокировки ключей, мс";
            fKeyActivePeriod.DecimalPlaces = 0;
            fKeyActivePeriod.Args.Add(devAddr);
            fKeyActivePeriod.Args.Add(Device_t.enum_mm_settings_identity.KEY_LOCK_PERIOD);
            fKeyActivePeriod.ReadFunc = Array_Read;
            fKeyActivePeriod.WriteFunc = Array_Write;
            fKeyActivePeriod.MarkReadonly();
            Fields.Add(fKeyActivePeriod);

            FieldControlArrayNum fInputDelayed = new FieldControlArrayNum();
            fInputDelayed.Text = "Задержка фиксации входов, мс";
            fInputDelayed.DecimalPlaces = 0;
            fInputDelayed.Args.Add(devAddr);
            fInputDelayed.Args.Add(Device_t.enum_mm_settings_identity.UPASK_INPUT_ANTIBOUNCE);
            fInputDelayed.ReadFunc = Array_Read;
            fInputDelayed.WriteFunc = Array_Write;
            fInputDelayed.MarkReadonly();
            Fields.Add(fInputDelayed);

            FieldControlArrayNum fInputPeriod = new FieldControlArrayNum();
            fInputPeriod.Text = "Период блокировки входов, мс";
            fInputPeriod.DecimalPlaces = 0;
            fInputPeriod.Args.Add(devAddr);
            fInputPeriod.Args.Add(Device_t.enum_mm_settings_identity.UPASK_INPUT_LOCK_PERIOD);
            fInputPeriod.ReadFunc = Array_Read;
            fInputPeriod.WriteFunc = Array_Write;
            fInputPeriod.MarkReadonly();
            Fields.Add(fInputPeriod);

            #endregion Контроллер
            #region Оболочка


            FieldControlUDNum fModuleLocation = new FieldControlUDNum();
            // Restricts the position to 0..11 so the (byte) cast in Location_Write stays in range.
            fModuleLocation.ValueMax = 11;
            fModuleLocation.ValueMin = 0;
            fModuleLocation.Element.Increment = 1;
            fModuleLocation.Text = "Положение в шкафу";
            fModuleLocation.Args.Add(devAddr);
            fModuleLocation.ReadFunc = Location_Read;
            fModuleLocation.WriteFunc = Location_Write;
            Fields.Add(fModuleLocation);




            #endregion Оболочка

            Read();
        }
        #region Функции работы с полями


        /// <summary>
        /// Maps the stored DEV_TYPE enum value to a selector index: MM_TYPE_NONE gives 0,
        /// MM_TYPE_SWITCH gives 1 and MM_TYPE_BUTTON gives 2. A failed lookup, or any other stored
        /// value, leaves -1.
        /// </summary>
        private int DevType_Read(object[] args, ref bool success, ref object[] output)
        {
            BlockSettingsAbstract sttngs;
            success = Device_t.Instance.GetActualSettings().TryGetValue((byte)args[0], out sttngs);

            ValueType val = (ValueType)0;
            if (success)
            {
                success = sttngs.TryGetSettingsValueType(out val, Device_t.enum_mm_settings_identity.DEV_TYPE, -1, -1);

            }

            int ret = -1;
            if (success)
            {
                if ((Device_t.t_mm_type_enum)val == Device_t.t_mm_type_enum.MM_TYPE_NONE)
                    ret = 0;
                else if ((Device_t.t_mm_type_enum)val == Device_t.t_mm_type_enum.MM_TYPE_SWITCH)
                    ret = 1;
                else if ((Device_t.t_mm_type_enum)val == Device_t.t_mm_type_enum.MM_TYPE_BUTTON)
                {

                    ret = 2;
                }
            }           

            return ret;
        }
        /// <summary>
        /// Inverse of DevType_Read. Because mmtp starts as MM_TYPE_NONE, an index outside 0..2
        /// stores MM_TYPE_NONE, and the value is always written when the block exists.
        /// </summary>
        private void DevType_Write(int inx, object[] args, ref object[] output)
        {
            BlockSettingsAbstract sttngs;
            if (Device_t.Instance.GetActualSettings().TryGetValue((byte)args[0], out sttngs))
            {
                Device_t.t_mm_type_enum mmtp = Device_t.t_mm_type_enum.MM_TYPE_NONE;
                if (inx == 0)
                    mmtp = Device_t.t_mm_type_enum.MM_TYPE_NONE;
                else if (inx == 1)
                    mmtp = Device_t.t_mm_type_enum.MM_TYPE_SWITCH;
                else if (inx == 2)
                    mmtp = Device_t.t_mm_type_enum.MM_TYPE_BUTTON;
                sttngs.SetSettingsValueFromObject(mmtp, Device_t.enum_mm_settings_identity.DEV_TYPE, -1, -1);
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
                success = sttngs.TryGetSettingsUInt16(out ret, Device_t.enum_mm_settings_identity.DEV_VERSION, -1, -1);
            }

            return (decimal)ret;
        }
        private void Vers_Write(decimal v, object[] args, ref object[] output)
        {
            BlockSettingsAbstract sttngs;
            if (Device_t.Instance.GetActualSettings().TryGetValue((byte)args[0], out sttngs))
            {
                // The decimal-to-ushort conversion truncates fractions and throws
                // OverflowException outside 0..65535.
                sttngs.SetSettingsValueFromObject((ushort)v, Device_t.enum_mm_settings_identity.DEV_VERSION, -1, -1);
            }
        }

        /// <summary>
        /// Expects the setting to be a byte[] and widens each byte to a decimal in the same order.
        /// A failed lookup returns an empty list, which the control shows as no values.
        /// </summary>
        private decimal[] Array_Read(object[] args, ref bool success, ref object[] output)
        {
            BlockSettingsAbstract sttngs;
            success = Device_t.Instance.GetActualSettings().TryGetValue((byte)args[0], out sttngs);
            Device_t.enum_mm_settings_identity id = (Device_t.enum_mm_settings_identity)args[1];

            Array arr = null;
            if (success)
            {
                success = sttngs.TryGetSettingsArray(out arr, id, -1, -1);
            }


            decimal[] ret;

            if (success)
            {
                // The cast throws InvalidCastException if the stored array has any element type
                // other than byte.
                byte[] barr = (byte[])arr;

                ret = new decimal[arr.Length];

                for (int i = 0; i < barr.Length; i++)
                    ret[i] = (decimal)barr[i];
            }
            else
                ret = new decimal[0];

            return ret;
        }
        /// <summary>
        /// Overwrites the stored array element by element and writes it back. The loop runs over
        /// the stored length, so the incoming list must have at least that many entries. Each value
        /// goes through a (byte) conversion that throws above 255 or below 0. Nothing is written if
        /// either lookup fails.
        /// </summary>
        private void Array_Write(decimal[] arr, object[] args, ref object[] output)
        {
            BlockSettingsAbstract sttngs;
            if (Device_t.Instance.GetActualSettings().TryGetValue((byte)args[0], out sttngs))
            {
                Device_t.enum_mm_settings_identity id = (Device_t.enum_mm_settings_identity)args[1];

                Array arr1;
                if (sttngs.TryGetSettingsArray(out arr1, id, -1, -1))
                {
                    for (int i = 0; i < arr1.Length; i++)
                    {
                        arr1.SetValue((byte)arr[i], i);
                    }
                    sttngs.SetSettingsValueFromObject(arr1, id, -1, -1);
                }

            }
        }

        /// <summary>
        /// success reflects only the block lookup; a missing LOCATION byte reads as position 0.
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
        /// <summary>
        /// Stores the position as a byte under the common LOCATION id, the same id that
        /// Location_Read uses.
        /// </summary>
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
