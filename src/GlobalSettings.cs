/*
 * Holds the tool's settings in one shared instance, Settings, whose fields are filled from the
 * appSettings of App.config when the type is first used. Other code and the tests read and
 * overwrite the public fields directly.
 */
using System.Configuration;

namespace Torlalor.LicenseConfigurationTool
{
    /// <summary>
    /// The tool's settings, read from the appSettings of App.config, and its run-time flags.
    /// </summary>
    public class GlobalSettings
    {
        public static GlobalSettings Settings { get; } = new GlobalSettings();

        public string gidPath = Read("gidPath");
        public string usageDBPath = Read("usageDBPath");
        public string evalCountsFile = Read("evalCountsFile");
        public string evalDatePath = Read("evalDatePath");
        public string evalDateFile = Read("evalDateFile");
        public bool typicalMode = ReadFlag("typicalMode");
        public bool IsOnline = ReadFlag("IsOnline");
        public bool UseStatisticDataInMessages = ReadFlag("UseStatisticDataInMessages");
        public bool messageBusy;
        public bool repairNeededNotify;

        private static string Read(string key)
        {
            // A missing key gives an empty string, never null, so paths built from it can still be
            // combined.
            return ConfigurationManager.AppSettings[key] ?? string.Empty;
        }

        private static bool ReadFlag(string key)
        {
            bool flag;
            // A missing or unparsable value gives false, and "true" in any letter case gives true.
            return bool.TryParse(Read(key), out flag) && flag;
        }
    }
}
