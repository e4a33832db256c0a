using RalreTia.Services.Resource.Core;
using RalreTia.Services.Resource.Core.Attributes;
using System;
using System.Linq;
using System.Reflection;

namespace RalreTia.Services.Resource.Provider.Graph
{
    /// <summary>
    /// Shared base of the Graph transformers: each names the store location of an entity type
    /// (workbook path or list name) and adapts query options to what its store supports.
    /// </summary>
    public abstract class BaseTransformer
    {
        /// <summary>
        /// The location that holds records of T; a sensitive location when isSensitive is true.
        /// </summary>
        public abstract string Transform<T>(bool isSensitive = false);

        /// <summary>
        /// Returns the options to send to the store, leaving the caller's options unchanged.
        /// </summary>
        public abstract QueryOptions ParseQueryOptions(QueryOptions options, string id = null, bool isGetMethod = true);

        /// <summary>
        /// Public instance properties, except those marked as ignorable.
        /// </summary>
        protected PropertyInfo[] GetProperties(Type type)
        {
            return type.GetProperties(BindingFlags.Public | BindingFlags.Instance)
                .Where(p => p.GetCustomAttribute<SageIgnorableAttribute>() == null)
                .ToArray();
        }

        /// <summary>
        /// The default value of a type: null for reference types, zero-initialised for value types.
        /// </summary>
        protected object GetDefault(Type type)
        {
            return type.IsValueType ? Activator.CreateInstance(type) : null;
        }
    }
}
