/*
 * A button report item identified by a single 16-bit usage value.
 */
using System;
using System.Windows.Forms;

namespace SimpleHID.Report
{
    public class ButtonItem: ButtonBaseItem
    {
        public Int16 Usage { get; set; }
    }
}
