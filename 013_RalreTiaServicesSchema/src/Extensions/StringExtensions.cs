/*
 * Extension methods that turn a string into a JObject, with a Try form that reports failure
 * through its return value instead of throwing.
 */
using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace RalreTia.Services.Schema.Extensions
{
	public static class StringExtensions
	{
		/// <summary>
		/// Catches every exception. IsJson accepts bracketed arrays, but an array such as "[1]" is
		/// not a JObject, so that input returns false with parsed set to null.
		/// </summary>
		public static bool TryToJObject(this string json, out JObject parsed)
		{
			try
			{
				parsed = json.ToJObject();
				return true;
			}
			catch
			{
				parsed = null;
				return false;
			}
		}
		public static JObject ToJObject(this string json) => json.IsJson() ? JObject.Parse(json) : throw new InvalidCastException("Not Valid JSON");
		public static bool IsJson(this string json)
		{
			if (string.IsNullOrEmpty(json))
			{
				return false;
			}
			json = json.Trim();
			// A cheap bracket check is done before the full parse. Surrounding whitespace is
			// ignored because of the Trim above.
			if ((!json.StartsWith("{") || !json.EndsWith("}")) && (!json.StartsWith("[") || !json.EndsWith("]")))
			{
				return false;
			}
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
	}
}
