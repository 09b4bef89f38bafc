/*
 * A directed edge between two graph vertices, holding its endpoints, a numeric value and the brush
 * it is drawn with.
 */
using System.Linq;
using System.Drawing; 

namespace CommClassLib.Graph
{
    public class Pair
    {
        public Vertex from;
        public Vertex to;
        public float value;
        public SolidBrush brush;
        public Pair(Vertex _from, Vertex _to, SolidBrush _brush)
        {
            from = _from;
            to = _to;
            brush = _brush;
        }
        public Pair()
        {

        }
    }
}
