/*
 * Carries a graph vertex's data to event handlers in public fields. The constructor sets nothing,
 * so each field starts null or zero until the sender fills it.
 */
using System;
using System.Collections.Generic;
using CommClassLib.Graph;


namespace CommClassLib.Events
{

    public class GraphEvArgs : EventArgs
    {
        private Int32 _node_value;

        public String ID;

            public String caption;

            public RoleVertex_t role;

            public VertexTypes_t type;

            public VertexSubTypes_t subtype;

            public List<Int32> groups;

            public List<String> TxtStrings;

            public Int32 Value;

            public Object Tag;

            public Int32 Status;

            public Vertex OwnerVertex;

            /// <summary>
            /// The only property; it is backed by _node_value and is separate from the Value field.
            /// </summary>
            public Int32 NodeValue { get { return _node_value; } set { _node_value = value; } }



            public GraphEvArgs()
            {

            }
    }
}
