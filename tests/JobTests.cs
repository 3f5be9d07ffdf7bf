/*
 * Runs CommandLineOperations and the licensing code against a license store in a new temporary
 * folder for each test. GlobalSettings.Settings and LicensingManager.Instance are shared, so the
 * constructor resets every setting before each test and the tests run one at a time. Console
 * output is captured so the tests can check printed messages. Dispose restores the console and
 * deletes the folder.
 */
using System;
using System.Diagnostics;
using System.IO;
using ActivityLogger;
using Torlalor.LicenseConfigurationTool;
using Torlalor.LicenseConfigurationTool.CommandLine;
using Torlalor.LicenseConfigurationTool.LCTModelWrapper;
using Torlalor.LicenseConfigurationTool.LCTObjects;
using Xunit;

// Settings and the licensing manager are shared: the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Torlalor.LicenseConfigurationTool.Tests
{
    public class JobTests : IDisposable
    {
        /// <summary>
        /// A random name keeps each test's files apart.
        /// </summary>
        private readonly string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        private readonly StringWriter output = new StringWriter();
        private readonly TextWriter standardOutput = Console.Out;
        private readonly CommandLineOperations operations;

        public JobTests()
        {
            Directory.CreateDirectory(folder);
            GlobalSettings settings = GlobalSettings.Settings;
            settings.usageDBPath = settings.evalDatePath = folder;
            settings.gidPath = Path.Combine(folder, "gid.dat");
            settings.evalCountsFile = "evalcounts.txt";
            settings.evalDateFile = "evaldate.txt";
            // Every test starts online, and tests that need to be offline change this themselves.
            settings.IsOnline = settings.typicalMode = true;
            settings.repairNeededNotify = settings.UseStatisticDataInMessages = false;
            // The console is redirected before any operation runs, because the tests read all
            // printed output from here.
            Console.SetOut(output);
            LctActivityLogger logger = new LctActivityLogger();
            operations = new CommandLineOperations(new LCTModel(), new UINotifications(logger), logger);
        }

        public void Dispose()
        {
            Console.SetOut(standardOutput);
            // The recursive delete removes the store and any other files a test wrote.
            Directory.Delete(folder, true);
        }

        private string StorePath => Path.Combine(folder, "licenses.txt");

        /// <summary>
        /// Replaces the whole store with the given lines.
        /// </summary>
        private void Store(params string[] licenses) => File.WriteAllLines(StorePath, licenses);

        /// <summary>
        /// Writes a store line in the format LicensingManager parses. The default of 1000 days
        /// keeps a license out of the expiry warning.
        /// </summary>
        private static string License(string ident, int quantity, int days = 1000, bool eval = false, string status = "LMX_SUCCESS") =>
            $"F-{ident};{ident};{quantity};{DateTime.Now.Date.AddDays(days):yyyy-MM-dd};Product {ident};{eval.ToString().ToLower()};{status}";

        [Fact]
        public void ProgramStartsTheCommandAndPrintsTheCount()
        {
            Store(License("ABC", 3));
            string exe = typeof(CommandLineOperations).Assembly.Location;
            bool mono = Type.GetType("Mono.Runtime") != null;
            // The child process does not share these in-memory settings. Under Mono the assembly
            // is run through mono, with its path quoted.
            Func<string, Process> start = arguments => Process.Start(new ProcessStartInfo(mono ? "mono" : exe, (mono ? "\"" + exe + "\" " : "") + arguments)
                { WorkingDirectory = folder, UseShellExecute = false, RedirectStandardOutput = true });

            Process counts = start("LMX_GetCounts [ABC]");
            // The output is read to the end before waiting, so a full pipe cannot block the child.
            Assert.Equal("3", counts.StandardOutput.ReadToEnd().Trim());
            counts.WaitForExit();
            Assert.Equal(0, counts.ExitCode);
            Process unknown = start("LMX_Unknown");
            unknown.WaitForExit();
            // An unknown command exits with the number of RESULT_ERROR.
            Assert.Equal((int)CommandLineStatusEnum.RESULT_ERROR, unknown.ExitCode);
        }

        [Fact]
        public void GetCountsReadsTheStoreQuantity()
        {
            Store(License("ABC", 3));
            Assert.Equal(CommandLineStatusEnum.RESULT_SUCCESS, operations.GetCounts("[ABC]", out int counts));
            Assert.Equal(3, counts);
            // An ident missing from the store succeeds with a count of 0, while an empty argument
            // is an error.
            Assert.Equal(CommandLineStatusEnum.RESULT_SUCCESS, operations.GetCounts("[XYZ]", out counts));
            Assert.Equal(0, counts);
            Assert.Equal(CommandLineStatusEnum.RESULT_ERROR, operations.GetCounts("", out counts));
        }

        [Fact]
        public void DecrementCountLowersTheQuantityAndDeletesAtZero()
        {
            Store(License("ABC", 1), License("DEF", 2));
            Assert.Equal(CommandLineStatusEnum.RESULT_SUCCESS, operations.DecrementCount("[ABC]"));
            // The first decrement leaves the line at quantity 0, and the second removes it.
            Assert.Equal(new[] { License("ABC", 0), License("DEF", 2) }, File.ReadAllLines(StorePath));
            Assert.Equal(CommandLineStatusEnum.RESULT_SUCCESS, operations.DecrementCount("[ABC]"));
            Assert.Equal(new[] { License("DEF", 2) }, File.ReadAllLines(StorePath));
        }

        [Fact]
        public void MigrateLicensesDeletesUnusedLicensesAndIsRefused()
        {
            Store(License("ABC", 0), License("EVAL", 0, eval: true), License("DEF", 2));
            string migrationFile = Path.Combine(folder, "migration.txt");
            File.WriteAllText(migrationFile, "token\r\nignored");

            Assert.Equal(CommandLineStatusEnum.RESULT_NOT_ALLOWED_MIGRATION, operations.MigrateLicenses(migrationFile));
            // Only the non-evaluation line at 0 is deleted before the migration is refused. A path
            // that names no file gives RESULT_ERROR.
            Assert.Equal(new[] { License("EVAL", 0, eval: true), License("DEF", 2) }, File.ReadAllLines(StorePath));
            Assert.Equal(CommandLineStatusEnum.RESULT_ERROR, operations.MigrateLicenses("\r\ntoken"));
        }

        [Fact]
        public void SendMachineInfoNeedsTheConnectionAndTheStore()
        {
            Store(License("ABC", 2));
            GlobalSettings.Settings.IsOnline = false;
            Assert.Equal(LCMStatusEnum.LM_NO_INTERNET, operations.SendMachineInfo());
            // Offline, the call fails with LM_NO_INTERNET and prints the lost-connection message.
            Assert.Contains("Connection to activation was lost", output.ToString());

            GlobalSettings.Settings.IsOnline = true;
            // Online, a present store gives LMX_SEND_INFORMATION_ERROR and a missing store gives
            // LMX_ACTIVE_LICENSE_ERROR.
            Assert.Equal(LCMStatusEnum.LMX_SEND_INFORMATION_ERROR, operations.SendMachineInfo());
            File.Delete(StorePath);
            Assert.Equal(LCMStatusEnum.LMX_ACTIVE_LICENSE_ERROR, operations.SendMachineInfo());
        }

        [Fact]
        public void CheckExpirationMessageShowsTheEarliestDate()
        {
            // Expiries in 10 and 5 days fall within the warning range and one in 40 days does not.
            // The output must show the date 5 days ahead.
            Store(License("ABC", 1, days: 10), License("DEF", 1, days: 5), License("GHI", 1, days: 40));
            Assert.True(operations.CheckExpirationMessage());
            operations.DeleteExpirationMessage();

            string message = output.ToString();
            Assert.Contains("Product ABC, Product DEF", message);
            Assert.DoesNotContain("Product GHI", message);
            Assert.Contains(DateTime.Now.Date.AddDays(5).ToString("yyyy-MM-dd"), message);
            Assert.Contains("Information: Cleaned all files.", message);
        }

        [Fact]
        public void LicenseMaintenanceOperationsRemovesTheGidOnlyOnline()
        {
            Store(License("ABC", 1));
            File.WriteAllText(GlobalSettings.Settings.gidPath, "");
            GlobalSettings.Settings.IsOnline = false;
            // Offline, maintenance succeeds and keeps the gid file. Online, it returns
            // RESULT_ERROR and removes the file.
            Assert.Equal(CommandLineStatusEnum.RESULT_SUCCESS, operations.LicenseMaintenanceOperations());
            Assert.True(File.Exists(GlobalSettings.Settings.gidPath));

            GlobalSettings.Settings.IsOnline = true;
            Assert.Equal(CommandLineStatusEnum.RESULT_ERROR, operations.LicenseMaintenanceOperations());
            Assert.False(File.Exists(GlobalSettings.Settings.gidPath));
        }

        [Fact]
        public void SetFileDataDayBeforeCopiesTheFirstLine()
        {
            File.WriteAllLines(Path.Combine(folder, "evalcounts.txt"), new[] { "2026-12-14", "5" });
            operations.SetFileDataDayBefore();
            // Only the first line of the counts file is copied.
            Assert.Equal("2026-12-14", File.ReadAllText(Path.Combine(folder, "evaldate.txt")));
        }

        [Fact]
        public void PerformLicenseMaintenanceReportsABrokenLicense()
        {
            LCMStatusEnum status = LCMStatusEnum.LMX_SUCCESS;
            Store(License("ABC", 1));
            // A store of healthy lines passes maintenance, which returns true.
            Assert.True(new LicenseMaintenance("tool", new LctActivityLogger()).PerformLicenseMaintenance(ref status));

            Store(License("ABC", 1), License("DEF", 1, status: "LMX_REPAIR_USAGE"));
            // A line with status LMX_REPAIR_USAGE makes maintenance fail, sets status to that
            // value and reports the fulfillment id F-DEF.
            Assert.False(new LicenseMaintenance("tool", new LctActivityLogger()).PerformLicenseMaintenance(ref status));
            Assert.Equal(LCMStatusEnum.LMX_REPAIR_USAGE, status);
            Assert.Contains("Error: clui_repairFailedFileId F-DEF", output.ToString());
        }
    }
}
