/*
 * A button report item that covers the usages between UsageMin and UsageMax.
 */
using System;

namespace SimpleHID.Report
{
    public class ButtonRangeItem: ButtonBaseItem
    {
        public Int16 UsageMin { get; set; }
        public Int16 UsageMax { get; set; }
    }
}
