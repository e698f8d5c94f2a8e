/*
 * xUnit tests that run QrCodeGenerator on one fixed 15-byte text. They check the output format and
 * pixel size by decoding each PNG with System.Drawing. A recording logger captures the generator's
 * Error calls so the failure test can inspect what was logged. xUnit builds a new class instance
 * for each test, so every test starts with an empty log.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Threading.Tasks;
using caltevia.Common.Core.Logging;
using caltevia.Common.QRCode.Generator.Contracts;
using caltevia.Common.QRCode.Generator.Services;
using Xunit;

namespace caltevia.Common.QRCode.Generator.Tests
{
    public class QrCodeGeneratorTests
    {
        // 15 bytes: version 1 (21 modules) at ECC L, version 2 (25 modules) at ECC Q.
        private const string Text = "abcdefghijklmno";

        /// <summary>
        /// Handed to the generator in the constructor; tests read its Errors after a call.
        /// </summary>
        private readonly RecordingLogWrapper log = new RecordingLogWrapper();
        private readonly QrCodeGenerator generator;

        public QrCodeGeneratorTests()
        {
            generator = new QrCodeGenerator(log);
        }

        // Width is (modules + 8 quiet-zone modules) x pixels per module: 4/10/20 for
        // Small/Medium/Large, with Small at ECC L and Medium and Large at ECC Q.
        [Theory]
        [InlineData(QrCodeResolution.Small, (21 + 8) * 4)]
        [InlineData(QrCodeResolution.Medium, (25 + 8) * 10)]
        [InlineData(QrCodeResolution.Large, (25 + 8) * 20)]
        public async Task PngByteArray_IsPngSizedByResolution(QrCodeResolution resolution, int width)
        {
            var png = await generator.GeneratePngQrCodeByteArray(Text, resolution);

            AssertPngWidth(png, width);
        }

        [Fact]
        public async Task PngQrCode_ReturnsBitmapThatSavesAsPng()
        {
            using var bitmap = await generator.GeneratePngQrCode(Text, QrCodeResolution.Medium);
            using var saved = new MemoryStream();
            bitmap.Save(saved, ImageFormat.Png);

            // 330 is the Medium width: (25 + 8) × 10, the same value the theory expects.
            AssertPngWidth(saved.ToArray(), 330);
        }

        [Fact]
        public async Task QrCodeBase64_DecodesToPng()
        {
            var base64 = await generator.GenerateQrCodeBase64(Text, QrCodeResolution.Medium);

            AssertPngWidth(Convert.FromBase64String(base64), 330);
        }

        [Fact]
        public async Task SvgQrCode_CarriesRequestedSize()
        {
            var svg = await generator.GenerateSvgQrCode(Text, new Size(200, 150));

            Assert.StartsWith("<svg", svg);
            Assert.Contains("width=\"200\" height=\"150\"", svg);
        }

        [Fact]
        public async Task UndefinedResolution_IsLoggedOnceAndRethrown()
        {
            // The value 7 is not a defined resolution and must surface as an
            // ArgumentOutOfRangeException whose ParamName is "resolution".
            var thrown = await Assert.ThrowsAsync<ArgumentOutOfRangeException>(
                () => generator.GeneratePngQrCodeByteArray(Text, (QrCodeResolution)7));

            Assert.Equal("resolution", thrown.ParamName);
            // Exactly one Error entry, holding the same exception object that was thrown
            // (Assert.Same compares references), so the generator logs once and rethrows without
            // wrapping.
            var logged = Assert.Single(log.Errors);
            Assert.Same(thrown, logged.Exception);
            Assert.Equal("", logged.Message);
        }

        private static void AssertPngWidth(byte[] png, int width)
        {
            // Image.FromStream checks that the bytes decode as an image, and RawFormat then
            // confirms PNG. Width and height are both asserted because the image is expected to be
            // square.
            using var image = Image.FromStream(new MemoryStream(png));
            Assert.Equal(ImageFormat.Png, image.RawFormat);
            Assert.Equal(width, image.Width);
            Assert.Equal(width, image.Height);
        }

        private class RecordingLogWrapper : ILogWrapper
        {
            /// <summary>
            /// Each Error call appends one tuple, in call order.
            /// </summary>
            public List<(Exception Exception, string Message)> Errors { get; } = new List<(Exception Exception, string Message)>();

            public void Error(Exception exception, string message)
            {
                Errors.Add((exception, message));
            }
        }
    }
}
