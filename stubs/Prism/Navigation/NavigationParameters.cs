// Stands in for Prism's navigation parameters (Prism.Navigation): INavigationParameters, NavigationParameters.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Prism.Navigation
{
    /// <summary>
    /// Values handed to the pages of a navigation, by key.
    /// </summary>
    public interface INavigationParameters : IEnumerable<KeyValuePair<string, object>>
    {
        /// <summary>The value of the first entry with the key, or null when there is none.</summary>
        object this[string key] { get; }

        IEnumerable<string> Keys { get; }

        void Add(string key, object value);

        bool ContainsKey(string key);

        /// <summary>
        /// The value of the key as a <typeparamref name="T"/>, converting text (such as a query string value);
        /// false when the key is absent or its value is not a T.
        /// </summary>
        bool TryGetValue<T>(string key, out T value);
    }

    /// <inheritdoc />
    public class NavigationParameters : INavigationParameters
    {
        private readonly List<KeyValuePair<string, object>> _entries = new List<KeyValuePair<string, object>>();

        public NavigationParameters()
        {
        }

        /// <summary>
        /// Reads a query string such as "?skipit=true&amp;x=1" (the '?' is optional); a key without '=' gets an
        /// empty value.
        /// </summary>
        public NavigationParameters(string query)
        {
            if (string.IsNullOrWhiteSpace(query))
                return;

            foreach (var pair in query.TrimStart('?').Split('&', StringSplitOptions.RemoveEmptyEntries))
            {
                var equals = pair.IndexOf('=');
                var key = Unescape(equals < 0 ? pair : pair.Substring(0, equals));
                var value = equals < 0 ? string.Empty : Unescape(pair.Substring(equals + 1));
                Add(key, value);
            }
        }

        public object this[string key] => _entries.FirstOrDefault(e => e.Key == key).Value;

        public IEnumerable<string> Keys => _entries.Select(e => e.Key).ToList();

        public void Add(string key, object value) => _entries.Add(new KeyValuePair<string, object>(key, value));

        public bool ContainsKey(string key) => _entries.Any(e => e.Key == key);

        public bool TryGetValue<T>(string key, out T value)
        {
            value = default;
            if (!ContainsKey(key))
                return false;

            var stored = this[key];
            if (stored is T typed)
            {
                value = typed;
                return true;
            }

            var target = Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T);
            if (stored is string text && target.IsEnum && Enum.TryParse(target, text, true, out var parsed))
            {
                value = (T)parsed;
                return true;
            }

            if (stored is IConvertible && typeof(IConvertible).IsAssignableFrom(target))
            {
                try
                {
                    value = (T)Convert.ChangeType(stored, target, CultureInfo.InvariantCulture);
                    return true;
                }
                catch (Exception ex) when (ex is FormatException || ex is InvalidCastException || ex is OverflowException)
                {
                }
            }

            return false;
        }

        public IEnumerator<KeyValuePair<string, object>> GetEnumerator() => _entries.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        private static string Unescape(string text) => Uri.UnescapeDataString(text.Replace('+', ' '));
    }
}
