using System;

namespace RalreTia.Services.Resource.Core
{
    public static class QueryTypeExtensions
    {
        /// <summary>
        /// The parameter types of the request method named after the query type: Skip and Top take
        /// an int, the others a string.
        /// </summary>
        public static Type[] GetParamTypes(this QueryType queryType)
        {
            switch (queryType)
            {
                case QueryType.Skip:
                case QueryType.Top:
                    return new[] { typeof(int) };
                default:
                    return new[] { typeof(string) };
            }
        }
    }
}
