namespace RalreTia.Services.Resource.Core
{
    /// <summary>
    /// A provider of both entities and their metadata.
    /// </summary>
    public interface IResourceProvider : IEntityProvider, IMetaDataProvider
    {
    }
}
