/*
 * Holds the extension names for the program's device files, each in a bare form and a dotted form.
 */
using System.CodeDom;
using CommClassLib.Utils;
using CommClassLib.Containers;

namespace CommClassLib.Containers
{
    public static class DevFilesExt
    {
        /// <summary>
        /// Each Dot constant is built by concatenation at compile time, so it is always a dot
        /// followed by its bare partner.
        /// </summary>
        public const string Conf = "kedr2conf";
        public const string DotConf = "." + Conf;

        public const string Event = "kedr2evnt";
        public const string DotEvent = "." + Event;

        public const string Sch = "kedr2sch";
        public const string DotSch = "." + Sch;

        public const string Rout = "kedr2rout";
        public const string DotRout = "." + Rout;

        public const string Pdf = "pdf";
        public const string DotPdf = "." + Pdf;

                public const string Bmp = "bmp";
        public const string DotBmp = "." + Bmp;
    }
}
