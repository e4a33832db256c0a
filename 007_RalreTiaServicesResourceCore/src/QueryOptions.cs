using System;
using System.Collections.Generic;

namespace RalreTia.Services.Resource.Core
{
    /// <summary>
    /// The options of a request, one value per kind. Filter holds an expression, OrderBy a list of
    /// (direction, key expression) tuples, Select an expression or a comma separated field list, and
    /// Skip and Top an int.
    /// </summary>
    public class QueryOptions : Dictionary<QueryType, object>
    {
        /// <summary>
        /// Sets the value of a kind, replacing any value it already has.
        /// </summary>
        public new void Add(QueryType key, object value)
        {
            this[key] = value;
        }

        /// <summary>
        /// Sets each option of the sequence, so a set can be built as <c>new QueryOptions { options }</c>.
        /// </summary>
        public void Add(IEnumerable<KeyValuePair<QueryType, object>> options)
        {
            foreach (var option in options)
            {
                this[option.Key] = option.Value;
            }
        }

        /// <summary>
        /// Gives the value of a kind as T; false when the kind is absent or holds another type.
        /// </summary>
        public bool TryGetValue<T>(QueryType key, out T value)
        {
            if (base.TryGetValue(key, out object stored) && stored is T typed)
            {
                value = typed;
                return true;
            }

            value = default(T);
            return false;
        }

        /// <summary>
        /// Copies a set of options; null gives an empty set. Merged lists are copied too, so that
        /// merging into the copy leaves the source as it was.
        /// </summary>
        public static QueryOptions Clone(QueryOptions options)
        {
            var clone = new QueryOptions();
            if (options != null)
            {
                foreach (var option in options)
                {
                    clone[option.Key] = CopyValue(option.Value);
                }
            }
            return clone;
        }

        private static object CopyValue(object value)
        {
            Type type = value?.GetType();
            if (type != null && type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                return Activator.CreateInstance(type, value);
            }
            return value;
        }
    }
}
