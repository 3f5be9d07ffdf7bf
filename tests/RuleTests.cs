/*
 * Checks rules that need no store: how licensing statuses map to command-line statuses, and how
 * OfflineRepairInformation values compare.
 */
using Torlalor.LicenseConfigurationTool.CommandLine;
using Torlalor.LicenseConfigurationTool.LCTObjects;
using Xunit;

namespace Torlalor.LicenseConfigurationTool.Tests
{
    public class RuleTests
    {
        [Fact]
        public void MapLCMStatusToCLIStatusGivesTheCommandLineCodes()
        {
            // Each named status has its own result, and LMX_REPAIR_USAGE maps to the general
            // RESULT_ERROR.
            Assert.Equal(CommandLineStatusEnum.RESULT_SUCCESS, CommandLineStatusUtil.MapLCMStatusToCLIStatus(LCMStatusEnum.LMX_SUCCESS));
            Assert.Equal(CommandLineStatusEnum.RESULT_ADDCOUNT_LICENSE_NUM, CommandLineStatusUtil.MapLCMStatusToCLIStatus(LCMStatusEnum.LMX_ADD_COUNT_LICENSE_NUM));
            Assert.Equal(CommandLineStatusEnum.RESULT_NONE_OF_EVAL_FULFILLMENT, CommandLineStatusUtil.MapLCMStatusToCLIStatus(LCMStatusEnum.NONE_OF_EVAL_FULFILLMENT));
            Assert.Equal(CommandLineStatusEnum.RESULT_ERRORNOINTERNET, CommandLineStatusUtil.MapLCMStatusToCLIStatus(LCMStatusEnum.LM_NO_INTERNET));
            Assert.Equal(CommandLineStatusEnum.RESULT_NOT_ALLOWED_MIGRATION, CommandLineStatusUtil.MapLCMStatusToCLIStatus(LCMStatusEnum.L2ML_NOT_ALLOWED_MIGRATION));
            Assert.Equal(CommandLineStatusEnum.RESULT_ERROR, CommandLineStatusUtil.MapLCMStatusToCLIStatus(LCMStatusEnum.LMX_REPAIR_USAGE));
        }

        [Fact]
        public void OfflineRepairInformationIsEqualByPathAndOperation()
        {
            var request = new OfflineRepairInformation(RepairOperation.CreateRequest, "repair.xml");

            // Two values are equal only when both the operation and the path match, and == and !=
            // agree with that.
            Assert.True(request == new OfflineRepairInformation(RepairOperation.CreateRequest, "repair.xml"));
            Assert.True(request != new OfflineRepairInformation(RepairOperation.ProcessResponse, "repair.xml"));
            Assert.True(request != new OfflineRepairInformation(RepairOperation.CreateRequest, "other.xml"));
            // The default value equals one built from None and null and has the same hash code, as
            // equal values must.
            Assert.Equal(default(OfflineRepairInformation), new OfflineRepairInformation(RepairOperation.None, null));
            Assert.Equal(default(OfflineRepairInformation).GetHashCode(), new OfflineRepairInformation(RepairOperation.None, null).GetHashCode());
            // Equals with null, or with an object of another type (even the path string itself),
            // returns false.
            Assert.False(request.Equals(null));
            Assert.False(request.Equals("repair.xml"));
        }
    }
}
