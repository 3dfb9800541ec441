using System.Linq;
using Xunit;

namespace PRIRONOR.DaVinci.MainApplication.Tests
{
    /// <summary>
    /// The system settings pages of MainApplication.exe on the device mocks (an XPR6U, user management off, no user
    /// logged in): a value chosen on a page is saved with Finished, acted on, and shown again after a restart; a
    /// selection closed without a choice keeps the value.
    /// </summary>
    public class SystemSettingsPagesTests
    {
        private static readonly string[] OpenSettings = { "wait 18", "key LeftFlyIn", "press SettingsCommand" };

        private static string Run(string root, string arguments, params string[] lines)
        {
            string output;
            return StartTests.Run(root, arguments, OpenSettings.Concat(lines).Concat(new[] { "quit" }).ToArray(), out output) + output;
        }

        [Fact]
        public void TheRegionPageSavesTheDateAndTimeFormatsWithoutAUserLoggedIn()
        {
            var root = StartTests.MakeTerminalRoot();
            var first = Run(root, "/s:IsLicenseAgreed=true", "press ShowRegionCommand", "press DateFormatCommand", "press CloseCommand", "show DateFormat",
                "press DateFormatCommand", "check ItemViewModels[0].IsSelected", "press SelectCommand",
                "press TimeFormatCommand", "check ItemViewModels[1].IsSelected", "press SelectCommand", "press FinishedCommand", "wait 2");
            var second = Run(root, string.Empty, "press ShowRegionCommand", "show DateFormat", "show TimeFormat", "show Time");

            Assert.Contains("[show] DateFormat: SystemSettingsRegionDateFormat_2", first);
            Assert.Contains("[show] DateFormat: SystemSettingsRegionDateFormat_1", second);
            Assert.Contains("[show] TimeFormat: SystemSettingsRegionTimeFormat_2", second);
            Assert.Matches(@"\[show\] Time: \d+:\d\d [AP]M", second);
        }

        [Fact]
        public void TheLevelingWarningChosenOnTheQualityPageIsTakenByTheWeighingAndKept()
        {
            var root = StartTests.MakeTerminalRoot();
            var first = Run(root, "/s:IsLicenseAgreed=true", "press ShowQualityCommand", "press LevelingWarningCommand", "press CloseCommand", "show LevelingWarning",
                "press LevelingWarningCommand", "show ItemViewModels[0].Label", "check ItemViewModels[0].IsSelected", "press SelectCommand", "press FinishedCommand",
                "wait 2", "press AddResultCommand", "wait 3");
            var second = Run(root, string.Empty, "press ShowQualityCommand", "show LevelingWarning");

            Assert.Contains("[show] LevelingWarning: SystemSettingsInstrumentViewContentLevelingWarningOptionalLeveling", first);
            Assert.Contains("[show] ItemViewModels[0].Label: SystemSettingsInstrumentViewContentLevelingWarningForcedLeveling", first);
            Assert.Contains("INSERT INTO \"ResultEntity\"", first);
            Assert.Contains("[show] LevelingWarning: SystemSettingsInstrumentViewContentLevelingWarningForcedLeveling", second);
        }

