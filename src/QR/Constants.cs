/*
 * Shared QR drawing settings: three pixels per module, black on white.
 */
using System.Drawing;

namespace Wms.Bsos.Api.Client.QR
{
    internal static class Constants
    {
        internal static int PixelsPerModule = 3;
        internal static Color DarkColor = Color.Black;
        internal static Color LightColor = Color.White;
    }
}
