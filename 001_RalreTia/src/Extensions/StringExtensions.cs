/*
 * String helpers for casing, JSON detection and parsing, and escaping values placed in OData
 * queries. IsJson guards ToJObject, and TryToJObject wraps ToJObject so any failure becomes false.
 */
namespace RalreTia.Extensions
{
    using System;
    using System.Globalization;
    using System.Net;
    using Newtonsoft.Json;
    using Newtonsoft.Json.Linq;

    public static class StringExtensions
    {
        public static string ToCamelCase(this string value)
        {
            if (string.IsNullOrWhiteSpace(value))
            {
                return value;
            }

            // A single character uses current-culture ToLower. Longer strings lower only the first
            // character, e.g. "FooBar" becomes "fooBar".
            if (value.Length <= 1)
            {
                return value.ToLower();
            }

            return char.ToLowerInvariant(value[0]) + value.Substring(1);
        }

        public static string ToTitleCase(this string value)
        {
            return value.ToTitleCase(CultureInfo.InvariantCulture);
        }

        public static string ToTitleCase(this string value, CultureInfo culture)
        {
            if (string.IsNullOrWhiteSpace(value))
            {
                return value;
            }

            if (value.Length <= 1)
            {
                return value.ToUpper();
            }

            // TextInfo capitalises each word and lowers the rest, but leaves all-capital words
            // alone: "hello WORLD" becomes "Hello WORLD".
            return culture.TextInfo.ToTitleCase(value);
        }

        public static bool TryToJObject(this string json, out JObject parsed)
        {
            try
            {
                // An array such as "[1]" passes IsJson but fails JObject.Parse, and the catch
                // turns that into false as well.
                parsed = json.ToJObject();
                return true;
            }
            catch (Exception)
            {
                parsed = default(JObject);
                return false;
            }
        }

        public static JObject ToJObject(this string json)
        {
            var isJson = json.IsJson();

            return isJson
                ? JObject.Parse(json)
                : throw new InvalidCastException("Not Valid JSON");
        }

        public static bool IsJson(this string json)
        {
            if (string.IsNullOrEmpty(json))
            {
                return false;
            }

            json = json.Trim();

            // The cheap bracket check rejects plain text before a full parse is tried.
            if ((json.StartsWith("{") && json.EndsWith("}")) ||
                (json.StartsWith("[") && json.EndsWith("]")))
            {
                try
                {
                    JToken.Parse(json);
                    return true;
                }
                catch (JsonReaderException)
                {
                    return false;
                }
            }

            return false;
        }

        public static string ODataSanitize(this string value)
        {
            // Single quotes are doubled, as OData string literals need, and the result is
            // URL-encoded. For example, "O'Neil" becomes "O''Neil" before encoding, and spaces
            // become "+".
            return string.IsNullOrEmpty(value)
                ? value
                : WebUtility.UrlEncode(value.Replace("'", "''"));
        }
    }
}
