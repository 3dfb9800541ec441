using System;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace PRIRONOR.DaVinci.MainApplication.Tests
{
    public class WeighingTaskTests
    {
        /// <summary>
        /// A user session on MainApplication.exe with the balance on the device mocks and the renderer stand-in: a
        /// general-weighing method is made in the method wizard (the name of the factory method is refused, the keyboard
        /// stays open and the next name typed is stored), a task of it captures two weights of the load-cell
        /// mock (which draws a new weight every 5 s), both are stored and shown in the task protocol, and the task list
        /// holds the task.
        /// </summary>
        [Fact]
        public void AMethodMadeOnTheScreensRunsATaskWhoseTwoCapturedWeightsAreStoredAndShownInItsProtocol()
        {
            string output;
            var views = StartTests.Run(StartTests.MakeTerminalRoot(), "/s:IsLicenseAgreed=true", new[]
            {
                "wait 18", "key TopFlyIn", "press AddMethodCommand", "select MethodTypes 1", "press NextCommand", "type MethodName General Weighing",
                "type MethodName Sample weighing", "press NextCommand", "press FinishCommand", "wait 1", "show Methods MethodName",
                "select Methods 2", "press StartTaskCommand", "wait 2", "press AddResultCommand", "wait 6", "press AddResultCommand", "wait 2",
                "key RightFlyIn", "show MethodName", "show ListEntries Line2Text", "key TopFlyIn", "check IsRunningMethodsListSelected",
                "show Tasks MethodName", "quit"
            }, out output);

            Assert.Contains("[view] MainPageOverlay: PRIRONOR.DaVinci.Gui.MethodWizardView", views);
            Assert.Contains("[show] Methods 2 MethodName: Sample weighing", views);
            Assert.Contains("Start task of method Sample weighing", output);
            var captured = Regex.Matches(output, @"CreateMainResult executed: .* net: ([0-9.]+),").Cast<Match>().Select(m => m.Groups[1].Value).ToArray();
            Assert.Equal(2, captured.Length);
            Assert.NotEqual(captured[0], captured[1]);
            Assert.Equal(2, Regex.Matches(output, "INSERT INTO \"ResultEntity\"").Count);
            Assert.Contains("[show] MethodName: Sample weighing", views);
            Assert.Contains("[show] ListEntries 1 Line2Text: " + captured[0], views);
            Assert.Contains("[show] ListEntries 2 Line2Text: " + captured[1], views);
            Assert.Contains("[show] Tasks 1 MethodName: Sample weighing", views);
            Assert.Equal(new[] { "[input] type MethodName: failed (0x80070057) The text was not taken." },
                Regex.Matches(views, @"\[input\].*").Cast<Match>().Select(m => m.Value.TrimEnd()));
        }

        /// <summary>
        /// A piece-counting method made on the screens: after a reference of 12 pieces, each of two counts of the
        /// task is the mock's net weight (below the XPR6U mock's capacity of 6.109 g) over the same average piece
        /// weight, so no count exceeds the pieces the capacity holds.
        /// </summary>
        [Fact]
        public void EveryCountOfAPieceCountingTaskUsesTheReferencePieceWeight()
        {
            string output;
            var views = StartTests.Run(StartTests.MakeTerminalRoot(), "/s:IsLicenseAgreed=true", new[]
            {
                "wait 18", "key TopFlyIn", "press AddMethodCommand", "select MethodTypes 2", "press NextCommand",
                "type MethodName Bolt count", "press NextCommand", "press FinishCommand", "wait 1", "select Methods 1", "press StartTaskCommand", "wait 2",
                "type ReferenceNumberOfPieces.ValueText 12", "wait 1", "show AverageWeightForOnePiece ValueText", "press AddResultCommand", "wait 6",
                "press AddResultCommand", "wait 2", "show AverageWeightForOnePiece ValueText", "quit"
            }, out output);

            Assert.Contains("Start task of method Bolt count", output);
            var averages = Regex.Matches(views, @"\[show\] AverageWeightForOnePiece ValueText: ([0-9.]+)").Cast<Match>().Select(m => m.Groups[1].Value).ToArray();
            Assert.Equal(2, averages.Length);
            Assert.Equal(averages[0], averages[1]);
            var counts = Regex.Matches(output, @"\(weight in \[Custom\]\): gross: [0-9]+, net: ([0-9]+),").Cast<Match>().Select(m => decimal.Parse(m.Groups[1].Value)).ToArray();
            Assert.Equal(2, counts.Length);
            var mostPieces = Math.Round(6.109m / decimal.Parse(averages[0], System.Globalization.CultureInfo.InvariantCulture));
            Assert.All(counts, count => Assert.InRange(count, 0m, mostPieces));
        }
    }
}
