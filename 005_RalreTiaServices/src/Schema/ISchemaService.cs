/*
 * Configurable service returning a schema as name-to-JToken entries; schemaId may be omitted.
 */
using Newtonsoft.Json.Linq;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace RalreTia.Services.Schema
{
    public interface ISchemaService : IService
    {
        Task<IDictionary<string, JToken>> GetSchemaAsync(string schemaId = null);
    }
}
