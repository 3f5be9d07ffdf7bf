using System;

namespace Torlalor.LicenseConfigurationTool.LCTObjects
{
    public enum LCMStatusEnum
    {
        LMX_SUCCESS = 0,
        LMX_ADD_COUNT_LICENSE_NUM,
        NONE_OF_EVAL_FULFILLMENT,
        LM_NO_INTERNET,
        L2ML_NOT_ALLOWED_MIGRATION,
        LM_LICENSE_NOT_FOUND,
        LMX_SEND_INFORMATION_ERROR,
        LMX_ACTIVE_LICENSE_ERROR,
        LMX_REPAIR_SYSTEM_TIME,
        LMX_REPAIR_USAGE,
        LM_NEEDS_REHOST
    }

    /// <summary>
    /// The status of a command, and the program's exit code.
    /// </summary>
    public enum CommandLineStatusEnum
    {
        RESULT_SUCCESS = 0,
        RESULT_ERROR = 1,
        RESULT_ERRORNOINTERNET,
        RESULT_ADDCOUNT_LICENSE_NUM,
        RESULT_NONE_OF_EVAL_FULFILLMENT,
        RESULT_NOT_ALLOWED_MIGRATION
    }

    /// <summary>
    /// The two steps of an offline repair.
    /// </summary>
    public enum RepairOperation
    {
        None = 0,
        CreateRequest,
        ProcessResponse
    }

    /// <summary>
    /// One license of the local store.
    /// </summary>
    public class FulfillmentInformationObject
    {
        public string FulfillmentId { get; set; }
        public string LicIdent { get; set; }
        public string ProductName { get; set; }
        public int CurrentQuantity { get; set; }
        public DateTime ExpirationDate { get; set; }
        public bool IsEval { get; set; }
        /// <summary>
        /// LMX_SUCCESS for a sound license, else why it is broken.
        /// </summary>
        public LCMStatusEnum Status { get; set; }

        public bool IsOK()
        {
            return Status == LCMStatusEnum.LMX_SUCCESS;
        }
    }

    public class UpdateLicensesInformationObject
    {
        public UpdateLicensesInformationObject(FulfillmentInformationObject license)
        {
            FulfillmentId = license.FulfillmentId;
            RepairStatus = (int)license.Status;
        }

        public string FulfillmentId { get; set; }
        /// <summary>
        /// An LCMStatusEnum code.
        /// </summary>
        public int RepairStatus { get; set; }
    }

    public static class License
    {
        public const int DaysToWarnForExpiry = 30;
        public const string InformationDateFormat = "yyyy-MM-dd";
    }
}
