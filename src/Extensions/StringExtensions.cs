/*
 * Adds one trailing slash when it is missing, or strips every trailing slash, so "a//" becomes
 * "a".
 */
namespace Wms.Bsos.Api.Client.Extensions
{
    public static class StringExtensions
    {
        public static string EnsureTrailingSlash(this string value) => value.EndsWith("/") ? value : value + "/";

        public static string RemoveTrailingSlash(this string value) => value.TrimEnd('/');
    }
}
