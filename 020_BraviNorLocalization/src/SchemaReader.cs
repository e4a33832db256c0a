using System;
using System.IO;
using System.Threading.Tasks;
using Newtonsoft.Json;
using BraviNor.Localization.Interfaces;
using BraviNor.Model.Schema;

namespace BraviNor.Localization
{
    /// <summary>
    /// Reads a regional schema from a JSON resource embedded in this assembly.
    /// </summary>
    public class SchemaReader : ISchemaReader
    {
        /// <summary>
        /// A missing resource, unreadable JSON or a schema that fails RegionalSchema's own checks
        /// all come out as one ApplicationException naming the resource.
        /// </summary>
        public async Task<RegionalSchema> ReadSchemaFromLocalResource(string manifestResourceName)
        {
            if (string.IsNullOrWhiteSpace(manifestResourceName))
            {
                throw new ArgumentNullException(nameof(manifestResourceName));
            }

            try
            {
                using (var stream = typeof(SchemaReader).Assembly.GetManifestResourceStream(manifestResourceName)
                                    ?? throw new FileNotFoundException("No such embedded resource", manifestResourceName))
                using (var reader = new StreamReader(stream))
                {
                    var json = await reader.ReadToEndAsync();
                    return JsonConvert.DeserializeObject<RegionalSchema>(json)
                           ?? throw new InvalidDataException("The resource holds no schema");
                }
            }
            catch (Exception e)
            {
                throw new ApplicationException($"Failed to read schema resource '{manifestResourceName}'", e);
            }
        }
    }
}
