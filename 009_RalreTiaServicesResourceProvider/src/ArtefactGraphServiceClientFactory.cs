/*
 * Builds Microsoft Graph requests against a group's drive: by item id for metadata or content, by
 * path for a folder's children, and for the drive root. An entity's children are found under a
 * path made of the artefacts root folder, the name of T passed through ToCamelCase, the entity id
 * and an optional subfolder. Each method only builds a request from the client it is given and
 * sends nothing.
 */
using Microsoft.Graph;
using RalreTia.Extensions;
using RalreTia.Services.Resource.Core.Model;
using RalreTia.Services.Resource.Provider.Graph;
using System.IO;
using System.Linq;

namespace RalreTia.Services.Resource.Provider.Artefacts
{
    public class ArtefactGraphServiceClientFactory : GraphServiceClientFactory, IArtefactGraphServiceClientFactory
    {
        public IDriveItemRequest CreateDriveItemWithItemIdRequest(IGraphServiceClient client, string groupId, string itemId)
        {
            return client.Groups[groupId].Drive.Items[itemId].Request();
        }

        public IDriveItemChildrenCollectionRequest CreateDriveItemFolderRequest<T>(IGraphServiceClient client, string groupId, string filepath)
        {
            // filepath is resolved relative to the drive root as given; no artefacts root folder
            // is prepended here, unlike in CreateDriveItemChildrenRequest.
            return client.Groups[groupId].Drive.Root.ItemWithPath(filepath).Children.Request();
        }

        public IDriveItemChildrenCollectionRequest CreateDriveItemChildrenRequest<T>(IGraphServiceClient client, string groupId, string entityId, string folder = null) where T : ModelBase
        {
            return client.Groups[groupId].Drive.Root.ItemWithPath(
                CreatePath(
                    typeof(T).Name.ToCamelCase(),
                    entityId,
                    folder)).Children.Request();
        }

        public IDriveItemContentRequest CreateItemContentWithItemIdRequest(IGraphServiceClient client, string groupId, string itemId)
        {
            // Passing null supplies no extra header or query options for the content download.
            return client.Groups[groupId].Drive.Items[itemId].Content.Request(null);
        }

        public IDriveItemRequestBuilder CreateDriveItemRequestBuilder(IGraphServiceClient client, string groupId)
        {
            return client.Groups[groupId].Drive.Root;
        }

        private string CreatePath(params string[] values)
        {
            // Blank segments are dropped, so CreatePath("x", "42", null) yields sageArtefacts, x
            // and 42 joined with the platform separator. Union also removes repeats, so an
            // entityId equal to folder appears only once.
            return Path.Combine(new string[] { ArtefactConstants.SageArtefactsFolder }.Union(values.Where(v => !string.IsNullOrWhiteSpace(v))).ToArray());
        }
    }
}
