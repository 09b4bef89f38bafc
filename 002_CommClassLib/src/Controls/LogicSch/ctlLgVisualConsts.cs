/*
 * Layout values for the logic scheme view, with five columns left to right at X 0, 116, 232, 306
 * and 422. Each X equals the previous X plus that column's width plus 32: 0 + 84 + 32 = 116, and
 * 232 + 42 + 32 = 306.
 */
using System;

namespace CommClassLib.Controls.LogicSch
{
    public static class ctlLgVisualConsts
    {
        public const Int32 InputSrcX = 0;
        public const Int32 InputSrcY = 0;

        public const Int32 InputKeyX = 116;
        public const Int32 InputKeyY = 0;

        public const Int32 LogicX = 232;
        public const Int32 LogicY = 0;

        public const Int32 OutputKeyX = 306;
        public const Int32 OutputKeyY = 0;

        public const Int32 OutputSrcX = 422;
        public const Int32 OutputSrcY = 0;

        public const Int32 LogicWidht = 42;
        public const Int32 LogicHeight = 0;

        public const Int32 ElementWidht = 84;
        public const Int32 ElementHeight = 32;

        public const Int32 GateIndentX = 0;
        public const Int32 GateIndentY = 32;


    }
}
