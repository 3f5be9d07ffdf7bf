/*
 * Carries one offline repair request, a file path paired with a repair operation, as an immutable
 * value type. Both values are fixed at construction and exposed read-only, and equality and
 * hashing are defined over the pair, so two requests for the same file and operation compare
 * equal.
 */
using Torlalor.LicenseConfigurationTool.LCTObjects;
using Torlalor.LicenseConfigurationTool.LCTModelWrapper;

namespace Torlalor.LicenseConfigurationTool.CommandLine
{
    /// <summary>
    /// Defines the offline file and the repair operation to be used for license maintenance
    /// </summary>
    public struct OfflineRepairInformation
    {
        private string filePath;
        private RepairOperation repairOperation;

        public OfflineRepairInformation(RepairOperation type, string location)
        {
            filePath = location;
            repairOperation = type;
        }
        public string FilePath
        {
            get { return filePath; }
        }
        public RepairOperation Operation
        {
            get {return repairOperation; }
        }

        /// <summary>
        /// Paths are compared by string value, so two null paths match; for example,
        /// default(OfflineRepairInformation) equals any other default instance.
        /// </summary>
        public static bool operator ==(OfflineRepairInformation structObjectA, OfflineRepairInformation structObjectB)
        {
            return (structObjectA.filePath == structObjectB.filePath && structObjectA.Operation == structObjectB.Operation);
        }
        public static bool operator !=(OfflineRepairInformation structObjectA, OfflineRepairInformation structObjectB)
        {
            return !(structObjectA == structObjectB);
        }
        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }
            else if (!(obj is OfflineRepairInformation))
            {
                return false;
            }
            else
            {
                return this == (OfflineRepairInformation)obj;
            }
        }
        public override int GetHashCode()
        {
            // A null path adds 0, so the default instance hashes to the operation's hash alone.
            return (filePath == null ? 0 : filePath.GetHashCode()) + Operation.GetHashCode();
        }
    }
}
