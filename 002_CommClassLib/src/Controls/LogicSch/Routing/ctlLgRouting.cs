/*
 * Shows or hides the routing hint label and resizes the sets panel above it to fill whatever space
 * the label leaves. The decision uses one settings byte from the master device's entry in the
 * device's current settings. The check runs once at construction and again whenever the request
 * manager reports that settings were set or read back after a set.
 */
using CommClassLib.Device;
using System.Collections.Generic;
using System.Windows.Forms;
using CommClassLib.RequestManager;
using CommClassLib.Scripts;
using CommClassLib.Utils;



namespace CommClassLib.Controls.LogicSch.Routing
{
    public partial class ctlLgRouting : UserControl
    {
        /// <summary>
        /// All three are shared singletons; the handlers added in the constructor are removed
        /// when the control is disposed.
        /// </summary>
        private CommClassLib.Device.Device_t Device = CommClassLib.Device.Device_t.Instance;
        private ScriptMachine ScriptMachine = ScriptMachine.Instance;
        private RequestManager_t RequestManager = RequestManager_t.Instance;

        public ctlLgRouting()
        {
            InitializeComponent();
            this.RequestManager.From2DeviceReqSettingsSetDelegate += lblHint_OnSettingsRead;
            this.RequestManager.From2DeviceReqSettingsReadAfterSetDelegate += lblHint_OnSettingsRead;
            this.Disposed += (s, e) =>
            {
                this.RequestManager.From2DeviceReqSettingsSetDelegate -= lblHint_OnSettingsRead;
                this.RequestManager.From2DeviceReqSettingsReadAfterSetDelegate -= lblHint_OnSettingsRead;
            };
            this.lblHint_Refill();
        }

        private void lblHint_Refill()
        {
            bool showhint = false;
            BlockSettingsAbstract settings = null;
            // If the master address has no entry in the settings dictionary, showhint stays false
            // and the hint is hidden.
            Dictionary<byte, BlockSettingsAbstract> dc = Device.GetActualSettings();
            if (dc.ContainsKey(Device.MstrDevID.DevAddr))
            {
                settings = dc[Device.MstrDevID.DevAddr];

                byte cmd_resets_scenario = settings.GetSettingsByte(Device_t.enum_one_for_all_settings_identity.CMDS_PROCESS_SCENARIO, -1, -1);
                // The hint is shown for any scenario byte other than 13.
                showhint = (cmd_resets_scenario != 13);
            }

            lblHint.Visible = showhint;
            if (!showhint)
            {
                // With the hint hidden, the sets panel stretches down to the label's bottom edge.
                // At designer size that is 543 - 167 = 376.
                ctlLgRoutingSets.Height = lblHint.Bottom - ctlLgRoutingSets.Top;
            }
            else
            {
                // With the hint shown, the panel stops above the label, leaving both margins as a
                // gap. At designer size that is 488 - 167 - 3 - 3 = 315, the height the designer
                // gives it.
                ctlLgRoutingSets.Height = lblHint.Top - ctlLgRoutingSets.Top - lblHint.Margin.Top - ctlLgRoutingSets.Margin.Bottom;
            }
        }

        /// <summary>
        /// Adapts the request manager's delegate signature to the refill; the holder argument is
        /// not used.
        /// </summary>
        private void lblHint_OnSettingsRead(t_request_manager_req_holder_type holder)
        {
            lblHint_Refill();
        }
        private void lblHint_OnScriptFinished(object sender, ValueEventArgs<Script> e)
        {
            CommSignature ced_signature = (CommSignature)e.Value.Signature;
            if(ced_signature == CommSignature.DEV_SETTINGS_READ)
            {
                lblHint_Refill();
            }
        }
    }
}
