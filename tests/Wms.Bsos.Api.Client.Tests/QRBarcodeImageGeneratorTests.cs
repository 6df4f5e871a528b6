/*
 * Checks that QRBarcodeImageGenerator returns base64 JPEG whose side is three pixels per QR
 * module, with and without the logo, and rejects blank text.
 */
using System;
using System.Drawing;
using System.IO;
using QRCoder;
using Wms.Bsos.Api.Client.QR;
using Xunit;

namespace Wms.Bsos.Api.Client.Tests
{
    public class QRBarcodeImageGeneratorTests
    {
        [Theory]
        [InlineData("short")]
        [InlineData("a longer text that needs a QR code of a higher version than the short one")]
        public void GenerateAndGenerateWithLogoGiveJpegSizedByVersionAndPixelsPerModule(string data)
        {
            // The expected module count comes from QRCoder at error-correction level Q, so the
            // size check holds for any text length; a 29-module matrix would mean 87 pixels.
            var modules = new QRCodeGenerator().CreateQrCode(data, QRCodeGenerator.ECCLevel.Q).ModuleMatrix.Count;
            var generator = new QRBarcodeImageGenerator();

            foreach (var base64 in new[] {generator.Generate(data), generator.GenerateWithDaldetroLogo(data)})
            {
                var bytes = Convert.FromBase64String(base64);
                // FF D8 is the JPEG start-of-image marker.
                Assert.Equal(new byte[] {0xFF, 0xD8}, bytes[..2]);
                using var image = new Bitmap(new MemoryStream(bytes));
                Assert.Equal(modules * 3, image.Width);
                Assert.Equal(modules * 3, image.Height);
            }
        }

        [Fact]
        public void BlankDataThrows()
        {
            // Whitespace-only text throws ArgumentNullException, not ArgumentException.
            Assert.Throws<ArgumentNullException>(() => new QRBarcodeImageGenerator().Generate(" "));
            Assert.Throws<ArgumentNullException>(() => new QRBarcodeImageGenerator().GenerateWithDaldetroLogo(" "));
        }
    }
}
