/*
 * Holds fixed element sizes, text spacing and page margins for the DXF schematic export; being an
 * internal static class, only this assembly can read them.
 */
namespace CommClassLib.dxf_export
{
    static class DxfSchConsts
    {
        public const float WIDTH_CLEMMA = 2.4301f;
        public const float HEIGHT_CLEMMA = 2.4301f;
        public const float WIDTH_CMDPORT = 12;
        public const float HEIGHT_CMDPORT = 7;
        public const float WIDTH_KEY = 16;
        public const float HEIGHT_KEY = 8.6153f;
        public const float WIDTH_RELAYCOIL = 10;
        public const float HEIGHT_RELAYCOIL = 12;
        public const float WIDTH_RELAYCONTACT = 12;
        public const float HEIGHT_RELAYCONTACT = 4;
        /// <summary>
        /// Unlike its neighbours this is an int, so int-only arithmetic with it truncates:
        /// TXT_HSPACE / 4 is 0, not 0.5.
        /// </summary>
        public const int TXT_HSPACE = 2;
        public const float TXT_VSPACE = 2;
        public const float WIDTH_SPACE = 12;
        public const float HEIGHT_SPACE = 12;
        public const float TOP_MARGIN = 10;
        public const float RIGHT_MARGIN = 10;
        public const float BOTTOM_MARGIN = 10;
    }
}
