using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Runtime.InteropServices;
using System.IO;
using System.Runtime.CompilerServices;
using Torlalor.LicenseConfigurationTool;
using Torlalor.LicenseConfigurationTool.LCTModelWrapper;
using Torlalor.LicenseConfigurationTool.LCTObjects;
using System.Reflection;
using ActivityLogger;


namespace Torlalor.LicenseConfigurationTool.CommandLine
{
    public class CommandLineOperations
    {
        private string ProductName;
        private string _title;
        private IModel _lctModel;
        private UINotifications.BackgroundDelegate _backgroundDelegate;
        private ILogger _logger;
        private UINotifications Notification;

        FileOperationWrapper _fileOperationWrapper = new FileOperationWrapper();

        public FileOperationWrapper FileOperations { get { return _fileOperationWrapper; } set { _fileOperationWrapper = value; } }

        private bool IsServer = true;

        public bool ShowMessages { get; set; }
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="model">ref of LCT Model</param>
        /// <param name="notification">ref of UI Notifications</param>
        /// <param name="toolName">Name of the application</param>
        /// <param name="logger">activity logger used to log debug and error messages</param>
        public CommandLineOperations(IModel model, UINotifications notification, string toolName, ILogger logger)
        {
            _lctModel = model;
            Notification = notification;
            ProductName = toolName;

            ShowMessages = false;
            _logger = logger;
            _lctModel.Logger = logger;
        }

        public CommandLineOperations(IModel model, UINotifications notification, ILogger logger)
        {
            _lctModel = model;
            Notification = notification;
            Assembly assembly = Assembly.GetExecutingAssembly();
            ProductName = assembly.GetCustomAttribute<AssemblyTitleAttribute>().Title; 

            ShowMessages = false;
            _logger = logger;
            _lctModel.Logger = logger;            
        }

        /// <summary>
        /// Handles all methods of credit return application and check for exception, 
        /// returns the status of the method which is called through the command line
        /// </summary> 
        /// <returns>Status of the method</returns>
        public int LaunchTool()
        {
            try
            {
                string[] args = Environment.GetCommandLineArgs();
                string argument = args.Length > 2 ? args[2] : null;
                switch (args.Length > 1 ? args[1] : null)
                {
                    case "LMX_GetCounts":
                        int counts;
                        CommandLineStatusEnum status = GetCounts(argument, out counts);
                        if (status == CommandLineStatusEnum.RESULT_SUCCESS)
                            Console.WriteLine(counts);
                        return (int)status;
                    case "LMX_DecrementCount":
                        return (int)DecrementCount(argument);
                    case "LMX_MigrateLicenses":
                        return (int)MigrateLicenses(argument);
                    case "LMX_SendMachineInfo":
                        return (int)CommandLineStatusUtil.MapLCMStatusToCLIStatus(SendMachineInfo());
                    case "LMX_CheckExpirationMessage":
                        if (CheckExpirationMessage())
                            DeleteExpirationMessage();
                        return (int)CommandLineStatusEnum.RESULT_SUCCESS;
                    case "LMX_LicenseMaintenanceOperations":
                        return (int)LicenseMaintenanceOperations();
                    case "LMX_SetFileDataDayBefore":
                        SetFileDataDayBefore();
                        return (int)CommandLineStatusEnum.RESULT_SUCCESS;
                    default:
                        return (int)CommandLineStatusEnum.RESULT_ERROR;
                }
            }
            catch
            {
                return (int)CommandLineStatusEnum.RESULT_ERROR;
            }
        }

        /// <summary>
        /// Sorts the licenses by their current quantity, highest first.
        /// </summary>
        /// <param name="licenses">licenses to sort</param>
        /// <returns>sorted list of licenses</returns>
        private static List<FulfillmentInformationObject> SortQuantity(IList<FulfillmentInformationObject> licenses)
        {
            return licenses.OrderByDescending(license => license.CurrentQuantity).ToList();
        }

