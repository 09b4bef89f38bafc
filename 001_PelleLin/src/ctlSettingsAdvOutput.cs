/*
 * Builds a panel of relay delay settings for one device: a bold group holding two array fields for
 * on-delays and off-delays in milliseconds, limited to 0..65535. Both fields use UInt16Arr_Read
 * and UInt16Arr_Write. These accept either a flat ushort array or an array of ushort arrays, show
 * either one as a single flat decimal list with one input label per element, and write edits back
 * into the stored array. Other methods treat the RELAY_SELFTEST_PERIOD_MS byte as both an on/off
 * flag, where 0xFF means off, and a period in units of 100. SelftestPeriod_React enables its
 * control from fSelftestState.
 */
using System;
using CommClassLib.Device;
using CommClassLib.Controls;
using CommClassLib.Utils;
using CommClassLib.Scripts;

namespace PelleLin
{
    public class ctlSettingsAdvOutput : FieldsPanel
    {
        private Device_t Device = Device_t.Instance;
        private ScriptMachine ScriptMachine = ScriptMachine.Instance;
        
        /// <summary>
        /// Held as a field so SelftestPeriod_React can query its current value through GetValue.
        /// </summary>
        private FieldControlBool fSelftestState = new FieldControlBool();

       
        public ctlSettingsAdvOutput(byte devAddr)
        {
            var devNetworkType = Device_t.CBNT_NTWRK_DEV_TYPE_GET(devAddr);
            var devNetworkSubType = Device_t.GetDeviceSubTypeFromDevAdd(devAddr);

            #region Delays
            CommClassLib.Controls.FieldControl.FieldControlGrp fCommand = new CommClassLib.Controls.FieldControl.FieldControlGrp();
            fCommand.Text = "Задержки";
            fCommand.Font = new System.Drawing.Font(fCommand.Font, System.Drawing.FontStyle.Bold);
            base.Fields.Add(fCommand);
            
            FieldControlArrayNum fDelayOnWrk = new FieldControlArrayNum();
            fDelayOnWrk.Text = "   Задержка на включение реле, мс";
            // The 0..65535 limits match the UInt16 range that UInt16Arr_Write casts each value
            // into.
            fDelayOnWrk.ValueMax = 65535;
            fDelayOnWrk.ValueMin = 0;
            fDelayOnWrk.DecimalPlaces = 0;
            // Args[0] must be the byte address and Args[1] a t_relay_driver_settings_nt_enum,
            // matching the casts in UInt16Arr_Read and UInt16Arr_Write.
            fDelayOnWrk.Args.Add(devAddr);
            fDelayOnWrk.Args.Add(Device_t.t_relay_driver_settings_nt_enum.RELAY_ON_DELAY_MS_0);
            fDelayOnWrk.ReadFunc = UInt16Arr_Read;
            fDelayOnWrk.WriteFunc = UInt16Arr_Write;
            fCommand.Fields.Add(fDelayOnWrk);

            // Same Args layout and handlers as the on-delay field; only the identity and the
            // control type differ.
            FieldControlArrayUDNum fDelayOffWrk = new FieldControlArrayUDNum();
            fDelayOffWrk.Text = "   Задержка на выключение реле, мс";
            fDelayOffWrk.ValueMax = 65535;
            fDelayOffWrk.ValueMin = 0;
            fDelayOffWrk.DecimalPlaces = 0;
            fDelayOffWrk.Args.Add(devAddr);
            fDelayOffWrk.Args.Add(Device_t.t_relay_driver_settings_nt_enum.RELAY_OFF_DELAY_MS_0);
            fDelayOffWrk.ReadFunc = UInt16Arr_Read;
            fDelayOffWrk.WriteFunc = UInt16Arr_Write;
            fCommand.Fields.Add(fDelayOffWrk);
            #endregion

            base.Read();

        }
        #region DelaysWork
        /// <summary>
        /// Flattens the stored delays into a decimal array and puts matching labels into output[0],
        /// one per element, numbered from 0 in flat order. On failure both arrays are empty, but
        /// output is still replaced.
        /// </summary>
        private decimal[] UInt16Arr_Read(object[] args, ref bool success, ref object[] output)
        {
            BlockSettingsAbstract blockSets;
            success = Device_t.Instance.GetActualSettings().TryGetValue((byte)args[0], out blockSets);

            Device_t.t_relay_driver_settings_nt_enum identity = (Device_t.t_relay_driver_settings_nt_enum)args[1];
                        
            Array arr = null;

            if(success)
                success = blockSets.TryGetSettingsArray(out arr, identity, -1, -1);

            decimal[] ret;
            string[] text;
            
            if (success)
            {
                // A non-empty first element that is itself an array selects the nested layout, and
                // its length is used as the row length for every row. Example: 2 rows of 8 give 16
                // values, and row 1 column 3 lands at 3 + 1*8 = 11 with label number 11.
                if (arr.Length > 0 && arr.GetValue(0) is Array && 
                        ((Array)arr.GetValue(0)).Length > 0)
                {
                    #region for_Unit_IOM1600B_v200+
                    Array arr_copy = arr;

                    Int32 Length_0 = arr_copy.Length;
                    Int32 Length_1 = ((ushort[])arr_copy.GetValue(0)).Length;
                    
                    ret = new decimal[Length_0 * Length_1];
                    text = new string[Length_0 * Length_1];
                    for (int i = 0; i < Length_0; i++)
                    {
                        for (int j = 0; j < Length_1; j++)
                        {
                            Int32 nn = j + (i * Length_1);
                            ret[nn] = ((ushort[])arr_copy.GetValue(i))[j];
                            text[nn] = String.Format("Вход №{0}", nn);
                        }
                    }
                    #endregion
                }
                else
                {
                    // Flat layout: each element is unboxed as UInt16, giving one value and one
                    // label per input.
                    ret = new decimal[arr.Length];
                    text = new string[arr.Length];
                    for (int i = 0; i < ret.Length; i++)
                    {
                        ret[i] = (UInt16)arr.GetValue(i);
                        text[i] = String.Format("Вход №{0}", i);
                    }
                }
            }
            else
            {
                ret = new decimal[] { };
                text = new string[] { };
            }
            output = new object[] { text };
            return ret;
        }

