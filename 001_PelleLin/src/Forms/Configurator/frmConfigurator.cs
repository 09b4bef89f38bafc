/*
 * Drives a two-step configuration dialog: the generator control starts visible and the editor
 * hidden, and OK either advances or finishes depending on which one is showing.
 */
using System;
using System.Windows.Forms;
using CommClassLib.Device;

namespace PelleLin.Forms.Configurator
{
    public partial class frmConfigurator : Form
    {
        private Device_t Device = Device_t.Instance;

        public frmConfigurator()
        {
            InitializeComponent();
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // The first OK runs Generate, hides Cancel and swaps to the editor; the return keeps
            // this same click from also reaching the closing branch below.
            if (ctlCnfGenerator.Visible)
            {
                ctlCnfGenerator.Generate();
                btnCancel.Visible = false;
                ctlCnfGenerator.Visible = false;
                ctlCnfEditor.Visible = true;
                return;
            }

            if (ctlCnfEditor.Visible)
            {
                DialogResult = DialogResult.OK;
                Close();
            }
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }
    }
}