        /// <summary>
        /// This method will get the count of perpetual installation licenses.
        /// and then decrements the count.
        /// if count = 0 then clears the all perpetual installation licenses.
        /// </summary> 
        /// <param name="countType">count type</param>
        /// <param name="timeout">Time out value</param>
        /// <returns>returns CommandLineStatusEnum</returns>
        public CommandLineStatusEnum DecrementCount(string countType, uint timeout = 0)
        {
            LCMStatusEnum lcm;
            if (!string.IsNullOrEmpty(countType))
            {
                CommandLineStatusEnum status;

                int counts;
                status = GetCounts(countType, out counts, timeout);


                if (status != CommandLineStatusEnum.RESULT_SUCCESS)
                {
                    return status;
                }

                // A count already at zero means the license is deleted outright rather than
                // decremented below zero.
                if (counts == 0)
                {
                    // The surrounding characters of countType are stripped, so "[ABC]" becomes
                    // "ABC"; a value shorter than two characters throws from Substring.
                    lcm = LicensingManager.Instance.DeleteLicense(countType.Substring(1, countType.Length - 2), timeout);
                    return CommandLineStatusUtil.MapLCMStatusToCLIStatus(lcm);
                }

                // Negative counts fall through to RESULT_ERROR.
                if (counts > 0)
                {
                    lcm = LicensingManager.Instance.DecrementCount(
                        countType.Substring(1, countType.Length - 2), 1, timeout);

                    if (lcm == LCMStatusEnum.LMX_SUCCESS)
                        return CommandLineStatusEnum.RESULT_SUCCESS;
                    else
                        return CommandLineStatusUtil.MapLCMStatusToCLIStatus(lcm);
                }
            }
            return CommandLineStatusEnum.RESULT_ERROR;
        }

        /// <summary>
        /// This method will get the number of current licenses for partiular license type
        /// </summary>
        /// <param name="countType">license type to get the count</param>
        /// <param name="counts">returns current no of licenses</param>
        /// <param name="timeout">Time out value</param>
        /// <returns>returns CommandLineStatusEnum</returns>
        public CommandLineStatusEnum GetCounts(string countType, out int counts, uint timeout = 0)
        {
            counts = 0;
            if (!string.IsNullOrEmpty(countType))
            {
                string[] featureInformation;
                LCMStatusEnum lcmStatus;
                string featureQuery;
                // The query uses the identifier without its first and last character, as
                // DecrementCount does, so both methods must receive countType in the same wrapped
                // form.
                featureQuery = ":LICIDENT=" + countType.Substring(1, countType.Length - 2);
                lcmStatus = LicensingManager.Instance.GetFeatureInformation(featureQuery, out featureInformation, timeout);
                if (lcmStatus == LCMStatusEnum.LMX_SUCCESS)
                {
                    // The quantity is read from the third field of the feature information; if it
                    // does not parse, counts stays 0 and success is still returned.
                    int.TryParse(featureInformation[2], out counts);
                    return CommandLineStatusEnum.RESULT_SUCCESS;
                }
                else if (lcmStatus == LCMStatusEnum.LM_LICENSE_NOT_FOUND)
                {
                    counts = 0;
                    return CommandLineStatusEnum.RESULT_SUCCESS;
                }
                else
                    return CommandLineStatusUtil.MapLCMStatusToCLIStatus(lcmStatus);
            }
            else
            {
                return CommandLineStatusEnum.RESULT_ERROR;
            }
        }

        /// <summary>
        /// This method will migrate the licenses from 2.0 to 3.0 based on the fulfillments file and mapping xml file
        /// Also deletes the unused counted licenses from 2.0 LCT and send the tokens to license service to transfer
        /// the licenses from 2.0 to 3.0.
        /// </summary>
        /// <param name="migrationFilePath">migrationFilePath - file path name of the migration xml files 
        /// to be processed.
        /// Example:
        /// If file data = filenam.txt
        /// LicenseConfigurationToolCLI.exe LMX_MigrateLicenses %filename%
        /// </param>
        /// <param name="timeout">Time out value</param>
        /// <returns>returns CommandLineStatusEnum</returns>
        public CommandLineStatusEnum MigrateLicenses(string migrationFilePath, uint timeout = 0)
        {
            /// store migratation file data
            string migrationFileData;
            // The argument is read as a file path when such a file exists, otherwise it is taken
            // as the data itself; either way only the first CRLF-separated line is used.
            string[] fileData = FileOperations.FileExists(migrationFilePath) == true ? FileOperations.ReadLine(migrationFilePath).Split(new string[] { "\r\n" }, StringSplitOptions.None)
                 : migrationFilePath.Split(new string[] { "\r\n" }, StringSplitOptions.None);
            migrationFileData = fileData[0];

            ///Delete unused license files
            _lctModel.DecrementLicenses(false);

            /// Send tokens only when installation id is present in migration 
            /// mapping files and fulfillment files. 
            /// This also gets the status of transfer tokens and adds them to log 
            /// and also send them to UI 

            return _lctModel.SendTokensToLicenseService(migrationFileData, string.Empty);
        }

