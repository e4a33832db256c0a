/*
 * Reads a keyed value from a JSON token as T, returning false and default(T) when the conversion
 * throws; GetValueWithDefault substitutes the caller's fallback in that case.
 */
using Newtonsoft.Json.Linq;
using System;

namespace RalreTia.Services.Resource.Core.Extensions
{
    public static class JTokenExtensions
    {
        public static bool TryGetValue<T>(this JToken token, string key, out T value)
        {
            JToken tokenValue = token[key];

            // A missing key leaves tokenValue null, so the ToObject call below throws, and the
            // catch returns false with the default.
            if (tokenValue == null)
            {
                value = default(T);
            }

            try
            {
                value = tokenValue.ToObject<T>();
                return true;
            }
            catch (Exception)
            {
                value = default(T);
                return false;
            }
        }

        public static T GetValueWithDefault<T>(this JToken token, string key, T defaultValue)
        {
            return (token.TryGetValue(key, out T value)) ? value : defaultValue;
        }
    }
}
