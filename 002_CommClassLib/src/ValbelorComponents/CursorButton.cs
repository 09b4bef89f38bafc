/*
 * Fills a gold triangle pointing in the direction given to the constructor. OnResize recomputes
 * the three vertices from the current size and invalidates the control. OnPaint only fills the
 * stored polygon, so the shape follows every resize.
 */
using System.Drawing;
using System.Drawing.Drawing2D;

using System.ComponentModel;
using System.Windows.Forms;

namespace CommClassLib.ValbelorComponents
{
	public class CursorButton : UserControl
	{
		private System.ComponentModel.Container components = null;
		/// <summary>
		/// Fraction of width and height left as margin, half on each side. A 50 by 30 control gets
		/// an inner rectangle at (10, 6) sized 30 by 18.
		/// </summary>
		private const float SPACE = 0.4f;
		private Rectangle innerRect;
		private Color BodyClr = Color.Gold;
		private Point[] aP;
		private Dimentions Dim = Dimentions.Left;

		public CursorButton(Dimentions dim)
		{
			this.InitializeComponent();
			this.aP = new Point[3];
			this.Dim = dim;
			for(int i = 0; i < 3; i++)
			{
			    this.aP[i] = new Point();
			}
		}

		protected override void OnResize(System.EventArgs e)
		{
			base.OnResize (e);

			// Calculate Inner Rectangle
			this.innerRect = new Rectangle(new Point((int)(this.Width*SPACE/2), (int)(this.Height*SPACE/2)), new Size((int)(this.Width*(1-SPACE)), (int)(this.Height*(1-SPACE))));

			// Calculate polygon points
			switch(this.Dim)
			{
				// Left and Right put the apex at the middle of one side of the inner rectangle and
				// the base along the opposite side.
				case Dimentions.Left:
					this.aP[0].X = innerRect.X;
					this.aP[0].Y = innerRect.Y + innerRect.Height/2;
					this.aP[1].X = innerRect.X + innerRect.Width;
					this.aP[1].Y = innerRect.Y;
					this.aP[2].X = innerRect.X + innerRect.Width;
					this.aP[2].Y = innerRect.Y + innerRect.Height;
					break;
				case Dimentions.Right:
					this.aP[0].X = innerRect.X + innerRect.Width;
					this.aP[0].Y = innerRect.Y + innerRect.Height/2;
					this.aP[1].X = innerRect.X;
					this.aP[1].Y = innerRect.Y;
					this.aP[2].X = innerRect.X;
					this.aP[2].Y = innerRect.Y+innerRect.Height;
					break;
				// Top and Bottom ignore the inner rectangle and use the whole control less one
				// pixel. At 50 by 30, Top gives (25, 1), (1, 29) and (49, 29).
				case Dimentions.Top:
					this.aP[0].X = this.Width/2;
					this.aP[0].Y = 1;
					this.aP[1].X = 1;
					this.aP[1].Y = this.Height-1;
					this.aP[2].X = this.Width-1;
					this.aP[2].Y = this.Height-1;
					break;
				case Dimentions.Bottom:
					this.aP[0].X = this.Width/2;
					this.aP[0].Y = this.Height-1;
					this.aP[1].X = 1;
					this.aP[1].Y = 1;
					this.aP[2].X = this.Width-1;
					this.aP[2].Y = 1;
					break;
			}

			this.Invalidate();
		}

		protected override void OnPaint(System.Windows.Forms.PaintEventArgs e)
		{
			base.OnPaint (e);
			Graphics g = e.Graphics;
			// Anti-aliasing smooths the triangle's diagonal edges.
			g.InterpolationMode = InterpolationMode.HighQualityBilinear;
			g.SmoothingMode = SmoothingMode.AntiAlias;

			g.FillPolygon(new SolidBrush(this.BodyClr), this.aP);
		}


		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
		}
		#endregion
	}
}
