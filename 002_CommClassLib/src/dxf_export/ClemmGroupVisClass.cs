using System;
using System.Collections.Generic;
using System.Drawing;

namespace CommClassLib.dxf_export
{
    /// <summary>
    /// Output part of a relay circuit: the relay contact on the upper wire leading to the first
    /// terminal, and the return wire from the input down to the second terminal below it.
    /// </summary>
    class ClemmGroupVisClass
    {
        public DXF_ElementaryComponent EC_RelayContact;

        public List<DXF_ElementaryComponent> lEC_clemma;

        public List<List<PointF>> lst_Points;

        private PointF Location;

        private float YINDim;    // Отступ входной точки от верхнего левого угла
        private float FactWidth;
        private float FactHeight;

        public ClemmGroupVisClass(SchGroupClass SchDescriptor, float yp_relaycontact, float yp_clemma)
        {
            Init(SchDescriptor.Inverted ? "RELAYCONTACTINV" : "RELAYCONTACT", SchDescriptor.NumRelay, "",
                yp_relaycontact, yp_clemma);
        }

        public ClemmGroupVisClass(Device.ExRelay rel, float yp_relaycontact, float yp_clemma)
        {
            string prefix = (rel.Parent != null) ? "C" + rel.Parent.Module.ToString() + "-" : "";
            Init(rel.Closed ? "RELAYCONTACTINV" : "RELAYCONTACT", rel.Num, prefix, yp_relaycontact, yp_clemma);
        }

        private void Init(string contact_type, int num_relay, string clemm_prefix, float yp_relaycontact, float yp_clemma)
        {
            lst_Points = new List<List<PointF>>();

            EC_RelayContact = new DXF_ElementaryComponent(contact_type);
            EC_RelayContact.SetPoints(yp_relaycontact);
            EC_RelayContact.Designator = "KL" + ValbelorComponents.Numeration.GetNameRelay(num_relay);

            int clemm1 = 0, clemm2 = 0;
            ValbelorComponents.Numeration.GetClemNumFromRelNum(num_relay, ref clemm1, ref clemm2);

            lEC_clemma = new List<DXF_ElementaryComponent>();
            foreach (int num in new int[] { clemm1, clemm2 })
            {
                DXF_ElementaryComponent ec = new DXF_ElementaryComponent("CLEMMA");
                ec.SetPoints(yp_clemma);
                ec.Designator = clemm_prefix + num.ToString();
                lEC_clemma.Add(ec);
            }
        }

        /// <summary>
        /// Width = space + contact + space + terminal; height = upper row + space + lower terminal.
        /// </summary>
        public SizeF CalcSize(float space)
        {
            YINDim = Math.Max(EC_RelayContact.GetYINDim(), lEC_clemma[0].GetYINDim());
            float below = Math.Max(EC_RelayContact.Height - EC_RelayContact.GetYINDim(),
                lEC_clemma[0].Height - lEC_clemma[0].GetYINDim());

            FactWidth = space + EC_RelayContact.Width + space + lEC_clemma[0].Width;
            FactHeight = YINDim + below + space + lEC_clemma[1].Height;

            return new SizeF(FactWidth, FactHeight);
        }

        public float GetYINDim()
        {
            return YINDim;
        }

        /// <summary>
        /// CalcSize must run first (YINDim). Places the contact and the terminals and builds the wires.
        /// </summary>
        public void SetLocationFromInPoint(float space, PointF inPoint)
        {
            Location = new PointF(inPoint.X, inPoint.Y - YINDim);

            float xp = inPoint.X + space;
            EC_RelayContact.SetLocationFromInPoint(new PointF(xp, inPoint.Y));
            EC_RelayContact.SetTxtPoint_Top(2);
            xp += EC_RelayContact.Width + space;

            lEC_clemma[0].SetLocationFromInPoint(new PointF(xp, inPoint.Y));
            float y_low = Location.Y + FactHeight - lEC_clemma[1].Height + lEC_clemma[1].GetYINDim();
            lEC_clemma[1].SetLocationFromInPoint(new PointF(xp, y_low));
            foreach (DXF_ElementaryComponent ec in lEC_clemma)
            {
                ec.SetTxtPoint_Left(1);
            }

            lst_Points = new List<List<PointF>>();
            // Вход к контакту реле
            lst_Points.Add(new List<PointF> { inPoint, EC_RelayContact.GetInPoint() });
            // Контакт реле к первой клемме
            lst_Points.Add(new List<PointF> { EC_RelayContact.GetOutPoint(), lEC_clemma[0].GetInPoint() });
            // Обратный провод ко второй клемме
            lst_Points.Add(new List<PointF> { inPoint, new PointF(inPoint.X, lEC_clemma[1].GetInPoint().Y), lEC_clemma[1].GetInPoint() });
        }
    }
}
