/*
 * Stores and reads raw image bytes in the CaptureImages folder through the storage handler. Each
 * new image is named with a fresh GUID string, which callers keep for later reads and for
 * DataRepository.DeleteFileAsync. Neither method takes the base class's file lock.
 */
using System;
using System.Threading.Tasks;
using BraviNor.DataAccess.Interfaces;
using BraviNor.Model.DataAccess;
using BraviNor.Model.DataAccess.Interfaces;

namespace BraviNor.DataAccess
{
    public class ImageRepository : RepositoryBase, IImageRepository
    {
        public ImageRepository(IStorageHandler storageHandler)
            : base(storageHandler) { }


        public async Task<SaveImageResult> SaveImageAsync(byte[] imageBytes)
        {
            if (imageBytes == null || imageBytes.Length < 1)
            {
                throw new ArgumentNullException(nameof(imageBytes));
            }
            try
            {
                // A new GUID on each call means a save never overwrites an existing image, and the
                // returned name is the only handle to it.
                string fileName = Guid.NewGuid().ToString();
                bool written = await _storageHandler.WriteBytesToFile(@"CaptureImages", fileName, imageBytes);
                // A false write result becomes an exception that is wrapped below, so a returned
                // result always reports success.
                if (!written)
                {
                    throw new InvalidOperationException("Image bytes were not written");
                }
                return new SaveImageResult(true, fileName);
            }
            catch (Exception ex)
            {
                throw new ApplicationException($"Failed to save image", ex);
            }
        }

        public async Task<byte[]> ReadImageAsync(string fileName)
        {
            if (string.IsNullOrWhiteSpace(fileName))
            {
                throw new ArgumentNullException(nameof(fileName));
            }
            try
            {
                return await _storageHandler.ReadBytesFromFile(@"CaptureImages", fileName);
            }
            catch (Exception ex)
            {
                throw new ApplicationException($"Failed to read image", ex);
            }
        }
    }
}
