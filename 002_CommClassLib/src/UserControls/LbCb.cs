using System;
using System.Drawing;
using System.Windows.Forms;

namespace CommClassLib.UserControls
{
    /// <summary>
    /// One element of an index array: a numbered caption and a drop-down list of strings.
    /// </summary>
    public class LbCb : UserControl
    {
        private Label lb;
        private ComboBox cb;
        private int num_val = 0;

        public LbCb()
        {
            lb = new Label();
            lb.AutoSize = false;
            lb.TextAlign = ContentAlignment.MiddleRight;
            lb.SetBounds(0, 2, 28, 20);
            cb = new ComboBox();
            cb.DropDownStyle = ComboBoxStyle.DropDownList;
            cb.SetBounds(30, 2, 50, 21);
            cb.MouseWheel += (sender, e) => ((HandledMouseEventArgs)e).Handled = true;
            Controls.Add(lb);
            Controls.Add(cb);
            MinimumSize = new Size(83, 25);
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

        /// <summary>
        /// Selected index, -1 when nothing is selected; an index past the list selects nothing.
        /// </summary>
        public int IndexVal
        {
            get { return cb.SelectedIndex; }
            set { cb.SelectedIndex = (value >= 0 && value < cb.Items.Count) ? value : -1; }
        }

        public void FillCb(string[] values)
        {
            cb.Items.Clear();
            if (values != null)
                cb.Items.AddRange(values);
        }
    }
}
