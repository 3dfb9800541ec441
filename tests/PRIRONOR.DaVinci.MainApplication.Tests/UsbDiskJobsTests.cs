using System;
using System.Data.SQLite;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using Ionic.Zip;
using Xunit;

namespace PRIRONOR.DaVinci.MainApplication.Tests
{
    /// <summary>
    /// The jobs on the terminal root's USB disk (UsbDisk/) run as a user runs them: MainApplication.exe on the
    /// device mocks, driven by the renderer stand-in's input lines. The EULA is set agreed at the start.
    /// </summary>
    public class UsbDiskJobsTests : IDisposable
    {
        private static readonly string[] ExportLines = { "key LeftFlyIn", "press ImportExportCommand", "press NextCommand", "press ConfirmCommand", "press NextCommand" };

        private static readonly string[] ImportLines = { "key LeftFlyIn", "press ImportExportCommand", "toggle IsExportSelected", "press NextCommand", "press NextCommand", "select Files 1", "press NextCommand" };

        private static readonly string[] UpdateLines = { "key LeftFlyIn", "press SoftwareUpdateCommand", "press UpdateCommand", "select UsbSources 1", "press NextCommand", "select Packages 1", "press NextCommand", "press NextCommand" };

        private readonly string _root = Path.Combine(Path.GetTempPath(), "terminal-usb-" + Guid.NewGuid().ToString("N"));

        public UsbDiskJobsTests()
        {
            NewTerminal();
            Directory.CreateDirectory(Path.Combine(_root, "UsbDisk"));
        }

        public void Dispose()
        {
            Directory.Delete(_root, true);
        }

        /// <summary>A terminal reset to defaults: the flash disk, SD card and mock settings are new, the USB disk stays.</summary>
        private void NewTerminal()
        {
            foreach (var part in new[] { "FlashDisk", "SDCard" }.Select(p => Path.Combine(_root, p)).Where(Directory.Exists))
            {
                Directory.Delete(part, true);
            }

            StartTests.MakeTerminalRoot(_root);
            File.WriteAllText(Path.Combine(_root, "FlashDisk", "System", "ProductSoftwareInfo", "ProductSoftwareInfo.xml"), Info("2.0.503.19", StartTests.HardwareIds));
        }

        private static string Info(string version, string[] hardwareIds)
        {
            return "<ProductSoftwareInfo Name=\"Terminal\" Id=\"T1\" Version=\"" + version + "\"><TerminalApplication Version=\"" + version + "\"/>" +
                   "<TerminalOperatingSystem Version=\"7.0.0.0\"/><TerminalBootloader Version=\"7.0.0\"/><TerminalBootloaderConfiguration Version=\"0.0.0.0\"/>" +
                   string.Concat(hardwareIds.Select(id => "<DeviceSoftwareInfo Name=\"D" + id + "\" Id=\"S" + id + "\" Version=\"1.0\" HardwareId=\"" + id + "\" Date=\"2026-01-01\" FilePath=\"D" + id + ".bin\"/>")) +
                   "</ProductSoftwareInfo>";
        }

        /// <summary>
        /// Starts the program in the root, types the lines and waits until the output (log and stand-ins) or the
        /// root shows the job done; then quits, or ends the process as the terminal's reboot does. Returns the output.
        /// </summary>
        private string Run(string program, string arguments, string[] lines, Func<string, bool> done, bool reboot)
        {
            var start = new ProcessStartInfo("mono", "\"" + program + "\" " + arguments)
            {
                WorkingDirectory = _root,
                UseShellExecute = false,
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
            };
            start.EnvironmentVariables["MONO_IOMAP"] = "all";
            var output = new StringBuilder();
            using (var process = new Process { StartInfo = start })
            {
                DataReceivedEventHandler collect = (s, e) => { lock (output) output.AppendLine(e.Data); };
                process.OutputDataReceived += collect;
                process.ErrorDataReceived += collect;
                process.Start();
                process.BeginOutputReadLine();
                process.BeginErrorReadLine();
                // A line a second and a half after the one before, as a user waits for the screen (a USB disk
                // shows in the list a moment after the list).
                foreach (var line in lines)
                {
                    Thread.Sleep(1500);
                    process.StandardInput.WriteLine(line);
                }

                var seen = SpinWait.SpinUntil(() => { lock (output) return done(output.ToString()); }, 180000);
                if (!process.WaitForExit(0))
                {
                    if (reboot || !seen)
                    {
                        process.Kill();
                    }
                    else
                    {
                        process.StandardInput.WriteLine("quit");
                    }
                }

                process.WaitForExit(60000);
                lock (output)
                {
                    Assert.True(seen, output.ToString());
                    return output.ToString();
                }
            }
        }

