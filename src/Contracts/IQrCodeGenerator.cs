/*
 * Declares an asynchronous contract for encoding a string as a QR code, returned as PNG bytes, a
 * Bitmap, a Base64 string or an SVG string.
 */
using System.Drawing;
using System.Threading.Tasks;

namespace caltevia.Common.QRCode.Generator.Contracts
{
    public interface IQrCodeGenerator
    {
        Task<byte[]> GeneratePngQrCodeByteArray(string input, QrCodeResolution resolution);

        Task<Bitmap> GeneratePngQrCode(string input, QrCodeResolution resolution);

        Task<string> GenerateQrCodeBase64(string input, QrCodeResolution resolution);

        /// <summary>
        /// Unlike the other three methods, this one takes an explicit Size instead of a
        /// QrCodeResolution preset.
        /// </summary>
        Task<string> GenerateSvgQrCode(string input, Size size);
    }

    public enum QrCodeResolution { Small, Medium, Large }
}
