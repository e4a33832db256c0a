/*
 * Returns the text of the FriendlyString attribute on an enum value's field, such as "$top" for
 * ODataSystemQuery.Top.
 */
namespace RalreTia.Extensions
{
	using System;
	using System.Reflection;

	public static class EnumExtensions
	{
		public static string FriendlyString(this Enum enumValue, bool fallbackToStringOnNotFound = false)
		{
            var stringValue = enumValue.ToString();
            // With no attribute, the result is null, or the plain name when fallback is on.
            // Combined flags or undefined values match no field, so they also end here.
            var result = fallbackToStringOnNotFound
                ? stringValue
                : default(string);

			FieldInfo fi = enumValue.GetType().GetField(stringValue);
			if (fi != null)
			{
                FriendlyString[] attributesValue = fi.GetCustomAttributes(typeof(FriendlyString), false) as FriendlyString[];
				if (attributesValue.Length > 0)
				{
					result = attributesValue[0].Value;
				}
			}

		    return result;
		}
	}
}
