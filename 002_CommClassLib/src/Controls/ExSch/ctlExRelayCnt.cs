/*
 * Draws a relay contact in the scheme: goldenrod wires, two terminal images on the right, and the
 * contact image, open or closed according to the relay's Closed flag. Three labels are placed on
 * the parent control rather than inside this one, so they can sit outside its bounds: the relay's
 * name centred above, and two hint labels at the right edge, at top and bottom. Their texts are
 * refreshed on every Paint of this control, and their positions whenever it moves or resizes.
 * Without a relay passed to the constructor, the name is empty, the hints stay blank, and only the
 * wires and terminals are drawn.
 */
using CommClassLib.Device;
using System;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;

namespace CommClassLib.Controls.ExSch
{
    /// <summary>
    /// Контакт реле в схеме.
    /// </summary>
    [Browsable(true)]
    public class ctlExRelayCnt : ctlExElement
    {

        /// <summary>
        /// Источник данных — реле.
        /// </summary>
        private ExRelay Source;

        System.Windows.Forms.Label lblTitle;

        System.Windows.Forms.Label lblHint1;
        System.Windows.Forms.Label lblHint2;

        /// <summary>
        /// Создаёт экземпляр контакта реле.
        /// </summary>
        public ctlExRelayCnt()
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

            // The width is the terminal image width plus 62, and the height is half the contact
            // image height plus 24.
            Size = new Size(Prerenders.Clemma.Width + 62, Prerenders.RelayContact.Height / 2 + 24);

            #region Инициализация подсказок
            //
            lblHint1 = new Label();
            lblHint1.AutoSize = true;
            lblHint2 = new Label();
            lblHint2.AutoSize = true;
            //
            // Отслеживание обновления позиции
            ParentChanged += lblHint_ParentRefresh;
            SizeChanged += lblHint_PositionRefresh;
            LocationChanged += lblHint_PositionRefresh;
            lblTitle.SizeChanged += lblHint_PositionRefresh;
            //
            // Отслеживание обновления текста
            Paint += lblHint_TextRefresh;
            #endregion

        }

        public ctlExRelayCnt(ExRelay src)
            : this()
        {
            Source = src;
        }

        /// <summary>
        /// The input point is the left edge at mid-height in parent coordinates; PointOut is the
        /// same point on the right edge.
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
            // Location. If this control loses its parent, the label is removed with it.
            lblTitle.Parent = Parent;
        }
        //
        // Для своевременного изменения позиции лейбла
        // в зависимости от расположения реле в схеме.
        private void lblTitle_PositionRefresh(object sender, EventArgs e)
        {
            Point position = Location;
            // Centres the label horizontally over this control and puts its bottom 2 pixels above
            // this control's top.
            position.X += (Width - lblTitle.Width) / 2;
            position.Y -= (lblTitle.Height + 2);
            lblTitle.Location = position;
        }
        //
        // Для своевременного изменения текста лейбла.
        private void lblTitle_TextRefresh(object sender, EventArgs e)
        {
            lblTitle.Text = Source != null ? Source.Name : "";
        }
        #endregion

        #region Инициализация подсказок
        //
        // Для своевременного изменения родительского контрола
        // для лейблов подсказок.
        private void lblHint_ParentRefresh(object sender, EventArgs e)
        {
            lblHint1.Parent = Parent;
            lblHint2.Parent = Parent;
        }
        //
        // Для своевременного изменения позиции лейблов подсказок
        // в зависимости от расположения реле в схеме.
        private void lblHint_PositionRefresh(object sender, EventArgs e)
        {
            // Hint 1 starts at the top-right corner; hint 2 sits just right of the control with
            // its bottom flush with the control's bottom.
            Point position1 = Point.Empty;
            position1.X = Right;
            position1.Y = Top;
            lblHint1.Location = position1;
            //
            Point position2 = Point.Empty;
            position2.X = Right;
            position2.Y = Bottom - lblHint2.Height;
            lblHint2.Location = position2;
        }
        //
        // Для своевременного изменения текста лейблов подсказок.
        private void lblHint_TextRefresh(object sender, EventArgs e)
        {
            // Hint numbers go in blocks of six for each three Num values, with the second hint
            // three above the first. Example: Num 4 gives module 1 and contact 1, so relaynum1 =
            // 1*6+1+1 = 8 and relaynum2 = 11.
            if (Source != null)
            {
                int module = Source.Num / 3;
                int contact = Source.Num % 3;
                //
                int relaynum1 = module * 6 + contact + 1;
                int relaynum2 = relaynum1 + 3;
                //
                lblHint1.Text = "C" + Source.Parent.Module.ToString() + "-" + relaynum1.ToString();
                lblHint2.Text = "C" + Source.Parent.Module.ToString() + "-" + relaynum2.ToString();
            }
        }
        #endregion

        private void this_OnPaint(object sender, PaintEventArgs e)
        {
            Graphics graphics = e.Graphics;

            // A new 2-pixel pen is created on every paint.
            Pen pen = new Pen(System.Drawing.Pens.Goldenrod.Color, 2);

            // These lines draw the top wire from the left edge to the contact's left side and from
            // its right side to the terminal column, the bottom wire at the lower terminal's
            // mid-height, and a vertical joining them on the left.
            graphics.DrawLine(pen, 0, (Height - Prerenders.RelayContact.Height) / 2 + pen.Width, (Width - Prerenders.RelayContact.Width - Prerenders.Clemma.Width) / 2, (Height - Prerenders.RelayContact.Height) / 2 + pen.Width);
            graphics.DrawLine(pen, ((Width - Prerenders.RelayContact.Width - Prerenders.Clemma.Width) / 2 + Prerenders.RelayContact.Width), (Height - Prerenders.RelayContact.Height) / 2 + pen.Width, Width - Prerenders.Clemma.Width, (Height - Prerenders.RelayContact.Height) / 2 + pen.Width);
            graphics.DrawLine(pen, 0, Height - Prerenders.Clemma.Height / 2, Width - Prerenders.Clemma.Width, Height - Prerenders.Clemma.Height / 2);
            graphics.DrawLine(pen, pen.Width / 2, (Height - Prerenders.RelayContact.Height) / 2 + pen.Width / 2, pen.Width / 2, Height - Prerenders.Clemma.Height / 2);

            graphics.DrawImage(Prerenders.Clemma, Width - Prerenders.Clemma.Width, (Height - Prerenders.RelayContact.Height) / 2 - Prerenders.Clemma.Height / 2);
            graphics.DrawImage(Prerenders.Clemma, Width - Prerenders.Clemma.Width, Height - Prerenders.Clemma.Height);

            //
            // Непосредственно контакт реле
            if (Source != null)
            {
                Image img = Source.Closed ? Prerenders.RelayContactCls : Prerenders.RelayContact;
                // The contact is centred in the width left of the terminal column. The
                // RelayContact size positions both the open and the closed image.
                graphics.DrawImage(img, (Width - Prerenders.RelayContact.Width - Prerenders.Clemma.Width) / 2, (Height - Prerenders.RelayContact.Height) / 2 - Prerenders.RelayContact.Height / 2);
            }
        }
    }
}
