using System;

namespace RalreTia.Services.Resource.Provider.Graph.Extensions
{
    public static class TypeExtensions
    {
        /// <summary>
        /// True for verb records (requests and responses) and for their metadata, which are all
        /// kept in the one verbs store rather than in a store of their own.
        /// </summary>
        public static bool IsVerbType(this Type type)
        {
            return typeof(Core.Model.VerbBase).IsAssignableFrom(type)
                || typeof(Core.Model.MetaData.VerbBase).IsAssignableFrom(type);
        }

        /// <summary>
        /// The underlying type of a nullable value type (int for int?); any other type as it is.
        /// </summary>
        public static Type GetNonNullableType(this Type type)
        {
            return Nullable.GetUnderlyingType(type) ?? type;
        }
    }
}
