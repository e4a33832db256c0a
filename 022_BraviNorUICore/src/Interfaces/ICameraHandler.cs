/*
 * Camera control contract: the toggle and query methods return booleans, and CapturePhoto
 * asynchronously returns the photo as a Stream.
 */
using System.IO;
using System.Threading.Tasks;

namespace BraviNor.UI.Core.Interfaces
{
    public interface ICameraHandler
    {
        bool IsEnabled();
        bool ToggleCamera();
        bool ToggleFlash();
        bool FlashEnabled();
        Task<Stream> CapturePhoto();
     }
}
