/*
 * Exercises a configured service base class in three ways: initialising from a JSON string,
 * initialising from a configuration provider, and sending trace output to the console through a
 * log4net trace listener. SampleService exposes the base class's protected config, initialised
 * flag and provider, and it counts OnInitialise calls so each test can see whether initialisation
 * ran. CaptureConsole redirects Console.Out and adds the log4net listener for the length of one
 * action, then undoes both. Process-wide state is changed here, and the test that sets the
 * environment variable clears it again in a finally block.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using RalreTia.Components;
using RalreTia.Extensions;
using RalreTia.Services;
using Xunit;
using Log4NetTraceListener = RalreTia.Services.Diagnostics.Log4Net.TraceListener;

namespace BraviNor.Tests.Part005
{
    /// <summary>
    /// These tests read process environment variables and capture Console.Out and the trace listeners.
    /// </summary>
    [Collection("Process state")]
    public class ServicesTests
    {
        /// <summary>
        /// Environment variable name handed to the base constructor; the provider tests put the
        /// configuration JSON in this variable.
        /// </summary>
        private const string EnvVar = "BN_SAMPLE_SERVICE_CONFIG";

        /// <summary>
        /// Endpoint has only a private setter, yet the JSON test finds it filled. Validate turns an
        /// empty Endpoint into the ArgumentNullException that the bad-JSON theory expects.
        /// </summary>
        public sealed class SampleConfig : BaseConfig
        {
            public string Endpoint { get; private set; }

            public override void Validate() => ValidateStringNotEmpty(Endpoint, nameof(Endpoint));
        }

        /// <summary>
        /// The section defaults to "Sample"; the rejection test passes " " to show that a blank
        /// section is refused.
        /// </summary>
        private sealed class SampleService : BaseService<SampleConfig>
        {
            public SampleService(string section = "Sample") : base(EnvVar, section)
            {
            }

            /// <summary>
            /// Raised only by OnInitialise, so the tests compare it with 0, 1 or 2 to tell whether
            /// initialisation ran again.
            /// </summary>
            public int Initialisations { get; private set; }
            public SampleConfig Config => _config;
            public bool IsInitialised => _isInitialised;
            public IConfigurationProvider Provider => _configProvider;

            protected override void OnInitialise() => Initialisations++;
        }

        /// <summary>
        /// Hands the transform an empty section, as the services' transformer ignores it.
        /// </summary>
        private sealed class TransformingProvider : IConfigurationProvider
        {
            public Task LoadConfigurationAsync() => Task.CompletedTask;
            public void AddConfig(string configSection, BaseConfig config) => throw new NotSupportedException();
            /// <summary>
            /// The transform's result is returned unchanged, so a null from the transform reaches
            /// the service. The last rejection test relies on this.
            /// </summary>
            public T GetConfig<T>(string configSection, Func<JObject, T> transform) where T : BaseConfig => transform(new JObject());
            public T GetConfig<T>(string configSection) where T : BaseConfig => throw new NotSupportedException();
        }

        /// <summary>
        /// Returns whatever is written to Console.Out while the action runs, including the trace
        /// listener's output, as the trace tests assert.
        /// </summary>
        private static string CaptureConsole(Action action)
        {
            var original = Console.Out;
            var writer = new StringWriter();
            Console.SetOut(writer);
            var listener = new Log4NetTraceListener();
            Trace.Listeners.Add(listener);
            try
            {
                action();
            }
            finally
            {
                // Runs even when the action throws, so later tests get the real console back and
                // no leftover listener.
                Trace.Listeners.Remove(listener);
                Console.SetOut(original);
            }

            // Read after Console.Out is restored; the StringWriter keeps what was written to it.
            return writer.ToString();
        }

        // --- jobs ---

        [Fact]
        public void Initialise_FromJson_FillsPrivateSettersValidatesAndInitialises()
        {
            var service = new SampleService();

            service.Initialise("{\"Endpoint\": \"http://127.0.0.1:5000\"}");

            Assert.Equal("http://127.0.0.1:5000", service.Config.Endpoint);
            Assert.Equal(1, service.Initialisations);
            Assert.True(service.IsInitialised);
        }

        [Fact]
        public void Initialise_FromProvider_TakesTheEnvironmentJson_OnceUnlessForced()
        {
            var service = new SampleService();
            var provider = new TransformingProvider();
            // Set before Initialise because the provider ignores the section, so this variable is
            // the only source of the Endpoint.
            Environment.SetEnvironmentVariable(EnvVar, "{\"Endpoint\": \"http://127.0.0.1:6000\"}");
            try
            {
                service.Initialise(provider);
                // A second call without force does not run OnInitialise again, so the count stays
                // at 1.
                service.Initialise(provider);
                Assert.Equal(1, service.Initialisations);

                // force: true makes initialisation run again, which takes the count to 2.
                service.Initialise(provider, force: true);
                Assert.Equal(2, service.Initialisations);
            }
            finally
            {
                // Cleared in finally so that a failed assertion does not leave the variable set
                // for the other tests in the collection.
                Environment.SetEnvironmentVariable(EnvVar, null);
            }

            // Checked after the variable is cleared: the service keeps the config it parsed and
            // does not read the variable again.
            Assert.Equal("http://127.0.0.1:6000", service.Config.Endpoint);
            Assert.Same(provider, service.Provider);
        }

        [Fact]
        public void TraceListener_WritesTraceOutputThroughLog4Net()
        {
            var output = CaptureConsole(() => Trace.WriteLine("bn-trace-marker"));

            // Expected line shape is level, logger name, a dash and the message.
            Assert.Contains("DEBUG System.Diagnostics.Redirection - bn-trace-marker", output);
        }

        // --- rules and error paths ---

        [Fact]
        public void FireAndForget_TracesTheFailureInsteadOfThrowing()
        {
            // A task that has already faulted; FireAndForget does not rethrow, and the failure
            // reaches the console only through the trace listener.
            var output = CaptureConsole(() => Task.FromException(new InvalidOperationException("bn-boom")).FireAndForget());

            Assert.Contains("Async invocation failed : FireAndForget", output);
            Assert.Contains("bn-boom", output);
        }

        /// <summary>
        /// Blank text and the literal null both give ArgumentNullException, malformed text gives
        /// FormatException, and an empty Endpoint fails in Validate. In each case OnInitialise
        /// never runs.
        /// </summary>
        [Theory]
        [InlineData(" ", typeof(ArgumentNullException))]
        [InlineData("{ not json", typeof(FormatException))]
        [InlineData("null", typeof(ArgumentNullException))]
        [InlineData("{\"Endpoint\": \"\"}", typeof(ArgumentNullException))]
        public void Initialise_FromBadJson_Throws_AndLeavesTheServiceUninitialised(string json, Type expected)
        {
            var service = new SampleService();

            Assert.Throws(expected, () => service.Initialise(json));
            Assert.Equal(0, service.Initialisations);
            Assert.False(service.IsInitialised);
        }

        [Fact]
        public void Initialise_FromProvider_RejectsMissingSectionProviderOrConfig()
        {
            Assert.Throws<ArgumentNullException>(() => new SampleService(section: " ").Initialise(new TransformingProvider()));
            // The cast selects the provider overload, not the string overload.
            Assert.Throws<ArgumentNullException>(() => new SampleService().Initialise((IConfigurationProvider)null));

            // Without the environment JSON the transform gives null, and the service refuses it.
            var service = new SampleService();
            // No test sets the environment variable at this point, so the transform yields no
            // config.
            Assert.Throws<ArgumentNullException>(() => service.Initialise(new TransformingProvider()));
            Assert.False(service.IsInitialised);
            // The provider is not stored when the config is refused.
            Assert.Null(service.Provider);
        }
    }
}
