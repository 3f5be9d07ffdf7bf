/*
 * Exposes the license store through IModel. Active licenses come from LicensingManager.Instance,
 * unused licenses are deleted, migration tokens go to LicenseServer, and expiry warnings are built
 * and kept. ListExpiringLicenseMessages fills ExpiringLicenseMessageslist, ExpiringLicensesName
 * and LastExpirationMessage, and these stay until the next list call.
 * DeleteExpiringLicenseMessages only empties the list. Every status is an LCMStatusEnum except the
 * token transfer's, which is mapped to a command-line status.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ActivityLogger;
using Torlalor.LicenseConfigurationTool.CommandLine;
using Torlalor.LicenseConfigurationTool.CommandLine.Properties;
using Torlalor.LicenseConfigurationTool.LCTObjects;

namespace Torlalor.LicenseConfigurationTool.LCTModelWrapper
{
    public class ExpiringLicenseMessage
    {
        public DateTime ExpiryDate { get; set; }
        public string Message { get; set; }
    }

    public interface IModel
    {
        ILogger Logger { get; set; }
        IList<ExpiringLicenseMessage> ExpiringLicenseMessageslist { get; }
        string ExpiringLicensesName { get; }
        ExpiringLicenseMessage LastExpirationMessage { get; }

        IList<FulfillmentInformationObject> GetActiveLicenses(uint timeout);
        void DecrementLicenses(bool includeEval);
        CommandLineStatusEnum SendTokensToLicenseService(string migrationData, string mapping);
        LCMStatusEnum ListExpiringLicenseMessages();
        LCMStatusEnum DeleteExpiringLicenseMessages();
    }

    /// <summary>
    /// The program's model: the licenses of LicensingManager's store and their expiry messages.
    /// </summary>
    public class LCTModel : IModel
    {
        public ILogger Logger { get; set; }
        public IList<ExpiringLicenseMessage> ExpiringLicenseMessageslist { get; private set; } = new List<ExpiringLicenseMessage>();
        public string ExpiringLicensesName { get; private set; }
        public ExpiringLicenseMessage LastExpirationMessage { get; private set; }

        public IList<FulfillmentInformationObject> GetActiveLicenses(uint timeout)
        {
            return LicensingManager.Instance.GetActiveLicenses(timeout);
        }

        /// <summary>
        /// Deletes the unused licenses (quantity 0); evaluation licenses only when includeEval.
        /// </summary>
        public void DecrementLicenses(bool includeEval)
        {
            // GetActiveLicenses returns a finished list, so the deletes, which each reread and
            // rewrite the store, do not disturb this loop. Example: with quantities 0, 0 (eval)
            // and 2 and includeEval false, only the first license is deleted.
            foreach (FulfillmentInformationObject license in GetActiveLicenses(0).Where(license => license.CurrentQuantity == 0 && (includeEval || !license.IsEval)))
            {
                LicensingManager.Instance.DeleteLicense(license.LicIdent, 0);
            }
        }

        public CommandLineStatusEnum SendTokensToLicenseService(string migrationData, string mapping)
        {
            // Null or empty data stops here, before the server is called or anything is logged.
            if (string.IsNullOrEmpty(migrationData))
            {
                return CommandLineStatusEnum.RESULT_ERROR;
            }
            LCMStatusEnum status = LicenseServer.TransferTokens(migrationData, mapping);
            // Logger is used without a null check, so it must be set before a call with data.
            // Success logs Information and any other status logs Error, with the status name as
            // text.
            Logger.LogMessage("SendTokensToLicenseService", (int)(status == LCMStatusEnum.LMX_SUCCESS ? Severity.Information : Severity.Error), status.ToString());
            return CommandLineStatusUtil.MapLCMStatusToCLIStatus(status);
        }

        /// <summary>
        /// Lists a message for each license that expires within DaysToWarnForExpiry days.
        /// </summary>
        public LCMStatusEnum ListExpiringLicenseMessages()
        {
            // Licenses already past their date also match, because the date is only checked
            // against an upper bound.
            List<FulfillmentInformationObject> expiring = GetActiveLicenses(0).Where(license => license.ExpirationDate <= DateTime.Now.Date.AddDays(License.DaysToWarnForExpiry)).ToList();
            ExpiringLicenseMessageslist = expiring.Select(license => new ExpiringLicenseMessage { ExpiryDate = license.ExpirationDate, Message = Resources.clui_licensesExpiring }).ToList();
            ExpiringLicensesName = string.Join(", ", expiring.Select(license => license.ProductName));
            // The list follows store order, so this is the last matching store line, not the
            // earliest date. It is null when nothing matches.
            LastExpirationMessage = ExpiringLicenseMessageslist.LastOrDefault();
            return ExpiringLicenseMessageslist.Count > 0 ? LCMStatusEnum.LMX_SUCCESS : LCMStatusEnum.LM_LICENSE_NOT_FOUND;
        }

        public LCMStatusEnum DeleteExpiringLicenseMessages()
        {
            // The status is taken before the list is cleared. The name and the last message keep
            // their values.
            LCMStatusEnum status = ExpiringLicenseMessageslist.Count > 0 ? LCMStatusEnum.LMX_SUCCESS : LCMStatusEnum.LM_LICENSE_NOT_FOUND;
            ExpiringLicenseMessageslist.Clear();
            return status;
        }
    }
}
