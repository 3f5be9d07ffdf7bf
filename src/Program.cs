/*
 * Builds the logger, the model and the notifications (which need the logger), passes them to
 * CommandLineOperations, and returns what LaunchTool returns as the process exit code.
 */
using System;
using ActivityLogger;
using Torlalor.LicenseConfigurationTool.LCTModelWrapper;

namespace Torlalor.LicenseConfigurationTool.CommandLine
{
    internal static class Program
    {
        /// <summary>
        /// LicenseConfigurationToolCLI.exe LMX_command [argument]; the exit code is the command's status.
        /// </summary>
        [STAThread]
        private static int Main()
        {
            LctActivityLogger logger = new LctActivityLogger();
            LCTModel model = new LCTModel();
            UINotifications notification = new UINotifications(logger);
            CommandLineOperations operations = new CommandLineOperations(model, notification, logger);
            return operations.LaunchTool();
        }
    }
}
