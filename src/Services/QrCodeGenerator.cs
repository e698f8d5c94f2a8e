/*
 * Turns an input string into a QR code as PNG bytes, a Bitmap, a Base64 string or SVG text. Each
 * public method first builds the module matrix through GenerateQrCodeQrCodeData, then hands it to
 * a QRCoder renderer. For the raster formats, PngPixelsPerModules sets the pixel scale from the
 * same resolution value. Every failure is logged and rethrown unchanged.
 */
using System;
using System.Drawing;
using System.IO;
using System.Threading.Tasks;
using caltevia.Common.Core.Logging;
using caltevia.Common.QRCode.Generator.Contracts;
using QRCoder;

namespace caltevia.Common.QRCode.Generator.Services
{
    /// <summary>
    /// The primary-constructor logger is the only stored state, and each call creates its own
    /// generator and renderer, so calls share nothing else.
    /// </summary>
    public class QrCodeGenerator(ILogWrapper logWrapper) : IQrCodeGenerator
    {
        /// <summary>
        /// The work runs synchronously and Task.FromResult wraps a finished result, so exceptions
        /// reach the caller at the call itself rather than inside the returned task.
        /// </summary>
        public Task<byte[]> GeneratePngQrCodeByteArray(string input, QrCodeResolution resolution)
        {
            try
            {
                var data = GenerateQrCodeQrCodeData(input, resolution);
                var qrCode = new PngByteQRCode(data);
                return Task.FromResult(qrCode.GetGraphic(PngPixelsPerModules(resolution)));
            }
            catch (Exception e)
            {
                // The exception is logged with an empty message, and the bare throw keeps the
                // original stack trace.
                logWrapper.Error(e, "");
                throw;
            }
        }

        public Task<Bitmap> GeneratePngQrCode(string input, QrCodeResolution resolution)
        {
            try
            {
                var data = GenerateQrCodeQrCodeData(input, resolution);
                var qrCode = new PngByteQRCode(data);
                var qrCodeImage = qrCode.GetGraphic(PngPixelsPerModules(resolution));
                var m = new MemoryStream(qrCodeImage);
                return Task.FromResult(new Bitmap(m));
            }
            catch (Exception e)
            {
                logWrapper.Error(e, "");
                throw;
            }
        }

        public Task<string> GenerateQrCodeBase64(string input, QrCodeResolution resolution)
        {
            try
            {
                var data = GenerateQrCodeQrCodeData(input, resolution);
                var qrCode = new Base64QRCode(data);
                return Task.FromResult(qrCode.GetGraphic(PngPixelsPerModules(resolution)));
            }
            catch (Exception e)
            {
                logWrapper.Error(e, "");
                throw;
            }
        }

        public Task<string> GenerateSvgQrCode(string input, Size size)
        {
            try
            {
                // The SVG path ignores any resolution choice and always passes Large, which yields
                // error correction Q; the output dimensions come only from size.
                var data = GenerateQrCodeQrCodeData(input, QrCodeResolution.Large);
                var qrCode = new SvgQRCode(data);
                return Task.FromResult(qrCode.GetGraphic(size));
            }
            catch (Exception e)
            {
                logWrapper.Error(e, "");
                throw;
            }
        }

        private QRCodeData GenerateQrCodeQrCodeData(string input, QrCodeResolution resolution)
        {
            QRCodeGenerator.ECCLevel eccLevel;
            // Small gets error correction L and every other value gets Q. For example, Medium
            // gives Q.
            if (resolution == QrCodeResolution.Small) { eccLevel = QRCodeGenerator.ECCLevel.L; }
            else { eccLevel = QRCodeGenerator.ECCLevel.Q; }

            QRCodeGenerator qrGenerator = new QRCodeGenerator();
            return qrGenerator.CreateQrCode(input, eccLevel);
        }

        /// <summary>
        /// Each module is drawn as a square this many pixels wide, so a 21-module row at Medium
        /// spans 210 pixels before any quiet zone.
        /// </summary>
        private int PngPixelsPerModules(QrCodeResolution resolution)
        {
            switch (resolution)
            {
                case QrCodeResolution.Small: return 4;
                case QrCodeResolution.Medium: return 10;
                case QrCodeResolution.Large: return 20;
                // An undefined enum value still passes matrix building with Q, then fails here,
                // and the caller's catch logs the error.
                default: throw new ArgumentOutOfRangeException(nameof(resolution), resolution, null);
            }
        }
    }
}