        private string RunTerminal(string arguments, string[] lines, Func<string, bool> done, bool reboot = false)
        {
            return Run(typeof(Program).Assembly.Location, "/s:DlcConfigured=false /s:IsLicenseAgreed=true " + arguments, lines, done, reboot);
        }

        private string RunTerminal(string arguments, string[] lines, string until, bool reboot = false)
        {
            return RunTerminal(arguments, lines, output => output.Contains(until), reboot);
        }

        private string SystemSetting(string key)
        {
            using (var connection = new SQLiteConnection("Data Source=" + Path.Combine(_root, "SDCard", "CurrentPersistency", "DaVinci.sqlite")))
            using (var command = new SQLiteCommand("SELECT Value FROM SystemSettingsEntity WHERE Key = @key", connection))
            {
                connection.Open();
                command.Parameters.AddWithValue("@key", key);
                return command.ExecuteScalar() as string;
            }
        }

        /// <summary>
        /// Export of the balance configuration to the USB disk, then import of that file on a terminal reset to
        /// defaults: the setting changed before the export comes back (the import ends with a reboot).
        /// </summary>
        [Fact]
        public void TheExportedBalanceConfigurationComesBackOnATerminalResetToDefaults()
        {
            // The second large-icon box is the export's result; the first one showed it running.
            RunTerminal("/s:DateFormat=dd.MM.yyyy", ExportLines, output => output.Split('\n').Count(l => l.StartsWith("[view] MainPageMessageBox: PRIRONOR.DaVinci.Gui.MessageBoxSmallLargeIconView")) >= 2);
            Assert.Single(Directory.GetFiles(Path.Combine(_root, "UsbDisk", "EXAMPLE VENDOR", "Settings"), "Configuration_*.dve"));

            NewTerminal();
            RunTerminal(string.Empty, ImportLines.Concat(new[] { "toggle IsBalanceSettingsChecked", "press NextCommand", "press PrimaryWorkactionViewModel.Command",
                                                                  "press NextCommand", "press FinishCommand", "press Workaction1ViewModel.Command" }).ToArray(), "[oss] reboot requested", true);
            Assert.Equal("dd.MM.yyyy", SystemSetting("DateFormat"));
        }

        /// <summary>
        /// Import of all methods of a file exported with a method of its own (Sample weighing) on a terminal reset to
        /// defaults: the methods of the file replace the terminal's, the running task's one too, and the terminal goes
        /// on with a task of an imported method instead of ending.
        /// </summary>
        [Fact]
        public void ImportingAllMethodsReplacesThemAndTheTerminalGoesOnWithATaskOfAnImportedMethod()
        {
            RunTerminal(string.Empty, new[] { "key TopFlyIn", "press AddMethodCommand", "select MethodTypes 1", "press NextCommand", "type MethodName Sample weighing", "press NextCommand",
                                              "press FinishCommand", "wait 1" }.Concat(ExportLines).ToArray(),
                        output => output.Split('\n').Count(l => l.StartsWith("[view] MainPageMessageBox: PRIRONOR.DaVinci.Gui.MessageBoxSmallLargeIconView")) >= 2);

            NewTerminal();
            var views = RunTerminal(string.Empty, ImportLines.Concat(new[] { "wait 1", "toggle IsMethodsChecked", "press NextCommand", "wait 1", "press NextCommand",
                                                                             "press PrimaryWorkactionViewModel.Command", "wait 3", "key TopFlyIn", "show Methods MethodName",
                                                                             "check IsRunningMethodsListSelected", "show Tasks MethodName" }).ToArray(),
                                    "[show] Tasks 1 MethodName");

            Assert.Contains("[show] Methods 2 MethodName: Sample weighing", views);
            Assert.DoesNotContain("[show] Methods 3", views);
            Assert.Contains("[show] Tasks 1 MethodName: General Weighing", views);
        }

