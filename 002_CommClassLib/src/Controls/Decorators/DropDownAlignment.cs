/*
 * Lists the four corner alignments available for a drop-down.
 */
namespace CommClassLib.Controls.Decorators
{
    public enum DropDownAlignment { TopLeft, BottomLeft, TopRight, BottomRight };
}
