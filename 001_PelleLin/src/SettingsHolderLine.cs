/*
 * Lays out one settings row as a panel holding a caption control on the left and a value control
 * on the right. The Label and Control setters swap the child controls. LocateControls then sizes
 * and places the value control by its kind, with its right edge at X 540, and makes the row as
 * tall as the word-wrapped caption plus 12 (at least 25), or as the control if that is taller. For
 * ArrayViewerAbstract values it subscribes to their hide and one-for-all events, recomputes the
 * height on each, and reports it through OnChangeHeightDelegate. Both Label and Control must be
 * set before LocateControls runs.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using CommClassLib.Device;
using CommClassLib.RequestManager;
using CommClassLib.Utils;
using CommClassLib.UserControls;
using System.Drawing;

namespace PelleLin
{
    /// <summary>
    /// This class represents settings line that consists of label and control
    /// </summary>
    public class SettingsHolderLine : Panel
    {
        public Control _Label;
        public Control _Control;

        /// <summary>
        /// Assigning the same control does nothing; a new control replaces the old child, and null
        /// only removes it.
        /// </summary>
        public Control Label
        {
            get
            {
                return _Label;
            }
            set
            {
                Control ctrl = _Label;
                Control newCtrl = value;

                // if old value not the same as new value                
                if (ctrl != newCtrl)
                {
                    // remove old control
                    if (ctrl != null)
                    {
                        this.Controls.Remove(ctrl);
                    }

                    // set new value
                    if (newCtrl != null)
                    {
                        this.Controls.Add(newCtrl);
                    }

                    _Label = newCtrl;
                }
            }
        }
        
        public Control Control
        {
            get
            {
                return _Control;
            }
            set
            {
                Control ctrl = _Control;
                Control newCtrl = value;

                // if old value not the same as new value                
                if (ctrl != newCtrl)
                {
                    // remove old control
                    if (ctrl != null)
                    {
                        this.Controls.Remove(ctrl);
                    }

                    // set new value
                    if (newCtrl != null)
                    {
                        this.Controls.Add(newCtrl);
                    }

                    _Control = newCtrl;
                }
            }
        }

        /// <summary>
        /// The minimum row width is WIDTH_LBL_PAN + WIDTH_VAL_PAN, e.g. 220 + 340 + 17 = 577 with a
        /// 17-pixel scroll bar.
        /// </summary>
        static int WIDTH_VAL_PAN = 340 + SystemInformation.VerticalScrollBarWidth;
        const int WIDTH_LBL_PAN = 220;
        const int X_STEP = 20;
        const int WIDTH_DEFAULT = 220;
        const int INTERVAL = 12;
        /// <summary>
        /// Row height rule: caption text height plus INTERVAL, never below MIN_ROW_HEIGHT.
        /// </summary>
        const int MIN_ROW_HEIGHT = 25;

        private int WIDTH_LABEL = 220;
        private int WIDTH_COMBOBOX = 220;
        private int WIDTH_DEFAULT_CHB = 193;

        /// <summary>
        /// Only LocateControls reads this, giving it to borderless label values, so it has to be
        /// set before that call.
        /// </summary>
        private Color _LineColor;
        public Color LineColor
        {
            get { return _LineColor;  }
            set { _LineColor = value; }
        }

        public static int GetMinWidth() 
        {
            return WIDTH_LBL_PAN + WIDTH_VAL_PAN;
        }

        public delegate void OnChangeHeight(object sender, EventArgs e);
        /// <summary>
        /// Called from ControlHeightChanged after the height is recomputed, with this row as
        /// sender.
        /// </summary>
        public OnChangeHeight OnChangeHeightDelegate = null;
        
        public SettingsHolderLine()
        {
        }

        public SettingsHolderLine(Control lb, Control ctl)
        {
            Label = lb;
            Control = ctl;
        }


        public void LocateControls()
        {
            // An array viewer is fixed at 300 wide from X 240, and unless its column count is
            // fixed, the columns are recomputed for that width. Its handlers are added on every
            // call.
            if (this.Control is ArrayViewerAbstract)
            {
                ((ArrayViewerAbstract)this.Control).Width = 300;
                ((ArrayViewerAbstract)this.Control).CalcLocParams();

                if (!((ArrayViewerAbstract)this.Control).NumColumnsIsFixed)                
                {
                    ((ArrayViewerAbstract)this.Control).SetNumColumnsByWidth(300);
                }

                Control.Location = new Point(240, 0);

                ((ArrayViewerAbstract)this.Control).On_OneForAllChanged += 
                    new ArrayViewerAbstract.OneForAllChangedDelegate(acvOneForAllChanged);

                ((ArrayViewerAbstract)this.Control).On_HideChanged +=
                    new ArrayViewerAbstract.OnHidedChangedDelegate(acvOnHideChanged);
            }
            else if (this.Control is Label)
            {
                // Fixed-size labels are 220 wide at 240 + 80 = 320. Auto-sized labels are placed
                // by their preferred width, so their right edge also stays at 540.
                if (((Label)this.Control).AutoSize == false)
                {
                    Control.Width = WIDTH_LABEL;
                    Control.Location = new Point(240 + (300 - Control.Width), 0);
                }
                else
                {
                    Control.Location = new Point(240 + (300 - Control.PreferredSize.Width), 0);
                }

                if (((Label)this.Control).BorderStyle == BorderStyle.None)
                {
                    // If the caption's background is red, the value label keeps its colour;
                    // otherwise borderless values take LineColor and bordered ones white.
                    if (this.Label.BackColor != System.Drawing.Color.Red)
                    {
                        ((Label)this.Control).BackColor = _LineColor;
                    }
                }
                else
                {
                    if (this.Label.BackColor != System.Drawing.Color.Red)
                    {
                        ((Label)this.Control).BackColor = System.Drawing.Color.White;
                    }
                }
            }
            else if (this.Control is ComboBox)
            {
                Control.Width = WIDTH_COMBOBOX;
                Control.Location = new Point(240 + (300 - Control.Width), 0);
            }
            else if (this.Control is CheckBox)
            {
                Control.Width = WIDTH_DEFAULT_CHB;
                Control.Location = new Point(240 + (300 - Control.Width), 0);
            }
            else
            {
                Control.Width = WIDTH_DEFAULT;
                Control.Location = new Point(240 + (300 - Control.Width), 0);
            }

            Label.Width = WIDTH_LBL_PAN;

            Size maxLblSize = TextRenderer.MeasureText(Label.Text, Label.Font, new Size(WIDTH_LBL_PAN, int.MaxValue), TextFormatFlags.WordBreak);
            // A caption measuring 30 high gives 42; one measuring 13 gives 25, the minimum, since
            // 25 is not greater than 25.
            int ROW_HEIGHT = maxLblSize.Height + INTERVAL > MIN_ROW_HEIGHT ? maxLblSize.Height + INTERVAL : MIN_ROW_HEIGHT;
            // The row then takes the taller of that height and the value control's height.
            Label.Height = ROW_HEIGHT > Control.Height ? ROW_HEIGHT : Control.Height;             
            this.Height = Label.Height;
            this.Width  = SettingsHolderLine.GetMinWidth();
        }

        void acvOnHideChanged(Control sender, ShowHideControl.enumOpenCloseState hide)
        {
            ControlHeightChanged(sender);
        }

        void acvOneForAllChanged(Control sender, bool oneforall)
        {
            ControlHeightChanged(sender);
        }

        /// <summary>
        /// Recomputes the height with the same rule as LocateControls but measures at the caption's
        /// current width, then notifies the owner.
        /// </summary>
        private void ControlHeightChanged(Control sender)
        {            
            Size maxLblSize = TextRenderer.MeasureText(Label.Text, Label.Font, new Size(Label.Width, int.MaxValue), TextFormatFlags.WordBreak);
            int ROW_HEIGHT = maxLblSize.Height + INTERVAL > MIN_ROW_HEIGHT ? maxLblSize.Height + INTERVAL : MIN_ROW_HEIGHT;
            Label.Height = ROW_HEIGHT > Control.Height ? ROW_HEIGHT : Control.Height;   
            this.Height = Label.Height;

            //delegate
            System.EventArgs e = new System.EventArgs();

            if (OnChangeHeightDelegate != null)
            {
                OnChangeHeightDelegate(this, e);
            }

          }


        /// <summary>
        /// Only the value control is enabled or disabled; the caption is left as it is.
        /// </summary>
        public void CntrlsEnable(bool ena)
        {
            this.Control.Enabled = ena;
        }
    }
}
