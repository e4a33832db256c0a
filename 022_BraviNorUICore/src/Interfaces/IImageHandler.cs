/*
 * Asynchronously resizes image bytes to fit within the given maximum width and height.
 */
using System.Threading.Tasks;

namespace BraviNor.UI.Core.Interfaces
{
    public interface IImageHandler
    {
        Task<byte[]> ResizeImage(byte[] imageBytes, int maxWidth, int maxHeight);
    }
}
