/*
 * Declares the conversion in both directions between artefacts and drive items, where the reverse
 * conversion is asynchronous and can take an optional transaction type.
 */
using Microsoft.Graph;
using RalreTia.Services.Resource.Core.Model;
using System.Net.Http;
using System.Threading.Tasks;

namespace RalreTia.Services.Resource.Provider.Artefacts
{
    public interface IArtefactTransformer
    {
        DriveItem TransformArtefactToDriveItem(Artefact artefact);
        Task<Artefact> TransformDriveItemToArtefactAsync(DriveItem driveItem,string transactionType=null);
    }
}
