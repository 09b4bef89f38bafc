/*
 * Builds a two-state toggle from two child labels, a caption and a bordered value box, and keeps
 * their text, colour and placement in step with the fields. The constructor and each layout
 * property call SetLocations, which places the labels and resizes the control to fit. The
 * constructor and the Checked setter call ShowValue to repaint the value box. Clicks on either
 * label pass through OnClick, so a click anywhere on the control toggles Checked and then raises
 * the control's own Click.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace CommClassLib.UserControls
{
    /// <summary>
    /// Two-position switch: a caption (Text) and a value box showing names[0] when Checked and
    /// names[1] otherwise. A click toggles it when AutoCheck and edit_ena are both set; Checked
    /// ignores assignments while edit_ena is false.
    /// </summary>
    public class TwoPosCntrl : UserControl
    {
        /// <summary>
        /// Where the caption stands relative to the value box.
        /// </summary>
        public enum TPC_String_Location
        {
            Right,
            RIGHT_SIDE,
            LEFT,
            centerHoriz
        }

        /// <summary>
        /// Height of each label; the centerHoriz layout stacks two of these rows.
        /// </summary>
        const int ROW_HEIGHT = 20;

        private Label lbName;
        private Label lbValue;
        /// <summary>
        /// Index 0 is shown when checked and index 1 when unchecked. The constructor replaces this
        /// only with an array of at least two entries, and any further entries are unused.
        /// </summary>
        private string[] names = { "1", "0" };
        private bool _checked = false;
        private TPC_String_Location string_Location = TPC_String_Location.LEFT;
        private int name_Width = 30;
        private int value_Width = 30;

        public bool edit_ena = true;
        public bool AutoCheck { get; set; } = true;

        public event EventHandler CheckedChanged;

        public TwoPosCntrl(string[] _names)
        {
            if (_names != null && _names.Length >= 2)
                names = _names;
            lbName = new Label();
            lbName.AutoSize = false;
            lbName.TextAlign = ContentAlignment.MiddleCenter;
            lbValue = new Label();
            lbValue.AutoSize = false;
            lbValue.TextAlign = ContentAlignment.MiddleCenter;
            lbValue.BorderStyle = BorderStyle.FixedSingle;
            lbValue.Cursor = Cursors.Hand;
            lbName.Click += Inner_Click;
            lbValue.Click += Inner_Click;
            Controls.Add(lbName);
            Controls.Add(lbValue);
            ShowValue();
            SetLocations();
        }

        public bool Checked
        {
            get { return _checked; }
            set
            {
                // The early return on an unchanged value keeps CheckedChanged from firing on
                // repeated assignments. While edit_ena is false, code cannot change the state
                // either.
                if (!edit_ena || _checked == value)
                    return;
                _checked = value;
                ShowValue();
                CheckedChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public override string Text
        {
            get { return lbName.Text; }
            // The caption is held in lbName, so the base control's own Text is never set.
            set { lbName.Text = value; }
        }

        public TPC_String_Location String_Location
        {
            get { return string_Location; }
            set
            {
                string_Location = value;
                SetLocations();
            }
        }

        public int Name_Width
        {
            get { return name_Width; }
            set
            {
                name_Width = value;
                SetLocations();
            }
        }

        public int Value_Width
        {
            get { return value_Width; }
            set
            {
                value_Width = value;
                SetLocations();
            }
        }

        private void ShowValue()
        {
            lbValue.Text = _checked ? names[0] : names[1];
            lbValue.BackColor = _checked ? Color.LightGreen : SystemColors.Window;
        }

        private void SetLocations()
        {
            // Right and RIGHT_SIDE both take the default case, which puts the value box first and
            // the caption to its right.
            switch (string_Location)
            {
                case TPC_String_Location.LEFT:
                    lbName.SetBounds(0, 0, name_Width, ROW_HEIGHT);
                    lbValue.SetBounds(name_Width, 0, value_Width, ROW_HEIGHT);
                    // Two pixels are added to each dimension, so with both widths at 30 the
                    // control becomes 62 x 22.
                    MinimumSize = new Size(name_Width + value_Width + 2, ROW_HEIGHT + 2);
                    break;
                case TPC_String_Location.centerHoriz:
                    // Both labels are centred in the wider width. With name 50 and value 30, the
                    // caption sits at x 0, the value box at x 10 in row two, and the control is 52
                    // x 42.
                    int w = Math.Max(name_Width, value_Width);
                    lbName.SetBounds((w - name_Width) / 2, 0, name_Width, ROW_HEIGHT);
                    lbValue.SetBounds((w - value_Width) / 2, ROW_HEIGHT, value_Width, ROW_HEIGHT);
                    MinimumSize = new Size(w + 2, ROW_HEIGHT * 2 + 2);
                    break;
                default:
                    lbValue.SetBounds(0, 0, value_Width, ROW_HEIGHT);
                    lbName.SetBounds(value_Width, 0, name_Width, ROW_HEIGHT);
                    MinimumSize = new Size(name_Width + value_Width + 2, ROW_HEIGHT + 2);
                    break;
            }
            // Size is forced to the minimum, so every layout change also resizes the control.
            Size = MinimumSize;
        }

        private void Inner_Click(object sender, EventArgs e)
        {
            // Forwarding the label clicks makes a click on either child act as a click on the
            // control itself.
            OnClick(e);
        }

        protected override void OnClick(EventArgs e)
        {
            if (AutoCheck && edit_ena)
                Checked = !_checked;
            base.OnClick(e);
        }
    }
}
