/*
 * Holds the JSON media type string in a static, assignable field.
 */
namespace Wms.Bsos.Api.Client
{
    public static class MediaTypes
    {
        public static string Json = "application/json";
    }
}
