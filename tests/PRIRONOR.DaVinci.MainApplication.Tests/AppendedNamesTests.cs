using System.IO;
using System.Linq;
using Xunit;

namespace PRIRONOR.DaVinci.MainApplication.Tests
{
    public class AppendedNamesTests
    {
        /// <summary>
        /// A method made on one terminal and exported to the USB disk is imported on another one (methods only, the
        /// one method chosen): a method without a custom unit holds UnitDeactivated, which the import takes as the
        /// undefined formula.
        /// </summary>
        [Fact]
        public void AnExportedMethodIsImportedFromTheUsbDisk()
        {
            string output;
            var source = StartTests.MakeTerminalRoot();
            Directory.CreateDirectory(Path.Combine(source, "UsbDisk"));
            StartTests.Run(source, "/s:IsLicenseAgreed=true", new[]
            {
                "wait 18", "key TopFlyIn", "press AddMethodCommand", "select MethodTypes 1", "press NextCommand", "type MethodName Sample weighing",
                "press NextCommand", "press FinishCommand", "wait 1", "key LeftFlyIn", "press ImportExportCommand", "press NextCommand",
                "press ConfirmCommand", "press NextCommand", "wait 3", "press Workaction1ViewModel.Command", "quit"
            }, out output);
            var target = StartTests.MakeTerminalRoot();
            var file = Directory.GetFiles(Path.Combine(source, "UsbDisk"), "*.dve", SearchOption.AllDirectories)[0];
            var settings = Path.Combine(target, "UsbDisk", "EXAMPLE VENDOR", "Settings");
            Directory.CreateDirectory(settings);
            File.Copy(file, Path.Combine(settings, Path.GetFileName(file)));
            var views = StartTests.Run(target, "/s:IsLicenseAgreed=true", new[]
            {
                "wait 18", "key LeftFlyIn", "press ImportExportCommand", "toggle IsExportSelected", "press NextCommand", "wait 1", "press NextCommand",
                "select Files 1", "press NextCommand", "wait 1", "toggle IsMethodsChecked", "press NextCommand", "wait 2",
                "uncheck IsImportAllMethodsSelected", "press NextCommand", "wait 2", "check AvailableMethods[1].IsChecked", "press NextCommand",
                "wait 4", "key TopFlyIn", "show Methods MethodName", "quit"
            }, out output);

            Assert.DoesNotContain("Import problem", output);
            Assert.Contains("[show] Methods 2 MethodName: Sample weighing", views);
        }

        /// <summary>
        /// On the default XPR6U (a Magnus bridge) the weight display opens the unit and tolerance profile selection
        /// while the balance is unblocked, and the unit chosen there is shown; the alibi memory is offered (its
        /// retention period can be edited) and the leveling aid shows the Magnus bridge's feet.
        /// </summary>
        [Fact]
        public void TheWeightDisplayOffersItsUnitsAndTheXpr6uItsAlibiMemory()
        {
            string output;
            var views = StartTests.Run(StartTests.MakeTerminalRoot(), "/s:IsLicenseAgreed=true", new[]
            {
                "wait 18", "press DisplayWeightCommand", "wait 2", "set SelectedUnit mg", "press AcceptCommand", "wait 2",
                "show WeighingViewModel Unit", "key LeftFlyIn", "press AlibiMemoryHistoryCommand", "wait 3", "press MoreActionsCommand",
                "press ContentViewModels[2].Command", "wait 1", "show IsEnabled", "key LeftFlyIn", "press LevelingAidCommand", "wait 2",
                "show IsMagnusBridge", "quit"
            }, out output);

            Assert.Contains("[view] MainPageDialog: PRIRONOR.DaVinci.Gui.PopupToleranceProfileAndDisplayUnitSelectionViewXpr", views);
            Assert.Contains("[show] WeighingViewModel Unit: mg", views);
            Assert.Contains("[show] IsEnabled: true", views);
            Assert.Contains("[show] IsMagnusBridge: true", views);
        }

