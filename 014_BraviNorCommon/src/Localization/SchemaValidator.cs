/*
 * Decides whether a schema name is supported by comparing it with the values of SupportedSchema's
 * public constant strings, which are read by reflection on first use.
 */
using System.Collections.Generic;
using System.Linq;
using System;

namespace BraviNor.Common.Localization
{
    public static class SchemaValidator
    {
        private static Lazy<IEnumerable<string>> _supportedSchemaNames = new Lazy<IEnumerable<string>>(() =>
        {
            try
            {
                // Only const fields pass the filter (literal and not init-only). The
                // Where/Select/Cast chain is deferred and re-runs each time Contains enumerates
                // it.
                return typeof(SupportedSchema).GetFields(System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Public)
                          .Where(x => x.IsLiteral && !x.IsInitOnly)
                          .Select(x => x.GetValue(null))
                          .Cast<string>();
            }
            catch (Exception e)
            {
                throw new ApplicationException("Failed to initialize supported schema list", e);
            }
        });

        public static bool IsSupported(string schemaName)
        {
            // Null, empty or whitespace names return false here, whereas CultureValidator throws
            // for them.
            return !string.IsNullOrWhiteSpace(schemaName) && _supportedSchemaNames.Value.Contains(schemaName);
        }
    }
}
