/*
 * Base for configurable services: a derived type supplies an environment variable name and a
 * config section, and Initialise loads a T, validates it, stores it, then calls the OnInitialise
 * hook. Config comes either from a configuration provider, which is handed ConfigTransformer, or
 * from a JSON string. Both routes deserialize through TryParseJsonConfig. The provider route runs
 * once unless forced, while the JSON route reloads on every call.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;
using RalreTia.Components;
using RalreTia.Components.JsonNet.PrivateSettersContractResolvers;
using RalreTia.Services;
using System;

namespace RalreTia.Services
{
    public abstract class BaseService<T> : IService where T : BaseConfig, new()
    {
        private string _configSection;
        private string _configEnvironmentVariable;

        #region Fields

            protected T _config;
            /// <summary>
            /// Set only after OnInitialise returns, so if the hook throws on a first load this
            /// stays false and a later provider Initialise tries again.
            /// </summary>
            protected bool  _isInitialised;
            protected IConfigurationProvider _configProvider;

        #endregion

        #region Constructors

            public BaseService(string configEnvironmentVariable, string configSection)  
            {
                _isInitialised              = false;
                _configEnvironmentVariable  = configEnvironmentVariable;
                _configSection              = configSection;
            }


        #endregion

        #region Virtual Methods

            public void Initialise(IConfigurationProvider configProvider, bool force = false)
            {
                // With force false, a second call returns at once without touching config or
                // provider, even when a different provider is passed.
                if(!_isInitialised || force)
                {
                    if(string.IsNullOrWhiteSpace(_configSection))
                    {
                        throw new ArgumentNullException(nameof(_configSection));
                    }

                    if(configProvider == null)
                    {
                        throw new ArgumentNullException(nameof(configProvider));
                    }

                    var config = configProvider.GetConfig<T>(_configSection, ConfigTransformer);

                    if(config == null)
                    {
                        throw new ArgumentNullException(nameof(_config));
                    }

                    // Validate runs before _config and _configProvider are stored and before
                    // OnInitialise, so a config that fails leaves the old config, the initialised
                    // state and the old provider in place.
                    config.Validate();
                    // Both are stored before OnInitialise so the hook can read the new _config and
                    // _configProvider.
                    _config = config;
                    _configProvider = configProvider;
                    OnInitialise();
                    _isInitialised = true;
                }
            }

            /// <summary>
            /// Unlike the provider overload, this ignores _isInitialised and leaves _configProvider
            /// as it was (null if never set).
            /// </summary>
            public void Initialise(string jsonConfig)
            {
                if(string.IsNullOrWhiteSpace(jsonConfig))
                {
                    throw new ArgumentNullException(nameof(jsonConfig));
                }

                // Deserialization writes into a local, so a parse or validation that fails leaves
                // the old config in place.
                if(!TryParseJsonConfig(jsonConfig, out var config))
                {
                    throw new FormatException(ErrorConstants.ErrorProvidedConfigIncorrectlyFormatted);
                }

                // DeserializeObject returns null for the JSON literal null, which counts as a
                // successful parse and lands here.
                if(config == null)
                {
                    throw new ArgumentNullException(nameof(_config));
                }   

                config.Validate();
                _config = config;
                OnInitialise();
                _isInitialised = true;
            }

            protected virtual void OnInitialise() {}

            /// <summary>
            /// Reads JSON from the environment variable named at construction; an empty or
            /// malformed value gives null.
            /// </summary>
            protected virtual T ConfigTransformer(JObject baseConfig)
            {
                var envVarJson = ConfigurationValueResolver.ResolveConfigurationValue<string>(_configEnvironmentVariable, string.Empty);

                if (TryParseJsonConfig(envVarJson, out var envConfig))
                {
                    return envConfig;
                }

                return null;
            }

            /// <summary>
            /// Returns false for blank input or a JsonException; any other exception from
            /// deserialization reaches the caller.
            /// </summary>
            private bool TryParseJsonConfig(string json, out T config)
            {
                config = null;

                if(string.IsNullOrWhiteSpace(json))
                {
                    return false;
                }

                // The contract resolver lets Json.NET fill properties that have private setters.
                var settings = new JsonSerializerSettings()
                {
                    ContractResolver = new PrivateSetterContractResolver()
                };

                try
                {
                    config = JsonConvert.DeserializeObject<T>(json, settings);
                    return true;
                }
                catch(JsonException)
                {}

                return false;
            }
        #endregion
    }
}
