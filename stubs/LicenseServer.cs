// Stand-in for the licensing (activation) server, which can't be had here. It always refuses:
// machine info and revalidation are not received, no token transfer is allowed, and a repair
// leaves each license as broken as it is.
using System.Collections.Generic;
using Torlalor.LicenseConfigurationTool.LCTObjects;

namespace Torlalor.LicenseConfigurationTool
{
    public static class LicenseServer
    {
        public static LCMStatusEnum SendMachineInfo(bool isServer)
        {
            return LCMStatusEnum.LMX_SEND_INFORMATION_ERROR;
        }

        public static LCMStatusEnum RevalidateLicenses(List<FulfillmentInformationObject> licenses)
        {
            return LCMStatusEnum.LMX_SEND_INFORMATION_ERROR;
        }

        public static LCMStatusEnum TransferTokens(string migrationData, string mapping)
        {
            return LCMStatusEnum.L2ML_NOT_ALLOWED_MIGRATION;
        }

        public static LCMStatusEnum RepairLicense(FulfillmentInformationObject license)
        {
            return license.Status;
        }
    }
}