        /// <summary>
        /// Fetches the stored array again and overwrites its elements in place, using the same flat
        /// index as the reader. arr is therefore expected to have the length the reader produced.
        /// The edited array is then written back whole. Nothing is written if either lookup fails.
        /// </summary>
        private void UInt16Arr_Write(decimal[] arr, object[] args, ref object[] output)
        {
            BlockSettingsAbstract blockSets;
            bool success = Device_t.Instance.GetActualSettings().TryGetValue((byte)args[0], out blockSets);
            Device_t.t_relay_driver_settings_nt_enum identity = (Device_t.t_relay_driver_settings_nt_enum)args[1];

            Array arr_1 = null;
            
            if (success)
                success = blockSets.TryGetSettingsArray(out arr_1, identity, -1, -1);
            
            if(success)
            {
                if (arr_1.Length > 0 && arr_1.GetValue(0) is Array && 
                        ((Array)arr_1.GetValue(0)).Length > 0)
                {
                #region for_Unit_IOM1600B_v200+
                    Array arr_copy = arr_1;

                    Int32 Length_0 = arr_copy.Length;
                    Int32 Length_1 = ((ushort[])arr_copy.GetValue(0)).Length;
                    for (int i = 0; i < Length_0; i++)
                    {
                        for (int j = 0; j < Length_1; j++)
                        {
                            // Same formula as UInt16Arr_Read, so position nn in the edited list
                            // goes back to the same row and column it came from.
                            Int32 nn = j + (i * Length_1);
                            ((ushort[])arr_copy.GetValue(i))[j] = (UInt16)arr[nn];
                        }
                    }
                #endregion
                }
                else
                {
                    // Cast so elements can be assigned directly; it throws InvalidCastException if
                    // the stored array has another element type.
                    UInt16[] arr_copy = (UInt16[])(object)arr_1;
                    for (int i = 0; i < arr.Length; i++)
                        arr_copy[i] = (UInt16)arr[i];
                }
                blockSets.SetSettingsValueFromObject(arr_1, identity, -1, -1);
            }
        }
        #endregion

