/*
 * Stands for a relay as a hidden placeholder whose bounds place two sibling controls in the same
 * parent: the coil at its left edge and the contact at its right edge. Both are vertically centred
 * using the coil's height. Wires attach to the coil's input and the contact's output through
 * PointIn and PointOut.
 */
using CommClassLib.Device;

using System;
using System.Drawing;

namespace CommClassLib.Controls.ExSch
{
    public class ctlExRelay : ctlExElement
    {
        private ExRelay Source;

        public readonly ctlExRelayCoil ctlCoil;
        public readonly ctlExRelayCnt ctlConnection;

        private void Ctls_ParentChanged(object sender, EventArgs e)
        {
            // The parts are moved into this control's parent rather than made children.
            // BringToFront keeps them above controls added earlier.
            ctlCoil.Parent = Parent;
            ctlConnection.Parent = Parent;

            ctlCoil.BringToFront();
            ctlConnection.BringToFront();
        }
        private void Ctls_RefreshLocation(object sender, EventArgs e)
        {
            if (Parent != null)
            {
                ctlCoil.Location = new Point { X = Left, Y = Top + (Height - ctlCoil.Height) / 2 };
                ctlConnection.Location = new Point { X = Right - ctlConnection.Width, Y = Top + (Height - ctlCoil.Height) / 2 };
            }
        }
        public override Point PointIn => new Point { X = ctlCoil.PointIn.X, Y = ctlCoil.PointIn.Y };
        public override Point PointOut => new Point { X = ctlConnection.PointOut.X, Y = ctlConnection.PointOut.Y };

        public ctlExRelay(ExRelay src) : base()
        {
            Source = src;
            ctlCoil = new ctlExRelayCoil(src);
            ctlConnection = new ctlExRelayCnt(src);

            // Width leaves a 30 px gap between coil and contact; height fits the taller part.
            Size = new Size { Width = ctlCoil.Width + ctlConnection.Width + 30, Height = Math.Max(ctlCoil.Height, ctlConnection.Height) };
            ParentChanged += Ctls_ParentChanged;
            // Subscribed after the reparenting handler, so the parts are placed once they share
            // the new parent.
            ParentChanged += Ctls_RefreshLocation;
            LocationChanged += Ctls_RefreshLocation;
            SizeChanged += Ctls_RefreshLocation;

            // Only the placeholder is hidden; the coil and contact controls it positions are
            // separate controls.
            Visible = false;
        }
    }
}
