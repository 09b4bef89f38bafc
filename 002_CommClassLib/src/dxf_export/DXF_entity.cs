/*
 * Base for entities written into a DXF ENTITIES section: subclasses return alternating group-code
 * and value lines from GetGrpCodes, using the handle, colour and linetype held here.
 */
using System.Collections.Generic;

namespace CommClassLib.dxf_export
{
    public abstract class DXF_entity
    {
                
        public struct group
        {
            public string GroupCode;
            public string GroupValue;
        }

        public List<group> lst_Groups;

        /// <summary>
        /// Written as the entity handle (group 5); every entity gets 100 unless SetDescriptor
        /// changes it.
        /// </summary>
        protected int Descriptor = 100;
        protected int dxf_Color = 0;
        protected string dxf_LineType = "Continuous";
        protected DXF_entity()
        {
        }
        public abstract List<string> GetGrpCodes();
        public void SetDescriptor(int descr)
        {
            Descriptor = descr;
        }
        public void SetColor(int clr)
        {
            dxf_Color = clr;
        }
        public void SetLinetype(string linetype)
        {
            dxf_LineType = linetype;
        }
    }
}
