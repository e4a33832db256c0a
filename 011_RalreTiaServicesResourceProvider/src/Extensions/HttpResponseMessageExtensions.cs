using Microsoft.Graph;
using Newtonsoft.Json;
using System.Net.Http;
using System.Threading.Tasks;

namespace RalreTia.Services.Resource.Provider.Graph.Extensions
{
    public static class HttpResponseMessageExtensions
    {
        /// <summary>
        /// Reads the Graph error body of a response; null when the response has no body or the body
        /// is not an error object.
        /// </summary>
        public static async Task<ErrorResponse> ConvertErrorResponseAsync(this HttpResponseMessage response)
        {
            if (response?.Content == null)
            {
                return null;
            }

            var body = await response.Content.ReadAsStringAsync();
            try
            {
                return string.IsNullOrWhiteSpace(body) ? null : JsonConvert.DeserializeObject<ErrorResponse>(body);
            }
            catch (JsonException)
            {
                return null;
            }
        }
    }
}
