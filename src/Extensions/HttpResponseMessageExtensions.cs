/*
 * Turns a failed HTTP response into an HttpRequestException whose message holds the numeric and
 * named status and the body, as in "Response status code 404 (NotFound): ..."; a success returns
 * without reading the body.
 */
using System.Net.Http;
using System.Threading.Tasks;

namespace Wms.Bsos.Api.Client.Extensions
{
    public static class HttpResponseMessageExtensions
    {
        /// <summary>
        /// Like EnsureSuccessStatusCode, but the exception also carries the response body.
        /// </summary>
        public static async Task EnsureSuccessStatusCodeAsync(this HttpResponseMessage response)
        {
            if (response.IsSuccessStatusCode)
            {
                return;
            }

            var content = await response.Content.ReadAsStringAsync();
            throw new HttpRequestException($"Response status code {(int)response.StatusCode} ({response.StatusCode}): {content}", null, response.StatusCode);
        }
    }
}
