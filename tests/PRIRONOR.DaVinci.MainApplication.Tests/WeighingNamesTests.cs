using System.Data.SQLite;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Xml.Linq;
using Xunit;

namespace PRIRONOR.DaVinci.MainApplication.Tests
{
    public class WeighingNamesTests
    {
        /// <summary>
        /// Values that the screens and the business logic name by other names than the part that gives them. First start:
        /// the factory method's custom unit takes the divisive formula and the task shows its weight in it, automatic
        /// results add a result after a zero, and an internal adjustment due after leveling offers its start. Second start,
        /// the factory profile with a minimum weight (static, 10 g up to a tare of 100 g): the web service names its type
        /// and answers a weight below it, which the screen shows as below; the login view's switch to LabX goes to LabX.
        /// </summary>
        [Fact]
        public void CustomUnitAutomaticResultAdjustmentStartMinWeighAndTheSwitchToLabXWork()
        {
            var root = StartTests.MakeTerminalRoot();
            var log = new StringBuilder();
            var shown = new StringBuilder();
            using (var terminal = Start(root, "/s:IsLicenseAgreed=true", log, shown))
            {
                Type(terminal, "wait 18", "key TopFlyIn", "select Methods 1", "press EditMethodCommand", "wait 2", "check IsCustomUnitEnabled", "type CustomUnitName Tabs",
                     "press CustomUnitFormulaCommand", "select ItemViewModels GlobalCustomUnitFormulaDivisive", "press SelectCommand", "wait 1",
                     "show CustomUnitFormulaName", "check IsAutomationConfigurationSelected", "check IsAutomaticResultEnabled", "press AutomaticResultTriggerCommand",
                     "press CloseCommand", "press ConfirmCommand", "wait 2", "key TopFlyIn", "select Methods 1", "press StartTaskCommand", "wait 4", "show WeighingViewModel Unit");
                Assert.True(Shows(shown, "[show] WeighingViewModel Unit: g", 120000), "The task did not start.");
                // A zero arms the trigger (net below its threshold) unless the mock's next weight comes first.
                for (var zeros = 0; zeros < 4 && !Shows(log, "CreateMainResult executed", 0); zeros++)
                {
                    Type(terminal, "key Zero");
                    Shows(log, "CreateMainResult executed", 10000);
                }

                Type(terminal, "press DisplayWeightCommand", "wait 1", "set SelectedUnit Tabs", "press AcceptCommand", "wait 1", "show WeighingViewModel Unit",
                     "key TopFlyIn", "check IsUserAdjustmentsListSelected", "press ConfigureAdjustmentCommand", "wait 1", "check StartAfterLeveling",
                     "press ConfirmCommand", "wait 1", "key LeftFlyIn", "press LevelingAidCommand", "wait 2", "press OkCommand", "wait 2",
                     "press ShowSystemMessagesCommand", "wait 1", "show PrimaryActionLabel");
                Quit(terminal);
            }

            Assert.Contains("[show] CustomUnitFormulaName: GlobalCustomUnitFormulaDivisive", shown.ToString());
            Assert.Contains("CreateMainResult executed", log.ToString());
            Assert.Contains("[show] WeighingViewModel Unit: Tabs", shown.ToString());
            Assert.Contains("[show] PrimaryActionLabel: PopupAdjustmentNotificationWorkActionStartAdjustment", shown.ToString());

            using (var db = new SQLiteConnection("Data Source=" + Path.Combine(root, "SDCard", "CurrentPersistency", "DaVinci.sqlite")))
            using (var update = new SQLiteCommand("UPDATE ToleranceProfileEntity SET MW_Type = @Type, MW_TareWeight1 = @Tare, MW_TareWeightPrecision1 = 0, " +
                                                  "MW_TareWeightUnit1 = 0, MW_SmallestNetWeight1 = @Net, MW_SmallestNetWeightPrecision1 = 0, MW_SmallestNetWeightUnit1 = 0 " +
                                                  "WHERE IsDefault = 1", db))
            {
                db.Open();
                update.Parameters.AddWithValue("@Type", 1);
                update.Parameters.AddWithValue("@Tare", 100);
                update.Parameters.AddWithValue("@Net", 10);
                Assert.Equal(1, update.ExecuteNonQuery());
            }

            var port = StartTests.FreePort();
            var url = "http://127.0.0.1:" + port + "/WebService";
            log.Clear();
            shown.Clear();
            using (var web = new WebClient())
            using (var terminal = Start(root, "/s:WebServiceMode=1 /s:WebServicePort=" + port + " /s:WebServiceSessionClientPassword=secret12 /s:LabXServicePort=" +
                                              StartTests.FreePort(), log, shown))
            {
                var session = DosingJobListTests.OpenSession(web, url, terminal);
                var settings = DosingJobListTests.Call(web, url, "GetSettingsRequest", session, new XElement(DosingJobListTests.Ns + "ToleranceProfileName", "ToleranceProfileFactoryName"));
                var weight = DosingJobListTests.Call(web, url, "GetWeightRequest", session, new XElement(DosingJobListTests.Ns + "TimeoutInSeconds", 15));
                Type(terminal, "wait 2", "show WeighingViewModel IsBelowMinWeigh", "key LeftFlyIn", "press SettingsCommand", "check IsServicesSelected",
                     "press LabXServiceCommand", "check ItemViewModels[1].IsSelected", "press SelectCommand", "press FinishedCommand", "wait 2", "key LeftFlyIn",
                     "press SettingsCommand", "press ShowGeneralCommand", "press UserManagementModeCommand", "check ItemViewModels[0].IsSelected", "press SelectCommand",
                     "press PrimaryWorkactionViewModel.Command", "type NewPassword Adm1n!pw", "type CheckPassword Adm1n!pw", "press ConfirmCommand",
                     "press FinishedCommand", "key LeftFlyIn", "press LogOffCommand", "wait 2", "press ModeCommand", "press PrimaryWorkactionViewModel.Command", "wait 3");
                Quit(terminal);

                Assert.Equal("SystemSettingsToleranceProfileMinWeighViewMinWeighTypeStaticMT", settings.Descendants(DosingJobListTests.Ns + "MinWeighType").Single().Value);
                Assert.Equal("Success", weight.Element(DosingJobListTests.Ns + "Outcome").Value);
                Assert.Equal("Ok", weight.Descendants(DosingJobListTests.Ns + "Status").Single().Value);
                Assert.Contains("[show] WeighingViewModel IsBelowMinWeigh: true", shown.ToString());
                Assert.Contains("InternalApplicationState changed from User to LabX", log.ToString());
            }
        }

        /// <summary>Starts the terminal application in the root; what it logs and what the screen shows are collected.</summary>
        private static Process Start(string root, string arguments, StringBuilder log, StringBuilder shown)
        {
            var terminal = StartTests.Start(root, arguments);
            terminal.OutputDataReceived += (sender, e) => { lock (log) log.AppendLine(e.Data); };
            terminal.ErrorDataReceived += (sender, e) => { lock (shown) shown.AppendLine(e.Data); };
            terminal.BeginOutputReadLine();
            terminal.BeginErrorReadLine();
            return terminal;
        }

        private static void Type(Process terminal, params string[] lines)
        {
            foreach (var line in lines)
            {
                terminal.StandardInput.WriteLine(line);
            }
        }

        private static bool Shows(StringBuilder text, string part, int milliseconds)
        {
            return SpinWait.SpinUntil(() => { lock (text) return text.ToString().Contains(part); }, milliseconds);
        }

        private static void Quit(Process terminal)
        {
            Type(terminal, "quit");
            Assert.True(terminal.WaitForExit(120000), "The terminal application did not end.");
            terminal.WaitForExit();
            Assert.Equal(0, terminal.ExitCode);
        }
    }
}
