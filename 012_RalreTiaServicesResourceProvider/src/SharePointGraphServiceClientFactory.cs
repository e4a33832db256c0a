/*
 * Builds Microsoft Graph request objects for SharePoint lists under a group's root site, extending
 * a shared client factory. The list-collection builder needs no type. The other three pass T and
 * the sensitivity flag to the injected transformer to get the list key, then narrow to the list,
 * its items or one item.
 */
using Microsoft.Graph;
using RalreTia.Services.Resource.Provider.Graph;
using RalreTia.Services.Resource.Provider.Graph.Entities;
using System;

namespace RalreTia.Services.Resource.Provider.Sharepoint
{
    public class SharePointGraphServiceClientFactory : GraphServiceClientFactory, ISharePointGraphServiceClientFactory
    {
        /// <summary>
        /// Rejects a null transformer at construction, since each generic builder below
        /// dereferences it.
        /// </summary>
        public SharePointGraphServiceClientFactory(SharepointTransformer transformer)
        {
            Transformer = transformer ?? throw new ArgumentNullException(nameof(transformer));
        }

        public SharepointTransformer Transformer { get; private set; }

        public ISiteListsCollectionRequest GetListCollectionRequest(IGraphServiceClient graph, string groupId)
        {
            // Only builds the request; nothing is sent to Graph until a method such as GetAsync is
            // called on it.
            return graph.Groups[groupId].Sites[Constants.ROOT].Lists.Request();
        }

        public IListItemsCollectionRequest GetListItemCollectionRequest<T>(IGraphServiceClient graph, string groupId, bool isSensitive = false)
        {
            return graph.Groups[groupId].Sites[Constants.ROOT].Lists[Transformer.Transform<T>(isSensitive)].Items.Request();
        }

        public IListItemRequest GetListItemRequest<T>(IGraphServiceClient graph, string groupId, string itemId, bool isSensitive = false)
        {
            return graph.Groups[groupId].Sites[Constants.ROOT].Lists[Transformer.Transform<T>(isSensitive)].Items[itemId].Request();
        }

        public IListRequest GetListRequest<T>(IGraphServiceClient graph, string groupId, bool isSensitive = false)
        {
            return graph.Groups[groupId].Sites[Constants.ROOT].Lists[Transformer.Transform<T>(isSensitive)].Request();
        }
    }
}
