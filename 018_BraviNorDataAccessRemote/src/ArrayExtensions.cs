/*
 * Extension checks on bool arrays that report whether every element equals a given value; through
 * Enumerable.All, an empty array counts as both all true and all false.
 */
using System;
using System.Linq;

namespace BraviNor.DataAccess.Remote
{
    public static class ArrayExtensions
    {
        public static bool AllElementsAreTrue(this Boolean[] values)
        {
            return AllElementsMatchValue(values, true);
        }

        public static bool AllElementsAreFalse(this Boolean[] values)
        {
            return AllElementsMatchValue(values, false);
        }

        public static bool AllElementsMatchValue(this Boolean[] values, bool match)
        {
            return values.All(value => value == match);
        }
    }
}
