using System;
using System.Collections.Generic;

namespace BraviNor.Common.ExtensionMethods
{
    /// <summary>
    /// Sequence helpers shared by the app's parts.
    /// </summary>
    public static class IEnumerableExtensions
    {
        /// <summary>
        /// Runs the action eagerly on each item in order; an exception from the action stops the
        /// loop, and earlier items stay processed. The same job as the SDK's
        /// EnumerableExtensions.ForEach, kept here because this part references no SDK part.
        /// </summary>
        public static void ForEach<TSource>(this IEnumerable<TSource> source, Action<TSource> action)
        {
            if (source == null)
            {
                throw new ArgumentNullException(nameof(source));
            }

            if (action == null)
            {
                throw new ArgumentNullException(nameof(action));
            }

            foreach (TSource sourceItem in source)
            {
                action(sourceItem);
            }
        }
    }
}
