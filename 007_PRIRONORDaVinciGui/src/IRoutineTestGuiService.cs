/*
 * Declares GUI control of routine tests: activating the service, starting a test with a trigger
 * and a callback reporting whether it started, stopping with an asynchronous completion callback,
 * confirming completion, printing the protocol, stepping, and weight placement prompts that signal
 * when they finish. Change notification and disposal come from the inherited interfaces.
 */
using System.ComponentModel;
using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.RoutineTest;
using PRIRONOR.DaVinci.Database;

namespace PRIRONOR.DaVinci.Gui
{
    public interface IRoutineTestGuiService : INotifyPropertyChanged, System.IDisposable
    {
        void Activate();

        CancelRoutineTestHandler CancelRoutineTestHandler { get; set; }

        void StartTest(BaseRoutineTest test, RoutineTestTrigger trigger, bool suppressTestCompletionDialog, System.Action<bool> startedCallback);

        void StopTest(RoutineTestStopAction stopAction, AsyncCallback onStopCallback);

        void ExecuteTestCompletion();

        void ExecuteTestCompletionConfirmed();

        bool IsTestStarted { get; }

        void PrintProtocol();

        void ExecuteStep();

        string GetRoutineTestStepName(BaseRoutineTest test, int index);

        void PlaceWeight(System.Action placeWeightFinished);

        void RemoveWeight(System.Action removeWeightFinished);

        bool IsFinishedDialogSuppressed { get; }
    }
}