        /// <summary>A file in the configuration folder that is not a configuration is refused with the load error.</summary>
        [Fact]
        public void AFileThatIsNotAConfigurationIsRefused()
        {
            Directory.CreateDirectory(Path.Combine(_root, "UsbDisk", "EXAMPLE VENDOR", "Settings"));
            File.WriteAllText(Path.Combine(_root, "UsbDisk", "EXAMPLE VENDOR", "Settings", "Notes.dve"), "not a configuration");

            var output = RunTerminal(string.Empty, ImportLines, "MessageBoxSmallView");

            Assert.Contains("Inaccesible file", output);
            Assert.DoesNotContain("BalanceConfigurationImportWizardView", output);
        }

        /// <summary>
        /// Export of a task's results: completing the task on the work screen exports its protocol as XML to the USB
        /// disk when the method exports automatically (switched on in the method's record; the method settings on
        /// the screens are not reachable yet); no result is added, so the protocol holds the task without results.
        /// </summary>
        [Fact]
        public void ACompletedTaskIsExportedAsXmlToTheUsbDisk()
        {
            RunTerminal(string.Empty, new string[0], "TaskWorkScreenViewXpr");
            using (var connection = new SQLiteConnection("Data Source=" + Path.Combine(_root, "SDCard", "CurrentPersistency", "DaVinci.sqlite")))
            using (var command = new SQLiteCommand("UPDATE MethodEntity SET AutoExport = @on", connection))
            {
                connection.Open();
                command.Parameters.AddWithValue("@on", 1);
                command.ExecuteNonQuery();
            }

            string file = null;
            RunTerminal(string.Empty, new[] { "press CompleteTaskCommand" }, output => (file = Directory.GetFiles(Path.Combine(_root, "UsbDisk"), "*_RESULTS_*.xml", SearchOption.AllDirectories).FirstOrDefault()) != null);

            var xml = File.ReadAllText(file);
            Assert.Contains("<Task methodName=\"General Weighing\" methodType=\"GeneralWeighing\">", xml);
            Assert.Contains("<Results />", xml);
        }

        /// <summary>
        /// A firmware package as it lies on the USB disk: its info at the top and, under Package/, the package of the
        /// same name with its signature file; that package holds the info, the updater (Installer/) and the built terminal
        /// application (Data/TerminalApplication/).
        /// </summary>
        private void PutPackageOnUsbDisk(string version, string[] hardwareIds)
        {
            string name = "Terminal_" + version + ".zip", work = Path.Combine(_root, "work");
            Directory.CreateDirectory(work);
            var updaterDirectory = Path.GetDirectoryName(typeof(UsbDiskJobsTests).Assembly.Location);
            using (var package = new ZipFile())
            {
                package.AddEntry("ProductSoftwareInfo.xml", Info(version, hardwareIds));
                foreach (var file in Directory.GetFiles(updaterDirectory).Where(f => Path.GetFileName(f).StartsWith("Updater.exe") || f.EndsWith(".dll") || f.EndsWith(".so") || f.EndsWith(".dll.config")))
                {
                    package.AddFile(file, "Installer");
                }

                foreach (var file in Directory.GetFiles(updaterDirectory).Where(f => Path.GetFileName(f).StartsWith("MainApplication.exe") || f.EndsWith(".dll") || f.EndsWith(".so") || f.EndsWith(".config")))
                {
                    package.AddFile(file, "Data/TerminalApplication");
                }

                package.Save(Path.Combine(work, name));
            }

            using (var usbPackage = new ZipFile())
            {
                usbPackage.AddEntry("ProductSoftwareInfo.xml", Info(version, hardwareIds));
                usbPackage.AddFile(Path.Combine(work, name), "Package");
                usbPackage.AddEntry("Package/" + name + ".sig", "signature");
                usbPackage.Save(Path.Combine(_root, "UsbDisk", name));
            }
        }

