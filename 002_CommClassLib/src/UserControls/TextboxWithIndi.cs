/*
 * Shows a caption, a read-only value box and a square lamp at fixed positions. The caption is
 * text_lb followed by num_val and is rebuilt whenever SetTextLb or Num_val changes, so the two can
 * be set in either order. Text reads and writes the value box.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace CommClassLib.UserControls
{
    /// <summary>
    /// One element of a value array with a state indicator: caption (field name and element number),
    /// a read-only box with the value text, and a lamp that is green when IndiState is set.
    /// </summary>
    public class TextboxWithIndi : UserControl
    {
        private Label lb;
        private TextBox tb;
        private Panel indi;
        private string text_lb = "";
        private int num_val = 0;
        private bool indiState = false;

        public TextboxWithIndi()
        {
            lb = new Label();
            lb.AutoSize = false;
            lb.TextAlign = ContentAlignment.MiddleRight;
            lb.SetBounds(0, 2, 40, 20);
            tb = new TextBox();
            tb.ReadOnly = true;
            tb.SetBounds(42, 2, 60, 20);
            indi = new Panel();
            indi.BorderStyle = BorderStyle.FixedSingle;
            indi.SetBounds(105, 5, 14, 14);
            Controls.Add(lb);
            Controls.Add(tb);
            Controls.Add(indi);
            MinimumSize = new Size(122, 25);
            Size = MinimumSize;
            // Goes through the setter so the lamp starts Silver; setting only the field would
            // leave the panel its default colour.
            IndiState = false;
        }

        public void SetTextLb(string txt)
        {
            // Null becomes empty, so the caption is just the number; "DI" with Num_val 3 shows
            // "DI3".
            text_lb = txt ?? "";
            lb.Text = text_lb + num_val.ToString();
        }

        public int Num_val
        {
            get { return num_val; }
            set
            {
                num_val = value;
                lb.Text = text_lb + num_val.ToString();
            }
        }

        public bool IndiState
        {
            get { return indiState; }
            set
            {
                indiState = value;
                indi.BackColor = indiState ? Color.LimeGreen : Color.Silver;
            }
        }

        /// <summary>
        /// Text maps to the value box, not the control, so setting it leaves the caption unchanged.
        /// </summary>
        public override string Text
        {
            get { return tb.Text; }
            set { tb.Text = value; }
        }
    }
}
