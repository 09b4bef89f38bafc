/*
 * An empty abstract base from which ValueItem and ValueRangeItem derive.
 */
namespace SimpleHID.Report
{
    public abstract class ValueBaseItem
    {
    }
}
