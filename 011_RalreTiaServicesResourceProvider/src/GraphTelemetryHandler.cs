/*
 * Adds Microsoft Graph details to the telemetry of a retry-aware HTTP handler. For each
 * RequestAttempt, CollateExtraTelemetryProperties starts from the mandatory extras and merges in
 * the response's request-id header. It then adds the client request id, attempt number, status
 * code, request URI and reason phrase, plus the Graph error code and message when the response
 * converts to an error. ExtractBasicTelemetryDetails turns the request path into dependency and
 * action names through the shared GraphTelemetryResourceBuilder instance. A missing response gives
 * fixed placeholder strings instead of nulls.
 */
namespace RalreTia.Services.Resource.Provider.Graph
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Net.Http;
    using System.Threading.Tasks;

    using global::Microsoft.Graph;

    using DelegatingHandler = RalreTia.Retry.DelegatingHandler;

    using RalreTia.Retry;
    using RalreTia.Services.Resource.Provider.Graph.Extensions;
    using RalreTia.Services.Telemetry;
    using RalreTia.Services.Telemetry.Extensions;

    public class GraphTelemetryHandler : TelemetryHandlerWithRetry
    {
        public GraphTelemetryHandler(ITelemetryService telemetryService)
            : base(telemetryService)
        {
        }

        /// <summary>
        /// The retry strategy is wrapped in the RalreTia.Retry DelegatingHandler aliased above, not
        /// the System.Net.Http one.
        /// </summary>
        public GraphTelemetryHandler(ITelemetryService telemetryService, HttpRetryStrategy retryHandler)
            : base(telemetryService, new DelegatingHandler(retryHandler))
        {
        }

        public GraphTelemetryHandler(ITelemetryService telemetryService, HttpRetryStrategy retryHandler, HttpMessageHandler innerHandler)
            : base(telemetryService, new DelegatingHandler(retryHandler), innerHandler)
        {
        }

        public GraphTelemetryHandler(ITelemetryService telemetryService, DelegatingHandler delegateHandler)
            : base(telemetryService, delegateHandler)
        {
        }

        public GraphTelemetryHandler(ITelemetryService telemetryService, DelegatingHandler delegateHandler, HttpMessageHandler innerHandler)
            : base(telemetryService, delegateHandler, innerHandler)
        {
        }

        protected override async Task<IDictionary<string, string>> CollateExtraTelemetryProperties(Guid requestId, Dictionary<string, string> mandatoryExtras, RequestAttempt attempt)
        {
            // With no response, ExtractError yields a completed null result, so this await does
            // not fail for attempts that never got a reply.
            var errorResponse = await this.ExtractError(attempt);

            var extraTelemetryProperties = mandatoryExtras.Clone();
            // The header merge runs before the fixed keys are added, so an existing request id in
            // the extras is extended rather than replaced.
            this.AttemptToAppendGraphResponseProperties(attempt.Response?.Headers?.ToReadOnlyDictionary(), extraTelemetryProperties);

            extraTelemetryProperties.Add(CLIENT_REQUEST_ID, requestId.ToString());
            extraTelemetryProperties.Add(ATTEMPT_NO, attempt.AttemptNumber.ToString());
            extraTelemetryProperties.Add(STATUS_CODE, this.ExtractStatusCode(attempt));
            extraTelemetryProperties.Add(REQUEST_URI, this.ExtractRequestUri(attempt));
            extraTelemetryProperties.Add(RESPONSE_REASON, this.ExtractResponseReason(attempt));

            // Both checks are needed: a converted ErrorResponse without an Error object adds
            // neither key.
            if (errorResponse != null && errorResponse.Error != null)
            {
                extraTelemetryProperties.Add(RESULT_CODE, errorResponse.Error.Code);
                extraTelemetryProperties.Add(ERROR_MESSAGE, errorResponse.Error.Message);
            }

            return extraTelemetryProperties;
        }

        private Task<ErrorResponse> ExtractError(RequestAttempt attempt)
        {
            return attempt.Response != null
                ? attempt.Response.ConvertErrorResponseAsync()
                : Task.FromResult<ErrorResponse>(null);
        }

        /// <summary>
        /// The enum is cast to its numeric value, so HttpStatusCode.NotFound is recorded as "404"
        /// rather than "NotFound".
        /// </summary>
        private string ExtractStatusCode(RequestAttempt attempt)
        {
            return attempt.Response == null
                ? "UnknownStatusCode"
                : ((int)attempt.Response.StatusCode).ToString();
        }

        /// <summary>
        /// A reason phrase that is empty or only whitespace is treated as absent and gets the
        /// placeholder.
        /// </summary>
        private string ExtractResponseReason(RequestAttempt attempt)
        {
            return attempt.Response == null || string.IsNullOrWhiteSpace(attempt.Response.ReasonPhrase)
                ? "No Reason Phrase Supplied"
                : attempt.Response.ReasonPhrase;
        }

        /// <summary>
        /// Only a missing response or request message is guarded; when a request message is present
        /// its RequestUri is read directly.
        /// </summary>
        private string ExtractRequestUri(RequestAttempt attempt)
        {
            return attempt.Response?.RequestMessage == null
                ? "UnknownRequestUri"
                : attempt.Response.RequestMessage.RequestUri.ToString();
        }

        /// <summary>
        /// Header values are joined with ToCsv. If the properties already hold a request id "a" and
        /// the header carries "b", the stored value becomes "a, b". Any exception is swallowed so
        /// telemetry gaps never break the call.
        /// </summary>
        private void AttemptToAppendGraphResponseProperties(IReadOnlyDictionary<string, IReadOnlyList<string>> headers, IDictionary<string, string> properties)
        {
            try
            {
                if (headers != null && headers.ContainsKey(REQ_ID_HEADER_KEY))
                {
                    var resultSetRequestIdValues = headers[REQ_ID_HEADER_KEY]?.ToCsv();
                    if (properties.ContainsKey(REQUEST_ID))
                    {
                        properties[REQUEST_ID] += $", {resultSetRequestIdValues}";
                    }
                    else
                    {
                        properties.Add(REQUEST_ID, resultSetRequestIdValues);
                    }
                }
            }
            catch (Exception)
            {
                // NOTE: This is just telemetry, failing to populate a few values isn't fatal.
            }
        }

        /// <summary>
        /// For "/v1.0/me/contacts" the segments are "/", "v1.0/", "me/", "contacts"; skipping the
        /// root and stripping slashes gives ["v1.0", "me", "contacts"], which is passed to the
        /// builder for both the dependency and the action.
        /// </summary>
        protected override BasicDetails ExtractBasicTelemetryDetails(HttpRequestMessage request)
        {
            // The first entry of Uri.Segments is always the root "/", so it is skipped.

            var requestUriParts = request.RequestUri.Segments.Skip(1).Select(s => s.Replace("/",string.Empty)).ToArray();

            var dependency = GraphTelemetryResourceBuilder.Instance.GetDependency(requestUriParts);
            // The action depends on the HTTP method as well as the path, so GET and POST on the
            // same path can get different actions.
            var action = GraphTelemetryResourceBuilder.Instance.GetAction(request.Method, requestUriParts);

            return new BasicDetails
            {
                Action = action,
                Dependency = dependency
            };
        }

        /// <summary>
        /// The response header read through REQ_ID_HEADER_KEY ("request-id") is stored under this
        /// different telemetry key.
        /// </summary>
        private static readonly string REQUEST_ID = "ms-request-id";

        private static readonly string CLIENT_REQUEST_ID = "client-request-id";

        private static readonly string ATTEMPT_NO = "retry-attempt-number";

        private static readonly string RESULT_CODE = "error-code";

        private static readonly string STATUS_CODE = "status-code";

        private static readonly string ERROR_MESSAGE = "error-message";

        private static readonly string REQUEST_URI = "request-uri";

        private static readonly string RESPONSE_REASON = "response-reason-phrase";

        private static readonly string REQ_ID_HEADER_KEY = "request-id";

        /// <summary>
        /// Fixed dependency-name strings for Office 365 workloads, exposed publicly for use outside
        /// this handler.
        /// </summary>
        public static class Clients
        {
            public static readonly string Contacts = "O365-Contacts";
            public static readonly string ContactFolders = "O365-Contact-Folder";
            public static readonly string Users = "O365-User";
            public static readonly string Excel = "O365-Excel";
            public static readonly string SharePoint = "O365-SharePoint";
            public static readonly string OneDrive = "O365-OneDrive";
            public static readonly string Groups = "O365-Groups";
        }
    }
}