        /// <summary>
        /// The administrator gives a group of his own (Weighers) the right to edit methods and puts anna in it, bob in
        /// the group User: anna may create a method, bob may not.
        /// </summary>
        [Fact]
        public void AUserOfAGroupGivenMethodEditingMayCreateMethodsAndAnotherUserMayNot()
        {
            string output;
            var root = StartTests.MakeTerminalRoot();
            StartTests.Run(root, "/s:IsLicenseAgreed=true", new[]
            {
                "wait 18", "key LeftFlyIn", "press SettingsCommand", "press ShowGeneralCommand", "press UserManagementModeCommand",
                "check ItemViewModels[0].IsSelected", "press SelectCommand", "press PrimaryWorkactionViewModel.Command", "type NewPassword Adm1n!pw",
                "type CheckPassword Adm1n!pw", "press ConfirmCommand", "press FinishedCommand", "key LeftFlyIn", "press UserSettingsCommand",
                "check IsGroupsSelected", "press AddCommand", "type SelectedGroup.GroupName Weighers", "check SelectedGroup.IsMethodEditingEnabled",
                "press GroupConfirmCommand", "wait 1", "check IsUsersSelected", "press AddCommand", "type SelectedUser.UserId anna",
                "press ChangePasswordCommand", "type NewPassword Anna!pw1", "type CheckPassword Anna!pw1", "press ConfirmCommand",
                "press GroupAssignmentsCommand", "check SelectedUser.GroupAssignments[4].IsSelected", "press GroupAssignmentsConfirmCommand",
                "press UserConfirmCommand", "press AddCommand", "type SelectedUser.UserId bob", "press ChangePasswordCommand",
                "type NewPassword Bob!pw12", "type CheckPassword Bob!pw12", "press ConfirmCommand", "press GroupAssignmentsCommand",
                "check SelectedUser.GroupAssignments[3].IsSelected", "press GroupAssignmentsConfirmCommand", "press UserConfirmCommand",
                "press FinishedCommand", "quit"
            }, out output);
            var views = StartTests.Run(root, string.Empty, new[]
            {
                "wait 18", "type UserName anna", "type Password Anna!pw1", "press LoginCommand", "key TopFlyIn", "show IsMethodAllowedToBeCreated",
                "press AddMethodCommand", "select MethodTypes 1", "press NextCommand", "type MethodName Anna weighing", "press NextCommand",
                "press FinishCommand", "wait 1", "show Methods MethodName", "key LeftFlyIn", "press LogOffCommand", "type UserName bob",
                "type Password Bob!pw12", "press LoginCommand", "show Line1", "key TopFlyIn", "show IsMethodAllowedToBeCreated", "quit"
            }, out output);

            var bob = views.IndexOf("[show] Line1: bob");
            Assert.True(bob > 0, "bob is not logged in.");
            Assert.Contains("[show] IsMethodAllowedToBeCreated: true", views.Substring(0, bob));
            Assert.Contains("[show] Methods 1 MethodName: Anna weighing", views);
            Assert.Contains("[show] IsMethodAllowedToBeCreated: false", views.Substring(bob));
        }

        /// <summary>
        /// One start of an XPR205 (Q3) with a liquid head (type QL) in the dosing module and no pump, MT-SICS on: M12 0, 1
        /// and 2 beep and are answered; the header opens the no-pump message (a type the popup did not name); the factory
        /// method's capture mode is set to time interval and its task takes a mean value result with the default delay
        /// and duration.
        /// </summary>
        [Fact]
        public void M12BeepsTheNoPumpMessageOpensAndATaskCapturesInTimeIntervalMode()
        {
            var root = StartTests.MakeTerminalRoot();
            var tag = new byte[256];
            new byte[] { 0x21, 0x43, 0x65, 0x87, 0, 0, 0, 0, 1, 1, 1, 1, 1 }.CopyTo(tag, 0);
            System.Text.Encoding.ASCII.GetBytes("QL001  ").CopyTo(tag, 17);
            System.Text.Encoding.ASCII.GetBytes("Water".PadRight(35)).CopyTo(tag, 67);
            var tagFile = Path.Combine(root, "Hitag_liquid.txt");
            File.WriteAllLines(tagFile, Enumerable.Range(0, 64).Select(line => string.Concat(tag.Skip(line * 4).Take(4).Select(b => "0x" + b.ToString("X2") + ", "))));
            int port = StartTests.FreePort();
            using (var terminal = StartTests.Start(root, "/s:IsLicenseAgreed=true /s:MtSicsMode=1 /s:MtSicsPort=" + port +
                " \"/m:SimulatedBalanceModelDesignation=XPR205 (Q3)\" /m:DosingHeadTagFile=" + tagFile))
            {
                try
                {
                    var log = terminal.StandardOutput.ReadToEndAsync();
                    var views = terminal.StandardError.ReadToEndAsync();
                    using (var client = NetworkSicsTerminal.Connect(terminal, port, 20000))
                    {
                        Assert.Equal("M12 A", client.Ask("M12 0"));
                        Assert.Equal("M12 A", client.Ask("M12 1"));
                        Assert.Equal("M12 A", client.Ask("M12 2"));
                    }

                    foreach (var line in new[]
                    {
                        "wait 10", "press ShowSystemMessagesCommand", "show Title", "press ClosePopupCommand", "key TopFlyIn", "select Methods 1",
                        "press EditMethodCommand", "press CaptureModeCommand", "select ItemViewModels GlobalWeighingCaptureModeTimeInterval",
                        "press SelectCommand", "press ConfirmCommand", "wait 2", "key TopFlyIn", "select Methods 1", "press StartTaskCommand", "wait 2",
                        "press AddResultCommand", "wait 4", "quit"
                    })
                    {
                        terminal.StandardInput.WriteLine(line);
                    }

                    Assert.True(terminal.WaitForExit(120000), "The terminal application did not end.");
                    Assert.Equal(0, terminal.ExitCode);
                    Assert.Contains("[show] Title: SystemMessageTitleNoPumpAttached", views.Result);
                    Assert.Contains("CreateMeanValueResult executed: captureDelay: 0, captureDuration: 10", log.Result);
                }
                finally
                {
                    if (!terminal.HasExited)
                    {
                        terminal.Kill();
                    }
                }
            }
        }
    }
}