        /// <summary>The left door key is set to no action: it leaves the radial door closed, the right key opens it.</summary>
        [Fact]
        public void TheDoorAutomationOfTheRadialDoorIsSavedAndActedOnByTheDoorKeys()
        {
            var root = StartTests.MakeTerminalRoot();
            var first = Run(root, "/s:IsLicenseAgreed=true /m:SimulatedBalanceModelDesignation=XPR6U", "press ShowDoorAutomationCommand", "press DoorKeyLeftActionCommand",
                "press CloseCommand", "show DoorKeyLeftAction", "press DoorKeyLeftActionCommand", "check ItemViewModels[0].IsSelected", "press SelectCommand",
                "press FinishedCommand", "wait 2", "key DoorLeft", "wait 4", "key DoorRight", "wait 4");
            var second = Run(root, string.Empty, "press ShowDoorAutomationCommand", "show DoorKeyLeftAction");

            Assert.Contains("[show] DoorKeyLeftAction: GlobalDoorAutomationActionToggleLeft", first);
            var afterSave = first.Substring(first.IndexOf("UPDATE \"AutomaticDoorSettingsEntity\""));
            // The one (radial) door's updates; its identifier shares its number with the names the draft-shield contract joins.
            Assert.Matches(@"OnDoorStatusUpdate: \w+: Open \(", afterSave);
            Assert.DoesNotMatch(@"OnDoorStatusUpdate: \w+: Closing", afterSave);
            Assert.Contains("[show] DoorKeyLeftAction: GlobalDoorAutomationActionNoAction", second);
        }

        /// <summary>
        /// MT-SICS on the network listens once saved and after a restart; LabX on the network and then the web service
        /// (each in turn, as only one of the three may be on) listen once saved; the web service again after a restart.
        /// </summary>
        [Fact]
        public void TheServicesPageSwitchesMtSicsLabXAndTheWebServiceOnAndKeepsThem()
        {
            var root = StartTests.MakeTerminalRoot();
            int sics = StartTests.FreePort(), labX = StartTests.FreePort(), web = StartTests.FreePort();
            var first = Run(root, "/s:IsLicenseAgreed=true /s:MtSicsPort=" + sics + " /s:LabXServicePort=" + labX + " /s:WebServicePort=" + web +
                " /s:WebServiceSessionClientPassword=secret12", "check IsServicesSelected", "press LabXServiceCommand", "press CloseCommand",
                "press WebServiceCommand", "press CloseCommand", "show LabXServiceMode", "show WebServiceMode", "press MtSicsServiceCommand",
                "show ItemViewModels[2].Label", "check ItemViewModels[1].IsSelected", "press SelectCommand", "press FinishedCommand", "wait 3");
            var second = Run(root, string.Empty, "check IsServicesSelected", "show MtSicsServiceMode", "press MtSicsServiceCommand", "check ItemViewModels[0].IsSelected",
                "press SelectCommand", "press LabXServiceCommand", "show ItemViewModels[2].Label", "check ItemViewModels[1].IsSelected", "press SelectCommand",
                "press FinishedCommand", "wait 3", "key LeftFlyIn", "press SettingsCommand", "check IsServicesSelected", "press LabXServiceCommand",
                "check ItemViewModels[0].IsSelected", "press SelectCommand", "press WebServiceCommand", "check ItemViewModels[1].IsSelected", "press SelectCommand",
                "press FinishedCommand", "wait 3");
            var third = Run(root, string.Empty, "check IsServicesSelected", "show WebServiceMode");

            Assert.Contains("[show] LabXServiceMode: GlobalSettingInactive", first);
            Assert.Contains("[show] WebServiceMode: GlobalWebServiceModeInactive", first);
            Assert.Contains("[show] ItemViewModels[2].Label: SystemSettingsServicesViewContentMtSicsServiceModeUsb", first);
            Assert.Contains("Started listening for PRIRONOR-SICS service connections on 127.0.0.1:" + sics, first);
            Assert.Contains("[show] MtSicsServiceMode: SystemSettingsServicesViewContentMtSicsServiceModeNetwork", second);
            Assert.Contains("Started listening for PRIRONOR-SICS service connections on 127.0.0.1:" + sics, second);
            Assert.Contains("[show] ItemViewModels[2].Label: SystemSettingsServicesViewContentLabXServiceModeUsb", second);
            Assert.Contains("LabX enabled. Listening on TCP port " + labX, second);
            Assert.Contains("Web service listening on port " + web, second);
            Assert.Contains("[show] WebServiceMode: GlobalWebServiceModePublic", third);
            Assert.Contains("Web service listening on port " + web, third);
        }
    }
}
