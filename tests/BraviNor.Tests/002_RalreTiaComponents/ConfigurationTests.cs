/*
 * Checks how configuration values are resolved from the ordered sources and converted to the
 * requested type, and how a BaseConfig subclass stores, reads and validates them. WithEnvironment
 * sets process variables for one action only. An override provider can replace every source. The
 * "Process state" collection keeps these tests from running in parallel with others that change
 * the same process-wide settings.
 */
using System;
using System.Collections.Generic;
using RalreTia.Components;
using Xunit;

namespace BraviNor.Tests.Part002
{
    /// <summary>
    /// Sources: process environment, then environment.json in the base directory, then the test host's app config
    /// (002_RalreTiaComponents/environment.json and app.config). Each test uses its own keys.
    /// </summary>
    [Collection("Process state")]
    public class ConfigurationTests
    {
        /// <summary>
        /// Exposes BaseConfig's protected getters and setters for direct calls. Name defaults to
        /// "unnamed" and Count to 3.
        /// </summary>
        private sealed class SampleConfig : BaseConfig
        {
            public string Name
            {
                get => GetValueWithDefault("BN_SAMPLE_NAME", "unnamed");
                set => SetValue("BN_SAMPLE_NAME", value);
            }

            public int Count => GetValueWithDefault("BN_SAMPLE_COUNT", 3);

            public void Store<T>(string key, T value) => SetValue(key, value);

            public T Read<T>(string key) => GetValue<T>(key);

            public bool TryRead<T>(string key, out T value) => TryGetValue(key, out value);

            /// <summary>
            /// Refuses a blank Name, as the last test checks.
            /// </summary>
            public override void Validate() => ValidateStringNotEmpty(Name, nameof(Name));
        }

        private static void WithEnvironment(Action action, params (string Key, string Value)[] variables)
        {
            Array.ForEach(variables, v => Environment.SetEnvironmentVariable(v.Key, v.Value));
            try
            {
                action();
            }
            finally
            {
                // Clears every variable even when the action throws, since setting null removes
                // the variable; later tests then see it unset.
                Array.ForEach(variables, v => Environment.SetEnvironmentVariable(v.Key, null));
            }
        }

        // --- jobs ---

        [Fact]
        public void ResolveConfigurationValue_TakesEnvironmentThenJsonFileThenAppConfigThenDefault()
        {
            WithEnvironment(() =>
            {
                // The earliest source that holds a key wins. BN_CFG_ALL is set in the environment
                // and also lives in environment.json, as the override test shows, yet the
                // environment's "env" comes back.
                Assert.Equal("env", ConfigurationValueResolver.ResolveConfigurationValue("BN_CFG_ALL", "default"));
                Assert.Equal("json", ConfigurationValueResolver.ResolveConfigurationValue("BN_CFG_JSON_APP", "default"));
                Assert.Equal("app", ConfigurationValueResolver.ResolveConfigurationValue("BN_CFG_APP", "default"));
                Assert.Equal("default", ConfigurationValueResolver.ResolveConfigurationValue("BN_CFG_NOWHERE", "default"));
            }, ("BN_CFG_ALL", "env"));
        }

        [Fact]
        public void BaseConfig_StoredValueWinsOverResolvedValueAndDefault()
        {
            WithEnvironment(() =>
            {
                var config = new SampleConfig();
                // With nothing stored, Name resolves from the environment, and Count gives its
                // default 3.
                Assert.Equal("from-env", config.Name);
                Assert.Equal(3, config.Count);

                // Once stored, the value wins even though the environment still holds "from-env".
                config.Name = "stored";
                Assert.Equal("stored", config.Name);
                config.Validate();
            }, ("BN_SAMPLE_NAME", "from-env"));
        }

        // --- rules and error paths ---

