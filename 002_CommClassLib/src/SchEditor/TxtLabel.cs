/*
 * Positions and draws one string in one font, in black, using Graphics.MeasureString to anchor it
 * to a point: either centered above the point, or starting at the point and centered on it
 * vertically.
 */
using System;
using System.Drawing;
using System.Windows.Forms;


namespace CommClassLib.SchEditor
{
   public class TxtLabel
    {
       string TxtString;
       Font TxtFont;

       public TxtLabel(String txt, Font font)
       {
           TxtString = txt;
           TxtFont = font;
       }

       public Point GetLocFromHCentralPoint(Graphics g, Point CentralPoint)
       {
           SizeF textSize = g.MeasureString(TxtString, TxtFont);
           // Centers the text horizontally on the point and puts its bottom edge on it: text
           // measuring 40×12 at (100, 50) is drawn from (80, 38).
           Point loc = new Point(CentralPoint.X - (int)(textSize.Width / 2), CentralPoint.Y - (int)textSize.Height);          

           return loc;
       }

       public Point GetLocFromVCentralPoint(Graphics g, Point LeftCPoint)
       {
           SizeF textSize = g.MeasureString(TxtString, TxtFont);
           // The height is cast to int before it is halved: a height of 13.5 at (10, 20) gives
           // (10, 14).
           Point loc = new Point(LeftCPoint.X, LeftCPoint.Y - (int)textSize.Height / 2);

           return loc;
       }

       public void DrawFromHCentralPoint(Graphics g, Point CentralPoint)
       {
           g.DrawString(TxtString, TxtFont, Brushes.Black, GetLocFromHCentralPoint(g, CentralPoint));
       }

       public void DrawFromVCentralPoint(Graphics g, Point LeftPoint)
       {
           g.DrawString(TxtString, TxtFont, Brushes.Black, GetLocFromVCentralPoint(g, LeftPoint));
       }
    }
}
