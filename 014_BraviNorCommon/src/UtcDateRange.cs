/*
 * Holds an inclusive date range stored in UTC. The constructor rejects a start that is later than
 * the end, and FallsWithinRange converts its argument to UTC before comparing it with both bounds.
 */
using System;

namespace BraviNor.Common
{
    public class UtcDateRange
    {
        public UtcDateRange(DateTime dateFrom, DateTime dateTo)
        {
            // ToUniversalTime treats Unspecified-kind values as local time.
            this.UtcDateFrom = dateFrom.ToUniversalTime();
            this.UtcDateTo = dateTo.ToUniversalTime();

            if (this.UtcDateFrom > this.UtcDateTo)
            {
                throw new ArgumentOutOfRangeException(nameof(dateTo));
            }
        }

        public bool FallsWithinRange(DateTime dateTime)
        {
            return dateTime.ToUniversalTime() >= this.UtcDateFrom && dateTime.ToUniversalTime() <= this.UtcDateTo;
        }

        public DateTime UtcDateFrom { get; private set; }

        public DateTime UtcDateTo { get; private set; }
    }
}
