using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace PRIRONOR.DaVinci.MainApplication.Tests
{
    public class MethodSettingsTests
    {
        /// <summary>The input lines that make a method of the wizard's n-th type with that name.</summary>
        internal static string[] MakeMethod(int type, string name)
        {
            return new[] { "key TopFlyIn", "press AddMethodCommand", "select MethodTypes " + type, "press NextCommand", "type MethodName " + name, "press NextCommand", "press FinishCommand", "wait 1" };
        }

        /// <summary>
        /// The settings of the factory general weighing method and of a piece-counting, interval, automated-dosing and
        /// solution method made in the wizard open (list sorted by name); the solution's result id taken from the tag
        /// and its task id as a timestamp are kept when the settings are confirmed and shown when they open again.
        /// </summary>
        [Fact]
        public void TheSettingsOfEveryOfferedMethodTypeOpenAndKeepTheIdModesChosen()
        {
            var lines = new[] { "wait 18" }.Concat(MakeMethod(2, "B count")).Concat(MakeMethod(3, "C drift")).Concat(MakeMethod(4, "D dosing"))
                .Concat(MakeMethod(5, "E brine"));
            for (var n = 1; n <= 5; n++)
            {
                lines = lines.Concat(new[] { "key TopFlyIn", "select Methods " + n, "press EditMethodCommand", "wait 2", "show MethodTypeName", "press CancelCommand", "wait 1" });
            }

            string output;
            var views = StartTests.Run(StartTests.MakeTerminalRoot(), "/s:IsLicenseAgreed=true", lines.Concat(new[]
            {
                "key TopFlyIn", "select Methods 4", "press EditMethodCommand", "wait 2", "check IsIdentificationSelected", "press ResultIdMode1Command",
                "select ItemViewModels MethodSettingsIdModeFromRfidTag", "press SelectCommand", "press MethodIdentificationTaskIdsViewModel.TaskIdMode1Command",
                "select ItemViewModels MethodSettingsIdModeTimestamp", "press SelectCommand", "press ConfirmCommand", "wait 2",
                "key TopFlyIn", "select Methods 4", "press EditMethodCommand", "wait 2", "show ResultIdMode1", "show ResultId1Option",
                "show MethodIdentificationTaskIdsViewModel.TaskIdMode1", "quit"
            }).ToArray(), out output);

            Assert.Equal(new[] { "PieceCounting", "IntervalWeighing", "AutomatedDosing", "Solution", "GeneralWeighing" },
                Regex.Matches(views, @"\[show\] MethodTypeName: \{MethodTypeName(\w+)\}").Cast<Match>().Select(m => m.Groups[1].Value));
            Assert.Contains("[show] ResultIdMode1: MethodSettingsIdModeFromRfidTag", views);
            Assert.Contains("[show] ResultId1Option: MethodSettingsIdRfidTagFieldSoluteSubstance", views);
            Assert.Contains("[show] MethodIdentificationTaskIdsViewModel.TaskIdMode1: MethodSettingsIdModeTimestamp", views);
        }

        /// <summary>
        /// Task statistics switched on in the settings of a general-weighing method are kept over a restart, and the
        /// task protocol's statistics of three weights of the load-cell mock are their mean, sample standard deviation,
        /// minimum and maximum.
        /// </summary>
        [Fact]
        public void TaskStatisticsSwitchedOnInTheSettingsAreKeptAndAreThoseOfTheCapturedWeights()
        {
            var root = StartTests.MakeTerminalRoot();
            string output;
            StartTests.Run(root, "/s:IsLicenseAgreed=true", new[] { "wait 18" }.Concat(MakeMethod(1, "Sample weighing")).Concat(new[]
            {
                "key TopFlyIn", "select Methods 2", "press EditMethodCommand", "wait 2", "check StatisticsViewModel.IsTaskStatisticEnabled", "press ConfirmCommand", "wait 2", "quit"
            }).ToArray(), out output);
            const string details = "TaskProtocolWeighingTaskEntryDetailsViewModel.";
            var views = StartTests.Run(root, string.Empty, new[]
            {
                "wait 18", "key TopFlyIn", "select Methods 2", "press EditMethodCommand", "wait 2", "show StatisticsViewModel.IsTaskStatisticEnabled", "press CancelCommand",
                "wait 1", "key TopFlyIn", "select Methods 2", "press StartTaskCommand", "wait 2", "press AddResultCommand", "wait 6", "press AddResultCommand", "wait 6",
                "press AddResultCommand", "wait 2", "key RightFlyIn", "select ListEntries 4", "wait 1",
                "show " + details + "Average", "show " + details + "StandardDeviation", "show " + details + "Minimum", "show " + details + "Maximum", "quit"
            }, out output);

            Assert.Contains("[show] StatisticsViewModel.IsTaskStatisticEnabled: true", views);
            var weights = Regex.Matches(output, @"CreateMainResult executed: .* net: ([0-9.]+),").Cast<Match>().Select(m => decimal.Parse(m.Groups[1].Value, CultureInfo.InvariantCulture)).ToArray();
            Assert.Equal(3, weights.Length);
            Func<string, decimal> shown = name => decimal.Parse(Regex.Match(views, Regex.Escape("[show] " + details + name + ": ") + "([0-9.]+) g").Groups[1].Value, CultureInfo.InvariantCulture);
            var mean = weights.Average();
            Assert.Equal(mean, shown("Average"), 7);
            Assert.Equal(Math.Sqrt((double)(weights.Sum(w => (w - mean) * (w - mean)) / 2)), (double)shown("StandardDeviation"), 0.000001);
            Assert.Equal(weights.Min(), shown("Minimum"));
            Assert.Equal(weights.Max(), shown("Maximum"));
        }

        /// <summary>
        /// An interval-weighing method set in its settings to 4 weighings 2 s apart: its task's process has taken two
        /// weights of the load-cell mock 3 s after its start and has finished, at its level, once the 4 are taken.
        /// </summary>
        [Fact]
        public void AnIntervalTaskWeighsAtTheIntervalAndNumberOfItsSettings()
        {
            const string specific = "SpecificConfigurationViewModel.";
            string output;
            var views = StartTests.Run(StartTests.MakeTerminalRoot(), "/s:IsLicenseAgreed=true", new[] { "wait 18" }.Concat(MakeMethod(3, "Drift check")).Concat(new[]
            {
                "key TopFlyIn", "select Methods 1", "press EditMethodCommand", "wait 2", "check IsSpecificConfigurationSelectedForIntervalWeighing",
                "type " + specific + "ApproximateIntervalBetweenWeights 2", "type " + specific + "NumberOfMeasurements 4", "show " + specific + "EffectiveDuration",
                "press ConfirmCommand", "wait 2", "key TopFlyIn", "select Methods 1", "press StartTaskCommand", "wait 3", "key RightFlyIn",
                "press StartWeighingTaskProcessCommand", "wait 3", "show ListEntries Line2Text", "wait 6", "show IsWeighingTaskProcessRunningOrFinished",
                "show IsWeighingTaskProcessStarted", "show TaskProtocolWeighingTaskEntryDetailsViewModel.LevelingStateAtEnd", "quit"
            }).ToArray(), out output);

            Assert.Contains("[show] " + specific + "EffectiveDuration: 00:00:06", views);
            Assert.Contains("[show] ListEntries 1 Line2Text: 2 / 4", views);
            Assert.Contains("[show] IsWeighingTaskProcessRunningOrFinished: true", views);
            Assert.Contains("[show] IsWeighingTaskProcessStarted: false", views);
            Assert.Contains("[show] TaskProtocolWeighingTaskEntryDetailsViewModel.LevelingStateAtEnd: TaskProtocolLevelingOk", views);
        }

        /// <summary>
        /// A solution method on the XPR205 (Q3) model: its task starts, takes the target weight and concentration typed
        /// (the protocol shows the concentration in the method's unit, mg/g) and, started, goes on to wait for the
        /// solute's head (a new solution method on this module doses its solute; the model's mocks have no dosing head).
        /// </summary>
        [Fact]
        public void ASolutionTaskOnTheQ3ModelTakesItsTargetValuesAndGoesOn()
        {
            string output;
            var views = StartTests.Run(StartTests.MakeTerminalRoot(), "/s:IsLicenseAgreed=true \"/m:SimulatedBalanceModelDesignation=XPR205 (Q3)\"",
                new[] { "wait 18" }.Concat(MakeMethod(5, "Brine prep")).Concat(new[]
                {
                    "key TopFlyIn", "select Methods 1", "press StartTaskCommand", "wait 5", "type TargetWeightSolution.ValueText 2", "type TargetConcentration.ValueText 10",
                    "wait 1", "press AddResultCommand", "wait 3", "key RightFlyIn", "show TaskProtocolWeighingItemEntryDetailsViewModel.TargetWeight",
                    "show TaskProtocolWeighingItemEntryDetailsViewModel.TargetConcentration", "quit"
                }).ToArray(), out output);

            Assert.Contains("Start task of method Brine prep", output);
            Assert.Contains("[show] TaskProtocolWeighingItemEntryDetailsViewModel.TargetWeight: 2 g", views);
            Assert.Contains("[show] TaskProtocolWeighingItemEntryDetailsViewModel.TargetConcentration: 10 GlobalDosingConcentrationUnitMilligramPerGram", views);
            Assert.Contains("state changed from WaitingForSettingsConfirmation to WaitingForSoluteHead", output);
        }

        /// <summary>
        /// A solution method on the XPR205 (Q3) model with a liquid head (type QL, "Water") in the dosing module and a USB
        /// pump plugged (its wizard is run through), the solute chosen to be weighed by hand in its settings: started, the
        /// task asks to place the container for the solute; the head is the liquid head the task needs, but without the
        /// maker's password for its tag the task info shows its data as invalid, so the task goes no further.
        /// </summary>
        [Fact]
        public void ASolutionTaskOnTheQ3ModelWithALiquidHeadAndAPumpAsksToPlaceTheContainer()
        {
            var root = StartTests.MakeTerminalRoot();
            Func<float, byte[]> swapped = v => { var b = BitConverter.GetBytes(v); return new[] { b[1], b[0], b[3], b[2] }; };
            var tag = new byte[256];
            Action<int, byte[]> put = (address, bytes) => bytes.CopyTo(tag, address);
            put(0, new byte[] { 0x21, 0x43, 0x65, 0x87, 0, 0, 0, 0, 1, 1, 1, 1, 1 });
            put(17, System.Text.Encoding.ASCII.GetBytes("QL001  "));
            put(67, System.Text.Encoding.ASCII.GetBytes("Water".PadRight(35)));
            put(122, System.Text.Encoding.ASCII.GetBytes(new string(' ', 75)));
            put(102, swapped(500f));
            put(226, swapped(0.5f));
            File.WriteAllLines(Path.Combine(root, "Hitag_liquid.txt"), Enumerable.Range(0, 64).Select(line => string.Concat(tag.Skip(line * 4).Take(4).Select(b => "0x" + b.ToString("X2") + ", "))));
            File.WriteAllText(Path.Combine(root, "COM8"), string.Empty);

            string output;
            var views = StartTests.Run(root, "/s:IsLicenseAgreed=true \"/m:SimulatedBalanceModelDesignation=XPR205 (Q3)\" /m:DosingHeadTagFile=" + Path.Combine(root, "Hitag_liquid.txt"),
                new[] { "wait 30", "press NextCommand", "wait 2", "press ConfirmCommand", "wait 2", "press ExitCommand", "wait 2" }.Concat(MakeMethod(5, "Brine prep")).Concat(new[]
                {
                    "key TopFlyIn", "select Methods 1", "press EditMethodCommand", "wait 2", "check IsSpecificConfigurationSelectedForSolution",
                    "press SpecificConfigurationViewModel.SoluteWeightSourceCommand", "select ItemViewModels 1", "press SelectCommand",
                    "press SpecificConfigurationViewModel.DosingToleranceProfileViewModel.LiquidDosingToleranceProfileCommand", "select ItemViewModels 2",
                    "press SelectCommand", "press PrimaryWorkactionViewModel.Command", "press ConfirmCommand", "wait 2",
                    "key TopFlyIn", "select Methods 1", "press StartTaskCommand", "wait 5", "type TargetWeightSolution.ValueText 2", "type TargetConcentration.ValueText 10",
                    "wait 1", "press AddResultCommand", "wait 5", "show ShowPlaceContainerAndTareInstruction", "show IsDosingHeadInvalidIconVisible", "quit"
                }).ToArray(), out output, "COM8:=0EB8:2107:PU0001");

            Assert.Contains("state changed from WaitingForSettingsConfirmation to WaitingForManualWeighingContainerPlacedConfirmation", output);
            Assert.Contains("[show] ShowPlaceContainerAndTareInstruction: true", views);
            Assert.Contains("[show] IsDosingHeadInvalidIconVisible: true", views);
        }

        /// <summary>A solution method started on the XPR6U, which has no dosing module, shows the Quantos message.</summary>
        [Fact]
        public void ASolutionTaskWithoutADosingModuleShowsTheQuantosMessage()
        {
            string output;
            var views = StartTests.Run(StartTests.MakeTerminalRoot(), "/s:IsLicenseAgreed=true /m:SimulatedBalanceModelDesignation=XPR6U",
                new[] { "wait 18" }.Concat(MakeMethod(5, "Brine prep")).Concat(new[] { "key TopFlyIn", "select Methods 1", "press StartTaskCommand", "wait 3", "show Title", "quit" }).ToArray(), out output);

            Assert.Contains("[show] Title: PopupQuantosModuleNotAvailableTitle", views);
        }
    }
}
