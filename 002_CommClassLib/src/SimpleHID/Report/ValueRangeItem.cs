/*
 * A value report item that, like ValueItem, declares no members of its own.
 */
namespace SimpleHID.Report
{
    public class ValueRangeItem: ValueBaseItem
    {
    }
}
