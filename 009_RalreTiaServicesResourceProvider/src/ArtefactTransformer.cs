/*
 * Converts between the service's Artefact model and Microsoft Graph DriveItem objects in both
 * directions. Outgoing artefacts become upload-ready drive items whose bytes are wrapped in a
 * stream and that replace any same-named item. Incoming drive items are read fully into a byte
 * array, and their timestamps are turned into UTC DateTime values. Both directions reject a null
 * input with ArgumentNullException and keep null content as null.
 */
using Microsoft.Graph;
using RalreTia.Services.Resource.Core.Model;
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;

namespace RalreTia.Services.Resource.Provider.Artefacts
{
    public class ArtefactTransformer : IArtefactTransformer
    {
        public DriveItem TransformArtefactToDriveItem(Artefact artefact)
        {
            if (artefact is null)
            {
                throw new ArgumentNullException(nameof(artefact));
            }

            // The conflictBehavior annotation tells Graph to overwrite an existing item with the
            // same name instead of failing or renaming.
            return new DriveItem
            {
                Name = artefact.Name,
                Content = artefact.Content == null ? null : new MemoryStream(artefact.Content),
                File = new Microsoft.Graph.File(),
                AdditionalData = new Dictionary<string, object>
                {
                    { "@microsoft.graph.conflictBehavior", "replace" }
                }
            };
        }

        public async Task<Artefact> TransformDriveItemToArtefactAsync(DriveItem driveItem, string transactionType = null)
        {
            if (driveItem is null)
            {
                throw new ArgumentNullException(nameof(driveItem));
            }

            return new Artefact
            {
                Id = driveItem.Id,
                Name = driveItem.Name,
                Content = await ConvertToBytes(driveItem.Content),
                TransactionType = AppendTransactionTypeOrReturnEmpty(transactionType),
                CreatedDateTime = driveItem.CreatedDateTime?.UtcDateTime,
                LastModifiedDateTime = driveItem.LastModifiedDateTime?.UtcDateTime
            };
        }

        private string AppendTransactionTypeOrReturnEmpty(string transactionType)
        {
            if (string.IsNullOrWhiteSpace(transactionType))
            {
                return null;
            }

            return transactionType;
        }

        /// <summary>
        /// Buffers the whole stream in memory, reading from its current position; a null stream
        /// gives a null array rather than an empty one.
        /// </summary>
        private async Task<byte[]> ConvertToBytes(Stream source)
        {
            if (source == null)
            {
                return await Task.FromResult<byte[]>(null);
            }

            using (var memoryStream = new MemoryStream())
            {
                await source.CopyToAsync(memoryStream);
                return memoryStream.ToArray();
            }
        }
    }
}
