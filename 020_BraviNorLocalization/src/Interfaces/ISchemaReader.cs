/*
 * Asynchronously reads a regional schema from a local resource, given its manifest resource name.
 */
using System.Threading.Tasks;
using BraviNor.Model.Schema;

namespace BraviNor.Localization.Interfaces
{
    public interface ISchemaReader
    {
        Task<RegionalSchema> ReadSchemaFromLocalResource(string manifestResourceName);
    }
}
