/*
 * SendAsync makes one request id and one set of basic details per request. It then defines a local
 * function that times and records a single attempt. Without a retry handler that function runs
 * once; otherwise the retry handler calls it for each attempt. The captured counter numbers the
 * attempts across calls.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace RalreTia.Services.Telemetry
{
    /// <summary>
    /// A message handler that sends each request, through a retry handler when one is given, and
    /// records every attempt with the telemetry service. Subclasses name the dependency and action
    /// of a request and add their own properties to each attempt.
    /// </summary>
    public abstract class TelemetryHandlerWithRetry : DelegatingHandler
    {
        private readonly ITelemetryService _telemetryService;
        /// <summary>
        /// Null means each request is sent exactly once.
        /// </summary>
        private readonly RalreTia.Retry.DelegatingHandler _retryHandler;

        protected TelemetryHandlerWithRetry(ITelemetryService telemetryService)
            : this(telemetryService, null)
        {
        }

        protected TelemetryHandlerWithRetry(ITelemetryService telemetryService, RalreTia.Retry.DelegatingHandler retryHandler)
        {
            _telemetryService = telemetryService ?? throw new ArgumentNullException(nameof(telemetryService));
            _retryHandler = retryHandler;
        }

        protected TelemetryHandlerWithRetry(ITelemetryService telemetryService, RalreTia.Retry.DelegatingHandler retryHandler, HttpMessageHandler innerHandler)
            : this(telemetryService, retryHandler)
        {
            // The other constructors leave InnerHandler unset, so it must be assigned before the
            // first send.
            InnerHandler = innerHandler;
        }

        protected abstract Task<IDictionary<string, string>> CollateExtraTelemetryProperties(Guid requestId, Dictionary<string, string> mandatoryExtras, RequestAttempt attempt);

        protected abstract BasicDetails ExtractBasicTelemetryDetails(HttpRequestMessage request);

        protected override async Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
        {
            // One id is shared by all attempts of a request, so their records can be grouped.
            var requestId = Guid.NewGuid();
            var details = ExtractBasicTelemetryDetails(request);
            var attempts = 0;

            async Task<HttpResponseMessage> SendAttempt(HttpRequestMessage message, CancellationToken token)
            {
                // The pre-increment on the captured counter numbers the first attempt 1 and the
                // second 2.
                var attempt = new RequestAttempt { AttemptNumber = ++attempts };
                var startTime = DateTimeOffset.UtcNow;
                var watch = Stopwatch.StartNew();
                // The finally block records the attempt even when sending throws; Response then
                // stays null.
                try
                {
                    attempt.Response = await base.SendAsync(message, token);
                    return attempt.Response;
                }
                finally
                {
                    // A new dictionary for each attempt keeps one attempt's extras out of the
                    // next.
                    var properties = await CollateExtraTelemetryProperties(requestId, new Dictionary<string, string>(), attempt);
                    // A failed send and a non-success status are both recorded as unsuccessful.
                    _telemetryService.TrackDependency(details.Dependency, details.Action, startTime, watch.Elapsed,
                                                      attempt.Response?.IsSuccessStatusCode ?? false, properties);
                }
            }

            return _retryHandler == null
                ? await SendAttempt(request, cancellationToken)
                : await _retryHandler.SendAsync(request, SendAttempt, cancellationToken);
        }
    }
}
