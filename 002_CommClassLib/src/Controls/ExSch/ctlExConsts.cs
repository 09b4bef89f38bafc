/*
 * Integer layout values for the ExSch controls: X positions of four columns ascending 30, 110, 210
 * and 350, plus line widths, vertical offsets, key label height and indents.
 */
using System;

namespace CommClassLib.Controls.ExSch
{
    static class ctlExConsts
    {
        public const Int32 LineBaseX = 12;
        public const Int32 LineBaseW = 6;
        public const Int32 LineCommonW = 2;
        public const Int32 LineIndentX = 10;

        public const Int32 EntryX = 30;
        public const Int32 AllowKeysX = 110;
        public const Int32 BaseKeysX = 210;
        public const Int32 RelayX = 350;

        public const Int32 EntryPointY = 2;
        public const Int32 KeyPointY = -3;

        public const Int32 KeyIndentY = 10;
        public const Int32 KeyLabelHeight = 20;

        public const Int32 RelaySplitX = 30;

        public const Int32 RelayIndentY = 10;

        public const Int32 LabelIndent = 2;
    }
}
