using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Reflection.Emit;
using Ionic.Zip;
using PRIRONOR.Spectra.OperatingSystemInterface;
using Xunit;

namespace PRIRONOR.Newton.Updater.Tests
{
    public class UpdaterTests : IDisposable
    {
        private readonly string _root = Path.Combine(Path.GetTempPath(), "UpdaterTests" + Guid.NewGuid().ToString("N"));

        public UpdaterTests()
        {
            Directory.CreateDirectory(_root);
        }

        public void Dispose()
        {
            Directory.Delete(_root, true);
        }

        /// <summary>
        /// Runs Updater.exe under Mono with the terminal's root as working directory.
        /// </summary>
        private int RunUpdater(out string output)
        {
            var updater = Path.Combine(Path.GetDirectoryName(typeof(UpdaterTests).Assembly.Location), "Updater.exe");
            var startInfo = new ProcessStartInfo("mono", "\"" + updater + "\"")
            {
                WorkingDirectory = _root,
                UseShellExecute = false,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
            };
            startInfo.EnvironmentVariables["MONO_IOMAP"] = "all";
            using (var process = Process.Start(startInfo))
            {
                var error = process.StandardError.ReadToEndAsync();
                var standardOutput = process.StandardOutput.ReadToEndAsync();
                var exited = process.WaitForExit(60000);
                if (!exited)
                {
                    process.Kill();
                    process.WaitForExit();
                }

                output = standardOutput.Result + error.Result;
                Assert.True(exited, output);
                return process.ExitCode;
            }
        }

        /// <summary>
        /// A terminal application that only exits with 0, as the first start after an update must.
        /// </summary>
        private static byte[] CreateTerminalApplication(string directory)
        {
            var name = new AssemblyName("MainApplication");
            var assembly = AppDomain.CurrentDomain.DefineDynamicAssembly(name, AssemblyBuilderAccess.Save, directory);
            var module = assembly.DefineDynamicModule("MainApplication", "MainApplication.exe");
            var type = module.DefineType("Program", TypeAttributes.Public);
            var main = type.DefineMethod("Main", MethodAttributes.Public | MethodAttributes.Static, typeof(int), Type.EmptyTypes);
            var il = main.GetILGenerator();
            il.Emit(OpCodes.Ldc_I4_0);
            il.Emit(OpCodes.Ret);
            type.CreateType();
            assembly.SetEntryPoint(main);
            assembly.Save("MainApplication.exe");
            return File.ReadAllBytes(Path.Combine(directory, "MainApplication.exe"));
        }

        /// <summary>
        /// Stages a package as the terminal application does for a manual installation: the zip
        /// and its signature in SDCard\Temp\NewPackage. Its OS and boot loader versions are the
        /// installed ones, so only the application and device software change.
        /// </summary>
        private void StagePackage()
        {
            OperatingSystemServicesLocator.Initialize();
            var deviceInfo = OperatingSystemServicesLocator.Current.GetInstance<IDeviceInfoService>();
            var bootloader = deviceInfo.EBootVersion;
            var info = string.Format(
                "<ProductSoftwareInfo Name=\"Terminal\" Id=\"T1\" Version=\"2.0.503.19\">" +
                "<TerminalApplication Version=\"2.0.503.19\"/>" +
                "<TerminalOperatingSystem Version=\"{0}\"/>" +
                "<TerminalBootloader Version=\"{1}.{2}.{3}\"/>" +
                "<TerminalBootloaderConfiguration Version=\"0.0.0.0\"/>" +
                "<DeviceSoftwareInfo Name=\"Dlc\" Id=\"SN1\" Version=\"1.0\" HardwareId=\"77010012\" Date=\"2026-01-01\" FilePath=\"Dlc.bin\"/>" +
                "</ProductSoftwareInfo>",
                deviceInfo.OSImageVersion, bootloader.Major, bootloader.Minor, bootloader.Build);
            OperatingSystemServicesLocator.Cleanup();

            var packageDirectory = Path.Combine(_root, "SDCard", "Temp", "NewPackage");
            Directory.CreateDirectory(packageDirectory);
            using (var zip = new ZipFile())
            {
                zip.AddEntry("ProductSoftwareInfo.xml", info);
                zip.AddEntry("Data/TerminalApplication/MainApplication.exe", CreateTerminalApplication(_root));
                zip.AddEntry("Data/TerminalApplication/TraceConfiguration.config", "<log4net/>");
                zip.AddEntry("Data/DeviceSoftware/Dlc.bin", new byte[] { 1, 2, 3 });
                zip.Save(Path.Combine(packageDirectory, "Terminal.zip"));
            }

            File.WriteAllText(Path.Combine(packageDirectory, "Terminal.zip.sig"), "signature");
            Directory.CreateDirectory(Path.Combine(_root, "FlashDisk"));
        }

        /// <summary>
        /// The updater's main job, started as the terminal starts it after a manual installation
        /// was staged: hardware checks, find the staged package, install it, start the new
        /// application once, hand over the installation info and clean up.
        /// </summary>
        [Fact]
        public void UpdateFromStagedPackageRunsToItsEnd()
        {
            StagePackage();

            string output;
            Assert.True(RunUpdater(out output) == 0, output);

            Assert.Contains("ExtractingApplication... 100%", output);
            Assert.Contains("CleaningUp... 100%", output);
            Assert.Contains("Update finished -----", output);
            Assert.True(File.Exists(Path.Combine(_root, "FlashDisk", "Application", "MainApplication.exe")));
            Assert.True(File.Exists(Path.Combine(_root, "SDCard", "Backup", "MainApplication", "TraceConfiguration.config")));
            Assert.True(File.Exists(Path.Combine(_root, "SDCard", "DeviceSoftware", "Dlc.bin")));
            Assert.True(File.Exists(Path.Combine(_root, "FlashDisk", "System", "ProductSoftwareInfo", "ProductSoftwareInfo.xml")));
            Assert.True(File.Exists(Path.Combine(_root, "SDCard", "CurrentPackage", "Terminal.zip")));
            Assert.False(Directory.Exists(Path.Combine(_root, "SDCard", "Temp", "NewPackage")));
        }

        [Fact]
        public void MissingSdCardStopsTheUpdaterWithItsMessage()
        {
            string output;
            Assert.Equal(1, RunUpdater(out output));

            Assert.Contains("No SD card found - exit updater in 10s", output);
        }

        [Fact]
        public void StorageCheckFailsWhenPackageNeedsMoreThanTheFreeSpace()
        {
            var previous = Environment.CurrentDirectory;
            Environment.CurrentDirectory = _root;
            try
            {
                Directory.CreateDirectory("SDCard");
                var package = Path.Combine(_root, "Big.zip");
                using (var stream = File.Create(package))
                {
                    // Sparse: a terabyte long, four times of which fits on no disk here.
                    stream.SetLength(1L << 40);
                }

                File.WriteAllBytes(Path.Combine(_root, "Small.zip"), new byte[1024]);

                Assert.False(FirmwareUpdateStorageCheck.HasEnoughStorageForInstallation(package));
                Assert.True(FirmwareUpdateStorageCheck.HasEnoughStorageForInstallation(Path.Combine(_root, "Small.zip")));
            }
            finally
            {
                Environment.CurrentDirectory = previous;
            }
        }
    }
}
