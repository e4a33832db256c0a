/*
 * Extends the Graph client factory with the SharePoint transformer and builders for Graph list and
 * list item requests, each addressed by a group id and, for the typed builders, a model type and a
 * sensitive flag.
 */
using Microsoft.Graph;
using RalreTia.Services.Resource.Provider.Graph;

namespace RalreTia.Services.Resource.Provider.Sharepoint
{
    public interface ISharePointGraphServiceClientFactory : IGraphServiceClientFactory
    {
        SharepointTransformer Transformer { get; }
        ISiteListsCollectionRequest GetListCollectionRequest(IGraphServiceClient graph, string groupId);
        IListItemsCollectionRequest GetListItemCollectionRequest<T>(IGraphServiceClient graph, string groupId, bool isSensitive = false);
        IListItemRequest GetListItemRequest<T>(IGraphServiceClient graph, string groupId, string itemId, bool isSensitive = false);
        IListRequest GetListRequest<T>(IGraphServiceClient graph, string groupId, bool isSensitive = false);
    }
}
