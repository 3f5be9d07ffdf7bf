/*
 * Provides user-facing notification hooks that do nothing by default, for derived classes to
 * override with real dialogs. Without an override, prompts show nothing and every yes/no question
 * is answered yes.
 */
using System.Collections.Generic;
using System.Resources;
using System.Security;
using System.Windows;
using Torlalor.LicenseConfigurationTool.LCTObjects;

namespace Torlalor.LicenseConfigurationTool.CommandLine
{
    public partial class UINotifications
    {
        private BackgroundDelegate callback;
        private ResourceManager resManager;
        private UserInterface.ProgressDialog progress;
        private ActivityLogger.ILogger logger;

        public UINotifications()
        {
        }
        public UINotifications(ActivityLogger.ILogger logger)
               : this()
        {
            this.logger = logger;
        }
        public virtual OfflineRepairInformation ShowOfflineRepair(ActivityLogger.ILogger logger)
        {
            // With no override, callers get a null path and the operation's default value, which
            // compares equal to default(OfflineRepairInformation).
            return default(OfflineRepairInformation);
        }
        public virtual void ShowMessage(string messageIdentifier)
        {
        }
        public virtual bool ShowYesNoMessage(string messageIdentifier)
        {
            // Returning true means a caller proceeds as if the user agreed.
            return true;
        }
        public virtual void ShowUpdateSummaryDialog(List<UpdateLicensesInformationObject> failedUpdates, ActivityLogger.ILogger logger, string warningToDisplay = "")
        {
        }
        public virtual void ShowProgressBar(BackgroundDelegate codeToExecute, string dialogMessage)
        {
        }
        private void progress_Closed(object sender, RoutedEventArgs e)
        {
        }
        private void Background_Thread(object state)
        {
        }
    }
}
