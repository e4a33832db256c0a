/*
 * Stores raw image bytes and reads them back by the returned file name.
 */
using System.Threading.Tasks;

namespace BraviNor.Model.DataAccess.Interfaces
{
    public interface IImageRepository
    {
        Task<SaveImageResult> SaveImageAsync(byte[] imageBytes);
        Task<byte[]> ReadImageAsync(string fileName);
    }
}
