/*
 * Reads the client credentials from a JSON file, by default one beside the executing assembly, or
 * in the current directory when that location has no directory. A missing file yields null;
 * malformed JSON throws from the deserializer.
 */
using System.IO;
using System.Reflection;
using Newtonsoft.Json;

namespace Wms.Bsos.Api.Client.Helpers
{
    internal static class CredentialHelper
    {
        private const string SettingsFile = "daldetropro-bsos-authkey.json";

        internal static AuthCredentials GetCredentialsFromFile(string filePath = default)
        {
            filePath ??= Path.Combine(
                Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) ?? Directory.GetCurrentDirectory(),
                SettingsFile);

            if (!File.Exists(filePath))
            {
                return null;
            }

            return JsonConvert.DeserializeObject<AuthCredentials>(File.ReadAllText(filePath));
        }
    }
}
