/*
 * Encodes a string as a QR code at error correction level Q and returns the drawn image as base64
 * JPEG text, with or without a logo. Null, empty or whitespace data throws ArgumentNullException
 * before encoding. The logo variant loads an icon embedded in this assembly, found by the assembly
 * name plus a fixed resource path.
 */
using System;
using System.Drawing;
using System.Reflection;
using QRCoder;

namespace Wms.Bsos.Api.Client.QR
{
    public struct QRBarcodeImageGenerator
    {
        public string Generate(string data)
        {
            ValidateArguments(data);
            using var qrCode = GenerateQRCode(data);
            using var qrGraphic = qrCode.GetGraphic(Constants.PixelsPerModule);
            return qrGraphic.ConvertToBase64();
        }

        public string GenerateWithDaldetroLogo(string data)
        {
            var assembly = typeof(QRBarcodeImageGenerator).GetTypeInfo().Assembly;

            // If no resource has this name, GetManifestResourceStream returns null and the Bitmap
            // constructor throws.
            using var logoStream = assembly.GetManifestResourceStream(assembly.GetName().Name + ".Resources.daldetro.ico");
            using var logo = new Bitmap(logoStream);

            return GenerateWithLogo(data, logo);
        }


        public string GenerateWithLogo(string data, Bitmap logo)
        {
            ValidateArguments(data);
            using var qrCode = GenerateQRCode(data);
            using var qrGraphic = qrCode.GetGraphic(Constants.PixelsPerModule, Constants.DarkColor, Constants.LightColor, logo);
            return qrGraphic.ConvertToBase64();
        }

        private void ValidateArguments(string data)
        {
            if (string.IsNullOrWhiteSpace(data))
                throw new ArgumentNullException(nameof(data));
        }

        private QRCode GenerateQRCode(string data)
        {
            using var qrGenerator = new QRCodeGenerator();
            var qrCodeData = qrGenerator.CreateQrCode(data, QRCodeGenerator.ECCLevel.Q);
            return new QRCode(qrCodeData);
        }
    }
}
