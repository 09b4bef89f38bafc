/*
 * Draws a plain block on every Paint: a 2-pixel border in ForeColor, with Text centred in the
 * client area.
 */
using Svg;
using Svg.DataTypes;
using System.Drawing;
using System.Resources;
using System.Windows.Forms;
using CommClassLib.Controls.Decorators;
using CommClassLib.Utils;

namespace CommClassLib.Controls.LogicSch
{
    /// <summary>Блок ctlLgVisualBlock</summary>
    public class ctlLgVisualBlock : Control
    {
        /// <summary>Конструктор</summary>
        public ctlLgVisualBlock()
        {
            this.Paint += ctlLgVisualBlock_Paint;
        }

        void ctlLgVisualBlock_Paint(object sender, PaintEventArgs e)
        {
            Graphics gr = e.Graphics;
            Pen pen = new Pen(ForeColor, 2.0f);
            // Subtracting the pen width keeps the right and bottom strokes inside the control; for
            // example, a Width of 100 gives a rectangle 98 wide.
            gr.DrawRectangle(pen, 0.0f, 0.0f, Width - pen.Width, Height - pen.Width);
            Brush Brush = new SolidBrush(ForeColor);
            StringFormat stringFormat = StringFormat.GenericDefault;
            stringFormat.Alignment = StringAlignment.Center;
            stringFormat.LineAlignment = StringAlignment.Center;
            gr.DrawString(Text, Font, Brush, ClientRectangle, stringFormat);
        }
    }
}
