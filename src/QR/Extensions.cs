/*
 * Turns a bitmap into text by saving it as JPEG into memory and base64 encoding the bytes; QR
 * generation returns its images this way.
 */
using System;
using System.Drawing;
using System.IO;

namespace Wms.Bsos.Api.Client.QR
{
    public static class Extensions
    {
        public static byte[] ConvertToByteArray(this Bitmap image)
        {
            using (var memStream = new MemoryStream())
            {
                image.Save(memStream, System.Drawing.Imaging.ImageFormat.Jpeg);
                return memStream.ToArray();
            }
        }

        public static string ConvertToBase64(this Bitmap image)
        {
            var imageArray = image.ConvertToByteArray();
            return Convert.ToBase64String(imageArray);
        }
    }
}
