/*
 * Holds one shared set of images, rasterised from SVG resources in SchRes. All eight are rendered
 * when Instance is first read. The schematic controls take their sizes and column offsets from
 * these images, so changing an SVG changes the layout.
 */
using CommClassLib.SchEditor;

using System.Drawing;
using System.IO;

using Svg;

namespace CommClassLib.Controls.ExSch
{
    public class ctlExPrerenders
    {
        public Image Key;
        public Image KeyInv;
        public Image CmdPort;
        public Image CmdPortInv;
        public Image RelayCoil;
        public Image RelayContact;
        public Image RelayContactCls;
        public Image Clemma;

        #region Instance
        static ctlExPrerenders _Instance;
        public static ctlExPrerenders Instance
        {
            get
            {
                // The instance is created on first access and reused after that, so each SVG is
                // parsed only once.
                if (_Instance == null)
                {
                    _Instance = new ctlExPrerenders();
                }
                return _Instance;
            }
        }

        private ctlExPrerenders()
        {
            Key = RenderSVG(SchRes.key);
            KeyInv = RenderSVG(SchRes.keyinv);
            CmdPort = RenderSVG(SchRes.cmdport);
            CmdPortInv = RenderSVG(SchRes.cmdportinv);
            RelayCoil = RenderSVG(SchRes.RelayCoil);
            RelayContact = RenderSVG(SchRes.relaycontact);
            RelayContactCls = RenderSVG(SchRes.relaycontactcls);
            Clemma = RenderSVG(SchRes.clemma);
        }
        #endregion

        private Image RenderSVG(byte[] data)
        {
            // The stream is disposed once the SVG library has parsed the document. Only the parsed
            // document is used for drawing.
            var stream = new MemoryStream(data);
            var doc = SvgDocument.Open<SvgDocument>(stream);
            stream.Dispose();
            return doc.Draw();
        }
    }
}
