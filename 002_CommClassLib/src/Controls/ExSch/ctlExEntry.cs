/*
 * Draws the command's entry port image, with a title label floating above it. The label is not a
 * child of this control: it is moved into the same parent, and it is repositioned whenever this
 * control moves or resizes or the label's own size changes. The label text and the image are
 * refreshed on every paint from Source, so name and Inverted changes appear on the next repaint.
 */
using CommClassLib.Device;

using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace CommClassLib.Controls.ExSch
{
    [Browsable(true)]
    public class ctlExEntry : ctlExElement
    {
        private ExCommand Source;
        public readonly Label lblTitle;

        public ctlExEntry()
        {
            Paint += this_OnPaint;

            #region lblTitle Setup
            lblTitle = new Label();
            lblTitle.AutoSize = true;
            ParentChanged += lblTitle_ParentRefresh;
            SizeChanged += lblTitle_PositionRefresh;
            LocationChanged += lblTitle_PositionRefresh;
            lblTitle.SizeChanged += lblTitle_PositionRefresh;
            Paint += lblTitle_TextRefresh;
            #endregion

            // Sized from the CmdPort image, the same width that ctlExLines.Grid uses to place its
            // first grid line.
            Size = Prerenders.CmdPort.Size;
        }
        public ctlExEntry(ExCommand src) : this() { Source = src; }

        /// <summary>
        /// Wire points sit on the left and right edges, 2 px below the vertical middle. They are in
        /// parent coordinates because Left and Location are.
        /// </summary>
        public override Point PointIn => new Point { X = Left, Y = Location.Y + (Height / 2) + 2 };
        public override Point PointOut => new Point { X = Right, Y = Location.Y + (Height / 2) + 2 };


        private void lblTitle_ParentRefresh(object sender, System.EventArgs e)
        {
            lblTitle.Parent = Parent;
        }
        private void lblTitle_PositionRefresh(object sender, System.EventArgs e)
        {
            var loc = Location;
            loc.X += (Width - lblTitle.Width) / 2;
            // Puts the label 2 px above this control's top edge, centred horizontally on it.
            loc.Y -= lblTitle.Height + 2;
            lblTitle.Location = loc;
        }
        private void lblTitle_TextRefresh(object sender, System.EventArgs e)
        {
            // With no Source the title is empty, and this_OnPaint draws nothing.
            lblTitle.Text = Source != null ? Source.Name : "";
        }

        private void this_OnPaint(object sender, PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            if (Source != null)
            {
                Image img;
                if (!Source.Inverted)
                {
                    img = Prerenders.CmdPort;
                }
                else
                {
                    img = Prerenders.CmdPortInv;
                }
                g.DrawImage(img, Point.Empty);
            }
        }
    }
}
