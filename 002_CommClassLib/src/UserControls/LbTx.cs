using System;
using System.Drawing;
using System.Windows.Forms;

namespace CommClassLib.UserControls
{
    /// <summary>
    /// One element of an int array: a caption (field name and element number) and a TextBox with
    /// the value. The caption is above the box (Vertical) or to its left (Left).
    /// </summary>
    public class LbTx : UserControl
    {
        public enum location_type
        {
            Vertical,
            Left
        }

        private Label lb;
        private TextBox tb;
        private int num_val = 0;
        private string field_name = "";
        private location_type location_Type = location_type.Vertical;

        public LbTx() : this(false)
        {
        }

        public LbTx(bool readOnly)
        {
            lb = new Label();
            lb.AutoSize = false;
            lb.TextAlign = ContentAlignment.MiddleCenter;
            tb = new TextBox();
            tb.ReadOnly = readOnly;
            tb.TextAlign = HorizontalAlignment.Center;
            tb.Text = "0";
            Controls.Add(lb);
            Controls.Add(tb);
            SetLocations();
        }

        /// <summary>
        /// Key presses of the value box (so a filter handler can reject keys).
        /// </summary>
        public new event KeyPressEventHandler KeyPress
        {
            add { tb.KeyPress += value; }
            remove { tb.KeyPress -= value; }
        }

        public int Num_val
        {
            get { return num_val; }
            set
            {
                num_val = value;
                lb.Text = field_name + num_val.ToString();
            }
        }

        /// <summary>
        /// Text that is not an int reads as 0.
        /// </summary>
        public int Val
        {
            get
            {
                int v;
                return int.TryParse(tb.Text, out v) ? v : 0;
            }
            set { tb.Text = value.ToString(); }
        }

        public string FieldName
        {
            get { return field_name; }
            set
            {
                field_name = value ?? "";
                lb.Text = field_name + num_val.ToString();
            }
        }

        public location_type Location_Type
        {
            get { return location_Type; }
            set
            {
                location_Type = value;
                SetLocations();
            }
        }

        private void SetLocations()
        {
            if (location_Type == location_type.Vertical)
            {
                MinimumSize = new Size(50, 42);
                lb.SetBounds(0, 0, 50, 18);
                tb.SetBounds(2, 19, 46, 20);
            }
            else
            {
                MinimumSize = new Size(70, 24);
                lb.SetBounds(0, 2, 28, 20);
                tb.SetBounds(28, 2, 40, 20);
            }
            Size = MinimumSize;
        }
    }
}
