/*
 * Builds a separate copy of an HTTP request. The body is buffered into memory so the copy can be
 * sent on its own, and the version, properties and headers are copied across.
 */
namespace RalreTia.Extensions
{
    using System.IO;
    using System.Net.Http;
    using System.Threading.Tasks;

    public static class HttpRequestMessageExtensions
    {
        public static async Task<HttpRequestMessage> CloneAsync(this HttpRequestMessage source)
        {
            var clone = new HttpRequestMessage(source.Method, source.RequestUri)
            {
                Content = await CloneAsync(source.Content).ConfigureAwait(false),
                Version = source.Version
            };

            source.Properties.ForEach(p => clone.Properties.Add(p));
            // Request headers skip validation, so values accepted on the source are copied as they
            // are.
            source.Headers.ForEach(h => clone.Headers.TryAddWithoutValidation(h.Key, h.Value));

            return clone;
        }

        public static async Task<HttpContent> CloneAsync(this HttpContent content)
        {
            if (content == null)
            {
                return await Task.FromResult(default(HttpContent));
            }

            var ms = new MemoryStream();
            await content.CopyToAsync(ms).ConfigureAwait(false);
            // The rewind is needed because StreamContent would otherwise start at the end and send
            // an empty body.
            ms.Position = 0;

            var clone = new StreamContent(ms);
            content.Headers.ForEach(h => clone.Headers.Add(h.Key, h.Value));

            return clone;
        }
    }
}
