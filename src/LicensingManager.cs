/*
 * Reads and rewrites the semicolon-separated license store file and forwards online work to
 * LicenseServer. Every read goes back to the file. Every change reads the whole store, edits the
 * matching lines and writes all lines back, so no state is kept between calls apart from
 * LastFulfillmentStatus. Online-only calls check GlobalSettings.Settings.IsOnline and answer
 * LM_NO_INTERNET when it is false. Repairs look licenses up by fulfillment id, while count changes
 * and deletes match the ident in the second field.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Torlalor.LicenseConfigurationTool.LCTObjects;

namespace Torlalor.LicenseConfigurationTool
{
    /// <summary>
    /// Keeps the local license store, licenses.txt in usageDBPath, one license a line:
    /// FulfillmentId;LicIdent;CurrentQuantity;ExpirationDate(yyyy-MM-dd);ProductName;IsEval;Status
    /// and hands what needs the licensing server on to it.
    /// </summary>
    public class LicensingManager
    {
        public static LicensingManager Instance { get; } = new LicensingManager();

        public LCMStatusEnum LastFulfillmentStatus { get; private set; }

        private static string StorePath
        {
            // The path is built from usageDBPath on each use, so changing that setting moves the
            // store at once.
            get { return Path.Combine(GlobalSettings.Settings.usageDBPath, "licenses.txt"); }
        }

        private static List<string[]> ReadStore()
        {
            // A missing file reads as an empty store, and blank lines are skipped.
            return File.Exists(StorePath)
                ? File.ReadAllLines(StorePath).Where(line => line.Trim().Length > 0).Select(line => line.Split(';')).ToList()
                : new List<string[]>();
        }

        private static FulfillmentInformationObject ToLicense(string[] fields)
        {
            // A line with too few fields, or with a number, date, flag or status that cannot be
            // parsed, makes this throw. IsEval accepts "true" and "True" alike.
            return new FulfillmentInformationObject
            {
                FulfillmentId = fields[0],
                LicIdent = fields[1],
                CurrentQuantity = int.Parse(fields[2], CultureInfo.InvariantCulture),
                ExpirationDate = DateTime.ParseExact(fields[3], License.InformationDateFormat, CultureInfo.InvariantCulture),
                ProductName = fields[4],
                IsEval = bool.Parse(fields[5]),
                Status = (LCMStatusEnum)Enum.Parse(typeof(LCMStatusEnum), fields[6])
            };
        }

        /// <summary>
        /// Applies change to the store line of the license ident and writes the store back.
        /// </summary>
        private static LCMStatusEnum ChangeLicense(string ident, Func<string[], IEnumerable<string[]>> change)
        {
            List<string[]> store = ReadStore();
            // Nothing is written when no line matches. Every line with the ident goes through
            // change, which returns either one edited line or none, and none deletes it.
            if (!store.Any(fields => fields[1] == ident))
            {
                return LCMStatusEnum.LM_LICENSE_NOT_FOUND;
            }
            File.WriteAllLines(StorePath, store.SelectMany(fields => fields[1] == ident ? change(fields) : new[] { fields })
                                               .Select(fields => string.Join(";", fields)));
            return LCMStatusEnum.LMX_SUCCESS;
        }

        public List<FulfillmentInformationObject> GetActiveLicenses(uint timeout)
        {
            // Offline takes precedence over a missing file, and the licenses are returned whatever
            // the status is.
            LastFulfillmentStatus = !GlobalSettings.Settings.IsOnline ? LCMStatusEnum.LM_NO_INTERNET
                                  : File.Exists(StorePath) ? LCMStatusEnum.LMX_SUCCESS
                                  : LCMStatusEnum.LM_LICENSE_NOT_FOUND;
            return ReadStore().Select(ToLicense).ToList();
        }

        /// <summary>
        /// Gives the store fields of the license that the query ":LICIDENT=ident" names.
        /// </summary>
        public LCMStatusEnum GetFeatureInformation(string query, out string[] info, uint timeout)
        {
            // Example: ":LICIDENT=ABC" gives ABC. With no '=', IndexOf gives -1, so the whole
            // query becomes the ident.
            string ident = query.Substring(query.IndexOf('=') + 1);
            info = ReadStore().FirstOrDefault(fields => fields[1] == ident);
            return info == null ? LCMStatusEnum.LM_LICENSE_NOT_FOUND : LCMStatusEnum.LMX_SUCCESS;
        }

        public LCMStatusEnum DecrementCount(string ident, int count, uint timeout)
        {
            return ChangeLicense(ident, fields =>
            {
                // Example: quantity 3 and count 1 write 2. Nothing here stops the result from
                // going below zero.
                fields[2] = (int.Parse(fields[2], CultureInfo.InvariantCulture) - count).ToString(CultureInfo.InvariantCulture);
                return new[] { fields };
            });
        }

        public LCMStatusEnum DeleteLicense(string ident, uint timeout)
        {
            // An empty result drops the line from the store.
            return ChangeLicense(ident, fields => new string[0][]);
        }

        public LCMStatusEnum RevalidateLicenses(List<FulfillmentInformationObject> licenses)
        {
            return GlobalSettings.Settings.IsOnline ? LicenseServer.RevalidateLicenses(licenses) : LCMStatusEnum.LM_NO_INTERNET;
        }

        public LCMStatusEnum SendMachineInfo(uint timeout, bool isServer)
        {
            return GlobalSettings.Settings.IsOnline ? LicenseServer.SendMachineInfo(isServer) : LCMStatusEnum.LM_NO_INTERNET;
        }

        /// <summary>
        /// Asks the licensing server to repair each license; results holds those not repaired.
        /// </summary>
        public LCMStatusEnum RepairLocalLicenses(List<UpdateLicensesInformationObject> licenses, out IList<UpdateLicensesInformationObject> results, uint timeout)
        {
            List<FulfillmentInformationObject> store = ReadStore().Select(ToLicense).ToList();
            LCMStatusEnum status = LCMStatusEnum.LMX_SUCCESS;
            results = new List<UpdateLicensesInformationObject>();
            foreach (UpdateLicensesInformationObject license in licenses)
            {
                // A fulfillment id that is not in the store counts as not found, and LicenseServer
                // is not asked.
                FulfillmentInformationObject stored = store.FirstOrDefault(item => item.FulfillmentId == license.FulfillmentId);
                LCMStatusEnum repairStatus = stored == null ? LCMStatusEnum.LM_LICENSE_NOT_FOUND : LicenseServer.RepairLicense(stored);
                if (repairStatus != LCMStatusEnum.LMX_SUCCESS)
                {
                    license.RepairStatus = (int)repairStatus;
                    results.Add(license);
                    // The returned status is that of the last license that failed. An empty list,
                    // or one with no failures, leaves LMX_SUCCESS.
                    status = repairStatus;
                }
            }
            if (results.Count > 0)
            {
                // The flag is set here and is not cleared by this method.
                GlobalSettings.Settings.repairNeededNotify = true;
            }
            return status;
        }

        /// <summary>
        /// Repairs the license fulfillmentId, or every broken license when it is null.
        /// </summary>
        public LCMStatusEnum RepairLocalLicenses(string fulfillmentId, uint timeout)
        {
            IList<UpdateLicensesInformationObject> results;
            // Null selects the licenses that fail IsOK. An id that is not in the store selects
            // nothing, so the call returns LMX_SUCCESS.
            return RepairLocalLicenses(ReadStore().Select(ToLicense)
                                                  .Where(license => fulfillmentId == null ? !license.IsOK() : license.FulfillmentId == fulfillmentId)
                                                  .Select(license => new UpdateLicensesInformationObject(license)).ToList(),
                                       out results, timeout);
        }

        public string FormatString(string format, params object[] args)
        {
            // The invariant culture keeps numbers and dates the same whatever the machine's
            // locale.
            return string.Format(CultureInfo.InvariantCulture, format, args);
        }
    }
}
