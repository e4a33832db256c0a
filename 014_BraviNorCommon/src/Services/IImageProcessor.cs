/*
 * Abstracts two byte-level image operations: converting a bitmap to a size-capped JPEG, and
 * rotating a bitmap by a RotationType.
 */
namespace BraviNor.Common.Services
{
    public interface IImageProcessor
    {
        byte[] ConvertBitmapToJpeg(byte[] bitmapBytes);
        byte[] RotateBitmap(byte[] bitmapBytes, ImageProcessor.RotationType rotationType);
    }
}