        /// <summary>
        /// 0xFF means self-test is off, and any other stored byte reads as on. When a lookup fails,
        /// hold stays 0, so the result is true with success false.
        /// </summary>
        private bool fSelftestState_Read(object[] args, ref bool success, ref object[] output)
        {
            BlockSettingsAbstract blockSets;
            success = Device_t.Instance.GetActualSettings().TryGetValue((byte)args[0], out blockSets);
                        
            byte hold = 0;

            if (success)
                success = blockSets.TryGetSettingsByte(out hold, Device_t.t_relay_driver_settings_nt_enum.RELAY_SELFTEST_PERIOD_MS, -1, -1);

            return !(hold == 0xFF);
        }
        
        /// <summary>
        /// Turning off stores 0xFF. Turning on keeps an existing period, or replaces 0xFF with 100.
        /// A write happens only when the byte changes: enabling with 40 stored writes nothing, and
        /// enabling with 0xFF stored writes 100.
        /// </summary>
        private void fSelftestState_Write(bool b, object[] args, ref object[] output)
        {
            BlockSettingsAbstract blockSets;
            bool success = Device_t.Instance.GetActualSettings().TryGetValue((byte)args[0], out blockSets);

            byte hold = 0;

            if (success)
                success = blockSets.TryGetSettingsByte(out hold, Device_t.t_relay_driver_settings_nt_enum.RELAY_SELFTEST_PERIOD_MS, -1, -1);

            if (success)
            {
                byte wr = hold;
                if (!b) wr = 0xFF;
                else if (wr == 0xFF)
                    wr = 100;
                if (hold != wr)
                    blockSets.SetSettingsValueFromObject(wr, Device_t.t_relay_driver_settings_nt_enum.RELAY_SELFTEST_PERIOD_MS, -1, -1);
            }
        }

        /// <summary>
        /// Shows the stored byte times 100, so a stored 5 shows as 500. The 0xFF off marker shows
        /// as 100 * 100 = 10000, the period that turning self-test on would set.
        /// </summary>
        private decimal SelftestPeriod_Read(object[] args, ref bool success, ref object[] output)
        {
            BlockSettingsAbstract blockSets;
            success = Device_t.Instance.GetActualSettings().TryGetValue((byte)args[0], out blockSets);
            byte hold = 0;

            if (success)
                success = blockSets.TryGetSettingsByte(out hold, Device_t.t_relay_driver_settings_nt_enum.RELAY_SELFTEST_PERIOD_MS, -1, -1);
            if (hold == 255) hold = 100;

            return hold * 100;
        }

        /// <summary>
        /// Divides by 100 and stores the byte, so 2500 stores 25. The explicit byte conversion
        /// truncates the fraction, so 2550 also stores 25, and it throws OverflowException when the
        /// quotient reaches 256. While the stored byte is 0xFF, the entry is ignored and 0xFF is
        /// written back, so self-test stays off.
        /// </summary>
        private void SelftestPeriod_Write(decimal d, object[] args, ref object[] output)
        {
            BlockSettingsAbstract blockSets;
            bool success = Device_t.Instance.GetActualSettings().TryGetValue((byte)args[0], out blockSets);
            byte hold = 0;

            if (success)
                success = blockSets.TryGetSettingsByte(out hold, Device_t.t_relay_driver_settings_nt_enum.RELAY_SELFTEST_PERIOD_MS, -1, -1);


            if (success)
            {
                if (hold != 255) hold = (byte)(d / 100);
                blockSets.SetSettingsValueFromObject(hold, Device_t.t_relay_driver_settings_nt_enum.RELAY_SELFTEST_PERIOD_MS, -1, -1);
            }
        }

        /// <summary>
        /// Re-reads the period field, then enables it only while the self-test checkbox holds true;
        /// visible is left as the caller set it.
        /// </summary>
        private void SelftestPeriod_React(IFieldControl f, ref bool visible, ref bool enabled)
        {
            f.Read();
            enabled = fSelftestState.GetValue();
        }
    }
}
