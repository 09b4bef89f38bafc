/*
 * Gives the routing table four actions. Open and Save move it between a .kedr2rout file and the
 * routing object taken from the device singleton. Read and Write only queue communication scripts
 * on the shared script machine, so each click returns at once without waiting for the device.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using CommClassLib.Device;
using CommClassLib.RequestManager;
using CommClassLib.Controls.Decorators;
using CommClassLib.Scripts;
using CommClassLib.Utils;

namespace CommClassLib.Controls.LogicSch.Routing
{
    public partial class ctlLgRoutingButtons : UserControl
    {
        private Device_t Device = Device_t.Instance;
        private ScriptMachine ScriptMachine = ScriptMachine.Instance;
        private LgRouting Source;

        public ctlLgRoutingButtons()
        {
            InitializeComponent();
            // Source is read once here, so a later replacement of the device's Routing object is
            // not seen by this control.
            Source = Device_t.Instance.LogicScheme.Routing;
        }
        private void btnOpen_Click(object sender, EventArgs e)
        {
            OpenFileDialog d = new OpenFileDialog();
            d.Filter = "kedr2rout (*.kedr2rout)|*.kedr2rout";
            d.DefaultExt = "kedr2rout";

            DialogResult res = d.ShowDialog();
            string path = d.FileName;
            // FileName is copied before Dispose so that the dialog can be released before the
            // result is checked.
            d.Dispose();

            // Cancel or close leaves the routing table unchanged.
            if (res == System.Windows.Forms.DialogResult.OK)
            {
                Source.LoadFile(path);
            }
        }
        private void btnSave_Click(object sender, EventArgs e)
        {
            SaveFileDialog d = new SaveFileDialog();
            d.Filter = "kedr2rout (*.kedr2rout)|*.kedr2rout";
            d.DefaultExt = "kedr2rout";

            DialogResult res = d.ShowDialog();
            string path = d.FileName;
            d.Dispose();

            if (res == System.Windows.Forms.DialogResult.OK)
            {
                Source.SaveFile(path);
            }
        }
        private void btnRead_Click(object sender, EventArgs e)
        {
            // A read by itself only queues one script and does not stop the running logic.
            ScriptMachine.Queue(CommScripts.ReadLg(LgTypes.Routing));
        }
        private void btnWrite_Click(object sender, EventArgs e)
        {
            // Four scripts are queued back to back: stop the logic, write the routing table, run
            // it again, then read the table back.
            ScriptMachine.Queue(CommScripts.StopLg());
            ScriptMachine.Queue(CommScripts.WriteLg(LgTypes.Routing));
            ScriptMachine.Queue(CommScripts.RunLg());
            ScriptMachine.Queue(CommScripts.ReadLg(LgTypes.Routing));
        }
    }
}
