/*
 * Writes background messages to the logger at Error or Information severity, with empty detail
 * text.
 */
using ActivityLogger;

namespace Torlalor.LicenseConfigurationTool.CommandLine
{
    public partial class UINotifications
    {
        public delegate void BackgroundDelegate();

        public void LogBackgroundError(string message)
        {
            logger.LogMessage(message, (int)Severity.Error, string.Empty);
        }

        public void LogBackgroundInformational(string message)
        {
            logger.LogMessage(message, (int)Severity.Information, string.Empty);
        }
    }
}
