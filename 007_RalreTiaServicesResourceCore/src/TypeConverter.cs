/*
 * Converts a JSON token or a plain object to a requested CLR type for a named property. Both
 * public overloads delegate to InternalConvertToType and differ only in how the value appears in
 * the FieldTransformationException raised when parsing fails. Nullable and non-nullable forms of a
 * type are handled alike, and types outside the fixed list fall through first to enums and then to
 * JSON deserialisation.
 */
using System;
using System.Globalization;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using RalreTia.Services.Resource.Core.Exceptions;

namespace RalreTia.Services.Resource.Core
{
    public static class TypeConverter
    {
        public static object ConvertToType(Type type, JToken value, string propName)
        {
            return InternalConvertToType(type, value, (ex =>
            {
                // A non-string token is reported as UNPARSEABLE rather than printed, so only
                // string values appear in the message.
                throw new FieldTransformationException(string.Format(Constants.ErrorPropertyFormatInvalid,
                    propName, value.Type == JTokenType.String ? value.ToString() : "UNPARSEABLE", type.Name), ex);
            }));
        }

        public static object ConvertToType(Type type, object value, string propName)
        {
            return InternalConvertToType(type, value, (ex =>
            {
                throw new FieldTransformationException(string.Format(Constants.ErrorPropertyFormatInvalid,
                    propName, value.ToString(), type.Name), ex);
            }));
        }

        private static object InternalConvertToType<T>(Type type, T value,
            Action<FormatException> actionOnFormatException)
        {
            try
            {
                // The checks run in order, so a string target returns the raw text without any
                // parsing.
                if (type == typeof(string)) return value.ToString();
                if (type == typeof(bool?) || type == typeof(bool)) return Convert.ToBoolean(value);
                if (type == typeof(DateTime?) || type == typeof(DateTime))
                    return DateTime.SpecifyKind(DateTime.Parse(value.ToString(), CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal), DateTimeKind.Utc);
                if (type == typeof(double?) || type == typeof(double)) return Convert.ToDouble(value);
                if (type == typeof(float?) || type == typeof(float)) return Convert.ToSingle(value);
                if (type == typeof(int?) || type == typeof(int)) return Convert.ToInt32(value);
                if (type == typeof(long?) || type == typeof(long)) return Convert.ToInt64(value);
                // Both Guid and Guid? are matched here.
                if (type == typeof(Guid?) || type == typeof(Guid)) return Guid.Parse(value.ToString());
                // Enum names match without regard to case; ParseEnum turns a bad name into a
                // FormatException so that it reaches the handler below.
                if (type.IsEnum) return ParseEnum(type, value);

                if (TryDeserialise(type, value, out var obj)) return obj;
                // This NotSupportedException is not a FormatException, so it leaves the method
                // without passing through the handler.
                throw new NotSupportedException();
            }
            catch (FormatException ex)
            {
                // Only FormatException is translated here. Both public callers pass a handler that
                // throws FieldTransformationException, so the next throw is reached only when a
                // handler returns normally.
                actionOnFormatException?.Invoke(ex);
                // e.g. Guid.Parse may fail
                throw new NotSupportedException();
            }
        }

        private static object ParseEnum(Type type, object value)
        {
            try
            {
                return Enum.Parse(type, value.ToString(), true);
            }
            catch (ArgumentException ex)
            {
                throw new FormatException($"{value} is not a valid enum value of {type.FullName}", ex);
            }
        }

        private static bool TryDeserialise(Type type, object value, out object obj)
        {
            try
            {
                obj = JsonConvert.DeserializeObject(value.ToString(), type);
                return true;
            }
            catch (JsonException)
            {
                obj = null;
                return false;
            }
        }
    }
}
