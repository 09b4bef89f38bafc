/*
 * Lays out one command's subbox of a relay schematic and emits it as DXF entities. SetSch builds
 * the command port, the main key group and one relay group per relay, and stacks the relay groups
 * in a column to the right. It then derives the subbox Height, positions every part and records
 * the connecting lines plus two vertical power rails. GetSchEntitiesLst turns that layout into
 * inserts, texts and polylines, mirroring Y inside Height and adding a caller's location, so
 * SetSch must run first. PathAdd and PathParse separately decode a byte-encoded path into a list
 * of key groups.
 */
using CommClassLib.Device;
using CommClassLib.ValbelorComponents;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace CommClassLib.dxf_export
{
    public class DXF_export_Subbox
    {

        DXF_ElementaryComponent EC_CmdPort;

        List<RelSchGroupClass> lst_RelGrp;

        SchGroupVisClass main_GrpVis;

        public float Width, Height;
        public PointF Location;

        Int32 NumCmd;
        Int32 NumERM;

        List<SchGroupClass> lst_SchDescriptor;

        /// <summary>
        /// Connecting lines, each a list of layout points that becomes one polyline; lst_Power1 and
        /// lst_Power2 hold the two rails.
        /// </summary>
        List<List<PointF>> lst_Points;

        List<PointF> lst_Power1;
        List<PointF> lst_Power2;

        const byte KEY_NBR_MASK = 0x3F;	/* key number manifest */

        PointF InPower1;
        PointF OutPower1;
        PointF InPower2;
        PointF OutPower2;

        private int StartIndex = 100;

        //

        public DXF_export_Subbox()
        {
            NumCmd = 0;
            lst_SchDescriptor = new List<SchGroupClass>();

            lst_RelGrp = new List<RelSchGroupClass>();

            lst_Points = new List<List<PointF>>();

            lst_Power2 = new List<PointF>();
            lst_Power1 = new List<PointF>();
        }

        /// <summary>
        /// Returns 1 whatever the logic type, and both CalcSize and SetLocationFromInPoint of the
        /// main group receive this value.
        /// </summary>
        int GetNumColumns(ValbelorComponents.LogicTypes lt)
        {
            return 1;
        }

        public int GetNumCmd()
        {
            return this.NumCmd;
        }
        public int GetNumERM()
        {
            return this.NumERM;
        }

        /// <summary>
        /// Must be called before GetSchEntitiesLst, which dereferences main_GrpVis and EC_CmdPort.
        /// Calling it again appends more relay groups, lines and rail points to the existing lists.
        /// </summary>
        public void SetSch(ExCommand cmd, float space, List<string> key_short_name)
        {
            string cmd_name = (cmd.Inverted == false) ? "CMDPORT" : "CMDPORTINV";

            EC_CmdPort = new DXF_ElementaryComponent(cmd_name);
            // The designator is a fixed prefix followed by the command number.
            String d = "ВХ" + cmd.Num.ToString();
            EC_CmdPort.Designator = d;

            // set main_GrpVis
            main_GrpVis = new SchGroupVisClass(cmd, 0, key_short_name);

            SizeF grp_size = main_GrpVis.CalcSize(GetNumColumns(main_GrpVis.LogicType), space);
            // set all relay EC
            List<PointF> lstRelayYPoint = new List<PointF>();
            List<SizeF> lstRelayGrpSize = new List<SizeF>();

            // Each relay group starts one space below the bottom of the previous one. Example:
            // space 5 and group heights 20 and 30 give in-point Y values 0 + 0 + 5 = 5 and 5 + 20
            // + 5 = 30.
            for (int i = 0; i < cmd.Relays.Count; i++)
            {
                ExRelay relay = cmd.Relays[i];
                RelSchGroupClass rel_grp = new RelSchGroupClass(relay, 0f, 0f, 0f, 0f, key_short_name);
                lst_RelGrp.Add(rel_grp);

                // input points
                SizeF cur_Size = rel_grp.CalcSize(space);

                SizeF prev_Size = SizeF.Empty; ;

                if (i > 0)
                {
                    prev_Size = lstRelayGrpSize[i - 1];
                }

                lstRelayGrpSize.Add(cur_Size);

                // X is the left margin 2*space, the port width, a gap and the main group width, so
                // every relay group shares the same in-point X.
                PointF cur_relpoint = new PointF(2 * space + (EC_CmdPort.Width) + space + grp_size.Width, 0);

                if (i > 0)
                {
                    cur_relpoint.Y = lstRelayYPoint[i - 1].Y;
                }
                cur_relpoint.Y += prev_Size.Height + space;

                lstRelayYPoint.Add(cur_relpoint);
            }
            // Height covers the tallest of the port, the main group and the bottom of the last
            // relay group, plus a margin of 10; in the example above the relay column ends at 30 +
            // 30 = 60, giving Height 70 if it is the tallest.
            float max_height;
            max_height = EC_CmdPort.Height;

            max_height = Math.Max(max_height, grp_size.Height);
            if (lst_RelGrp.Count > 0)
            {
                max_height = Math.Max(max_height, lstRelayYPoint[lstRelayYPoint.Count - 1].Y + lstRelayGrpSize[lstRelayGrpSize.Count - 1].Height);
            }

            Height = max_height + 10.0f;
            //-------------------------------
            for (int i = 0; i < this.lst_RelGrp.Count; i++)
            {
                RelSchGroupClass rgrp = lst_RelGrp[i];
                rgrp.SetLocationFromInPoint(lstRelayYPoint[i], space);
            }

            // The port and main group are centred at max_height / 2; the type-name constructor set
            // the port's in point at offset 0, so its Location is exactly this point.
            EC_CmdPort.SetLocationFromInPoint(new PointF(2 * space, max_height / 2));
            EC_CmdPort.SetTxtPoint_Top(2.0f);

            //----------------------------------
            main_GrpVis.SetLocationFromInPoint(new PointF(2 * space + EC_CmdPort.Width + space, max_height / 2), GetNumColumns(main_GrpVis.LogicType), space, 2);

            // adding points for connections
            List<PointF> line1 = new List<PointF>();
            // line1 joins the port output to the main group input; line2 runs from the port input
            // left to X 4, where the first power rail lies.
            line1.Add(EC_CmdPort.GetOutPoint());
            line1.Add(main_GrpVis.GetInPoint());


            List<PointF> line2 = new List<PointF>();
            line2.Add(EC_CmdPort.GetInPoint());
            line2.Add(new PointF(4, EC_CmdPort.GetInPoint().Y));

            lst_Points.Add(line1);
            lst_Points.Add(line2);

            // Each relay group is fed by an L-shaped path: horizontally from the main group output
            // to the relay's in-point X, then vertically to its in point.
            for (int i = 0; i < lst_RelGrp.Count; i++)
            {
                RelSchGroupClass rgrp = this.lst_RelGrp[i];

                PointF p_out = main_GrpVis.GetOutPoint();
                PointF p_rel_in = rgrp.GetInPoint();

                List<PointF> lineX1 = new List<PointF>();

                lineX1.Add(p_out);
                lineX1.Add(new PointF(p_rel_in.X, p_out.Y));

                List<PointF> lineX2 = new List<PointF>();
                lineX2.Add(new PointF(p_rel_in.X, p_out.Y));
                lineX2.Add(p_rel_in);


                lst_Points.Add(lineX1);
                lst_Points.Add(lineX2);
            }


            // Rails at fixed X positions 4 and 144, spanning the subbox from Y 0 to Height.
            lst_Power1.Add(new PointF(4, 0));
            lst_Power1.Add(new PointF(4, this.Height));

            lst_Power2.Add(new PointF(144, 0));
            lst_Power2.Add(new PointF(144, this.Height));

        }

        /// <summary>
        /// The power getters offset their points by this subbox's Location.
        /// </summary>
        PointF PointRecalc(PointF p)
        {
            return new PointF(p.X + Location.X, p.Y + Location.Y);
        }
        public PointF GetInPower1Point()
        {
            return (PointRecalc(this.InPower1));
        }
        public PointF GetInPower2Point()
        {
            return (PointRecalc(this.InPower2));
        }

        public PointF GetOutPower1Point()
        {
            return (PointRecalc(this.OutPower1));
        }
        public PointF GetOutPower2Point()
        {
            return (PointRecalc(this.OutPower2));
        }

        /*
         * PathAdd
         * а так же парсинг функции(PathParse) для расчета пути ВХ команды:
         * каждая группа начинается с байта, у которого биты 7-6 - тип логики,
         * младшие биты - число клемм в группе; за ним следуют номера клемм.
         * Байт 0xFF - конец пути.
         */

        public void PathAdd(Byte num_cmd, Byte erm_num, Byte[] arr_sch, Byte pref)
        {
            // Stores the command and ERM numbers, then decodes arr_sch into lst_SchDescriptor;
            // GetSchEntitiesLst emits nothing unless the command number is below 255.
            NumERM = erm_num;
            NumCmd = num_cmd;
            PathParse(arr_sch, erm_num, pref);
        }
        /// <summary>
        /// Order-insensitive match: same logic type, same key count, and each key of the first
        /// group found in the second. Duplicates are not counted, so with equal counts keys [1, 1]
        /// match [1, 2].
        /// </summary>
        bool SchComparsion(SchGroupClass sch_grp1, SchGroupClass sch_grp2)
        {
            bool EQ = true;

            if (sch_grp1.KeysNum.Count == sch_grp2.KeysNum.Count && sch_grp1.LogicType == sch_grp2.LogicType)
            {
                for (int i = 0; i < sch_grp1.KeysNum.Count; i++)
                {
                    int iii = sch_grp2.KeysNum.FindIndex(ltemp => ltemp == sch_grp1.KeysNum[i]);
                    if (iii == -1)
                    {
                        EQ = false;
                        break;
                    }
                }
            }
            else
            {
                EQ = false;
            }

            return EQ;
        }


        /// <summary>
        /// Parses the first group into sch_zero (id -1), then up to 24 more until a 0xFF byte; the
        /// array must hold 0xFF before the data ends, or indexing runs past it. A leading 0xFF
        /// leaves sch_zero empty, and the loop stops at once because SchParse does not advance on
        /// 0xFF. The result counts groups from earlier calls too, since the list is never cleared.
        /// </summary>
        public bool PathParse(Byte[] sw_str, Byte erm_num, Byte pref)
        {
            int index = 0;
            SchGroupClass sch_zero = new SchGroupClass(-1);
            sch_zero.NumERM = erm_num;
            sch_zero.ntwrkPrefixMod = pref;
            index = this.SchParse(sw_str, index, sch_zero);
            if (sch_zero.LogicType == LogicTypes.NOKEYS)
            {
                sch_zero.KeysNum.Clear();
                sch_zero.NumKeys = 0;
            }
            lst_SchDescriptor.Add(sch_zero);

            int ii;
            for (ii = 0; ii < 24; ii++)
            {
                if (sw_str[index] == 0xFF)
                {
                    break;
                }
                SchGroupClass sch_grp = new SchGroupClass(ii);
                sch_grp.NumERM = erm_num;
                sch_grp.ntwrkPrefixMod = pref;
                
                index = this.SchParse(sw_str, index, sch_grp);
                // Groups decoded with logic type 0 are dropped; later groups identical to the
                // first, or of type NOKEYS, are kept with their keys cleared.
                if (sch_grp.LogicType != 0)
                {
                    if (SchComparsion(sch_zero, sch_grp) || sch_grp.LogicType == LogicTypes.NOKEYS)
                    {
                        sch_grp.KeysNum.Clear();
                        sch_grp.NumKeys = 0;
                    }
                    lst_SchDescriptor.Add(sch_grp);

                }
            }
            return (lst_SchDescriptor.Count > 1);
        }
        // парсинг группы ключей в группе - не более 255
        public int SchParse(Byte[] sw_str, int index, SchGroupClass sch_grp)
        {
            // Reads one header byte and that many key bytes, returning the index just past them;
            // on 0xFF it sets NumKeys to 0, leaves the logic type and returns the index unchanged.
            // Example: bytes 0x83, 5, 6, 7 at index 0 give type 2 and keys 5, 6, 7, and the call
            // returns 4.
            if (sw_str[index] != 0xFF)
            {
                sch_grp.LogicType = L_Type_Get(sw_str[index]);
                sch_grp.NumKeys = Key_Nbr_Get(sw_str[index++]);
                for (int i = 0; i < sch_grp.NumKeys; i++)
                {
                    sch_grp.KeyAdd(sw_str[index++]);
                }
            }
            else
            {
                sch_grp.NumKeys = 0;
            }
            return index;
        }

        // определить тип по sym
        public LogicTypes L_Type_Get(Byte sym)
        {
            // The top two bits select one of four values; 0xC5 gives 3.
            Byte lt = (Byte)((sym & 0xC0) >> 6);
            return ((LogicTypes)lt);
        }

        // определить номер клеммы по sym
        public Byte Key_Nbr_Get(Byte sym)
        {
            // Only the low four bits are kept, so a group holds at most 15 keys; 0xC5 gives 5.
            Byte key_nbr = (Byte)(sym & 0x0F);
            return key_nbr;
        }

        /// <summary>
        /// Requires SetSch to have run and each relay group to have at least two clemma components.
        /// Every element goes through the height_subbox overloads with this Height, so layout Y is
        /// mirrored and location is added. Polylines receive the stored point lists themselves, and
        /// SetShift rewrites those lists in place.
        /// </summary>
        public List<DXF_entity> GetSchEntitiesLst(PointF location)
        {
            List<DXF_entity> lstEntt = new List<DXF_entity>();

            if (this.NumCmd < 255)
            {
                // Points for line-connects
                foreach (var l_point in this.main_GrpVis.lst_Points)
                {
                    lazy_polyline new_poly = new lazy_polyline();
                    new_poly.SetLstPoints(l_point);
                    new_poly.SetShift(location, this.Height);
                    new_poly.SetColor(0x05);
                    new_poly.SetThickness(0.4f);
                    lstEntt.Add(new_poly);
                }


                foreach (var j3row in lst_RelGrp)
                {
                    // columns keys                    
                    foreach (var key in j3row.SchGrp.lEC_Keys)
                    {
                        lstEntt.Add(key.GetEntity(location, Height));
                        lstEntt.Add(key.GetTextEntity(location, Height));
                        lstEntt.AddRange(key.GetTextDops(location, Height).ToArray());
                    }

                    // Points for line-connects
                    foreach (var l_point in j3row.lst_Points)
                    {
                        lazy_polyline new_poly = new lazy_polyline();
                        new_poly.SetLstPoints(l_point);
                        new_poly.SetShift(location, this.Height);
                        new_poly.SetColor(0x05);
                        new_poly.SetThickness(0.4f);
                        lstEntt.Add(new_poly);
                    }

                    // relaycoil

                    lstEntt.Add(j3row.EC_RelayCoil.GetEntity(location, Height));
                    lstEntt.Add(j3row.EC_RelayCoil.GetTextEntity(location, Height));
                    lstEntt.AddRange(j3row.EC_RelayCoil.GetTextDops(location, Height).ToArray());

                    // relaycontact
                    lstEntt.Add(j3row.ClemmGrp.EC_RelayContact.GetEntity(location, Height));
                    lstEntt.Add(j3row.ClemmGrp.EC_RelayContact.GetTextEntity(location, Height));

                    // clemm
                    lstEntt.Add(j3row.ClemmGrp.lEC_clemma[0].GetEntity(location, Height));
                    lstEntt.Add(j3row.ClemmGrp.lEC_clemma[0].GetTextEntity(location, Height));

                    lstEntt.Add(j3row.ClemmGrp.lEC_clemma[1].GetEntity(location, Height));
                    lstEntt.Add(j3row.ClemmGrp.lEC_clemma[1].GetTextEntity(location, Height));
                }

                // Points for line-connects
                foreach (var l_point in lst_Points)
                {
                    lazy_polyline new_poly = new lazy_polyline();
                    new_poly.SetLstPoints(l_point);
                    new_poly.SetShift(location, this.Height);
                    new_poly.SetColor(5);
                    new_poly.SetThickness(0.4f);
                    lstEntt.Add(new_poly);
                }

                // power1
                if (this.lst_Power1.Count > 0)
                {
                    lazy_polyline new_poly = new lazy_polyline();
                    new_poly.SetLstPoints(lst_Power1);
                    new_poly.SetShift(location, this.Height);
                    new_poly.SetColor(30);
                    new_poly.SetThickness(0.4f);
                    lstEntt.Add(new_poly);
                }

                // power2
                if (this.lst_Power2.Count > 0)
                {
                    lazy_polyline new_poly = new lazy_polyline();
                    new_poly.SetLstPoints(lst_Power2);
                    new_poly.SetShift(location, this.Height);
                    new_poly.SetColor(30);
                    new_poly.SetThickness(0.4f);
                    lstEntt.Add(new_poly);
                }



                // key in GRPVIS
                foreach (var key in main_GrpVis.lEC_Keys)
                {
                    lstEntt.Add(key.GetEntity(location, Height));
                    lstEntt.Add(key.GetTextEntity(location, Height));
                    lstEntt.AddRange(key.GetTextDops(location, Height).ToArray());
                }

                // cmdport
                lstEntt.Add(EC_CmdPort.GetEntity(location, Height));
                lstEntt.Add(EC_CmdPort.GetTextEntity(location, Height));
                lstEntt.AddRange(EC_CmdPort.GetTextDops(location, Height).ToArray());


            }//------------------------------------------------

            return lstEntt;
        }

        public void SetSubboxStartIndex(int start_index)
        {
            StartIndex = start_index;
        }

    }
}
