/*
 * Contract for reading dataset metadata from a Graph group, using the try pattern that returns
 * false when extraction fails.
 */
using Microsoft.Graph;
using BraviNor.DataAccess.Remote.Model;
using RalreTia.Services.Resource.Provider.Graph;

namespace BraviNor.DataAccess.Remote.Interfaces
{
    public interface IGroupMetadataReader
    {
        bool TryExtractDatasetMetadata(Group group, out DatasetMetadata metadata);
    }
}
