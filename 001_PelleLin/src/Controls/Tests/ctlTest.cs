/*
 * Holds an ObservableList of CmdDescrStruct and routes each Changed notification to the public
 * Refill method, which gives anything filling CmdList a single refresh point.
 */
using System;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using CommClassLib;
using CommClassLib.Utils.Observable;
using CommClassLib.SchEditor;

namespace PelleLin.Controls.Tests
{
    public partial class ctlTest : UserControl
    {
        protected   ObservableList<CmdDescrStruct> CmdList;

        public ctlTest()
        {
            InitializeComponent();

            CmdList = new ObservableList<CmdDescrStruct>();
            CmdList.Changed += Refill;
        }

        public void Refill()
        {
        }

        private void Refill(object sender, EventArgs e)
        {
            Refill();
        }

    }

}
