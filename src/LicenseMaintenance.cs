using System.Collections.Generic;
using System.Linq;
using Torlalor.LicenseConfigurationTool.LCTObjects;
using Torlalor.LicenseConfigurationTool.LCTModelWrapper;

namespace Torlalor.LicenseConfigurationTool.CommandLine
{
    public class LicenseMaintenance
    {
        private ActivityLogger.ILogger logger;
        private string toolUsingLicenseMaintenance;
        private IModel toolModel;

        public LicenseMaintenance(string toolName, ActivityLogger.ILogger logger)
        {
            toolUsingLicenseMaintenance = toolName;
            this.logger = logger;

            // The fields are assigned first, so an override sees them.
            toolModel = GetModelForTool(toolName);
        }
        /// <summary>
        /// Repairs each broken license of the tool's model; false, with the failure in retStatus,
        /// when any stays broken.
        /// </summary>
        public bool PerformLicenseMaintenance(ref LCMStatusEnum retStatus)
        {
            return PerformLicenseMaintenance(toolUsingLicenseMaintenance, toolModel, toolModel.GetActiveLicenses(0), ref retStatus);
        }
        private void LogMessage(string messageKey, string symbolValue, int severityValue)
        {
            logger.LogMessage(messageKey, severityValue, symbolValue);
        }
        private bool PerformLicenseMaintenance(string toolName, IModel toolModel, IEnumerable<FulfillmentInformationObject> fulfillmentInformationForAllDelivery, ref LCMStatusEnum retStatus)
        {
            bool repaired = true;
            foreach (FulfillmentInformationObject license in fulfillmentInformationForAllDelivery.Where(license => !license.IsOK()))
            {
                LCMStatusEnum status = LicensingManager.Instance.RepairLocalLicenses(license.FulfillmentId, 0);
                if (status != LCMStatusEnum.LMX_SUCCESS)
                {
                    LogMessage(nameof(Properties.Resources.clui_repairFailedFileId), license.FulfillmentId, (int)ActivityLogger.Severity.Error);
                    retStatus = status;
                    repaired = false;
                }
            }
            return repaired;
        }
        /// <summary>
        /// Derived classes may supply another model for a tool; this one gives the program's model.
        /// </summary>
        protected virtual IModel GetModelForTool(string toolName)
        {
            return new LCTModel();
        }
    }
}
