using Microsoft.Graph;
using RalreTia.Services.Resource.Core.Model;
using RalreTia.Services.Resource.Provider.Graph;

namespace RalreTia.Services.Resource.Provider.Artefacts
{
    /// <summary>
    /// An extended <see cref="IGraphServiceClientFactory"/> that is capable of with Sage Artefact API Services.
    /// </summary>
    public interface IArtefactGraphServiceClientFactory : IGraphServiceClientFactory
    {
        /// <summary>
        /// Creates an instance of <see cref="IDriveItemRequest"/> that can retrieve a specific item by item id from GraphAPI Drive
        /// </summary>
        /// <param name="client"></param>
        /// <param name="groupId"></param>
        /// <param name="itemId"></param>
        /// <returns></returns>
        IDriveItemRequest CreateDriveItemWithItemIdRequest(IGraphServiceClient client, string groupId, string itemId);

        /// <summary>
        /// Creates an instance of a <see cref="IDriveItemChildrenCollectionRequest"/>
        /// </summary>
        /// <param name="client"></param>
        /// <param name="groupId"></param>
        /// <param name="filepath"></param>
        /// <returns></returns>
        IDriveItemChildrenCollectionRequest CreateDriveItemFolderRequest<T>(IGraphServiceClient client, string groupId, string filepath); 

        /// <summary>
        /// Creates an instance of a <see cref="IDriveItemChildrenCollectionRequest"/>
        /// </summary>
        /// <param name="client"></param>
        /// <param name="groupId"></param>
        /// <param name="entityId"></param>
        /// <param name="folder"></param>
        /// <returns></returns>
        IDriveItemChildrenCollectionRequest CreateDriveItemChildrenRequest<T>(IGraphServiceClient client, string groupId, string entityId, string folder = null) where T : ModelBase;

        /// <summary>
        /// Creates an instance of a <see cref="IDriveItemRequestBuilder"/>
        /// </summary>
        /// <param name="client"></param>
        /// <param name="groupId"></param>
        /// <returns></returns>
        IDriveItemRequestBuilder CreateDriveItemRequestBuilder(IGraphServiceClient client, string groupId);

        /// <summary>
        /// Creates an instance of <see cref="IDriveItemContentRequest"/> that can retrieve or store a artefacts content by item id from GraphAPI Drive
        /// </summary>
        /// <param name="client"></param>
        /// <param name="groupId"></param>
        /// <param name="itemId"></param>
        /// <returns></returns>
        IDriveItemContentRequest CreateItemContentWithItemIdRequest(IGraphServiceClient client, string groupId, string itemId);
    }
}