        /// <summary>
        /// This method will checks for the activation availability and displays the UIMessagaes to the user
        /// as per the teams functionality
        /// </summary>
        /// <returns>returns LCMStatusEnum</returns>
        public LCMStatusEnum SendMachineInfo()
        {
            LCMStatusEnum status;
            ///  Get Active Licenses from Licensing Service
            IList<FulfillmentInformationObject> activeLicenses;
            status = GetActiveLicensesAvailable(out activeLicenses);

            // Without a connection nothing is repaired or revalidated; the method returns before
            // any prompt.
            if (status == LCMStatusEnum.LM_NO_INTERNET)
            {
                Notification.LogBackgroundError("Unable to fulfill the licenses as Connection to activation was lost. Please try after some time.");
                return LCMStatusEnum.LM_NO_INTERNET;
            }

            // Repair broken licenses
            bool repairAttempted = false;
            // Broken licenses are repaired before the expiry check, and the flag records that a
            // repair ran so the list can be compared afterwards.
            List<UpdateLicensesInformationObject> brokenLicenses = CheckBrokenLicenses(activeLicenses, ref repairAttempted);

            ///Check whether active licenses collection count for expiration.
            List<FulfillmentInformationObject> licensesToRevalidate = CheckExpiration(activeLicenses);
            // Highest quantities are shown first in the revalidation prompt.
            licensesToRevalidate = SortQuantity(licensesToRevalidate);
            if (licensesToRevalidate.Count > 0)
            {
                ///If active licenses are nearing to expiration, then displays the warning to user that, 
                ///new license will be fetched from activation. and to proceed or not.
                licensesToRevalidate = DisplayRevalidationWarning(licensesToRevalidate, Notification);

                ///If the user accepts we process otherwise return and continue the loop.
                if (licensesToRevalidate.Count > 0)
                {
                    LCMStatusEnum result = LicensingManager.Instance.RevalidateLicenses(licensesToRevalidate);

                    // Revalidation counts as a repair attempt so the active list is refetched
                    // below.
                    repairAttempted = true;
                    if (result != LCMStatusEnum.LMX_SUCCESS)
                    {
                        Notification.LogBackgroundError("Error when revalidating a list of license files. LMX_SendMachineInfo");
                        return (result == LCMStatusEnum.LM_NO_INTERNET) ? LCMStatusEnum.LM_NO_INTERNET : LCMStatusEnum.LMX_SEND_INFORMATION_ERROR;
                    }
                }
            }

            // A change in the number of active licenses after refetching is taken as evidence that
            // some broken files were repaired; the refetch status is not checked.
            if (repairAttempted && activeLicenses.Count > 0)
            {
                IList<FulfillmentInformationObject> notRepairedLicensesList;

                GetActiveLicensesAvailable(out notRepairedLicensesList);
                if (activeLicenses.Count != notRepairedLicensesList.Count)
                {
                    Notification.LogBackgroundInformational("Successfully repaired broken license files");
                }
            }

            // The status here is still the one from the first fetch, so repair or revalidation
            // results do not change which branch runs.
            switch (status)
            {
                case LCMStatusEnum.LM_NO_INTERNET:
                    /// Status is "Not connected to the internet"
                    Notification.LogBackgroundError("No Internet connection to the Licensing Service");
                    return LCMStatusEnum.LM_NO_INTERNET;
                case LCMStatusEnum.LMX_SUCCESS:
                    /// Send machine information to the license server
                    status = LicensingManager.Instance.SendMachineInfo(0, IsServer);
                    ///Status is "Licenses fulfilled successfully"
                    return status;
                default:
                    /// Status is "Called when there is an error sending the machine info"
                    Notification.LogBackgroundError("Error when receving active licenses");
                    return LCMStatusEnum.LMX_ACTIVE_LICENSE_ERROR;
            }
        }

