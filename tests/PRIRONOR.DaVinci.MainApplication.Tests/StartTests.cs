using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Xunit;

namespace PRIRONOR.DaVinci.MainApplication.Tests
{
    public class StartTests
    {
        /// <summary>The hardware ids of the device software in the installed package's info of a new terminal root.</summary>
        internal static readonly string[] HardwareIds = { "77003016", "77003017", "77003022", "77003023", "77003025", "77003026", "77003027", "77003028",
                                                          "77003030", "77003031", "77003032", "77003033", "77003038", "77010008", "77010012", "77010016" };

        /// <summary>
        /// Starts MainApplication.exe (Program.Main) in a new terminal root with the balance on the device mocks, as the
        /// README does; the renderer stand-in shows the first screen and takes "quit" from standard input.
        /// </summary>
        [Fact]
        public void TheTerminalApplicationReachesItsFirstScreenAndEndsWithExitCodeZeroOnQuit()
        {
            string output;
            string views = Run(MakeTerminalRoot(), string.Empty, new[] { "quit" }, out output);

            Assert.Contains("Activating business logic services", output);
            Assert.Contains("[view] MainPageStandaloneContent: PRIRONOR.DaVinci.Gui.ErrorScreenViewXpr", views);
        }

        /// <summary>
        /// Starts MainApplication.exe as a production terminal with the production adapter (0EB8:2106) plugged as the OS
        /// stand-in's USB device COM5:, a socat pseudo-terminal pair as its cable (needs the package socat) and the pty
        /// modem-line stand-in preloaded. The production screen shows; the adapter's MT-SICS server announces the terminal
        /// (I4), answers the production command set (XU0000 unlock, K key mode), sends a touch on Start to the PC as K 102,
        /// and quit ends the program with exit code 0.
        /// </summary>
        [Fact]
        public void TheProductionTerminalServesItsProductionCommandsOnTheAdapterAndEndsWithExitCodeZeroOnQuit()
        {
            string root = MakeTerminalRoot();
            string pcEnd = Path.Combine(root, "pc");
            var cable = Process.Start(new ProcessStartInfo("socat", "PTY,link=" + Path.Combine(root, "COM5") + ",raw,echo=0 PTY,link=" + pcEnd + ",raw,echo=0") { UseShellExecute = false });
            try
            {
                Assert.True(SpinWait.SpinUntil(() => File.Exists(pcEnd), 10000), "socat made no pty pair.");
                var pc = new FileStream(pcEnd, FileMode.Open, FileAccess.ReadWrite, FileShare.ReadWrite, 1);
                var received = new StringBuilder();
                new Thread(() =>
                {
                    var buffer = new byte[256];
                    try
                    {
                        for (int count; (count = pc.Read(buffer, 0, buffer.Length)) > 0;)
                        {
                            lock (received) received.Append(Encoding.ASCII.GetString(buffer, 0, count));
                        }
                    }
                    catch (IOException)
                    {
                        // The cable is gone.
                    }
                }) { IsBackground = true }.Start();
                Func<string, bool> pcReceives = text => SpinWait.SpinUntil(() => { lock (received) return received.ToString().Contains(text); }, 60000);

                var start = new ProcessStartInfo("mono", "\"" + typeof(Program).Assembly.Location + "\" /s:DlcConfigured=false /s:ProductionTerminalEnabled=true")
                {
                    WorkingDirectory = root,
                    UseShellExecute = false,
                    RedirectStandardInput = true,
                    RedirectStandardOutput = true,
                    RedirectStandardError = true,
                };
                start.EnvironmentVariables["MONO_IOMAP"] = "all";
                start.EnvironmentVariables["TERMINAL_USB_DEVICES"] = "COM5:=0EB8:2106";
                start.EnvironmentVariables["LD_PRELOAD"] = Path.Combine(Path.GetDirectoryName(typeof(Program).Assembly.Location), "libptymodem.so");
                using (var process = Process.Start(start))
                {
                    process.StandardOutput.ReadToEndAsync();
                    var views = process.StandardError.ReadToEndAsync();
                    Assert.True(pcReceives("I4 A"), "The production adapter got no I4.");
                    var commands = Encoding.ASCII.GetBytes("XU0000 4715\r\nK 3\r\n");
                    pc.Write(commands, 0, commands.Length);
                    Assert.True(pcReceives("K A"), "K 3 was not answered.");
                    process.StandardInput.WriteLine("press SetStartCommand");
                    Assert.True(pcReceives("K 102"), "The touch on Start did not reach the PC.");
                    process.StandardInput.WriteLine("quit");
                    Assert.True(process.WaitForExit(120000), "The production terminal did not end.");

                    Assert.Contains("XU0000 A", received.ToString());
                    Assert.Contains("[view] MainPageProduction: PRIRONOR.DaVinci.Gui.ProductionMainViewXpr", views.Result);
                    Assert.Equal(0, process.ExitCode);
                }
            }
            finally
            {
                cable.Kill();
            }
        }