        [Fact]
        public void ResolveConfigurationValue_ConvertsToTheRequestedType()
        {
            WithEnvironment(() =>
            {
                // " 42 " shows the text is trimmed before conversion. TimeSpan parses from
                // "00:00:05" and bool from "True", an enum comes by name from app config, and an
                // int from the JSON file.
                Assert.Equal(42, ConfigurationValueResolver.ResolveConfigurationValue("BN_CFG_INT", 0));
                Assert.Equal(TimeSpan.FromSeconds(5), ConfigurationValueResolver.ResolveConfigurationValue<TimeSpan>("BN_CFG_SPAN"));
                Assert.True(ConfigurationValueResolver.ResolveConfigurationValue("BN_CFG_BOOL", false));
                Assert.Equal(DayOfWeek.Friday, ConfigurationValueResolver.ResolveConfigurationValue("BN_CFG_APP_DAY", DayOfWeek.Monday));
                Assert.Equal(5, ConfigurationValueResolver.ResolveConfigurationValue<int>("BN_CFG_JSON_INT"));
            }, ("BN_CFG_INT", " 42 "), ("BN_CFG_SPAN", "00:00:05"), ("BN_CFG_BOOL", "True"));
        }

        /// <summary>
        /// Each case falls through: blank environment text gives way to the JSON file's 5, "eight"
        /// to app config's 8, and a bad app config value, with no variable set, to the default 9.
        /// </summary>
        [Theory]
        [InlineData("BN_CFG_JSON_INT", "   ", 5)]
        [InlineData("BN_CFG_APP_INT", "eight", 8)]
        [InlineData("BN_CFG_APP_BAD_INT", null, 9)]
        public void ResolveConfigurationValue_BlankOrUnconvertibleValue_FallsThroughToTheNextSource(string key, string envValue, int expected)
        {
            WithEnvironment(() => Assert.Equal(expected, ConfigurationValueResolver.ResolveConfigurationValue(key, 9)), (key, envValue));
        }

        [Fact]
        public void ResolveConfigurationValue_WithoutDefault_ThrowsArgumentNullNamingTheKey()
        {
            // With no default and no source, ParamName carries the key, so the failure names the
            // missing setting.
            var ex = Assert.Throws<ArgumentNullException>(() => ConfigurationValueResolver.ResolveConfigurationValue<string>("BN_CFG_NOWHERE"));
            Assert.Equal("BN_CFG_NOWHERE", ex.ParamName);
        }

        [Fact]
        public void EnvironmentValueResolver_OverrideInstance_ReplacesTheDefaultSourcesUntilCleared()
        {
            var store = new DictionaryEnvironmentValueProvider(new Dictionary<string, string> { ["BN_CFG_ALL"] = "override" });
            EnvironmentValueResolver.OverrideInstance = store;
            try
            {
                // The override answers instead of the environment, the JSON file or app config.
                Assert.Equal("override", ConfigurationValueResolver.ResolveConfigurationValue("BN_CFG_ALL", "default"));
                // Writes go to the override too, not to the process environment.
                EnvironmentValueResolver.SetEnvironmentVariable("BN_CFG_SET", "written");
                Assert.Equal("written", store.GetEnvironmentVariable("BN_CFG_SET"));
                Assert.Null(Environment.GetEnvironmentVariable("BN_CFG_SET"));
            }
            finally
            {
                EnvironmentValueResolver.OverrideInstance = null;
            }

            // After clearing, the normal sources answer again; with no process variable set,
            // environment.json's "json" comes back.
            Assert.Equal("json", EnvironmentValueResolver.GetEnvironmentVariable("BN_CFG_ALL"));
        }

        [Fact]
        public void BaseConfig_MissingOrMistypedValuesAndBlankText_AreRefused()
        {
            var config = new SampleConfig();
            // A string is stored under the Count key. Reading it as int throws
            // InvalidCastException, TryRead gives false and 0, and Count still answers its default
            // 3.
            config.Store("BN_SAMPLE_COUNT", "seven");

            // A key never stored throws rather than giving a default.
            Assert.Throws<ArgumentException>(() => config.Read<int>("missing"));
            Assert.Throws<InvalidCastException>(() => config.Read<int>("BN_SAMPLE_COUNT"));
            Assert.False(config.TryRead<int>("BN_SAMPLE_COUNT", out var number));
            Assert.Equal(0, number);
            Assert.Equal(3, config.Count);
            // Whitespace counts as blank, so Validate throws ArgumentNullException with ParamName
            // "Name".
            config.Name = "  ";
            Assert.Equal("Name", Assert.Throws<ArgumentNullException>(() => config.Validate()).ParamName);
        }
    }
}
