/*
 * Command-line example that encodes one text into four QR outputs in the working directory: PNG
 * bytes, a saved Bitmap, Base64 text and a square SVG. It needs three arguments and stops with an
 * exception if any is missing or does not parse.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Threading.Tasks;
using caltevia.Common.Core.Logging;
using caltevia.Common.QRCode.Generator.Contracts;
using caltevia.Common.QRCode.Generator.Services;

namespace caltevia.Common.QRCode.Generator.Example
{
    /// <summary>
    /// Usage: TEXT RESOLUTION SVG_SIDE; writes qr.png, qr-bitmap.png, qr.base64.txt and qr.svg here.
    /// </summary>
    public static class Program
    {
        public static async Task Main(string[] args)
        {
            var generator = new QrCodeGenerator(new LogWrapper());
            // Matches the second argument against the QrCodeResolution member names,
            // case-sensitively; the first argument is the encoded text.
            var resolution = (QrCodeResolution)Enum.Parse(typeof(QrCodeResolution), args[1]);
            // The third argument sets both the width and the height of the SVG.
            var side = int.Parse(args[2]);

            File.WriteAllBytes("qr.png", await generator.GeneratePngQrCodeByteArray(args[0], resolution));
            // Disposing the Bitmap after saving releases its GDI+ resources.
            using (var bitmap = await generator.GeneratePngQrCode(args[0], resolution))
            {
                bitmap.Save("qr-bitmap.png", ImageFormat.Png);
            }
            File.WriteAllText("qr.base64.txt", await generator.GenerateQrCodeBase64(args[0], resolution));
            File.WriteAllText("qr.svg", await generator.GenerateSvgQrCode(args[0], new Size(side, side)));
        }
    }
}
