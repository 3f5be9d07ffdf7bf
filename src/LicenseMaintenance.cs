using System.Collections.Generic;
using Torlalor.LicenseConfigurationTool.LCTObjects;
using LCTModelWrapper;

namespace Torlalor.LicenseConfigurationTool.CommandLine
{
    public class LicenseMaintenance
    {
        private ActivityLogger.ILogger logger;
        private string toolUsingLicenseMaintenance;

        public LicenseMaintenance(string toolName, ActivityLogger.ILogger logger)
        {
            // The model is fetched before any field is assigned, so an override sees uninitialised
            // fields; the result is not kept.
            IModel model = GetModelForTool(toolName);

            toolUsingLicenseMaintenance = toolName;
            this.logger = logger;
        }
        /// <summary>
        /// Always reports success and leaves the status unchanged.
        /// </summary>
        public bool PerformLicenseMaintenance(ref LCMStatusEnum retStatus)
        {
            return true;
        }
        private void LogMessage(string messageKey, string symbolValue, int severityValue)
        {
            logger.LogMessage(messageKey, severityValue, symbolValue);
        }
        private bool PerformLicenseMaintenance(string model, LCTModelWrapper.IModel toolModel , IEnumerable<FulfillmentInformationObject> fulfillmentInformationForAllDelivery, ref LCMStatusEnum retStatus)
        {
            return true;
        }
        /// <summary>
        /// Derived classes supply the model for a tool; this implementation always returns null.
        /// </summary>
        protected virtual IModel GetModelForTool(string toolName)
        {
            return null;
        }
    }
}
