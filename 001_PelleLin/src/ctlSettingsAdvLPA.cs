/*
 * Builds a panel for one device address with a read-only operating-mode field and a button that
 * opens a sensor calibration wizard. The mode field reads a byte from the device's actual settings
 * and shows it as LfMode text. The button is enabled only while RequestManager_t reports a good
 * connection over a USB CDC transport, and the ConnectionChanged subscription keeps it that way. A
 * click queues a hardware-parameter read script; when the script finishes, the wizard form is
 * chosen by firmware version and shown modally on the UI thread. Further helpers map the LF
 * version enum to combo indices and the DDS frequency to a decimal.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using CommClassLib.Device;
using CommClassLib.Controls;
using CommClassLib.RequestManager;
using CommClassLib.Scripts;
using CommClassLib.Utils;
using System.Windows.Forms;

namespace PelleLin
{
    public class ctlSettingsAdvLPA : FieldsPanel
    {
        private Device_t Device = Device_t.Instance;
        private RequestManager_t RequestManager = RequestManager_t.Instance;
        private ScriptMachine ScriptMachine = ScriptMachine.Instance;
        /// <summary>
        /// Kept as a field, unlike the other controls, because CalibLPA_OnConnectionChanged changes
        /// its Enabled state long after the constructor has run.
        /// </summary>
        private FieldControlButton fCalib = new FieldControlButton();

        public ctlSettingsAdvLPA(byte devAddr)
        {
            var devNetworkType = Device_t.CBNT_NTWRK_DEV_TYPE_GET(devAddr);
            var devNetworkSubType = Device_t.GetDeviceSubTypeFromDevAdd(devAddr);

            Dictionary<byte, BlockSettingsAbstract> dictActualSetts = Device.GetActualSettings();
            if(Device.DictBlockStructureVersion.ContainsKey(devAddr))
            {
                Device_t.StructuresVersion structuresVersion = Device.DictBlockStructureVersion[devAddr];
                if(structuresVersion.GetGeneralizedSettingsVer() == 0) // как FPA3 беспроводные
                {
                    if (dictActualSetts.ContainsKey(devAddr))
                    {
                        BlockSettingsAbstract blockSets = dictActualSetts[devAddr];
                    }
                }
                else if(structuresVersion.GetGeneralizedSettingsVer() == 1) // как FPA проводные
                {
                    if (Device.BlockHWRParametersDict.ContainsKey(devAddr))
                    {
                        BlockSettingsAbstract blockHWRParams = Device.BlockHWRParametersDict[devAddr];
                    }
                }
            }                     

            FieldControlText fVersHand = new FieldControlText();
            fVersHand.MarkReadonly();
            fVersHand.Text = "Режим работы";
            // Read-only, so only ReadFunc is set; Mode_Read expects the device address as Args[0].
            fVersHand.Args.Add(devAddr);
            fVersHand.ReadFunc = Mode_Read;
            fVersHand.Element.Size = new System.Drawing.Size(150, 24);
            Fields.Add(fVersHand);
            

            fCalib.Element.Size = new System.Drawing.Size(150, 24);
            fCalib.Element.Text = "Калибровка датчиков ЛФ";
            // The address is boxed into Tag as a byte, so the unboxing cast in CalibLPA_Click must
            // stay (byte); any other type would throw InvalidCastException.
            fCalib.Element.Tag = devAddr;
            fCalib.Element.Click += CalibLPA_Click;
            RequestManager.ConnectionChanged += CalibLPA_OnConnectionChanged;
            // The initial state uses the same rule as the change handler. The ?. makes a null
            // Client yield false rather than throw, so the button starts disabled when no client
            // exists.
            fCalib.Enabled = RequestManager.Connection == t_ConnectionStat.Good && RequestManager.Client?.Transport is CommClassLib.USB_comm.usb_transport_cdc;
            Fields.Add(fCalib);

            base.Read();
        }        

        #region events methods and properties      
       
        /// <summary>
        /// Succeeds only when the device has both actual settings and an entry in
        /// BlockHWRParametersDict. The byte from GetHardwareVersion then indexes
        /// CommAppConsts.LumVers to give the version text.
        /// </summary>
        private string VersLUM_Read(object[] args, ref bool success, ref object[] output)
        {
            byte devAddr = (byte)args[0];
            BlockSettingsAbstract blockSets;
            success = Device_t.Instance.GetActualSettings().TryGetValue(devAddr, out blockSets);
            string ret = "";
            // Both checks fold into success, so a missing hardware-parameter entry reports failure
            // even when settings exist.
            success = success && Device_t.Instance.BlockHWRParametersDict.ContainsKey(devAddr);
            if (success)
            {
                byte hardwareVersion = Device.GetHardwareVersion(devAddr);
                ret = CommAppConsts.LumVers[hardwareVersion];
            }
            return ret;
        }

        /// <summary>
        /// Maps the stored LF_VERSION value to a combo index 0..5 in the order of the cases. It
        /// gives -1 when the lookup fails, when the value is not an LF_block_ver_core_part_t, or
        /// when it is a member not listed. LfVers_Write uses the same order, so the two switches
        /// must change together.
        /// </summary>
        private int LfVers_Read(object[] args, ref bool success, ref object[] output)
        {
            BlockSettingsAbstract blockSets;
            success = Device_t.Instance.GetActualSettings().TryGetValue((byte)args[0], out blockSets);
            ValueType value = 0;

            if (success)
                success = blockSets.TryGetSettingsValueType(out value, Device_t.enum_lpa_work_manager_identity.LF_VERSION, -1, -1);

            int ret = -1;
            // The is test guards the unboxing cast in the switch, since TryGetSettingsValueType
            // hands back a plain ValueType.
            if (success && value is Device_t.LF_block_ver_core_part_t)
            {
                switch ((Device_t.LF_block_ver_core_part_t)value)
                {
                    case Device_t.LF_block_ver_core_part_t.USK_190_023_00:
                        ret = 0;
                        break;
                    case Device_t.LF_block_ver_core_part_t.USK_190_023_00_01:
                        ret = 1;
                        break;
                    case Device_t.LF_block_ver_core_part_t.USK_190_023_00_02:
                        ret = 2;
                        break;
                    case Device_t.LF_block_ver_core_part_t.USK_190_020_00_041:
                        ret = 3;
                        break;
                    case Device_t.LF_block_ver_core_part_t.USK_190_020_00_042:
                        ret = 4;
                        break;
                    case Device_t.LF_block_ver_core_part_t.USK_190_020_00_043:
                        ret = 5;
                        break;
                }
            }

            return ret;
        }
        
        /// <summary>
        /// Index 0..5 selects the enum member. Any other index, including -1, keeps the initial
        /// USK_190_023_00 and still writes it.
        /// </summary>
        private void LfVers_Write(int inx, object[] args, ref object[] output)
        {
            BlockSettingsAbstract blockSets;
            if (Device_t.Instance.GetActualSettings().TryGetValue((byte)args[0], out blockSets))
            {
                Device_t.LF_block_ver_core_part_t value = Device_t.LF_block_ver_core_part_t.USK_190_023_00;
                switch (inx)
                {
                    case 0:
                        value = Device_t.LF_block_ver_core_part_t.USK_190_023_00;
                        break;
                    case 1:
                        value = Device_t.LF_block_ver_core_part_t.USK_190_023_00_01;
                        break;
                    case 2:
                        value = Device_t.LF_block_ver_core_part_t.USK_190_023_00_02;
                        break;
                    case 3:
                        value = Device_t.LF_block_ver_core_part_t.USK_190_020_00_041;
                        break;
                    case 4:
                        value = Device_t.LF_block_ver_core_part_t.USK_190_020_00_042;
                        break;
                    case 5:
                        value = Device_t.LF_block_ver_core_part_t.USK_190_020_00_043;
                        break;
                }
                blockSets.SetSettingsValueFromObject(value, Device_t.enum_lpa_work_manager_identity.LF_VERSION, -1, -1);
            }
        }
        /// <summary>
        /// hold stays 0 when either lookup fails, so the text for LfMode 0 is still returned; only
        /// success tells the caller whether the value is real.
        /// </summary>
        private string Mode_Read(object[] args, ref bool success, ref object[] output)
        {
            byte devAddr = (byte)args[0];
            BlockSettingsAbstract blockSets;
            success = Device_t.Instance.GetActualSettings().TryGetValue(devAddr, out blockSets);
            byte hold = 0;

            if (success)
                success = blockSets.TryGetSettingsByte(out hold, Device_t.enum_lpa_work_manager_identity.MODE, -1, -1);

            return Device_t.LfModeEx.ToString((Device_t.LfMode)hold);
        }

        /// <summary>
        /// Returns the raw UInt32 widened to decimal, with no scaling. It gives 0 with success
        /// false when the value is unavailable.
        /// </summary>
        private decimal DdsFreq_Read(object[] args, ref bool success, ref object[] output)
        {
            BlockSettingsAbstract blockSets;
            success = Device_t.Instance.GetActualSettings().TryGetValue((byte)args[0], out blockSets);
            UInt32 val = 0;

            if (success)
                success = blockSets.TryGetSettingsUInt32(out val, Device_t.enum_lpa_work_manager_identity.DDS_FREQ, -1, -1);

            return val;
        }

        /// <summary>
        /// The explicit (UInt32) conversion truncates any fraction, so 1000.9 stores 1000. A
        /// negative or too-large decimal makes the conversion throw OverflowException.
        /// </summary>
        private void DdsFreq_Write(decimal v, object[] args, ref object[] output)
        {
            BlockSettingsAbstract blockSets;
            if (Device_t.Instance.GetActualSettings().TryGetValue((byte)args[0], out blockSets))
            {
                blockSets.SetSettingsValueFromObject((UInt32)v, Device_t.enum_lpa_work_manager_identity.DDS_FREQ, -1, -1);
            }
        }
        /// <summary>
        /// Opens no form directly. The form is created only in the Finished handler of the queued
        /// script, using the firmware record captured at click time.
        /// </summary>
        private void CalibLPA_Click(object sender, EventArgs e)
        {
            // The button's Tag holds the device address.
            byte blockAddr = (byte)((Button)sender).Tag;
            Device_t.FirmwareVersion firmwareVersion = null;
            // The wizard is chosen from the firmware of the clicked device.
            if (Device.BlocksFirmwareDict.ContainsKey(blockAddr))
            {
                firmwareVersion = Device.BlocksFirmwareDict[blockAddr];
            }
            // Firmware at or above this packed version, or any unknown firmware, selects the
            // wizard: newer or known-high uses fmCalibration, and no firmware record falls back to
            // mfCalibrationMaster.
            // The calibrations (where the coefficients lie at settings version N1) are read
            // before the form opens; the settings were read with the cabinet.
            Script script = CommScripts.ReadHWRP();
            // BeginInvoke posts the form creation to this control's UI thread and returns at once,
            // so the Finished handler does not wait while the modal dialog is open.
            script.Finished += (s, args) => this.BeginInvoke((MethodInvoker)(() =>
            {
                // The null check comes first so FwVer is read only when a record exists. The
                // comparison is on the whole packed integer, so a higher leading field outranks
                // any lower fields.
                if (firmwareVersion != null && firmwareVersion.FwVer >= 0x0002000A002D0000)
                {
                    fmCalibration fmCalibr = new fmCalibration(blockAddr);
                    fmCalibr.ShowDialog();
                }
                else 
                {
                    LPA_CalibMaster.mfCalibrationMaster fmCalib = new LPA_CalibMaster.mfCalibrationMaster(blockAddr);
                    fmCalib.ShowDialog();
                }          
            }));
            // Queued only after Finished is attached, so the handler is in place before the script
            // can complete.
            ScriptMachine.Queue(script);
        }        
        /// <summary>
        /// Invoke runs the update synchronously on the UI thread. The IsHandleCreated check skips
        /// it while the control has no window handle, since Invoke needs one. The state comes from
        /// e.New, while the transport is read live from RequestManager.
        /// </summary>
        private void CalibLPA_OnConnectionChanged(object sender, ChangedEventArgs<t_ConnectionStat> e)
        {
            if (this.IsHandleCreated)
                this.Invoke((MethodInvoker)(() => fCalib.Enabled = e.New == t_ConnectionStat.Good && RequestManager.Client?.Transport is CommClassLib.USB_comm.usb_transport_cdc));
        }
        #endregion
    }
}
