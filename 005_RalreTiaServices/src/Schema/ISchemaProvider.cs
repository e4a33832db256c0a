/*
 * Fetches a schema as text by its id under a base path.
 */
using Newtonsoft.Json.Linq;
using System.Threading.Tasks;

namespace RalreTia.Services.Schema
{
    public interface ISchemaProvider
    {
        Task<string> GetSchemaAsync(string basePath, string schemaId);
    }
}
