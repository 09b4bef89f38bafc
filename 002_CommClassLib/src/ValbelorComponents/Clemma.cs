/*
 * Paints a fixed horizontal figure of five adjacent filled rectangles and two pairs of ellipses,
 * each sized and placed as a fraction of the control width. The Resize handler recomputes all
 * geometry and forces Height to Width times RATIO_H_W, so the figure keeps its proportions.
 * OnPaint only draws the shapes last stored, so before the first resize every rectangle is empty.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace CommClassLib.ValbelorComponents
{
    public class Clemma : UserControl
    {
        #region SizeRatio
        const double BASE_WIDTH = 13.347;
        /// <summary>
        /// Height-to-width ratio, rounded by adding 0.5 before truncating. A width of 400 gives
        /// 48.9998 + 0.5, so the height is 49.
        /// </summary>
        const double RATIO_H_W = 0.12249943807597213;
        /// <summary>
        /// Width fractions of the first four rectangles from left to right; they sum to about
        /// 0.972, and the fifth takes whatever remains. At width 400 they give widths 20, 199, 9
        /// and 161 at x 0, 20, 219 and 228, leaving 11 pixels at x 389.
        /// </summary>
        const double RATIO_1ST_RECT_WIDTH = 0.049749007267550764;
        const double RATIO_2D_RECT_WIDTH = 0.4983142279163857;
        const double RATIO_3D_RECT_WIDTH = 0.02150295946654679;
        const double RATIO_4D_RECT_WIDTH = 0.4023376039559452;
        //------------------------------------------- 1 circ
        const double RATIO_CIRC12_WIDTH = 0.08279014010639095;
        const double RATIO_CIRC12_HEIGHT = 0.07784520866112235;

        const double RATIO_CIRC11_WIDTH = 0.09268000299692816;
        const double RATIO_CIRC11_HEIGHT = 0.09440323668240054;

        const double RATIO_CIRC22_WIDTH = 0.08279014010639095;
        const double RATIO_CIRC22_HEIGHT = 0.07784520866112235;

        const double RATIO_CIRC21_WIDTH = 0.09268000299692816;
        const double RATIO_CIRC21_HEIGHT = 0.09440323668240054;

        /// <summary>
        /// X, Y and sizes of the ellipses are all scaled by the width, which works because the
        /// height is tied to the width. Each pair has a larger ellipse with a smaller one shifted
        /// right and down inside it. At width 400, CIRC11 is 37 by 38 at (20, 6) and CIRC12 is 33
        /// by 31 at (22, 12).
        /// </summary>
        const double RATIO_CIRC11_X = 0.049749007267550764;
        const double RATIO_CIRC12_X = 0.05619240278714318;

        const double RATIO_CIRC21_X = 0.27331984715666446;
        const double RATIO_CIRC22_X = 0.28036262830598635;

        const double RATIO_CIRC11_Y = 0.015808795984116282;
        const double RATIO_CIRC12_Y = 0.03041882070877351;

        const double RATIO_CIRC21_Y = 0.015808795984116282;
        const double RATIO_CIRC22_Y = 0.03041882070877351;
        #endregion
        // Rectangles
        private Rectangle rect1, rect2, rect3, rect4, rect5;
        private Rectangle rectCirc1_1, rectCirc1_2, rectCirc2_1, rectCirc2_2;

        // Class fields
        private Int32 ComponentHeight = 0;
        private Int32 ComponentWidth = 0;


        private System.ComponentModel.IContainer components = null;

        public Clemma()
        {
            this.InitializeComponent();
        }

        private void Clemma_Resize(object sender, EventArgs e)
        {
            if (ComponentHeight != this.Height || ComponentWidth != this.Width)
            {
                ComponentWidth = this.Width;
                ComponentHeight = (Int32)(this.Width * RATIO_H_W + 0.5);

                // Setting Height raises Resize again from inside this handler. Both fields already
                // match by then, so the nested call returns at once instead of recursing.
                this.Height = ComponentHeight;

                // Height - 1 keeps inside the control the bottom edge of the outline DrawRectangle
                // draws, which reaches one pixel beyond the rectangle's height.
                rect1 = new Rectangle(0, 0, (int)(this.Width * RATIO_1ST_RECT_WIDTH + 0.5), this.Height - 1);
                rect2 = new Rectangle(rect1.Width, 0, (int)(this.Width * RATIO_2D_RECT_WIDTH + 0.5), this.Height - 1);
                rect3 = new Rectangle(rect2.X + rect2.Width, 0, (int)(this.Width * RATIO_3D_RECT_WIDTH + 0.5), this.Height - 1);
                rect4 = new Rectangle(rect3.X + rect3.Width, 0, (int)(this.Width * RATIO_4D_RECT_WIDTH + 0.5), this.Height - 1);
                // Sized from the remaining width instead of a ratio, so rounding in the other four
                // leaves no gap at the right edge.
                rect5 = new Rectangle(rect4.X + rect4.Width, 0, (this.Width - rect4.X - rect4.Width), this.Height - 1);

                rectCirc1_1 = new Rectangle((int)(this.Width * RATIO_CIRC11_X + 0.5), (int)(this.Width * RATIO_CIRC11_Y + 0.5), (int)(this.Width * RATIO_CIRC11_WIDTH + 0.5), (int)(this.Width * RATIO_CIRC11_HEIGHT + 0.5));
                rectCirc1_2 = new Rectangle((int)(this.Width * RATIO_CIRC12_X + 0.5), (int)(this.Width * RATIO_CIRC12_Y + 0.5), (int)(this.Width * RATIO_CIRC12_WIDTH + 0.5), (int)(this.Width * RATIO_CIRC12_HEIGHT + 0.5));

                rectCirc2_1 = new Rectangle((int)(this.Width * RATIO_CIRC21_X + 0.5), (int)(this.Width * RATIO_CIRC21_Y + 0.5), (int)(this.Width * RATIO_CIRC21_WIDTH + 0.5), (int)(this.Width * RATIO_CIRC21_HEIGHT + 0.5));
                rectCirc2_2 = new Rectangle((int)(this.Width * RATIO_CIRC22_X + 0.5), (int)(this.Width * RATIO_CIRC22_Y + 0.5), (int)(this.Width * RATIO_CIRC22_WIDTH + 0.5), (int)(this.Width * RATIO_CIRC22_HEIGHT + 0.5));



            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            Graphics g = e.Graphics;

            SolidBrush brushBody = new SolidBrush(Color.FromArgb(0xF1, 0x62, 0x1E));
            SolidBrush brushShell = new SolidBrush(Color.FromArgb(0x57, 0x23, 0x0B));

            g.FillRectangle(brushBody, rect1);
            g.FillRectangle(brushBody, rect2);
            g.FillRectangle(brushBody, rect4);

            brushBody = new SolidBrush(Color.FromArgb(0x99, 0x3E, 0x13));
            g.FillRectangle(brushBody, rect3);
            brushBody = new SolidBrush(Color.FromArgb(0x57, 0x23, 0x0B));
            g.FillRectangle(brushBody, rect5);

            Pen drawPen = new Pen(brushShell, 0.1f);
            g.DrawRectangle(drawPen, rect1);
            g.DrawRectangle(drawPen, rect2);
            g.DrawRectangle(drawPen, rect3);
            g.DrawRectangle(drawPen, rect4);
            g.DrawRectangle(drawPen, rect5);

            // Each pair's larger ellipse is filled in the darker shade before its smaller one is
            // filled in the body shade. The smaller one then shows as a lighter disc on a darker
            // ring, drawn on top of the rectangles.
            brushBody = new SolidBrush(Color.FromArgb(0x99, 0x3E, 0x13));
            g.DrawEllipse(drawPen, rectCirc1_1);
            g.FillEllipse(brushBody, rectCirc1_1);

            g.DrawEllipse(drawPen, rectCirc2_2);
            g.FillEllipse(brushBody, rectCirc2_1);

            brushBody = new SolidBrush(Color.FromArgb(0xF1, 0x62, 0x1E));
            g.DrawEllipse(drawPen, rectCirc1_2);
            g.FillEllipse(brushBody, rectCirc1_2);

            g.DrawEllipse(drawPen, rectCirc2_1);
            g.FillEllipse(brushBody, rectCirc2_2);
        }

        /// Освободить все используемые ресурсы.
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Код, автоматически созданный конструктором компонентов

        /// Обязательный метод для поддержки конструктора профиля - не изменяйте
        /// содержимое данного метода при помощи редактора кода.
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // Clemma
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "Clemma";
            this.Resize += new System.EventHandler(this.Clemma_Resize);
            this.ResumeLayout(false);    
        }

        #endregion
    }
}
