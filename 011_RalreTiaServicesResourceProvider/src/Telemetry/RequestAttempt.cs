using System.Net.Http;

namespace RalreTia.Services.Telemetry
{
    /// <summary>
    /// One attempt at sending a request: its number (1 for the first) and its response, which is
    /// null when sending failed.
    /// </summary>
    public class RequestAttempt
    {
        public int AttemptNumber { get; set; }

        public HttpResponseMessage Response { get; set; }
    }
}
