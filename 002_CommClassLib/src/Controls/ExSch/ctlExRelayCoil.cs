/*
 * Draws a relay coil in the scheme as one image that fills the control, with the relay's name in a
 * label that sits on the parent control, centred above it. The label follows this control's
 * parent, position and size, and its text is refreshed on each Paint. Without a relay passed to
 * the constructor, the label is empty and nothing is drawn.
 */
using CommClassLib.Device;
using System;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;

namespace CommClassLib.Controls.ExSch
{
    /// <summary>
    /// Катушка реле в схеме.
    /// </summary>
    [Browsable(true)]
    public class ctlExRelayCoil : ctlExElement
    {
        /// <summary>
        /// Источник данных — реле.
        /// </summary>
        private ExRelay Source;

        System.Windows.Forms.Label lblTitle;

        /// <summary>
        /// Создаёт экземпляр катушки реле.
        /// </summary>
        public ctlExRelayCoil()
        {
            Paint += this_OnPaint;

            #region Инициализация названия реле
            //
            lblTitle = new Label();
            lblTitle.AutoSize = true;
            //
            // Отслеживание обновления позиции
            ParentChanged += lblTitle_ParentRefresh;
            SizeChanged += lblTitle_PositionRefresh;
            LocationChanged += lblTitle_PositionRefresh;
            lblTitle.SizeChanged += lblTitle_PositionRefresh;
            //
            // Отслеживание обновления текста
            Paint += lblTitle_TextRefresh;
            #endregion

            // The size is fixed to the coil image, which the paint handler draws at the origin.
            Size = Prerenders.RelayCoil.Size;
        }

        public ctlExRelayCoil(ExRelay src)
            : this()
        {
            Source = src;
        }

        /// <summary>
        /// The connection points are the left and right edges at mid-height, in parent coordinates.
        /// </summary>
        public override Point PointIn
        {
            get
            {
                return new Point()
                { X = Left, Y = Location.Y + Height / 2 };
            }
        }

        public override Point PointOut
        {
            get
            {
                return new Point()
                { X = Right, Y = Location.Y + Height / 2 };
            }
        }


        #region Инициализация названия реле
        //
        // Для своевременного изменения родительского контрола
        // для лейбла с названием реле.
        private void lblTitle_ParentRefresh(object sender, EventArgs e)
        {
            // Sharing the parent keeps the label in the same coordinates as this control's
            // Location.
            lblTitle.Parent = Parent;
        }
        //
        // Для своевременного изменения позиции лейбла
        // в зависимости от расположения реле в схеме.
        private void lblTitle_PositionRefresh(object sender, EventArgs e)
        {
            Point position = Location;
            // Centres the label horizontally and puts its bottom 2 pixels above this control's
            // top.
            position.X += (Width - lblTitle.Width) / 2;
            position.Y -= (lblTitle.Height + 2);
            lblTitle.Location = position;
        }
        //
        // Для своевременного изменения текста лейбла.
        private void lblTitle_TextRefresh(object sender, EventArgs e)
        {
            // The name is read on each paint, so a renamed relay shows its new name after the next
            // repaint.
            lblTitle.Text = Source != null ? Source.Name : "";
        }
        #endregion

        private void this_OnPaint(object sender, PaintEventArgs e)
        {
            Graphics graphics = e.Graphics;

            //
            // Непосредственно катушка реле
            if (Source != null)
            {
                Image img = Prerenders.RelayCoil;
                graphics.DrawImage(img, Point.Empty);
            }
        }
    }
}
