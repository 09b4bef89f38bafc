/*
 * A value report item that adds no members to its empty base.
 */
namespace SimpleHID.Report
{
    public class ValueItem: ValueBaseItem
    {
    }
}
