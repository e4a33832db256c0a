/*
 * Decodes image bytes with ImageSharp and re-encodes them, either as a JPEG shrunk to fit
 * RemoteResource.Image.MaxByteCount or as a rotated BMP. Both public methods decode through
 * ParseBitmap, which reports bad input as ArgumentException, and later failures come back as
 * ApplicationException wrapping the cause. JPEG sizing re-encodes the same image at a
 * JpegImageQuality that is lowered in place between passes.
 */
using System;
using System.IO;
using System.Linq;
using SixLabors.ImageSharp;
using SixLabors.ImageSharp.PixelFormats;
using SixLabors.ImageSharp.Processing;
using SixLabors.ImageSharp.Formats.Jpeg;
using SixLabors.ImageSharp.Formats.Bmp;

namespace BraviNor.Common.Services
{
    public class ImageProcessor : IImageProcessor
    {
        public byte[] ConvertBitmapToJpeg(byte[] bitmapBytes)
        {
            // Parsing sits outside the try, so its ArgumentException reaches the caller without
            // being rewrapped.
            var image = ParseBitmap(bitmapBytes);

            try
            {
                var imageBytes = GenerateJpegBytes(image, RemoteResource.Image.MaxByteCount, JpegImageQuality.Default);

                if (imageBytes == null || !imageBytes.Any())
                {
                    throw new ApplicationException("No image data present");
                }

                return imageBytes;
            }
            catch (Exception e)
            {
                // Size-limit and empty-data errors from GenerateJpegBytes are rewrapped here too,
                // with the original kept as the inner exception.
                throw new ApplicationException("Failed to convert bitmap to jpg", e);
            }
            finally
            {
                image.Dispose();
            }
        }

        /// <summary>
        /// Recurses with the same image and the same quality object until the encoded bytes fit or
        /// quality reaches its minimum.
        /// </summary>
        private byte[] GenerateJpegBytes(Image<Rgba32> image, int maximumJpegImageBytes, JpegImageQuality quality)
        {
            using (var imageAsStream = new MemoryStream())
            {
                // AutoOrient mutates the image, so later recursive passes encode the already
                // oriented pixels.
                image.Mutate(x => x.AutoOrient());
                image.SaveAsJpeg(imageAsStream, new JpegEncoder { Quality = quality.Value });
                var imageBytes = imageAsStream.ToArray();

                if (imageBytes == null || !imageBytes.Any())
                {
                    throw new ApplicationException($"No image data present at quality '{quality.Value}'");
                }

                if (imageBytes.Count() <= maximumJpegImageBytes)
                {
                    return imageBytes;
                }

                // Checked before reducing because JpegImageQuality throws if it is reduced while
                // already at its minimum.
                if (quality.IsAtMinimumValue)
                {
                    throw new ApplicationException("Could not reduce image to acceptable size");
                }

                // With the 4,000,000 limit, output over 6,000,000 bytes cuts quality by 60 percent
                // (75 to 30). Output from 4,000,001 to 6,000,000 bytes cuts 30 percent (75 to 53).
                if (imageBytes.Count() > (maximumJpegImageBytes * 1.5))
                {
                    quality.ReduceSignificantly();
                }
                else
                {
                    quality.Reduce();
                }

                // From 75, repeated 30 percent cuts give 53, 38, 27, 19, 14 and 10, and the next
                // cut sets the minimum, so the recursion stays short.
                return GenerateJpegBytes(image, maximumJpegImageBytes, quality);
            }
        }

        public byte[] RotateBitmap(byte[] bitmapBytes, RotationType rotationType)
        {
            using (var inputImage = ParseBitmap(bitmapBytes))
            {
                try
                {
                    var rotateMetadata = new RotationMetadata(rotationType);
                    // An undefined RotationType makes RotationMetadata throw, and the catch below
                    // rewraps that error.
                    inputImage.Mutate(img => img.Rotate(rotateMetadata.RotateMode));

                    using (var outputStream = new MemoryStream())
                    {
                        // The rotation result is BMP whatever the input format was.
                        var encoder = new BmpEncoder { BitsPerPixel = BmpBitsPerPixel.Pixel32 };
                        inputImage.Save(outputStream, encoder);
                        var outputBytes = outputStream.ToArray();

                        if (outputBytes == null || !outputBytes.Any())
                        {
                            throw new ApplicationException("No image data present");
                        }

                        return outputBytes;
                    }
                }
                catch (Exception e)
                {
                    throw new ApplicationException("Failed to rotate bitmap", e);
                }
            }
        }

        private Image<Rgba32> ParseBitmap(byte[] bitmapBytes)
        {
            try
            {
                // Empty input is rejected like null, and the catch below turns both into
                // ArgumentException.
                if (bitmapBytes == null || !bitmapBytes.Any())
                {
                    throw new ArgumentNullException(nameof(bitmapBytes));
                }

                var image = Image.Load<Rgba32>(bitmapBytes);

                return image;
            }
            catch (Exception e)
            {
                throw new ArgumentException("Failed to parse bitmap image", e);
            }
        }

        /// <summary>
        /// RotationMetadata matches only these exact values, so any other integer cast to this enum
        /// fails.
        /// </summary>
        public enum RotationType : int
        {
            /// <summary>
            /// Rotate the input image by 90 degrees to the right
            /// </summary>
            Rotate90Right = 10,
            
            /// <summary>
            /// Rotate the input image by 90 degrees to the left
            /// </summary>
            Rotate90Left = 20,
            
            /// <summary>
            /// Rotate the input image by 180 degrees
            /// </summary>
            Rotate180 = 30
        }

        private class RotationMetadata
        {
            public RotationMetadata(RotationType rotationType)
            {
                switch (rotationType)
                {
                    case RotationType.Rotate90Right:
                        this.RotateMode = RotateMode.Rotate90;
                        break;
                    case RotationType.Rotate180:
                        this.RotateMode = RotateMode.Rotate180;
                        break;
                    case RotationType.Rotate90Left:
                        // ImageSharp rotates clockwise, so a 90-degree left turn is Rotate270.
                        this.RotateMode = RotateMode.Rotate270;
                        break;
                    default:
                        throw new ArgumentOutOfRangeException(nameof(rotationType));
                }
            }

            public RotateMode RotateMode { get; private set; }
        }
    }
}