        /// <summary>
        /// Starts MainApplication.exe (/s:DlcConfigured=false and the arguments) in the terminal root; the OS stand-in
        /// reports the USB devices given (TERMINAL_USB_DEVICES) as plugged; with ptyModem the pty modem-line stand-in is
        /// preloaded.
        /// </summary>
        internal static Process Start(string root, string arguments, string usbDevices = null, bool ptyModem = false)
        {
            var start = new ProcessStartInfo("mono", "\"" + typeof(Program).Assembly.Location + "\" /s:DlcConfigured=false " + arguments)
            {
                WorkingDirectory = root,
                UseShellExecute = false,
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
            };
            start.EnvironmentVariables["MONO_IOMAP"] = "all";
            if (usbDevices != null)
            {
                start.EnvironmentVariables["TERMINAL_USB_DEVICES"] = usbDevices;
            }

            if (ptyModem)
            {
                start.EnvironmentVariables["LD_PRELOAD"] = Path.Combine(Path.GetDirectoryName(typeof(Program).Assembly.Location), "libptymodem.so");
            }

            return Process.Start(start);
        }

        /// <summary>
        /// Runs MainApplication.exe with the lines typed on the screen until it ends with exit code 0: what it logged
        /// (standard output) and what the screen showed (standard error, returned).
        /// </summary>
        internal static string Run(string root, string arguments, string[] lines, out string output, string usbDevices = null)
        {
            using (var process = Start(root, arguments, usbDevices))
            {
                var log = process.StandardOutput.ReadToEndAsync();
                var views = process.StandardError.ReadToEndAsync();
                foreach (var line in lines)
                {
                    process.StandardInput.WriteLine(line);
                }

                Assert.True(process.WaitForExit(120000), "The terminal application did not end.");
                Assert.Equal(0, process.ExitCode);
                output = log.Result;
                return views.Result;
            }
        }

        /// <summary>A TCP port on 127.0.0.1 that nothing listens on.</summary>
        internal static int FreePort()
        {
            var free = new TcpListener(IPAddress.Loopback, 0);
            free.Start();
            var port = ((IPEndPoint)free.LocalEndpoint).Port;
            free.Stop();
            return port;
        }

        /// <summary>
        /// A new terminal root as the README makes it: FlashDisk with the installed package's info, SDCard. The mock
        /// settings that an earlier start kept beside the program (/m:, MockSettings.xml) are dropped, so the terminal
        /// starts on the default mocks whatever test ran before.
        /// </summary>
        internal static string MakeTerminalRoot(string root = null)
        {
            File.Delete(Path.Combine(Path.GetDirectoryName(typeof(Program).Assembly.Location), "MockSettings.xml"));
            root = root ?? Path.Combine(Path.GetTempPath(), "terminal-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(root, "FlashDisk", "System", "ProductSoftwareInfo"));
            Directory.CreateDirectory(Path.Combine(root, "SDCard"));
            File.WriteAllText(Path.Combine(root, "FlashDisk", "System", "ProductSoftwareInfo", "ProductSoftwareInfo.xml"),
                "<ProductSoftwareInfo Name=\"Terminal\" Id=\"T1\" Version=\"2.0.503.19\"><TerminalApplication Version=\"2.0.503.19\"/>" +
                string.Concat(HardwareIds.Select(id => "<DeviceSoftwareInfo Name=\"D" + id + "\" Id=\"S" + id + "\" Version=\"1.0\" HardwareId=\"" + id + "\" Date=\"2026-01-01\" FilePath=\"D.bin\"/>")) +
                "</ProductSoftwareInfo>");
            return root;
        }
    }
}
