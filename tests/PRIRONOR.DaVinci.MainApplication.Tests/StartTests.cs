using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Xunit;

namespace PRIRONOR.DaVinci.MainApplication.Tests
{
    public class StartTests
    {
        /// <summary>
        /// Starts MainApplication.exe (Program.Main) in a new terminal root with the balance on the device mocks, as the
        /// README does; the renderer stand-in shows the first screen and takes "quit" from standard input.
        /// </summary>
        [Fact]
        public void TheTerminalApplicationReachesItsFirstScreenAndEndsWithExitCodeZeroOnQuit()
        {
            string root = Path.Combine(Path.GetTempPath(), "terminal-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(root, "FlashDisk", "System", "ProductSoftwareInfo"));
            Directory.CreateDirectory(Path.Combine(root, "SDCard"));
            string[] hardwareIds = { "77003016", "77003017", "77003022", "77003023", "77003025", "77003026", "77003027", "77003028",
                                     "77003030", "77003031", "77003032", "77003033", "77003038", "77010008", "77010012", "77010016" };
            File.WriteAllText(Path.Combine(root, "FlashDisk", "System", "ProductSoftwareInfo", "ProductSoftwareInfo.xml"),
                "<ProductSoftwareInfo Name=\"Terminal\" Id=\"T1\" Version=\"2.0.503.19\"><TerminalApplication Version=\"2.0.503.19\"/>" +
                string.Concat(hardwareIds.Select(id => "<DeviceSoftwareInfo Name=\"D" + id + "\" Id=\"S" + id + "\" Version=\"1.0\" HardwareId=\"" + id + "\" Date=\"2026-01-01\" FilePath=\"D.bin\"/>")) +
                "</ProductSoftwareInfo>");

            var start = new ProcessStartInfo("mono", "\"" + typeof(Program).Assembly.Location + "\" /s:DlcConfigured=false")
            {
                WorkingDirectory = root,
                UseShellExecute = false,
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
            };
            start.EnvironmentVariables["MONO_IOMAP"] = "all";
            using (var process = Process.Start(start))
            {
                var output = process.StandardOutput.ReadToEndAsync();
                var views = process.StandardError.ReadToEndAsync();
                process.StandardInput.WriteLine("quit");
                Assert.True(process.WaitForExit(120000), "The terminal application did not end.");

                Assert.Contains("Activating business logic services", output.Result);
                Assert.Contains("[view] MainPageStandaloneContent: PRIRONOR.DaVinci.Gui.ErrorScreenViewXpr", views.Result);
                Assert.Equal(0, process.ExitCode);
            }
        }
    }
}
