// Piece of ReportManager added for the build: the PDF fonts and images through PDFsharp 6, and the
// receive/transmit plan strings kept while the RX settings rows are built (ReportManager.RxSettings.cs).
using PdfSharp.Drawing;
using PdfSharp.Fonts;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;

namespace CommClassLib.ReportManager
{
    public partial class ReportManager
    {
        /// <summary>
        /// The report fonts come from the font resolver, set once before the first XFont is made.
        /// </summary>
        static ReportManager()
        {
            if (GlobalFontSettings.FontResolver == null)
                GlobalFontSettings.FontResolver = new ReportFontResolver();
        }

        /// <summary>
        /// Receive and transmit frequency plan strings of an HF channel block.
        /// </summary>
        public struct HFChannelParamsPayload
        {
            public string strPlanRx;
            public string strPlanTx;
        }

        /// <summary>
        /// The bitmap as a PDF image: saved as BMP (keeps its 96 dpi sizes) and loaded from the stream.
        /// </summary>
        private static XImage XImageFromBitmap(Image _image)
        {
            MemoryStream ms = new MemoryStream();
            _image.Save(ms, ImageFormat.Bmp);
            ms.Position = 0;
            return XImage.FromStream(ms);
        }

        /// <summary>
        /// Maps every font name the reports use (Verdana) to the DejaVu Sans faces of fonts-dejavu-core.
        /// </summary>
        private class ReportFontResolver : IFontResolver
        {
            const string FONT_DIR = "/usr/share/fonts/truetype/dejavu/";

            public FontResolverInfo ResolveTypeface(string familyName, bool bold, bool italic)
            {
                if (bold && italic) return new FontResolverInfo("DejaVuSans-BoldOblique");
                if (bold) return new FontResolverInfo("DejaVuSans-Bold");
                if (italic) return new FontResolverInfo("DejaVuSans-Oblique");
                return new FontResolverInfo("DejaVuSans");
            }

            public byte[] GetFont(string faceName)
            {
                return File.ReadAllBytes(FONT_DIR + faceName + ".ttf");
            }
        }
    }
}
