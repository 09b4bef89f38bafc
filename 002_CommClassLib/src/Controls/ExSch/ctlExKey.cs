/*
 * Draws one key: a 20 px title strip on top and the key image below it, chosen by Key.Inverted.
 * The title reads "SA" followed by Num + 1, so Num 0 shows SA1. The paint handlers read Key, which
 * only the ExKey constructor sets.
 */
using CommClassLib.Device;

using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace CommClassLib.Controls.ExSch
{
    [Browsable(true)]
    public class ctlExKey : ctlExElement
    {
        private ExKey Key;
        private Label lblTitle;

        public ctlExKey()
        {
            Paint += this_OnPaint;

            Size = Prerenders.Key.Size;
            // The extra 20 px is the title strip. Repos and Autosize use this full height when
            // stacking keys.
            Height += 20;

            #region Controls.Add(lblTitle)
            lblTitle = new Label
            {
                TextAlign = ContentAlignment.MiddleCenter,
                Width = Width,
                Height = 20,
                Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right
            };
            Controls.Add(lblTitle);
            #endregion
            Paint += lblTitle_TextRefresh;
        }
        public ctlExKey(ExKey key) : this() { Key = key; }

        /// <summary>
        /// The wire point is 3 px above the middle of the image part. Example: a 40 px image gives
        /// Location.Y + 20 + 20 - 3 = Location.Y + 37.
        /// </summary>
        public override Point PointIn => new Point { X = Left, Y = Location.Y + Prerenders.Key.Size.Height / 2 + 20 + -3 };
        public override Point PointOut => new Point { X = Right, Y = Location.Y + Prerenders.Key.Size.Height / 2 + 20 + -3 };


        private void lblTitle_TextRefresh(object sender, System.EventArgs e)
        {
            lblTitle.Text = $"SA{Key.Num + 1}";
        }

        private void this_OnPaint(object sender, PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            Image img;
            if (!Key.Inverted)
            {
                img = Prerenders.Key;
            }
            else
            {
                img = Prerenders.KeyInv;
            }
            g.DrawImage(img, new Point(0, 20));
        }
    }
}
