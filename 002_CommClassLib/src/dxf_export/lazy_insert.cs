/*
 * Builds a DXF INSERT entity that places a named block at a point on layer_1. GetGrpCodes fills
 * the group list and flattens it into alternating code and value lines for lazy_dxf_export.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;

namespace CommClassLib.dxf_export
{
    class lazy_insert : DXF_entity
    {
        string Layer = "layer_1";
        string ObjType = "INSERT";
        string BlkName = "CLEMMA";

        PointF rPoint;

        int Thickness = 0;

        public lazy_insert() : base()
        {
            lst_Groups = new List<group>();
        }

        public void SetPointF(PointF point)
        {
            this.rPoint = point;
        }

        public void SetBlockName(String blkname)
        {
            this.BlkName = blkname;
        }
        /// <summary>
        /// Groups in order: entity type, handle, two subclass markers around the layer and
        /// linetype, block name, then the X, Y and zero Z insertion point.
        /// </summary>
        void lst_Group_fill()
        {
            group g;
            // The culture's currency decimal separator is replaced by a dot so that coordinates
            // read as numbers in any locale; for example 1,5 becomes 1.5.
            Char chtemp = NumberFormatInfo.CurrentInfo.CurrencyDecimalSeparator[0];

            g.GroupCode = "  0";
            g.GroupValue = ObjType;
            lst_Groups.Add(g);

            g.GroupCode = "  5";
            g.GroupValue = Descriptor.ToString();
            lst_Groups.Add(g);

            g.GroupCode = "100";
            g.GroupValue = "AcDbEntity";
            lst_Groups.Add(g);

            g.GroupCode = "  8";
            g.GroupValue = Layer;
            this.lst_Groups.Add(g);
            g.GroupCode = "  6";
            g.GroupValue = "ByBlock";
            this.lst_Groups.Add(g);

            g.GroupCode = "100";
            g.GroupValue = "AcDbBlockReference";
            lst_Groups.Add(g);

            g.GroupCode = "  2";
            g.GroupValue = BlkName;
            this.lst_Groups.Add(g);

            // point
            g.GroupCode = " 10";
            g.GroupValue = this.rPoint.X.ToString().Replace(chtemp, '.');
            lst_Groups.Add(g);

            g.GroupCode = " 20";
            g.GroupValue = this.rPoint.Y.ToString().Replace(chtemp, '.');
            lst_Groups.Add(g);

            g.GroupCode = " 30";
            g.GroupValue = "0";
            lst_Groups.Add(g);
        }

        /// <summary>
        /// Each group yields two lines, the code and then the value.
        /// </summary>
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
