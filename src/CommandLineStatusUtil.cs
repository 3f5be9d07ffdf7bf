/*
 * Maps licensing-library status codes to command-line result codes, and wraps basic file access
 * behind IFileOperationWrapper so the file calls can be replaced.
 */
using Torlalor.LicenseConfigurationTool.LCTObjects;
using System;
using System.IO;

namespace Torlalor.LicenseConfigurationTool.CommandLine
{
    public class CommandLineStatusUtil
    {
        /// <summary>
        /// Maps the internal LCMStatusEnum (lib) enum to respective status enum 
        /// for external methods.
        /// </summary>
        /// <param name="status">Internal Enum</param>
        /// <returns>Status Enum</returns>
        public static CommandLineStatusEnum MapLCMStatusToCLIStatus(LCMStatusEnum status)
        {
            // Only five library statuses get a result code of their own. Every other value maps to
            // RESULT_ERROR; for example, LM_NO_INTERNET becomes RESULT_ERRORNOINTERNET.
            return status == LCMStatusEnum.LMX_SUCCESS ? CommandLineStatusEnum.RESULT_SUCCESS
                  : LCMStatusEnum.LMX_ADD_COUNT_LICENSE_NUM == status ? CommandLineStatusEnum.RESULT_ADDCOUNT_LICENSE_NUM
                  : LCMStatusEnum.NONE_OF_EVAL_FULFILLMENT == status ? CommandLineStatusEnum.RESULT_NONE_OF_EVAL_FULFILLMENT
                  : status == LCMStatusEnum.LM_NO_INTERNET ? CommandLineStatusEnum.RESULT_ERRORNOINTERNET
                  : status == LCMStatusEnum.L2ML_NOT_ALLOWED_MIGRATION ? CommandLineStatusEnum.RESULT_NOT_ALLOWED_MIGRATION
                  : CommandLineStatusEnum.RESULT_ERROR;
        }
    }

    public class FileOperationWrapper : IFileOperationWrapper
    {
        public bool FileExists(string filePath)
        {
            return File.Exists(filePath);
        }

        /// <summary>
        /// Returns the whole file text, not a single line, so callers must split it into lines
        /// themselves.
        /// </summary>
        public string ReadLine(string filePath)
        {
            return File.ReadAllText(filePath);
        }

        /// <summary>
        /// Replaces any existing content with fileContent converted by Convert.ToString, so a null
        /// object writes an empty file.
        /// </summary>
        public void WriteLine(string filePath, object fileContent)
        {
            File.WriteAllText(filePath, Convert.ToString(fileContent));
        }
    }
}
