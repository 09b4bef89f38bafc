/*
 * Describes one schematic symbol in a subbox drawing and turns it into DXF entities: a block
 * insert named after the component type, its designator text and any extra labels. A constructor
 * sets the size, either directly or from the built-in table for known type names. SetPoints and
 * CalcPoints then derive the in and out connection points from the height and a vertical
 * proportion. Callers place the symbol with SetLocationFromInPoint and read its absolute in and
 * out points for wiring. Last, they call the GetEntity, GetTextEntity and GetTextDops overloads,
 * whose height_subbox variants mirror Y within the subbox.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

namespace CommClassLib.dxf_export
{
    internal class DXF_ElementaryComponent
    {
        // ownproperties
        protected int DEF_WIDTH = 50;
        protected int DEF_HEIGHT = 50;
        
        // for all type of elementary component
        const float WIDTH_CLEMMA = 2.4301f;
        const float HEIGHT_CLEMMA = 2.4301f;

        const float WIDTH_CMDPORT = 12.0f;
        const float HEIGHT_CMDPORT = 7.0f;

        const float WIDTH_KEY = 16.0f;
        const float HEIGHT_KEY = 8.6153f;

        const float WIDTH_RELAYCOIL = 10.0f;
        const float HEIGHT_RELAYCOIL = 12.0f;

        const float WIDTH_RELAYCONTACT = 12.0f;
        const float HEIGHT_RELAYCONTACT = 4.0f;

        const float WIDTH_SPACE = 12.0f;
        const float HEIGHT_SPACE = 12.0f;
               

        // own methods

        //---------------------------
        PointF InPoint;
        /// <summary>
        /// Connection points relative to Location, set by CalcPoints; GetInPoint and GetOutPoint
        /// add Location to them.
        /// </summary>
        PointF OutPoint;

        private float YProportion;
        private Rectangle DrawRect;

        public PointF TxtPoint;
        public String Designator;
        public PointF Location;

        public float Width;
        public float Height;

        public const float VSPACETEXT = 1.0f;
        public const float HSPACETEXT = 0.0f;

        public String TypeComp;

        /// <summary>
        /// Four parallel lists of extra labels, kept equal in length by AddTextDop, the only method
        /// that fills them; index i in each list belongs to the same label, and positions are
        /// offsets from Location.
        /// </summary>
        private List<PointF> lstTextPoints;
        private List<String> lstTexts;
        private List<Int32> lstClrs;
        private List<float> lstHeights;

        public lazy_insert GetEntity()
        {
            lazy_insert lz = new lazy_insert();
            lz.SetPointF(Location);
            lz.SetBlockName(TypeComp);
            return lz;
        }

        public lazy_insert GetEntity(PointF pos)
        {
            lazy_insert lz = new lazy_insert();
            lz.SetPointF(new PointF(Location.X + pos.X, Location.Y + pos.Y));
            lz.SetBlockName(TypeComp);
            return lz;
        }
        
        /// <summary>
        /// Places the block in a subbox whose Y is mirrored for output: X is shifted by pos.X, and
        /// Y becomes pos.Y + height_subbox - Location.Y. Example: pos (100, 10), height_subbox 60,
        /// Location (5, 20) gives (105, 50).
        /// </summary>
        public lazy_insert GetEntity(PointF pos, float height_subbox)
        {
            lazy_insert lz = new lazy_insert();

            lz.SetPointF(new PointF(Location.X + pos.X, pos.Y + height_subbox - Location.Y));
            lz.SetBlockName(TypeComp);
            return lz;
        }

        //---------------------------
        public lazy_text GetTextEntity()
        {
            lazy_text lz_t = new lazy_text();

            lz_t.SetPointF(Location);
            lz_t.SetText(Designator);
            return lz_t;
        }

        /// <summary>
        /// Puts the designator at the symbol's centre, nudged by HSPACETEXT and VSPACETEXT.
        /// Example: Location (2, 3), size 12 x 7, pos (0, 0) gives (8, 7.5).
        /// </summary>
        public lazy_text GetTextEntity(PointF pos)
        {
            lazy_text lz_t = new lazy_text();

            PointF tpos = new PointF(Location.X + pos.X + ( Width/ 2f) + HSPACETEXT, Location.Y + pos.Y + (Height / 2f) + VSPACETEXT);
            
            lz_t.SetPointF(tpos);
            lz_t.SetText(Designator);
            return lz_t;
        }
        /// <summary>
        /// Mirrors like the matching GetEntity overload and lifts the text Height/2 + VSPACETEXT
        /// above the mirrored block, with fixed colour, height and style. Example: Location.Y 20,
        /// Height 12, pos.Y 0, height_subbox 60 puts the block at 40 and the text at 60 - (20 - 6 -
        /// 1) = 47.
        /// </summary>
        public lazy_text GetTextEntity(PointF pos, float height_subbox)
        {
            lazy_text lz_t = new lazy_text();

            PointF tpos = new PointF(Location.X + pos.X + ( Width / 2f) + HSPACETEXT, pos.Y + height_subbox - (Location.Y - (Height / 2f) - VSPACETEXT));

            lz_t.SetPointF(tpos);
            lz_t.SetText(Designator);
            lz_t.SetColor(250);
            lz_t.SetHeight(3.0f);
            lz_t.SetStyle("KTEXTSTYLE");
            return lz_t;
        }
        //-------------------
        public List<lazy_text> GetTextDops(PointF pos, float height_subbox)
        {
            // Each label gets the block's X shift and Y mirror, but its offset Y is subtracted
            // from Location.Y first, so in the output a positive offset moves the label up.
            // Example: offset Y -3, Location.Y 20, pos.Y 0, height_subbox 60 gives 60 - (20 -
            // (-3)) = 37, three units below the block at 40.
            List<lazy_text> lst_txt = new List<lazy_text>();

            for(Int32 ii = 0; ii< lstTexts.Count; ii++)
            {
                lazy_text lz_t = new lazy_text();

                PointF tpos = new PointF(Location.X + pos.X + lstTextPoints[ii].X, pos.Y + height_subbox - (Location.Y - (lstTextPoints[ii].Y))); 

                lz_t.SetPointF(tpos);
                lz_t.SetText(lstTexts[ii]);
                lz_t.SetColor(lstClrs[ii]);
                lz_t.SetHeight(lstHeights[ii]);
                lz_t.SetStyle("KTEXTSTYLE");
                lst_txt.Add(lz_t);
            }

            return (lst_txt);
        }

        public void AddTextDop(String text, PointF point, Int32 color, float height)
        {
            lstTexts.Add(text);
            lstTextPoints.Add(point);
            lstClrs.Add(color);
            lstHeights.Add(height);
        }
        //---------------------------
        public void SetTxtPoint_Top(float VertSpace)
        {
            TxtPoint = new PointF(Location.X + (Width / 2), Location.Y - VertSpace);
        }

        public void SetTxtPoint_Left(int hor_space)
        {
            TxtPoint = new PointF(Location.X + Width + hor_space, Location.Y + (Height / 2));

        }

        //---------------------------
        public DXF_ElementaryComponent(String type_comp, SizeF size, float yprop)
        {
            // The in and out points sit at fraction yprop of the height. The lists are created
            // after SetPoints, which works because the base CalcPoints does not touch them.
            TypeComp = type_comp;
            Width = size.Width;
            Height = size.Height;
            SetPoints(yprop);

            lstClrs = new List<Int32>();
            lstTextPoints = new List<PointF>();
            lstTexts = new List<string>();
            lstHeights = new List<float>();
        }

        /// <summary>
        /// Looks up size and extra labels by type name, and every recognised type uses proportion
        /// 0, so both connection points sit at Y offset 0. An unrecognised name leaves Width,
        /// Height and YProportion at zero, so the symbol has no size and both points fall on
        /// Location.
        /// </summary>
        public DXF_ElementaryComponent(String type_comp)
        {
            lstClrs = new List<Int32>();
            lstTextPoints = new List<PointF>();
            lstTexts = new List<string>();
            lstHeights = new List<float>();

            TypeComp = type_comp;

            if (TypeComp == "RELAYCONTACT" || TypeComp == "RELAYCONTACTINV")
            {
                Width = WIDTH_RELAYCONTACT;
                Height = HEIGHT_RELAYCONTACT;
                SetPoints(0);
            }
            else if (TypeComp == "CLEMMA")
            {
                Width = WIDTH_CLEMMA;
                Height = HEIGHT_CLEMMA;
                SetPoints(0);

            }
            else if (TypeComp == "KEY" || TypeComp == "KEYINV")
            {
                Width = WIDTH_KEY;
                Height = HEIGHT_KEY;
                SetPoints(0);
                AddTextDop("1", new PointF(-0.333f, -3.0f), 250, 2.5f); 
                AddTextDop("2", new PointF(WIDTH_KEY, -3.0f), 250, 2.5f);
                AddTextDop("0", new PointF(5.7219f, 1.7551f), 250, 2.5f);
                AddTextDop("1", new PointF(9.3502f, 1.8379f), 250, 2.5f);
            }
            else if (TypeComp == "RELAY_COIL")
            {
                Width = WIDTH_RELAYCOIL;
                Height = HEIGHT_RELAYCOIL;
                SetPoints(0);
                AddTextDop("A", new PointF(0.0f, -3.75f), 250, 2.5f);
                AddTextDop("B", new PointF(WIDTH_RELAYCOIL, -3.75f), 250, 2.5f);

            }
            else if (TypeComp == "CMDPORT" || TypeComp == "CMDPORTINV")
            {
                Width = WIDTH_CMDPORT;
                Height = HEIGHT_CMDPORT;
                SetPoints(0);
                AddTextDop("1", new PointF(1.6667f, 1f), 1, 2.5f);
                AddTextDop("2", new PointF(WIDTH_RELAYCOIL, 1f), 1, 2.5f);
            }
        }

        //---------------------------
        public float GetYprop()
        {
            return YProportion;
        }
        //---------------------------

        public void SetLocationFromInPoint(PointF in_point)
        {
           /*   ---- in 
                 |
                 |
              ---.
                 |
                 |
                 ---- out
              . - Designator_location 
            */
            Location = new PointF(in_point.X, in_point.Y - InPoint.Y);

        }

        //---------------------------


        // Set all Additional Properties
        public void SetPoints(float yproportion)
        {
            // The proportion must be stored before CalcPoints reads it, and SetLocationFromInPoint
            // should follow this call because it uses the computed InPoint.
            YProportion = yproportion;
            CalcPoints();
        }

        //---------------------
        public virtual void CalcPoints()
        {
            // in bottom left coord
            InPoint = new PointF(0.0f, (float)(Int32)(Height * YProportion));
            // InPoint.Y is Height * YProportion truncated to a whole number, so height 8.6153 with
            // proportion 0.5 gives 4, not 4.31; the out point sits on the right edge at the same
            // Y, keeping in and out level.
            OutPoint = new PointF(Width, InPoint.Y);
        }
        //---------------------

        public PointF GetInPoint()
        {
            return (PointRecalc(InPoint));
        }
        public PointF GetOutPoint()
        {
            return (PointRecalc(OutPoint));
        }

        private PointF PointRecalc(PointF p)
        {
            return new PointF(p.X + Location.X, p.Y + Location.Y  );
        }
        
        

        /// <summary>
        /// Returns the untruncated product, which can differ from InPoint.Y by the dropped fraction
        /// (4.31 against 4 in the example at CalcPoints).
        /// </summary>
        public float GetYINDim()
        {
            return (Height*YProportion);
        }
        //--------------------------
    }
}
