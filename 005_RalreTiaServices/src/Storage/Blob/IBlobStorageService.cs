using RalreTia.Components;
using RalreTia.Services.Storage.Blob.Model;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.IO;

namespace RalreTia.Services.Storage.Blob
{
    /// <summary>
    /// Service for interacting with blob storage
    /// </summary>
    public interface IBlobStorageService : IService
    {
        /// <summary>
        /// Adds a new blob container
        /// </summary>
        /// <param name="identifier">Parameters of the container to create</param>
        /// <returns>True if container is successfully added, false if container already existed without a write (and the client is unable to use this container for fear of an external factor clobbering something)</returns>
        Task<bool> AddContainerAsync(ContainerIdentifier identifier);

        /// <summary>
        /// Removes a container from blob storage
        /// </summary>
        /// <param name="identifier">Container identifier</param>
        /// <returns>True if an existing container is removed, false if not</returns>
        Task<bool> RemoveContainerAsync(ContainerIdentifier identifier);

        /// <summary>
        /// Determines if a specified container & sub-container exists
        /// </summary>
        /// <param name="identifier">Container identifier</param>
        /// <returns>True if the target container & sub-container exist, false otherwise</returns>
        Task<bool> DoesContainerExistAsync(ContainerIdentifier identifier);

        /// <summary>
        /// Determine if a blob exists
        /// </summary>
        /// <param name="identifier"></param>
        /// <param name="blobReference"></param>
        /// <returns></returns>
        Task<bool> DoesBlobExistAsync(ContainerIdentifier identifier, string blobReference);

        /// <summary>
        /// Upload a single or collection of blobs
        /// </summary>
        /// <param name="identifier"></param>
        /// <param name="blobs"></param>
        /// <returns></returns>
        Task UpoadBlobAsync<T>(ContainerIdentifier identifier, params Blob<T>[] blobs);
        /// <summary>
        /// Upload a single or collection of blobs
        /// </summary>
        /// <param name="identifier"></param>
        /// <param name="blobs"></param>
        /// <returns></returns>
        Task UpoadBlobAsync<T>(ContainerIdentifier identifier, IEnumerable<Blob<T>> blobs);
        /// <summary>
        /// Lists all blobs within the specified capacity
        /// </summary>
        /// <param name="identifier"></param>
        /// <param name="pageCallback"></param>
        /// <param name="pageSize"></param>
        /// <param name="flatten"></param>
        /// <param name="prefixFilter"></param>
        /// <returns></returns>
        Task ListBlobsPagedAsync(ContainerIdentifier identifier, Func<IList<BlobMetadata>, Task<bool>> pageCallback, int? pageSize = null, bool flatten = true, string prefixFilter = "");

        /// <summary>
        /// Downloads a blob as a string
        /// </summary>
        /// <returns></returns>
        Task<string> DownloadToTextAsync(ContainerIdentifier identifier, string blobReference);

        /// <summary>
        /// Downloads a blob to a file
        /// </summary>
        /// <param name="identifier"></param>
        /// <param name="blobReference"></param>
        /// <param name="path"></param>
        /// <param name="mode"></param>
        /// <returns></returns>
        Task DownloadToFileAsync(ContainerIdentifier identifier, string blobReference, string path, FileMode mode);

        /// <summary>
        /// Downloads a blob to a byte array (similar to Array.Copy, the bytes will be copied into target starting at index (index will not be checked) and the total number of bytes will be returned)
        /// </summary>
        /// <returns></returns>
        Task<int> DownloadToByteArrayAsync(ContainerIdentifier identifier, string blobReference, byte[] target, int index);

        /// <summary>
        /// Downloads a blob to a stream
        /// </summary>
        /// <returns></returns>
        Task DownloadToStreamAsync(ContainerIdentifier identifier, string blobReference, Stream target);

        /// <summary>
        /// Deletes an existing blob object (file or directory)
        /// </summary>
        /// <param name="identifier">Identifier which encapsulates key information about how to reach the blob</param>
        /// <param name="blobReference">Fully qualified blob path name</param>
        /// <returns></returns>
        Task DeleteBlobAsync(ContainerIdentifier identifier, string blobReference);

        /// <summary>
        /// Creates a shared access uri to a blob (providing read ACL) https://docs.microsoft.com/en-gb/azure/storage/blobs/storage-dotnet-shared-access-signature-part-2
        /// </summary>
        /// <param name="identifier"></param>
        /// <param name="blobReference"></param>
        /// <param name="timeToLive"></param>
        /// <returns></returns>
        Task<Uri> GetSharedAccessUriAsync(ContainerIdentifier identifier, string blobReference, TimeSpan timeToLive);
    }
}
