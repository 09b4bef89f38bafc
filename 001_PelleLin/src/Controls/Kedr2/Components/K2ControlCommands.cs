/*
 * A WinForms control that polls a device once per second and draws a schematic of command
 * indicators for a transmit panel, a receive panel, or both side by side. Assigning a non-null
 * Source starts the timer. Each tick finds the device's first FPA block and its indicator-driver
 * states, and unpacks the bit masks into DisplayedCommands, DisplayedCS and DisplayedHeaders.
 * Every property setter raises PropertyChanged, which the constructor wires to Refresh, so any
 * changed value triggers a repaint. OnPaint scales a fixed 2065 by 1681 design space to the client
 * area. Draw and Draw_Panel then read the three arrays to decide which cells to fill orange.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.Linq;
using System.Windows.Forms;

using CommClassLib.Controls;
using CommClassLib.Device;
using CommClassLib.Utils;

namespace PelleLin.Controls.Kedr2.Components
{
    public class K2ControlCommands : Control
    {
        /// <summary>
        /// Replacing the device with a different instance goes through OnSourceChanged, and
        /// assigning the same reference again does nothing.
        /// </summary>
        public CommClassLib.Device.Device_t Source
        {
            get { return _Source; }
            set
            {
                CommClassLib.Device.Device_t oldValue = _Source;
                CommClassLib.Device.Device_t newValue = value;
                if (oldValue != newValue)
                {
                    _Source = value;
                    OnSourceChanged(oldValue, newValue);
                }
            }
        }
        private CommClassLib.Device.Device_t _Source = null;
        public event ChangedEventHandler<CommClassLib.Device.Device_t> SourceChanged;
        /// <summary>
        /// The timer starts or stops only on null transitions, so swapping one device for another
        /// leaves a running timer running. Subscribers to SourceChanged are notified before the
        /// repaint request.
        /// </summary>
        protected void OnSourceChanged(CommClassLib.Device.Device_t o, CommClassLib.Device.Device_t n)
        {
            if (o == null && n != null)
            {
                Source_Timer.Start();
            }
            else if (o != null && n == null)
            {
                Source_Timer.Stop();
            }
            var e = new ChangedEventArgs<CommClassLib.Device.Device_t>(o, n);
            if (SourceChanged != null)
            {
                SourceChanged(this, e);
            }
            OnPropertyChanged();
        }
        /// <summary>
        /// The timer only runs while Source is non-null, so the tick can dereference it directly.
        /// The FPA block found here is kept in the fpa field and replaced on every tick.
        /// </summary>
        private void Source_Timer_Tick(System.Object sender, EventArgs e)
        {
            fpa = null;
            // Copying the dictionary values into an array gives an indexable snapshot to scan for
            // the first block whose subtype is FPA.
            var bs = new Device_t.CommonDevStates[Source.StatesDict.Values.Count];
            Source.StatesDict.Values.CopyTo(bs, 0);
            for (int i = 0; i < bs.Length; i++)
            {
                if (bs[i].block_subtype == t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_FPA)
                {
                    fpa = bs[i];
                    break;
                }
            }
            // With no FPA block, the driver reference is cleared but the displayed arrays keep
            // their last values, so the drawing freezes instead of blanking.
            if (fpa == null)
            {
                FpaIndiDriver = null;
                return;
            }
            // We got some Device
            FpaIndiDriver = null;
            FpaIndiDriver = (Device_t.FpaIndiDriverStates)fpa.BlockUtilityStatesLst.Find(x => x is Device_t.FpaIndiDriverStates);
            if (FpaIndiDriver != null)
            {
                // Commands are laid out panel by panel: with Count 32, bit 5 of Display[1,0,0]
                // lands at index 5 + 1*32 = 37. The CS flags are stored as CS1 and CS2 of section
                // 0, then CS1 and CS2 of section 1.
                var dispCmds = new bool[Count * 2];
                var dispCS = new bool[4];
                var dispHeaders = new bool[2];
                for (byte i = 0; i < 2; i++)
                {
                    for (int j = 0; j < Count; j++)
                    {
                        // Кол1-64 (TX1-TX64) - 2 panels
                        dispCmds[j + i * Count] = !((FpaIndiDriver.Display[i, 0, 0] & (1 << j)) == 0);
                    }
                    Device_t.FpaIndiSection sect = FpaIndiDriver.Section[i, 0];
                    // Bit 0 of the section's CS value gives the first КС indicator and bit 1 gives
                    // the second. For example, CS = 3 lights both.
                    dispCS[i * 2] = (sect.CS & 1) == 1;
                    dispCS[1 + i * 2] = (sect.CS & 2) == 2;
                    dispHeaders[i] = (sect.Head & 1) == 1;
                }
                // Each assignment passes a freshly built array, and the setters compare with
                // Equals, which for arrays compares references. Every successful tick therefore
                // raises PropertyChanged three times and repaints even if nothing changed.
                DisplayedCommands = dispCmds;
                DisplayedCS = dispCS;
                DisplayedHeaders = dispHeaders;
            }
        }
        private System.Windows.Forms.Timer Source_Timer;
        private Device_t.CommonDevStates fpa;
        private Device_t.FpaIndiDriverStates FpaIndiDriver;
        /// <summary>
        /// A new Count replaces the command array with an all-false one of Count * 2 entries. The
        /// cells stay unlit until the next tick fills them, and the tick sizes its own array from
        /// Count.
        /// </summary>
        public int Count
        {
            get { return _Count; }
            set
            {
                int oldValue = _Count;
                int newValue = value;
                if (oldValue != newValue)
                {
                    _Count = value;
                    _DisplayedCommands = new bool[value * 2];
                    OnPropertyChanged();
                }
            }
        }
        private int _Count = 32;
        public Kedr2Direction Direction
        {
            get { return _Direction; }
            set
            {
                Kedr2Direction oldValue = _Direction;
                Kedr2Direction newValue = value;
                if (oldValue != newValue)
                {
                    _Direction = value;
                    OnPropertyChanged();
                }
            }
        }
        private Kedr2Direction _Direction = Kedr2Direction.TxRx;
        /// <summary>
        /// Equals here is reference equality, so assigning a different array with identical
        /// contents still counts as a change and repaints. Assigning the same array instance after
        /// editing it does not.
        /// </summary>
        public bool[] DisplayedHeaders
        {
            get { return _DisplayedHeaders; }
            set
            {
                bool[] oldValue = _DisplayedHeaders;
                bool[] newValue = value;
                if (!oldValue.Equals(newValue))
                {
                    _DisplayedHeaders = value;
                    OnPropertyChanged();
                }
            }
        }
        private bool[] _DisplayedHeaders = new bool[2];
        public bool[] DisplayedCommands
        {
            get { return _DisplayedCommands; }
            set
            {
                bool[] oldValue = _DisplayedCommands;
                bool[] newValue = value;
                if (!oldValue.Equals(newValue))
                {
                    _DisplayedCommands = value;
                    OnPropertyChanged();
                }
            }
        }
        private bool[] _DisplayedCommands = new bool[64];
        public bool[] DisplayedCS
        {
            get { return _DisplayedCS; }
            set
            {
                bool[] oldValue = _DisplayedCS;
                bool[] newValue = value;
                if (!oldValue.Equals(newValue))
                {
                    _DisplayedCS = value;
                    OnPropertyChanged();
                }
            }
        }
        private bool[] _DisplayedCS = new bool[4];
        public event EventHandler PropertyChanged;
        protected void OnPropertyChanged()
        {
            EventArgs e = new EventArgs();
            if (PropertyChanged != null)
            {
                PropertyChanged(this, e);
            }
        }
        public K2ControlCommands() : base()
        {
            this.DoubleBuffered = true;
            this.Source_Timer = new Timer();
            this.Source_Timer.Interval = 1000;
            this.Source_Timer.Tick += Source_Timer_Tick;
            this.PropertyChanged += Refresh;
        }
        protected void Refresh(object obj, EventArgs e)
        {
            Refresh();
        }
        /// <summary>
        /// The uniform ratio keeps the drawing's proportions. For a 1032 by 1681 client, xRatio is
        /// about 0.5 and yRatio is 1, so the ratio is 0.5 and the drawing fills the width.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            g.Save();
            SizeF paintingSize = new SizeF(2065, 1681);
            SizeF clientSize = (SizeF)ClientSize;
            Single xRatio = clientSize.Width / paintingSize.Width;
            Single yRatio = clientSize.Height / paintingSize.Height;
            Single ratio = Math.Min(xRatio, yRatio);

            g.ScaleTransform(ratio, ratio);
            g.TranslateTransform(1, 1);
            // The translation is added after the scale, so it is in design units; dividing the
            // leftover pixels by the ratio converts them. In the 1032 by 1681 example, the 840.5
            // spare pixels of height become an offset of 840.5 design units.
            g.TranslateTransform(
                (clientSize.Width - paintingSize.Width * ratio) / 2f / ratio,
                (clientSize.Height - paintingSize.Height * ratio) / 2f / ratio);
            Draw(e.Graphics);
            base.OnPaint(e);
        }
        /// <summary>
        /// Draw relies on the transform OnPaint set on the same Graphics, so every coordinate below
        /// is in the 2065 by 1681 design space.
        /// </summary>
        protected void Draw(Graphics g)
        {
            SizeF sz;
            if (Direction != Kedr2Direction.TxRx)
            {
                sz = new SizeF(770, 1681);
            }
            else
            {
                sz = new SizeF(2065, 1681);
            }
            if (Direction != Kedr2Direction.TxRx)
            {
                // A single panel is 770 units wide. Shifting it by 647 puts its centre near 1032,
                // the middle of the full 2065-wide drawing.
                g.TranslateTransform(647, 0);
            }
            Single border = 6;
            // The outline rectangle is shrunk by the pen width, so a 770-wide frame becomes
            // floor(770 - 6) = 764 units.
            System.Drawing.Rectangle r = new Rectangle(0, 0, (int)Math.Floor(sz.Width - border), (int)Math.Floor(sz.Height - border));
            using (Pen p = new Pen(Color.Black, border))
                ViewUtils.DrawRoundedRectangle(g, p, r, 0.5f, Direction8.All);
            if (Direction != Kedr2Direction.TxRx)
            {
                Draw_Panel(g, Direction);
            }
            else
            {
                Draw_Panel(g, Kedr2Direction.Tx);
                // The Rx panel starts at 2065 - 771 = 1294. The shift is undone afterwards so the
                // Graphics transform returns to its state before Draw_Panel ran.
                g.TranslateTransform(sz.Width - 771, 0);
                Draw_Panel(g, Kedr2Direction.Rx);
                g.TranslateTransform(-(sz.Width - 771), 0);
            }
        }
        /// <summary>
        /// Draws one panel in its own local coordinates: a header box, Count numbered command
        /// cells, and two КС boxes, each filled orange when its flag is set.
        /// </summary>
        public void Draw_Panel(Graphics g, Kedr2Direction direction)
        {
            // The panel index is the direction's integer value minus one. It picks this panel's
            // block of command flags and its pair of CS flags.
            Int32 panel = (int)direction - 1;
            Font formFont = new Font(FontFamily.GenericSansSerif, 40);
            Pen blackPen = new Pen(Brushes.Black, 3);
            StringFormat sf = new StringFormat()
            {
                LineAlignment = StringAlignment.Center,
                Alignment = StringAlignment.Center
            };
            System.Drawing.RectangleF rectHeader = new RectangleF(280, 91, 212, 94);
            // This label stays only when the direction is neither Rx nor Tx; in that case the
            // header is outlined but never filled.
            string headLabel = "TxRx";
            if (direction == Kedr2Direction.Rx)
            {
                headLabel = "ПРМ";
                if (DisplayedHeaders[1])
                {
                    ViewUtils.FillRoundedRectangle(
                    g,
                    Brushes.Orange,
                    rectHeader,
                    0.5f, Direction8.All);
                }
                else
                {
                    ViewUtils.FillRoundedRectangle(
                        g,
                        Brushes.Transparent,
                        rectHeader,
                        0.5f, Direction8.All);
                }
            }
            else if (direction == Kedr2Direction.Tx)
            {
                headLabel = "ПРД";
                if (DisplayedHeaders[0])
                {
                    ViewUtils.FillRoundedRectangle(
                    g,
                    Brushes.Orange,
                    rectHeader,
                    0.5f, Direction8.All);
                }
                else
                {
                    ViewUtils.FillRoundedRectangle(
                    g,
                    Brushes.Transparent,
                    rectHeader,
                    0.5f, Direction8.All);
                }
            }
            ViewUtils.DrawRoundedRectangle(
                    g,
                    blackPen,
                    rectHeader,
                    0.5f, Direction8.All);
            g.DrawString(headLabel, formFont, Brushes.Black, rectHeader, sf);

            // Cells fill column by column, eight per column: j is the column (1 + i / 8) and k the
            // row within it. For i = 10, j = 2 and k = 3, giving the cell at x = -14 + 2 * 141 =
            // 268 and y = 135 + 3 * 141 = 558.
            for (int i = 0; i < Count; i++)
            {
                // Кол1-64 (TX1-TX64) - 2 panels
                int j = 1 + i / 8;
                int k = 1 + i - ((j - 1) * 8);
                // Unlit cells are painted in the control's BackColor rather than left untouched.
                // This lets them cover whatever was drawn underneath.
                Color cmdColor = DisplayedCommands[i + panel * Count] ? (Color)Color.Orange : (Color)BackColor;
                RectangleF rectBg = new RectangleF(-14 + j * 141, (135 + k * 141), 92, 92);
                using (SolidBrush cmdBrush = new SolidBrush(cmdColor))
                    ViewUtils.FillRoundedRectangle(
                        g,
                        cmdBrush,
                        rectBg,
                        0.5f, Direction8.All);
                RectangleF rectFg = new RectangleF(-14 + j * 141, (135 + k * 141), 92, 92);
                ViewUtils.DrawRoundedRectangle(
                    g,
                    blackPen,
                    rectFg,
                    0.5f, Direction8.All);
                string num = (i + 1).ToString();
                Single fontSize = ViewUtils.GetOptimalFontSize(formFont, g, num, rectFg.Width, rectFg.Height);
                // The font is resized for each number to fit its 92 by 92 cell, and the previous
                // one is released. The КС labels below are drawn with whatever size the last
                // command left.
                using (Font prevFont = formFont)
                    formFont = new Font(prevFont.FontFamily, fontSize);
                g.DrawString(num, formFont, Brushes.Black, rectFg, sf);
            }
            // The two КС boxes sit side by side below the grid; unlike the header, an unlit box
            // gets no fill, only an outline.
            RectangleF rectCs1 = new RectangleF(90, 1498, 212, 94);
            if (DisplayedCS[panel * 2])
            {
                ViewUtils.FillRoundedRectangle(
                    g,
                    Brushes.Orange,
                    rectCs1,
                    0.5f, Direction8.All);
            }
            ViewUtils.DrawRoundedRectangle(
                    g,
                    blackPen,
                    rectCs1,
                    0.5f, Direction8.All);
            g.DrawString("КС1", formFont, Brushes.Black, rectCs1, sf);

            RectangleF rectCs2 = new RectangleF(468, 1498, 212, 94);
            if (DisplayedCS[1 + panel * 2])
            {
                ViewUtils.FillRoundedRectangle(
                    g,
                    Brushes.Orange,
                    rectCs2,
                    0.5f, Direction8.All);
            }
            ViewUtils.DrawRoundedRectangle(
                    g,
                    blackPen,
                    rectCs2,
                    0.5f, Direction8.All);
            g.DrawString("КС2", formFont, Brushes.Black, rectCs2, sf);
            // formFont at this point is the last resized font from the loop, or the original
            // 40-point font when Count is zero.
            formFont.Dispose();
            blackPen.Dispose();
            sf.Dispose();
        }
    }
}