        /// <summary>
        /// Checks for active license availability from license fulfillment system
        /// </summary>
        /// <param name="activeLicensesList">Collection of active licenses available</param>
        /// <param name="timeout">Time out value</param>
        /// <returns>status of the operation</returns>
        private LCMStatusEnum GetActiveLicensesAvailable(out IList<FulfillmentInformationObject> activeLicensesList, uint timeout = 0)
        {
            // The status is read from the manager's last fulfillment result, which assumes
            // GetActiveLicenses sets it.
            activeLicensesList = _lctModel.GetActiveLicenses(timeout);
            return LicensingManager.Instance.LastFulfillmentStatus;
        }

        /// <summary>
        /// Checks for broken license files
        /// </summary>
        /// <param name="activeLicenses">collection of license Files</param>
        /// <param name="repairAttempted">flag to tell whether attempted to Repair</param>
        /// <returns>list of broken licenses</returns>
        private List<UpdateLicensesInformationObject> CheckBrokenLicenses(ICollection<FulfillmentInformationObject> activeLicenses, ref bool repairAttempted)
        {
            ///Validate each license file
            List<UpdateLicensesInformationObject> brokenLicenses = activeLicenses.Where(license => license.IsOK() == false)
                                                                                 .Select(license => new UpdateLicensesInformationObject(license)).ToList();
            if (brokenLicenses.Count > 0)
            {
                // The user is shown the broken licenses before the repair runs; the repair status
                // and per-license results are not used by the caller.
                RepairBrokenLicenses(activeLicenses.Where(license => license.IsOK() == false).ToList(), Notification, out IList<UpdateLicensesInformationObject> _);

                repairAttempted = true;
            }
            //Returns broken licenses list.
            return brokenLicenses;
        }

        /// <summary>
        /// Checks for expiring licenses
        /// </summary>
        /// <param name="activeLicenses">collection of license Files</param>
        /// <returns>List of expiring licenses</returns>
        private List<FulfillmentInformationObject> CheckExpiration(ICollection<FulfillmentInformationObject> activeLicenses)
        {
            // A license expiring on or before today plus the warning window is selected; with a
            // window of 30 days, a license expiring 29 days from today is included.
            return activeLicenses.Where(license => license.ExpirationDate <= DateTime.Now.Date.AddDays(License.DaysToWarnForExpiry)).ToList();
        }

        /// <summary>
        /// Method to Check whether any messages exists or not.
        /// </summary>  
        /// <returns>status</returns>
        public bool CheckExpirationMessage()
        {
            if (_lctModel.ListExpiringLicenseMessages() == LCMStatusEnum.LMX_SUCCESS)
            {
                var expirationMessageDisplayed = DisplayExpirationMessages();
                // Defaulting to true to prevent removal of GID
                return expirationMessageDisplayed ?? true;
            }
            else
                return true;
        }

        /// <summary>
        /// Displays the list of Expiring Warning Messages.
        /// </summary>
        /// <returns>Result</returns>
        private bool? DisplayExpirationMessages()
        {
            try
            {
                if (_lctModel.ExpiringLicenseMessageslist != null && _lctModel.ExpiringLicenseMessageslist.Count > 0)
                {
                    var productsName = _lctModel.ExpiringLicensesName;

                    /// Get the earliest expiry date from the list
                    var earliestExpiryDate = _lctModel.ExpiringLicenseMessageslist.Min(m => m.ExpiryDate)
                                                .Date.ToString(License.InformationDateFormat, System.Globalization.CultureInfo.InvariantCulture);

                    string message = LicensingManager.Instance.FormatString(_lctModel.LastExpirationMessage.Message, productsName, earliestExpiryDate);

                    Notification.LogBackgroundError(message);
                }
            }
            catch (Exception ex)
            {
                // Any display failure is reported and still treated as displayed.
                UIMessages.DisplayMessage(ex, "LMX_CheckExpirationMessage");

                // Defaulting to true to prevent removal of GID
                return true;
            }
            return true;
        }

        public void DeleteExpirationMessage()
        {
            if (_lctModel.DeleteExpiringLicenseMessages() == LCMStatusEnum.LMX_SUCCESS)
            {
                Notification.LogBackgroundInformational("Cleaned all files.");
            }
        }

