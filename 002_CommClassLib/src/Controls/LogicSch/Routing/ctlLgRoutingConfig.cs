/*
 * Keeps two radio buttons and the routing Config in step in both directions. A click writes the
 * button's Tag into the device's routing Config. The ConfigChanged event re-selects the button
 * whose Tag matches, and the subscription is dropped when the control is disposed.
 */
using System;
using System.Windows.Forms;

using CommClassLib.Device;
using CommClassLib.Utils;
using CommClassLib.Controls.Decorators;

namespace CommClassLib.Controls.LogicSch.Routing
{
    public partial class ctlLgRoutingConfig : UserControl
    {
        private Device_t Device = Device_t.Instance;

        public ctlLgRoutingConfig()
        {
            InitializeComponent();

            // The enum value rides in Tag, so one click handler serves both buttons and the
            // read-back can match by value.
            btnConf128.Tag = LgRoutingConfig.In128;
            btnConf256.Tag = LgRoutingConfig.In256;
            btnConf128.Click += btnConf_OnClick;
            btnConf256.Click += btnConf_OnClick;

            Device.LogicScheme.Routing.ConfigChanged += btnConf_Read;
            // Without this, the singleton's event would keep calling into a disposed control.
            this.Disposed += (s, e) => Device.LogicScheme.Routing.ConfigChanged -= btnConf_Read;
            // Shows the current Config before any change event arrives.
            btnConf_Read();
        }

        private void btnConf_OnClick(object sender, EventArgs e)
        {
            Device.LogicScheme.Routing.Config = (LgRoutingConfig)((Control)sender).Tag;
        }
        private void btnConf_Read()
        {
            RadioButton p = null;
            foreach (Control c in panel.Controls)
            {
                if (c is RadioButton
                && c.Tag is LgRoutingConfig
                && (LgRoutingConfig)c.Tag == Device.LogicScheme.Routing.Config)
                {
                    p = (RadioButton)c;
                    break;
                }
            }
            // Config None has no button: the buttons stay as they are.
            if (p != null)
                p.Checked = true;
        }
        private void btnConf_Read(object sender, ChangedEventArgs<LgRoutingConfig> e)
        {
            // Invoke blocks until the UI thread has run the update. Setting Checked raises
            // CheckedChanged, not Click, so it does not write the Config back.
            this.Invoke((MethodInvoker)delegate
            {
                btnConf_Read();
            });
        }
    }
}
