/*
 * Builds a settings table as a panel of stacked SettingsHolderLine rows. Callers add rows with
 * LineAdd or FolderAdd and then call UpdateSettings, which pins row 0 in a fixed top panel and
 * puts every later row in a scrolling bottom panel. Rows are stacked top to bottom by their
 * heights and striped GhostWhite and White by list index. A visibility change restacks the
 * scrolling rows from the top, while a height change moves only the visible rows after the changed
 * one. SettingsHolderFolder is a row whose button toggles a +/- folded mark.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using CommClassLib;
using CommClassLib.Utils;

namespace PelleLin.Controls
{
    public class SettingsHolderFolder : SettingsHolderLine
    {
        public bool _Folded = false;
        public bool Folded
        {
            get { return _Folded; }
            set
            {
                // The setter only relabels the button and stores the flag; the cast needs Control
                // to already hold a Button.
                Button b = (Button)Control;

                if (value)
                    b.Text = "+";
                else
                    b.Text = "-";

                _Folded = value;
            }

        }
        public SettingsHolderFolder(string hint)
        {
            Label = new Label();
            Label.Text = hint;
            Button b = new Button();
            Control = b;
            // Starts folded, so the button first shows "+"; this has to come after Control is
            // assigned, or the cast in the setter fails.
            Folded = true;
            b.Click += new EventHandler(Control_Click);
        }

        void Control_Click(object sender, EventArgs e)
        {
            Folded = !Folded;
        }
    }

    public class SettingsHolder : Panel
    {
        /// <summary>
        /// Minimum vertical distance that ControlHeightChanged keeps between consecutive visible
        /// rows.
        /// </summary>
        const int Y_STEP = 30;
        private Panel pan_top;
        private Panel pan_bottom;
        private BlocksGroup bg;
        /// <summary>
        /// Attached to each row's LostFocus only when UpdateSettings places the rows, so it must be
        /// assigned before UpdateSettings to reach them.
        /// </summary>
        public EventHandler LostFocusHandler;
        private int Num_Bsi;
        /// <summary>
        /// Room kept beside the rows for the bottom panel's vertical scroll bar, plus 4 pixels.
        /// </summary>
        static int WIDTH_SCROOL = SystemInformation.VerticalScrollBarWidth + 4;
        /// <summary>
        /// Smallest holder width that fits a row plus that scroll bar margin.
        /// </summary>
        public static int GetMinWidth()
        {
            return SettingsHolderLine.GetMinWidth() + WIDTH_SCROOL;
        }
        public byte block_addr;

        List<SettingsHolderLine> lst_settingsHolderLines                    = new List<SettingsHolderLine>();
        List<Control> lst_ParamName                                         = new List<Control>();
        List<Control> lst_Controls                                          = new List<Control>();
        /// <summary>
        /// Stripe colours picked by row index: even rows GhostWhite, odd rows White.
        /// </summary>
        Color[] cl_ar = { Color.GhostWhite, Color.White };
        bool isCntrlsEnabled = true;

        public SettingsHolder(BlocksGroup _bg, int _num_bsi, Size sz, byte _block_addr)
        {
            bg = _bg;
            Num_Bsi = _num_bsi;
            lst_settingsHolderLines = new List<SettingsHolderLine>();
            Size = sz;
            block_addr = _block_addr;
        }

        /// <summary>
        /// Rebuilds both panels from the current list and needs at least one row, because row 0 is
        /// read to size the top panel. Panels from an earlier call are removed first, so a repeat
        /// call moves the rows into fresh panels.
        /// </summary>
        public void UpdateSettings()
        {
            if (pan_top != null)
                Controls.Remove(pan_top);
            if (pan_bottom != null)
                Controls.Remove(pan_bottom);
            pan_top = new Panel();
            pan_top.Location = new Point(0, 0);
            pan_top.Width = ClientSize.Width;
            pan_top.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            PlaceSettingControls(0, 1, 0, pan_top);
            // The top panel is exactly as tall as the bottom edge of row 0; row 0 at Y=0 with
            // height 30 gives 30, and the bottom panel starts there and takes the rest of the
            // height.
            pan_top.Height = lst_settingsHolderLines[0].Location.Y + lst_settingsHolderLines[0].Height;
            
            pan_bottom = new Panel();
            pan_bottom.Location = new Point(0, pan_top.Height);
            pan_bottom.Width = ClientSize.Width;
            pan_bottom.Height = Height - pan_bottom.Location.Y;
            pan_bottom.AutoScroll = true;
            pan_bottom.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            PlaceSettingControls(1, lst_settingsHolderLines.Count, 0, pan_bottom);

            // This pass widens rows to the panel width and anchors them so they stretch with the
            // holder; rows whose colour is Red are left untouched.
            for (int i = 0; i < lst_settingsHolderLines.Count; i++)
            {
                if (lst_settingsHolderLines[i].LineColor != Color.Red)
                {
                    lst_settingsHolderLines[i].Width = pan_top.Width;
                    lst_settingsHolderLines[i].LineColor = cl_ar[i % 2];
                    lst_settingsHolderLines[i].Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
                }
            }

            Controls.Add(pan_top);
            Controls.Add(pan_bottom);
        }


        
        /// <summary>
        /// Appends a row that is not shown until UpdateSettings runs. Its height changes go to
        /// ControlHeightChanged and its visibility changes restack the scrolling rows; the value
        /// control is also kept for IsControlInLst and IsTagInLst.
        /// </summary>
        public SettingsHolderLine LineAdd(Control lb_name, Control cnt_val)
        {
            SettingsHolderLine shl = new SettingsHolderLine(lb_name, cnt_val);

            lst_settingsHolderLines.Add(shl);

            shl.OnChangeHeightDelegate += OnChangeHeight;

            shl.VisibleChanged += delegate(object sender, EventArgs e)
            {
                PlaceSettingControls();
            };

            lst_ParamName.Add(lb_name);
            lst_Controls.Add(cnt_val);

            return shl;
        }

        /// <summary>
        /// Adds a row whose value control is a button labelled "V".
        /// </summary>
        public SettingsHolderLine FolderAdd(Control lb_name)
        {
            Button ctln = new Button();
            ctln.Text = "V";
            ctln.Click += delegate(object snd, EventArgs args)
            {
            };
           return  LineAdd(lb_name, ctln);
        }

        /// <summary>
        /// Starts at index 1, so header row 0 in the top panel keeps its enabled state.
        /// </summary>
        public void CntrlsEnable(bool ena)
        {
            isCntrlsEnabled = ena;

            for (int i = 1; i < lst_settingsHolderLines.Count; i++)
                lst_settingsHolderLines[i].CntrlsEnable(ena);

        }

        /// <summary>
        /// Indexes include header row 0; an out-of-range number gives null.
        /// </summary>
        public Control GetCntrl(int num)
        {
            if (num >= 0 && lst_settingsHolderLines.Count > num)
                return lst_settingsHolderLines[num].Control;

            return null;
        }

        /// <summary>
        /// Returns the value control of the first row whose value control tag matches under
        /// CommonUtils.CheckEqual, or null when no row matches.
        /// </summary>
        public Control GetControlByTag(Object tag)
        {
            SettingsHolderLine shl = lst_settingsHolderLines.Find((line) => { Control c = line.Control;
                return CommonUtils.CheckEqual(tag, c.Tag);
            });

            Control cr = null;
            if (shl != null)
                cr = shl.Control;

            return cr;
        }

        /// <summary>
        /// Same range rule as GetCntrl, but returns the row's name control.
        /// </summary>
        public Control GetParamNameControl(int num)
        {
            if (num >= 0 && lst_settingsHolderLines.Count > num)
                return lst_settingsHolderLines[num].Label;

            return null;
        }
        public bool IsControlInLst(Control control)
        {
            return lst_Controls.Contains(control);
        }

        public bool IsTagInLst(object tag)
        {
            // Controls with no tag are skipped, and matching uses the control tag's own Equals.
            return lst_Controls.Exists((Control itm) => {
               
                return ((itm.Tag != null) && itm.Tag.Equals(tag));
            });
        }

        /// <summary>
        /// Counts every row, header row 0 included.
        /// </summary>
        public int GetCntrlsNum()
        {
            return lst_settingsHolderLines.Count;
        }

        #region private

        /// <summary>
        /// Adds rows begin_i through end_i-1 to pan_val and stacks the visible ones from y_start,
        /// each directly under the previous one by its own height. Hidden rows are added to the
        /// panel but not repositioned. The stripe colour follows the list index, not the visible
        /// position: with row 2 hidden, rows 1 and 3 both get White.
        /// </summary>
        private void PlaceSettingControls(int begin_i, int end_i, int y_start, Panel pan_val)
        {
            int i;

            int y_val = y_start;
            Color[] cl_ar = { Color.GhostWhite, Color.White };

            for (i = begin_i; i < end_i; i++)
            {
                pan_val.Controls.Add(lst_settingsHolderLines[i]);
                lst_settingsHolderLines[i].LostFocus += LostFocusHandler;
                if (lst_settingsHolderLines[i].Visible)
                {
                    var x = 0;
                    lst_settingsHolderLines[i].LocateControls();
                    lst_settingsHolderLines[i].Location = new Point(x, y_val);
                    y_val += lst_settingsHolderLines[i].Height;
                    if (lst_settingsHolderLines.Count > 0)
                        lst_settingsHolderLines[i].LineColor = cl_ar[i % 2];
                }
            }

        }

        /// <summary>
        /// Restacks rows 1 onward from Y=0 without adding them to a panel, so it relies on
        /// UpdateSettings having already put them in the bottom panel. Unlike ControlHeightChanged,
        /// it uses each row's own height with no Y_STEP minimum.
        /// </summary>
        void PlaceSettingControls()
        {
            int i;

            int y_val = 0;
            Color[] cl_ar = { Color.GhostWhite, Color.White };

            for (i =1; i < lst_settingsHolderLines.Count; i++)
            {
                if (lst_settingsHolderLines[i].Visible)
                {
                    var x = 0;
                    lst_settingsHolderLines[i].LocateControls();
                    lst_settingsHolderLines[i].Location = new Point(x, y_val);
                    y_val += lst_settingsHolderLines[i].Height;
                    if (lst_settingsHolderLines.Count > 0)
                        lst_settingsHolderLines[i].LineColor = cl_ar[i % 2];
                }
            }

        }

        void OnChangeHeight(object sender, EventArgs e)
        {
            ControlHeightChanged(sender);
        }

        /// <summary>
        /// Finds the sender row by reference and ignores senders that are not in the list. Rows up
        /// to and including the sender keep their place, and only visible rows after it move. prev
        /// tracks the last visible row seen from index 1, so the header row is never a predecessor;
        /// if the sender is row 0, the first visible scrolling row goes to Y=0.
        /// </summary>
        private void ControlHeightChanged(object sender)
        {
            Predicate<SettingsHolderLine> pr = delegate(SettingsHolderLine c)
            {
                return c == sender;
            };

            int num = lst_settingsHolderLines.FindIndex(pr);

            if (num >= 0)
            {
                int prev = -1;
                for (int i = 1; i < lst_settingsHolderLines.Count; i++)
                {
                    if (!lst_settingsHolderLines[i].Visible)
                        continue;
                    if (i > num)
                    {
                        // Each following visible row sits under the previous visible row of the
                        // scrolling panel, at least Y_STEP apart. For a predecessor at Y=60:
                        // height 20 puts the next row at 90, height 45 puts it at 105.
                        int y_new = 0;
                        if (prev >= 0)
                        {
                            var y = lst_settingsHolderLines[prev].Height > Y_STEP ? lst_settingsHolderLines[prev].Height : Y_STEP;
                            y_new = lst_settingsHolderLines[prev].Location.Y + y;
                        }
                        lst_settingsHolderLines[i].Location = new Point(lst_settingsHolderLines[i].Location.X, 
                            y_new);
                    }
                    prev = i;
                }
            }
        }
        #endregion
    }
}