        /// <summary>
        /// This method will Display message to user concerning license expiration and ask them
        ///   if they want to proceed with the actions.
        /// </summary>
        /// <param name="list">list of products</param>
        /// <param name="notification">Ref of UiNotifications</param>
        /// <returns>Returns the list of products</returns>
        private List<FulfillmentInformationObject> DisplayRevalidationWarning(ICollection<FulfillmentInformationObject> list, UINotifications notification)
        {
            List<FulfillmentInformationObject> productsList = new List<FulfillmentInformationObject>();
            if (list != null && list.Count > 0)
            {
                string message = LicenseHelper.FormattedActiveLicenseMessage(list);

                var result = ShowLctMessageBox(null, message, Properties.Resources.clui_titleLicenseInformation, MessageBoxButton.YesNo, MessageBoxImage.Information);

                // The caller's list is returned unchanged on Yes; the cast yields null if the list
                // is not a List, which would make Count throw in the caller.
                productsList = result == MessageBoxResult.Yes ? list as List<FulfillmentInformationObject> : new List<FulfillmentInformationObject>();
            }

            return productsList;
        }

        private LCMStatusEnum RepairBrokenLicenses(ICollection<FulfillmentInformationObject> list, UINotifications notification, out IList<UpdateLicensesInformationObject> results)
        {
            results = null;
            string message = LicenseHelper.FormattedActiveLicenseMessage(list);

            // The dialog result is not used; the repair proceeds whether the user chooses OK or
            // Cancel.
            ShowLctMessageBox(null, message, Properties.Resources.clui_titleInvalidLicensesDetected, MessageBoxButton.OKCancel, MessageBoxImage.Error);

            LCMStatusEnum status;
            if (GlobalSettings.Settings.UseStatisticDataInMessages)
            {
                // With statistic data enabled, each broken license is repaired individually and
                // per-license failures are reported.
                status = RepairLicenseOffline(list.Select(license => new UpdateLicensesInformationObject(license)).ToList(), notification);
            }
            else
            {
                status = RepairLicense(null); // repair all invalid license files
            }

            return status;

        }

        private LCMStatusEnum RepairLicenseOffline(ICollection<UpdateLicensesInformationObject> list, UINotifications notification, uint timeout = 0)
        {
            IList<UpdateLicensesInformationObject> results = null;
            var status = LicensingManager.Instance.RepairLocalLicenses(list as List<UpdateLicensesInformationObject>, out results, timeout);

            // Results must be non-null after the call, or this loop throws.
            foreach (var result in results)
            {
                // Repair codes that are not defined LCMStatusEnum values are skipped without a
                // message.
                if (Enum.IsDefined(typeof(LCMStatusEnum), result.RepairStatus))
                {
                    var rStatus = (LCMStatusEnum)result.RepairStatus;
                    switch (rStatus)
                    {
                        case LCMStatusEnum.LMX_REPAIR_SYSTEM_TIME:

                            Notification.LogBackgroundError(Properties.Resources.clui_repairFileSystemTime);

                            break;
                        case LCMStatusEnum.LMX_REPAIR_USAGE:

                            Notification.LogBackgroundError(String.Format(Properties.Resources.clui_repairFileIdExceededUsage, result.FulfillmentId));
                            
                            break;
                        case LCMStatusEnum.LM_NEEDS_REHOST:

                            Notification.LogBackgroundError(String.Format(Properties.Resources.clui_repairFileIdIsAppliedToMultipleMachines, result.FulfillmentId));
                            
                            break;
                        default:

                            Notification.LogBackgroundError(String.Format(Properties.Resources.clui_repairFailedFileId, result.FulfillmentId));
                            
                            break;
                    }
                }
            }
            return status;
        }

        /// <summary>
        /// This method will repairs the specifed License or all its not good
        /// </summary>
        /// <param name="fulfillmentId">license id to repair, or null for all</param>
        /// <param name="timeout">Time out value</param>
        /// <returns>status of the operation</returns>
        private LCMStatusEnum RepairLicense(string fulfillmentId, uint timeout = 0)
        {
            return LicensingManager.Instance.RepairLocalLicenses(fulfillmentId, timeout);
        }