        /// <summary>
        /// Firmware update from the USB disk: the checked package is staged and the updater extracted, the terminal
        /// reboots, and the updater (started as the terminal starts it) installs the package; the new application's
        /// first run ends by itself and clears its flag, and the updater ends with 0. The next start of the installed
        /// application completes the update in the wizard and goes on to the first screen.
        /// </summary>
        [Fact]
        public void AFirmwarePackageOnTheUsbDiskIsStagedAndInstalledByTheUpdater()
        {
            PutPackageOnUsbDisk("2.0.600.1", StartTests.HardwareIds);

            RunTerminal(string.Empty, UpdateLines, "[oss] reboot requested", true);
            Assert.True(File.Exists(Path.Combine(_root, "SDCard", "Temp", "NewPackage", "Terminal_2.0.600.1.zip.sig")));

            var output = Run(Path.Combine(_root, "SDCard", "Installer", "Updater.exe"), string.Empty, new string[0], o => o.Contains("- Update finished -"), false);
            Assert.Contains("New terminal application terminated without any problem", output);
            Assert.False(Directory.Exists(Path.Combine(_root, "SDCard", "Temp", "FlagsCommon", "IsFirstRunDuringInstallationOrRollback")));
            Assert.True(File.Exists(Path.Combine(_root, "SDCard", "CurrentPackage", "Terminal_2.0.600.1.zip")));

            output = Run(Path.Combine(_root, "FlashDisk", "Application", "MainApplication.exe"), string.Empty, new[] { "wait 8", "press NextCommand", "press ExitCommand" },
                         o => o.Contains("[view] MainPageStandaloneContent: PRIRONOR.DaVinci.Gui.ErrorScreenViewXpr"), false);
            Assert.Contains("[view] FirmwareUpdateWizardStageContent: PRIRONOR.DaVinci.Gui.FirmwareUpdatePackageDetailsViewXpr", output);
        }

        /// <summary>A package without software for the balance's weighing cell is refused: Next stays disabled.</summary>
        [Fact]
        public void AnIncompatibleFirmwarePackageIsRefused()
        {
            PutPackageOnUsbDisk("2.0.600.2", new[] { "77003016" });

            RunTerminal(string.Empty, UpdateLines, "[input] press NextCommand: failed");

            Assert.False(Directory.Exists(Path.Combine(_root, "SDCard", "Installer")));
        }

        /// <summary>
        /// Factory reset from the menu: the terminal reboots; the next start empties the persistency, so a changed
        /// setting is back to its default, formats the weighing cell's storage and reboots again.
        /// </summary>
        [Fact]
        public void AFactoryResetEmptiesThePersistencyOnTheNextStart()
        {
            RunTerminal("/s:DateFormat=dd.MM.yyyy", new[] { "key LeftFlyIn", "press ResetBalanceCommand", "press ResetBalanceCommand" }, "[oss] reboot requested", true);
            Assert.Equal("dd.MM.yyyy", SystemSetting("DateFormat"));

            var output = RunTerminal(string.Empty, new string[0], "[oss] reboot requested", true);

            Assert.Contains("FormatApplicationStoragePartitions done", output);
            Assert.NotEqual("dd.MM.yyyy", SystemSetting("DateFormat"));
            Assert.Empty(Directory.GetFileSystemEntries(Path.Combine(_root, "SDCard", "Temp", "Flags")));
        }
    }
}
