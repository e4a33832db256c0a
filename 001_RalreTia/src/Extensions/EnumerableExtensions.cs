/*
 * Loop and projection helpers over sequences. The async helpers await each item before starting
 * the next, so only one action runs at a time and results keep source order.
 */
namespace RalreTia.Extensions
{
    using System;
    using System.Collections.Generic;
    using System.Threading.Tasks;

    public static class EnumerableExtensions
    {
        /// <summary>
        /// Runs eagerly, and the null checks throw before any item is visited.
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

        /// <summary>
        /// Because the method is async, argument errors and action failures arrive through the
        /// returned task. A failure stops the loop, and later items are never visited.
        /// </summary>
        public static async Task ForEachAsync<TSource>(this IEnumerable<TSource> source, Func<TSource, Task> action)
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
                await action(sourceItem);
            }
        }

        public static async Task<IEnumerable<TResult>> SelectAsync<TSource, TResult>(this IEnumerable<TSource> source, Func<TSource, Task<TResult>> asyncSelector)
        {
            if (source == null)
            {
                throw new ArgumentNullException(nameof(source));
            }
            if (asyncSelector == null)
            {
                throw new ArgumentNullException(nameof(asyncSelector));
            }

            // Results are buffered in a list, so the returned sequence is complete when the task
            // finishes.
            var results = new List<TResult>();
            foreach (TSource sourceItem in source)
            {
                results.Add(
                    await asyncSelector(sourceItem));
            }

            return results;
        }

        /// <summary>
        /// Same as above, but also passes each item's zero-based position.
        /// </summary>
        public static async Task<IEnumerable<TResult>> SelectAsync<TSource, TResult>(this IEnumerable<TSource> source, Func<TSource, int, Task<TResult>> asyncSelector)
        {
            if (source == null)
            {
                throw new ArgumentNullException(nameof(source));
            }
            if (asyncSelector == null)
            {
                throw new ArgumentNullException(nameof(asyncSelector));
            }

            var results = new List<TResult>();
            // Starting at -1 and incrementing before the call gives the first item index 0.
            var index = -1;

            foreach (TSource sourceItem in source)
            {
                index++;

                results.Add(
                    await asyncSelector(sourceItem, index));
            }

            return results;
        }
    }
}
