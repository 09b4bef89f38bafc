/*
 * Holds the settings of one DXF TEXT entity and writes it as a flat list of group codes and
 * values. The setters change position, height, content and style before output. GetGrpCodes fills
 * lst_Groups with the entity's code and value pairs from the current field values and returns them
 * alternating code, value, code, value, the order in which DXF stores them line by line.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;

namespace CommClassLib.dxf_export
{
    class lazy_text : DXF_entity
    {
        private PointF rPoint;
        private PointF AlignPoint;
        private float Thickness = 0.0F;
        private string Layer = "layer_1";
        private string ObjType = "TEXT";
        private float Height = 3F;

        private string Text = "Пассатижи!";

        private float XScale = 1.0F;
        /// <summary>
        /// Written as DXF group 72, horizontal justification, where 1 centres the text on the
        /// alignment point.
        /// </summary>
        private int AlignHorisontal = 1;
        private int AlignVertical = 1;

        private string StyleName = "Standard";   // Задаёт шрифт

        public lazy_text()
        {
            lst_Groups = new List<group>();
            rPoint = new PointF();
        }

        public void SetPointF(PointF point)
        {
            rPoint = point;
        }

        public void SetHeight(float height)
        {
            Height = height;
        }

        public void SetText(string txt)
        {
            Text = txt;
        }

        public void SetStyle(string style)
        {
            StyleName = style;
        }

        private void lst_Group_fill()
        {
            // Numbers go through ToString in the current culture, so its decimal separator is
            // replaced with '.' as DXF expects; with a comma separator a height of 2.5 prints as
            // "2,5" and is written as "2.5".
            char dec_point = System.Globalization.CultureInfo.CurrentCulture.NumberFormat.CurrencyDecimalSeparator[0];

            // group is a value type, so reusing grp and changing its fields does not alter the
            // pairs already added.
            group grp;

            grp.GroupCode = "  0";
            grp.GroupValue = ObjType;
            lst_Groups.Add(grp);

            grp.GroupCode = "  5";
            // Group 5 is the entity handle, taken from Descriptor.
            grp.GroupValue = Descriptor.ToString();
            lst_Groups.Add(grp);

            grp.GroupCode = "100";
            grp.GroupValue = "AcDbEntity";
            lst_Groups.Add(grp);

            grp.GroupCode = "  8";
            grp.GroupValue = Layer;
            lst_Groups.Add(grp);

            grp.GroupCode = " 62";
            // Group 62 is the colour number.
            grp.GroupValue = dxf_Color.ToString();
            lst_Groups.Add(grp);

            grp.GroupCode = "100";
            grp.GroupValue = "AcDbText";
            lst_Groups.Add(grp);

            grp.GroupCode = " 72";
            grp.GroupValue = AlignHorisontal.ToString();
            lst_Groups.Add(grp);

            grp.GroupCode = "  7";
            grp.GroupValue = StyleName;
            lst_Groups.Add(grp);

            grp.GroupCode = " 39";
            grp.GroupValue = Thickness.ToString().Replace(dec_point, '.');
            lst_Groups.Add(grp);

            grp.GroupCode = " 40";
            grp.GroupValue = Height.ToString().Replace(dec_point, '.');
            lst_Groups.Add(grp);

            grp.GroupCode = " 41";
            grp.GroupValue = XScale.ToString().Replace(dec_point, '.');
            lst_Groups.Add(grp);

            grp.GroupCode = " 10";
            // Groups 10, 20 and 30 give the first alignment point; the z coordinate is always
            // written as 0.
            grp.GroupValue = rPoint.X.ToString().Replace(dec_point, '.');
            lst_Groups.Add(grp);

            grp.GroupCode = " 20";
            grp.GroupValue = rPoint.Y.ToString().Replace(dec_point, '.');
            lst_Groups.Add(grp);

            grp.GroupCode = " 30";
            grp.GroupValue = "0";
            lst_Groups.Add(grp);

            // Groups 11, 21 and 31 repeat the same point as the second alignment point, which DXF
            // uses for placement when justification is not left.
            grp.GroupCode = " 11";
            grp.GroupValue = rPoint.X.ToString().Replace(dec_point, '.');
            lst_Groups.Add(grp);

            grp.GroupCode = " 21";
            grp.GroupValue = rPoint.Y.ToString().Replace(dec_point, '.');
            lst_Groups.Add(grp);

            grp.GroupCode = " 31";
            grp.GroupValue = "0";
            lst_Groups.Add(grp);

            // Group 1 carries the text content, written unchanged.
            grp.GroupCode = "  1";
            grp.GroupValue = Text;
            lst_Groups.Add(grp);

            grp.GroupCode = "100";
            // DXF TEXT carries a second AcDbText subclass marker after the text value.
            grp.GroupValue = "AcDbText";
            lst_Groups.Add(grp);
        }

        public override List<string> GetGrpCodes()
        {
            List<string> lst = new List<string>();
            // Pairs are built from the field values at the moment codes are requested, so setters
            // only need to run before this call.
            lst_Group_fill();

            for (int i = 0; i < lst_Groups.Count; i++)
            {
                lst.Add(lst_Groups[i].GroupCode);
                lst.Add(lst_Groups[i].GroupValue);
            }
            return lst;
        }
    }
}
