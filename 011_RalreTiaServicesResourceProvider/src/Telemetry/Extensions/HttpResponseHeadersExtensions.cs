using System.Collections.Generic;
using System.Linq;
using System.Net.Http.Headers;

namespace RalreTia.Services.Telemetry.Extensions
{
    public static class HttpResponseHeadersExtensions
    {
        /// <summary>
        /// Header names to their values, for reading headers without the typed accessors.
        /// </summary>
        public static IReadOnlyDictionary<string, IReadOnlyList<string>> ToReadOnlyDictionary(this HttpResponseHeaders headers)
        {
            return headers.ToDictionary(h => h.Key, h => (IReadOnlyList<string>)h.Value.ToList());
        }
    }
}
