/*
 * Builds a DXF LWPOLYLINE on layer_1 from a list of points, with colour, linetype and lineweight.
 * Callers hand over a point list and may shift it into place. GetGrpCodes then emits the header
 * groups, the vertex count and one coordinate triple per vertex as alternating code and value
 * lines.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;

namespace CommClassLib.dxf_export
{
    class lazy_polyline : DXF_entity
    {

        /// <summary>
        /// This group type and list are separate from the inherited ones; lst_Group_fill writes and
        /// GetGrpCodes reads only this list.
        /// </summary>
        struct group
        {
            public string GroupCode;
            public string GroupValue;
        }

        float Thickness = 0;

        List<PointF> lst_Points;
        List<group> lst_Groups;
        string Layer = "layer_1";
        string ObjType = "LWPOLYLINE"; //point is for Vertices
        public lazy_polyline() : base()
        {
            lst_Groups = new List<group>();
            lst_Points = new List<PointF>();
        }

        public void AddpointF(PointF point)
        {
            lst_Points.Add(point);
        }

        /// <summary>
        /// Keeps the caller's list itself, not a copy, so a later SetShift changes the caller's
        /// points.
        /// </summary>
        public void SetLstPoints(List<PointF> lst)
        {
            this.lst_Points = lst;
        }
        
        public void SetShift(PointF pShift)
        {
            for (int i = 0; i < lst_Points.Count; i++)
            {
                this.lst_Points[i] = new PointF(pShift.X + lst_Points[i].X, pShift.Y + lst_Points[i].Y);
            }
        }

        /// <summary>
        /// Adds the shift and mirrors Y within height_sub. Example: point (10, 20), shift (100,
        /// 200) and height_sub 60 give (110, 240).
        /// </summary>
        public void SetShift(PointF pShift, float height_sub)
        {
            for (int i = 0; i < lst_Points.Count; i++)
            {
                this.lst_Points[i] = new PointF(pShift.X + lst_Points[i].X, pShift.Y + height_sub - lst_Points[i].Y);
            }
        }
        public void SetThickness(float thickness)
        {
            this.Thickness = thickness;
        }
        void lst_Group_fill()
        {
            // Same dot-for-separator replacement as in lazy_insert, applied to every vertex
            // coordinate.
            Char chtemp = NumberFormatInfo.CurrentInfo.CurrencyDecimalSeparator[0];

            group g;

            g.GroupCode = "  0";
            g.GroupValue = this.ObjType;
            this.lst_Groups.Add(g);

            g.GroupCode = "  5";
            g.GroupValue = Descriptor.ToString();
            lst_Groups.Add(g);

            g.GroupCode = "100";
            g.GroupValue = "AcDbEntity";
            this.lst_Groups.Add(g);

            g.GroupCode = "  8";
            g.GroupValue = Layer;
            this.lst_Groups.Add(g);

            g.GroupCode = " 62";
            g.GroupValue = dxf_Color.ToString();
            this.lst_Groups.Add(g);

            g.GroupCode = "  6";
            g.GroupValue = dxf_LineType;
            this.lst_Groups.Add(g);

            // Lineweight group 370 is in hundredths of a millimetre: thickness 0.4 becomes 40, and
            // any finer fraction is truncated.
            g.GroupCode = "370";
            g.GroupValue = ((Int32)(this.Thickness * 100.0f)).ToString();
            this.lst_Groups.Add(g);

            //

            g.GroupCode = "100";
            g.GroupValue = "AcDbPolyline";
            this.lst_Groups.Add(g);

            // Group 90 gives the vertex count and 70 the flags; 0 leaves the polyline open.
            g.GroupCode = " 90";
            g.GroupValue = lst_Points.Count.ToString();
            this.lst_Groups.Add(g);
            g.GroupCode = " 70";
            g.GroupValue = "0";
            this.lst_Groups.Add(g);
            for (int i = 0; i < lst_Points.Count; i++)
            {
                g.GroupCode = " 10";
                g.GroupValue = lst_Points[i].X.ToString().Replace(chtemp, '.');
                lst_Groups.Add(g);

                g.GroupCode = " 20";
                g.GroupValue = lst_Points[i].Y.ToString().Replace(chtemp, '.');
                lst_Groups.Add(g);

                g.GroupCode = " 30";
                g.GroupValue = "0";
                lst_Groups.Add(g);
            }
        }

        public override List<string> GetGrpCodes()
        {
            List<string> res = new List<string>();

            lst_Group_fill();
            for (int i = 0; i < lst_Groups.Count; i++)
            {
                res.Add(lst_Groups[i].GroupCode);
                res.Add(lst_Groups[i].GroupValue);
            }

            return res;
        }

    }
}
