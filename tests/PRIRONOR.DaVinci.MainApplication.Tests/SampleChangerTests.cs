using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Xml.Linq;
using Xunit;

namespace PRIRONOR.DaVinci.MainApplication.Tests
{
    /// <summary>
    /// MainApplication.exe on the mocks of an XPR205 (QS3) with a USB sample changer (0EB8:210C) that the OS stand-in reports
    /// plugged at the start (TERMINAL_USB_DEVICES and its node file in the terminal root), and a powder head on the dosing module.
    /// </summary>
    public sealed class SampleChangerTests : IDisposable
    {
        private readonly string _root = StartTests.MakeTerminalRoot();

        /// <summary>
        /// The plugged sample changer is offered as a new USB peripheral (its wizard is run through) and the sample changer
        /// service uses it: the adjustment of the manual operations starts and asks for a vial at position one.
        /// </summary>
        [Fact]
        public void APluggedSampleChangerIsAdjustedFromTheManualOperations()
        {
            // The installed package carries the sample changer's device software, which the mock reports as its own.
            var info = Path.Combine(_root, "FlashDisk", "System", "ProductSoftwareInfo", "ProductSoftwareInfo.xml");
            var package = XElement.Load(info);
            package.Add(new XElement("DeviceSoftwareInfo", new XAttribute("Name", "ModulusSampleChanger"), new XAttribute("Id", "SWSC"),
                new XAttribute("Version", "1.0"), new XAttribute("HardwareId", "77010020"), new XAttribute("Date", "2026-01-01"), new XAttribute("FilePath", "SC.bin")));
            package.Save(info);
            File.WriteAllText(Path.Combine(_root, "COM7"), string.Empty);
            DosingJobListTests.WriteHeadTag(Path.Combine(_root, "Hitag_head.txt"));

            var start = new ProcessStartInfo("mono", "\"" + typeof(Program).Assembly.Location + "\" /s:DlcConfigured=false /s:IsLicenseAgreed=true " +
                                                     "\"/m:SimulatedBalanceModelDesignation=XPR205 (QS3)\" /m:DosingHeadTagFile=" + Path.Combine(_root, "Hitag_head.txt"))
            {
                WorkingDirectory = _root,
                UseShellExecute = false,
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
            };
            start.EnvironmentVariables["MONO_IOMAP"] = "all";
            start.EnvironmentVariables["TERMINAL_USB_DEVICES"] = "COM7:=0EB8:210C:SC0001";
            var screen = new StringBuilder();
            using (var terminal = Process.Start(start))
            {
                terminal.OutputDataReceived += (sender, line) => { };
                terminal.ErrorDataReceived += (sender, line) => { lock (screen) screen.AppendLine(line.Data); };
                terminal.BeginOutputReadLine();
                terminal.BeginErrorReadLine();
                foreach (var line in new[] { "wait 30", "press NextCommand", "wait 2", "press ConfirmCommand", "wait 2", "press ExitCommand", "wait 2",
                                             "key TopFlyIn", "press ManualOperationsListViewModel.AdjustSampleChangerCommand", "wait 5", "show InstructionText", "quit" })
                {
                    terminal.StandardInput.WriteLine(line);
                }

                Assert.True(terminal.WaitForExit(120000), "The terminal application did not end.");
                lock (screen)
                {
                    Assert.Contains("[view] MainPagePeripheralWizard: PRIRONOR.DaVinci.Gui.PeripheralWizardNameView", screen.ToString());
                    Assert.Contains("[show] InstructionText: SampleChangerAdjustInstructionPlaceVialAtPositionOne", screen.ToString());
                }

                Assert.Equal(0, terminal.ExitCode);
            }
        }

        public void Dispose()
        {
            File.Delete(Path.Combine(Path.GetDirectoryName(typeof(Program).Assembly.Location), "MockSettings.xml"));
            try
            {
                Directory.Delete(_root, true);
            }
            catch (IOException)
            {
            }
        }
    }
}
