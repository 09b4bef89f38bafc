/*
 * Builds the DXF drawing geometry for one relay circuit: a group of key contacts, the relay coil
 * and the coil's terminal group, laid out left to right along one shared horizontal input line.
 * CalcSize combines the sizes of the three parts and fixes the input-line offset and the local in
 * and out points. SetLocationFromInPoint calls it, places each part in absolute coordinates, then
 * collects the wiring polylines into lst_Points and the negative-bus points into lst_Neg. The in,
 * out and power point accessors give meaningful results only after SetLocationFromInPoint has run.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;

namespace CommClassLib.dxf_export
{
    class RelSchGroupClass
    {
        public ValbelorComponents.LogicTypes LogicType;

        public SchGroupVisClass SchGrp;

        public ClemmGroupVisClass ClemmGrp;

        /// <summary>
        /// Relay coil block; its designator is "KL" followed by the name the numeration gives for
        /// the relay number.
        /// </summary>
        public DXF_ElementaryComponent EC_RelayCoil;

        /// <summary>
        /// Local coordinates relative to the group's top-left corner, set by CalcSize; GetInPoint
        /// and GetOutPoint shift them by Location.
        /// </summary>
        public PointF InPoint;
        public PointF OutPoint;

        /// <summary>
        /// Absolute point one gap right of the coil output where the coil joins the power bus;
        /// GetInNegPoint returns it without any shift.
        /// </summary>
        public PointF InPowerPoint;

        private int NumColumns = 0;
        private float Space;
        private float FactWidth;
        private float FactHeight;

        /// <summary>
        /// Distance from the group's top edge down to the shared input line, the largest such
        /// distance among the three parts.
        /// </summary>
        private float YINDim;

        public List<List<PointF>> lst_Points;

        public List<PointF> lst_Neg;

        /// <summary>
        /// Absolute top-left corner of the group, set by SetLocationFromInPoint.
        /// </summary>
        private PointF Location;

        private float Yp_key;

        public RelSchGroupClass(SchGroupClass SchDescriptor, float yp_key, float yp_relaycontact, 
            float yp_clemma, float yp_relay_coil)
        {
            Yp_key = yp_key;

            LogicType = SchDescriptor.LogicType;

            SchGrp = new SchGroupVisClass(SchDescriptor, yp_key);
            ClemmGrp = new ClemmGroupVisClass(SchDescriptor, yp_relaycontact, yp_clemma);
            EC_RelayCoil = new DXF_ElementaryComponent("RELAY_COIL");

            string desg = "KL" + ValbelorComponents.Numeration.GetNameRelay(SchDescriptor.NumRelay);
            EC_RelayCoil.Designator = desg;

            lst_Neg = new List<PointF>();
        }

        public RelSchGroupClass(SchGroupClass SchDescriptor, float yp_key, float yp_relaycontact,
            float yp_clemma, float yp_relay_coil, List<string> key_short_name)
        {
            Yp_key = yp_key;

            LogicType = SchDescriptor.LogicType;

            SchGrp = new SchGroupVisClass(SchDescriptor, yp_key, key_short_name);
            ClemmGrp = new ClemmGroupVisClass(SchDescriptor, yp_relaycontact, yp_clemma);
            EC_RelayCoil = new DXF_ElementaryComponent("RELAY_COIL");

            string desg = "KL" + ValbelorComponents.Numeration.GetNameRelay(SchDescriptor.NumRelay);
            EC_RelayCoil.Designator = desg;

            lst_Neg = new List<PointF>();
        }

        /// <summary>
        /// Maps the relay's Or and And logic to OR and AND; any other logic stays NONE.
        /// </summary>
        public RelSchGroupClass(Device.ExRelay rel, float yp_key, float yp_relaycontact,
            float yp_clemma, float yp_relay_coil, List<string> key_short_name)
        {
            LogicType = ValbelorComponents.LogicTypes.NONE;
            if (rel.Logic == Utils.LogicTypes.Or)
            {
                LogicType = ValbelorComponents.LogicTypes.OR;
            } else if (rel.Logic == Utils.LogicTypes.And)
            {
                LogicType = ValbelorComponents.LogicTypes.AND;
            }

            Yp_key = yp_key;

            SchGrp = new SchGroupVisClass(rel, yp_key, key_short_name);
            ClemmGrp = new ClemmGroupVisClass(rel, yp_relaycontact, yp_clemma);
            EC_RelayCoil = new DXF_ElementaryComponent("RELAY_COIL");

            string desg = "KL" + ValbelorComponents.Numeration.GetNameRelay(rel.Num);
            EC_RelayCoil.Designator = desg;

            lst_Neg = new List<PointF>();
        }

        private int GetNumColumns()
        {
            // Пока только для одной колонки
            return 1;
        }

        public float GetYINDim()
        {
            return YINDim;
        }

        /// <summary>
        /// Converts a point local to the group into absolute drawing coordinates by adding
        /// Location.
        /// </summary>
        private PointF PointRecalc(PointF p)
        {
            return new PointF(p.X + Location.X, p.Y + Location.Y);
        }

        public PointF GetInNegPoint()
        {
            return new PointF(InPowerPoint.X, InPowerPoint.Y);
        }

        /// <summary>
        /// Because Location.Y is in_point.Y minus YINDim and the local InPoint is (0, YINDim), this
        /// returns the in_point given to SetLocationFromInPoint: for in_point (100, 50) and YINDim
        /// 12, Location is (100, 38) and the result is (100, 50).
        /// </summary>
        public PointF GetInPoint()
        {
            return PointRecalc(InPoint);
        }

        public PointF GetOutPoint()
        {
            return PointRecalc(OutPoint);
        }


        public void SetLocationFromInPoint(PointF in_point, float space)
        {
            SizeF groupsize = SchGrp.CalcSize(GetNumColumns(), space);
            SizeF clemmsize = ClemmGrp.CalcSize(space);
            // CalcSize is needed here for its side effects: it sets YINDim, FactHeight, InPoint
            // and OutPoint, which the Location line and the negative bus below depend on.
            SizeF recsize = CalcSize(space);

            // Shifting up by YINDim puts the group's input line exactly at in_point.Y.
            Location = new PointF(in_point.X, in_point.Y - YINDim);

            // Координаты контактов
            float xp = in_point.X;
            float yp = in_point.Y;
            SchGrp.SetLocationFromInPoint(new PointF(xp, yp),
                GetNumColumns(), space, 2);
            // Advance past the key group plus one gap so the coil starts on the same input line.
            xp += groupsize.Width + space;

            // Обмотка реле
            EC_RelayCoil.SetLocationFromInPoint(new PointF(xp, yp));
            // The terminal group starts two gaps right of the coil and is aligned to the coil's
            // output height.
            xp += EC_RelayCoil.Width + 2 * space;

            // Клеммы обмоток
            ClemmGrp.SetLocationFromInPoint(space, new PointF(
                xp,
                EC_RelayCoil.GetOutPoint().Y));

            // Установим набор линий:
            lst_Points = new List<List<PointF>>();
            // Линии от контактов
            foreach (List<PointF> l in SchGrp.lst_Points)
            {
                lst_Points.Add(l);
            }
            // Обмотка реле к контактам
            List<PointF> new_line = new List<PointF>();
            new_line.Add(SchGrp.GetOutPoint());
            new_line.Add(EC_RelayCoil.GetInPoint());
            lst_Points.Add(new_line);

            // Линия к шине питания обмотки
            new_line = new List<PointF>();
            PointF p = EC_RelayCoil.GetOutPoint();
            new_line.Add(p);
            // The power line runs right by one gap, then vertically to the coil's top edge (its
            // Location.Y); the corner p2 becomes InPowerPoint.
            PointF p2 = new PointF(p.X+space, p.Y);
            new_line.Add(p2);
            PointF p3 = new PointF(p2.X, EC_RelayCoil.Location.Y);
            new_line.Add(p3);

            InPowerPoint = p2;

            lst_Points.Add(new_line);

            // The negative bus runs vertically from y 0 to FactHeight at the power tap x.
            // FactHeight is the group's height, set by the CalcSize call above.
            lst_Neg.Add(new PointF(InPowerPoint.X, 0));
            lst_Neg.Add(new PointF(InPowerPoint.X, FactHeight));

            // Линии от клемм
            foreach (List<PointF> l in ClemmGrp.lst_Points)
            {
                lst_Points.Add(l);
            }

            // Подпись обмотки
            EC_RelayCoil.SetTxtPoint_Top(2);
        }

        public SizeF CalcSize(float space)
        {
            SizeF groupsize, clemmsize;
            SizeF recsize = new SizeF();

            groupsize = SchGrp.CalcSize(GetNumColumns(), space);
            clemmsize = ClemmGrp.CalcSize(space);

            // Width is the three parts plus five gaps: one before the keys, one between keys and
            // coil, two between coil and terminals and one after.
            recsize.Width = space + groupsize.Width + space + EC_RelayCoil.Width +
                2 * space + clemmsize.Width + space;

            YINDim = Math.Max(Math.Max(SchGrp.GetYINDim(), ClemmGrp.GetYINDim()),
                EC_RelayCoil.GetYINDim());
            // h1 is the largest extent below the input line among the parts, so lining up all
            // inputs needs YINDim above and h1 below. Example: keys 20 high with offset 10,
            // terminals 30 with 5 and coil 16 with 8 give YINDim 10, h1 = max(10, 25, 8) = 25 and
            // height 35.
            float h1 = Math.Max(groupsize.Height - SchGrp.GetYINDim(),
                Math.Max(clemmsize.Height - ClemmGrp.GetYINDim(),
                         EC_RelayCoil.Height - EC_RelayCoil.GetYINDim()));
            recsize.Height = h1 + YINDim;
            FactHeight = recsize.Height;

            // The local in and out points sit on the left and right edges at the input-line
            // height.
            InPoint = new PointF(0, YINDim);
            OutPoint = new PointF(recsize.Width, YINDim);

            return recsize;
        }

    }
}
