using System;
using System.Drawing;
using System.Windows.Forms;

namespace CommClassLib.UserControls
{
    /// <summary>
    /// One element of a decimal array: a numbered caption and a NumericUpDown. Values outside the
    /// range set by SetMin/SetMax are clamped to it.
    /// </summary>
    public class LbNud : UserControl
    {
        private Label lb;
        private NumericUpDown nud;
        private int num_val = 0;

        public LbNud()
        {
            lb = new Label();
            lb.AutoSize = false;
            lb.TextAlign = ContentAlignment.MiddleRight;
            lb.SetBounds(0, 2, 28, 20);
            nud = new NumericUpDown();
            nud.Minimum = 0;
            nud.Maximum = UInt16.MaxValue;
            nud.SetBounds(30, 2, 45, 20);
            // The wheel would change values while the page scrolls.
            nud.MouseWheel += (sender, e) => ((HandledMouseEventArgs)e).Handled = true;
            Controls.Add(lb);
            Controls.Add(nud);
            MinimumSize = new Size(78, 25);
            Size = MinimumSize;
        }

        public int Num_val
        {
            get { return num_val; }
            set
            {
                num_val = value;
                lb.Text = num_val.ToString();
            }
        }

        public decimal Value
        {
            get { return nud.Value; }
            set { nud.Value = Math.Min(nud.Maximum, Math.Max(nud.Minimum, value)); }
        }

        public void SetMax(decimal max)
        {
            nud.Maximum = max;
        }

        public void SetMin(decimal min)
        {
            nud.Minimum = min;
        }
    }
}
