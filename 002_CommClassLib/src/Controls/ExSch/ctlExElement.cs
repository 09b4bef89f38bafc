/*
 * Abstract base for schematic parts: each exposes PointIn and PointOut, the points in parent
 * coordinates where ctlExLines attaches wires.
 */
using System.Drawing;
using System.Windows.Forms;

namespace CommClassLib.Controls.ExSch
{
    public abstract class ctlExElement : Control
    {
        internal ctlExPrerenders Prerenders = ctlExPrerenders.Instance;

        public abstract Point PointIn { get; }
        public abstract Point PointOut { get; }

        public ctlExElement()
        {
        }
    }
}
