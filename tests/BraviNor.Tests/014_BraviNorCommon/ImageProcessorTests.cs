/*
 * Tests ImageProcessor's bitmap-to-JPEG conversion and the stepwise lowering of JpegImageQuality.
 * MakeBitmap builds a BMP in memory with ImageSharp, either as a smooth gradient or as random
 * noise. The size-limit test first proves that its noisy bitmap is too large at quality 75. It
 * then checks that the converted JPEG fits RemoteResource.Image.MaxByteCount while keeping the
 * original width.
 */
using System;
using System.IO;
using BraviNor.Common;
using BraviNor.Common.Services;
using SixLabors.ImageSharp;
using SixLabors.ImageSharp.Formats.Jpeg;
using SixLabors.ImageSharp.PixelFormats;
using Xunit;

namespace BraviNor.Tests.Part014
{
    public class ImageProcessorTests
    {
        private static byte[] MakeBitmap(int width, int height, bool noisy)
        {
            // The fixed seed of 7 makes the noisy image identical on every run.
            var random = new Random(7);
            using (var image = new Image<Rgba32>(width, height))
            {
                image.ProcessPixelRows(rows =>
                {
                    for (var y = 0; y < rows.Height; y++)
                    {
                        var row = rows.GetRowSpan(y);
                        for (var x = 0; x < row.Length; x++)
                        {
                            // Random noise compresses badly as JPEG and the gradient compresses
                            // well. The byte casts wrap, so at x = 300 the red channel is 44.
                            row[x] = noisy
                                ? new Rgba32((byte)random.Next(256), (byte)random.Next(256), (byte)random.Next(256))
                                : new Rgba32((byte)x, (byte)y, 128);
                        }
                    }
                });
                using (var stream = new MemoryStream())
                {
                    image.SaveAsBmp(stream);
                    return stream.ToArray();
                }
            }
        }

        [Fact]
        public void ConvertBitmapToJpeg_GivesAJpegOfTheSameImage()
        {
            var jpeg = new ImageProcessor().ConvertBitmapToJpeg(MakeBitmap(320, 240, false));

            var info = Image.Identify(jpeg, out var format);
            Assert.Equal(JpegFormat.Instance, format);
            Assert.Equal(320, info.Width);
            Assert.Equal(240, info.Height);
        }

        [Fact]
        public void ConvertBitmapToJpeg_LowersTheQualityUntilTheImageFitsTheLimit()
        {
            // A 2600 by 2600 noise image is large enough to overflow the limit at the starting
            // quality.
            var bitmap = MakeBitmap(2600, 2600, true);
            using (var image = Image.Load(bitmap))
            using (var stream = new MemoryStream())
            {
                image.SaveAsJpeg(stream, new JpegEncoder { Quality = 75 });
                // This precondition makes sure the conversion really has to lower the quality;
                // without it the test could pass at quality 75.
                Assert.True(stream.Length > RemoteResource.Image.MaxByteCount, "the test image must not fit at the starting quality");
            }

            var jpeg = new ImageProcessor().ConvertBitmapToJpeg(bitmap);

            Assert.InRange(jpeg.Length, 1, RemoteResource.Image.MaxByteCount);
            // The width is unchanged, so the limit was met by lowering the quality and not by
            // shrinking the image.
            Assert.Equal(2600, Image.Identify(jpeg).Width);
        }

        [Theory]
        [InlineData(null)]
        [InlineData(new byte[0])]
        [InlineData(new byte[] { 1, 2, 3, 4 })]
        public void ConvertBitmapToJpeg_RejectsWhatIsNoImage(byte[] bytes)
        {
            // Assert.Throws requires the exact type, so null, empty and non-image input must all
            // raise ArgumentException itself and not a subclass of it.
            Assert.Throws<ArgumentException>(() => new ImageProcessor().ConvertBitmapToJpeg(bytes));
        }

        /// <summary>
        /// R is Reduce, S is ReduceSignificantly, starting from the default quality of 75.
        /// </summary>
        [Theory]
        [InlineData("", 75)]
        [InlineData("R", 53)]
        [InlineData("RR", 38)]
        [InlineData("S", 30)]
        [InlineData("SSS", 5)]
        [InlineData("SSSR", Percentage.MinValue)]
        public void JpegImageQuality_StepsDownToTheFloor(string steps, int expected)
        {
            // Reduce mutates this instance in place. The final assertion shows that Default still
            // reads 75 afterwards, so these reductions do not change later uses of Default.
            var quality = JpegImageQuality.Default;
            foreach (var step in steps)
            {
                // Traced from the data: one Reduce takes 75 to 53 and a second takes it to 38,
                // while ReduceSignificantly takes 75 to 30, and three of them reach 5.
                if (step == 'R') quality.Reduce(); else quality.ReduceSignificantly();
            }

            Assert.Equal(expected, quality.Value);
            Assert.Equal(expected == Percentage.MinValue, quality.IsAtMinimumValue);
            if (quality.IsAtMinimumValue)
            {
                // Reducing once the floor is reached throws instead of going lower.
                Assert.Throws<InvalidOperationException>(() => quality.Reduce());
            }
            Assert.Equal(75, JpegImageQuality.Default.Value);
        }
    }
}
