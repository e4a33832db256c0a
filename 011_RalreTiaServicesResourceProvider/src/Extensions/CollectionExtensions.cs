using System.Collections.Generic;

namespace RalreTia.Services.Resource.Provider.Graph.Extensions
{
    public static class CollectionExtensions
    {
        /// <summary>
        /// Joins the values with commas, for example ["a", "b"] gives "a,b".
        /// </summary>
        public static string ToCsv(this IEnumerable<string> values)
        {
            return string.Join(",", values);
        }

        /// <summary>
        /// A shallow copy: a new dictionary holding the same keys and values.
        /// </summary>
        public static Dictionary<string, string> Clone(this Dictionary<string, string> source)
        {
            return new Dictionary<string, string>(source, source.Comparer);
        }
    }
}