        /// <summary>
        /// Displays the message boxes for user to alert their actions.
        /// </summary>
        /// <param name="owner"> owner window</param>
        /// <param name="message">Message</param>
        /// <param name="title">Title Strng</param>
        /// <param name="buttons">Buttons</param>
        /// <param name="icon">Icon to display</param>
        /// <returns>Returns the MessageBoxResult</returns>
        protected internal virtual MessageBoxResult ShowLctMessageBox(Window owner, string message, string title, MessageBoxButton buttons, MessageBoxImage icon)
        {
            message = LCUCUtilities.AddDecoration(message);
            // The busy flag is set before the dialog and is not cleared here.
            GlobalSettings.Settings.messageBusy = true;
            return MessageBoxWrapper.ShowMessageBox(owner, message, title, buttons, icon, MessageBoxResult.OK, null);
        }

        /// <summary>
        /// This method will perform all license maintainence operations as follows and returns the coorsponding status:
        ///      Generates the informational messages from stats data these are generated at the start of program
        ///      CORE-28 The Licensing Manager must manage the expiration of counted machine licenses 
        ///      CORE-224 The Licensing Manager must inform the Report Logger of licensing changes
        ///      Repair expired licenses
        ///      Sending of machine information to license service, also checks the license information  
        ///      with the license service and prompts the user for resubscribe.
        ///      CORE - 1001 - When LMX_SendMachineInfo is called Clean Up Messages must be deleted  
        ///      and MessageBoxResult.Cancel to Prompt for Eval license
        /// </summary> 
        /// <returns>status of the operation</returns>
        public CommandLineStatusEnum LicenseMaintenanceOperations()
        {
            List<CommandLineStatusEnum> list = new List<CommandLineStatusEnum>();

            /// Prompt for activation code if online is enabled
            if (LicenseHelper.PromptForActivationCode(Notification, _lctModel) == true)
            {
                list.Add(CommandLineStatusUtil.MapLCMStatusToCLIStatus(SendMachineInfo()));/// Fetch the fulfillments in to the system
            }

            // When a repair notification is pending or the tool is offline, expiry cleanup and GID
            // removal are skipped and the worst status collected so far is returned.
            if (GlobalSettings.Settings.repairNeededNotify == true || !GlobalSettings.Settings.IsOnline)
            {
                // The highest enum value is returned, so any error outranks RESULT_SUCCESS only if
                // it has a larger value.
                return list.Count > 0 ? list.Max() : CommandLineStatusEnum.RESULT_SUCCESS; /// Get the Max
            }
            else
            {

                /// Check for expiration message count
                if (CheckExpirationMessage())
                {   /// Delete all the expirations messages 
                    /// Called when licenses repaired, export compliance up to date and License sent to server
                    DeleteExpirationMessage();
                }

                /// CORE-404  Prevent uninstall, remove the GID file.
                /// If in typical mode, remove the GID file.
                if (LicenseHelper.GetNonEvalLicenseCount(_lctModel) > 0 && (File.Exists(GlobalSettings.Settings.gidPath) || _lctModel.LastExpirationMessage != null) &&
                              (GlobalSettings.Settings.typicalMode == true || !GlobalSettings.Settings.IsOnline)) 
                {
                    Notification.LogBackgroundInformational("Removed GID");

                    /// Remove GID files
                    File.Delete(GlobalSettings.Settings.gidPath);
                }

                list.Add(CommandLineStatusEnum.RESULT_SUCCESS);
                return list.Max(); /// Get the Max
            }
        }

        public void SetToolName(string ToolName)
        {
            ProductName = ToolName;
        }

        public void SetFileDataDayBefore()
        {
            string evalCountsFilePath = Path.Combine(GlobalSettings.Settings.usageDBPath, GlobalSettings.Settings.evalCountsFile);
            if (File.Exists(evalCountsFilePath))
            {
                var evalFileRecords = File.ReadAllLines(evalCountsFilePath);

                // Only the first line of the eval counts file is copied, and only when it is not
                // blank.
                string evalFileDate = evalFileRecords.Length > 0 ? evalFileRecords[0] : null;

                if (!string.IsNullOrWhiteSpace(evalFileDate))
                {
                    // This replaces any file operation wrapper set through FileOperations.
                    _fileOperationWrapper = new FileOperationWrapper();
                    _fileOperationWrapper.WriteLine(Path.Combine(GlobalSettings.Settings.evalDatePath,
                                                               GlobalSettings.Settings.evalDateFile), evalFileDate);
                }
            }
        }
    }
}
