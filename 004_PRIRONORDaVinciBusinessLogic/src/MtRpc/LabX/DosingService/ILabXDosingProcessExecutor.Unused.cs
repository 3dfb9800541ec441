using System;

using PRIRONOR.DaVinci.BusinessLogic.Dosing.DosingProcess;
using PRIRONOR.DaVinci.Base.Process;
using PRIRONOR.DaVinci.BusinessLogic.Rfid.TagData;
using PRIRONOR.DaVinci.LabXContracts.Midl;
using PRIRONOR.DaVinci.Base.Threading;

namespace PRIRONOR.DaVinci.BusinessLogic.MtRpc.LabX.DosingService
{
    /// <summary>
    /// Runs a single LabX dosing task. The dosing head is read before and after dosing,
    /// static-charge checks can continue, cancel or prompt, and every path ends in exactly one
    /// DosingCompletedNotification passed to the finish callback.
    /// </summary>
    public interface ILabXDosingProcessExecutor
    {
        /// <summary>
        /// Occurs when the step of the process has changed. E.g. a different step is running.
        /// </summary>
        event EventHandler ProcessStepChanged;

        /// <summary>
        /// Occurs when the process requests to ask the user for an action.
        /// Currently used by ESD.
        /// </summary>
        event EventHandler PromptForAction;

        /// <summary>
        /// Occurs when the state of the process has changed.
        /// </summary>
        event EventHandler ProcessStateChanged;

        /// <summary>
        /// Provides information whether the user cancelled a choice to cancel/continue.
        /// This is used to differentiate between a user and programmed cancellation without
        /// choice. It is needed for ESD.
        /// </summary>
        EsdPromptResult? PromptForActionCanceledByUserState { get; set; }

        /// <summary>
        /// Provides access to the currently executed process.
        /// </summary>
        IProcess<DosingProcessAbortReason, DosingProcessStepIdentifier> CurrentProcess { get; }

        /// <summary>
        /// Provides the process instruction lines for the currently running LabX dosing task.
        /// This member is set before an execution of a dosing task is starting.
        /// </summary>
        LabXContracts.Midl.InstructionLinesData InstructionLines { get; set; }

        /// <summary>
        /// Provides the SmartTrac configuration for the currently running LabX dosing task.
        /// This member is set before an execution of a dosing task is starting.
        /// </summary>
        LabXSmartTrac SmartTracConfiguration { get; set; }

        /// <summary>
        /// Provides the substance data in case of a preparation run.
        /// </summary>
        DosingHeadSubstanceData SubstanceData { get; set; }

        /// <summary>
        /// Supplies the violation action used when a static-charge check fails within the threshold
        /// states. It must be set before a process reaches a static-charge step, because that
        /// handler reads ViolationAction without a null check.
        /// </summary>
        StaticDetectData StaticDetectData { get; set; }

        /// <summary>
        /// Reads the dosing head and prepares the execution of the provided process.
        /// Without instruction lines and vial placement the process is started directly,
        /// otherwise it is started by <see cref="ExecuteDosingProcess()"/>.
        /// </summary>
        void ExecuteDosingProcess(IProcess<DosingProcessAbortReason, DosingProcessStepIdentifier> process, Action onDosingStarted, Action<DosingCompletedNotification> onDosingFinished);

        /// <summary>
        /// Starts the provided dosing process.
        /// </summary>
        void ExecuteDosingProcess();

        /// <summary>
        /// Cancels the execution of the currently running process (if any).
        /// </summary>
        CancelProcessResult CancelDosingProcess();

        /// <summary>
        /// Creates the notification of a local dosing task.
        /// </summary>
        /// <param name="process">The process in general.</param>
        /// <param name="outcome">The outcome of the process</param>
        DosingCompletedNotification CreateDosingCompletedNotification(IProcess<DosingProcessAbortReason, DosingProcessStepIdentifier> process, ProcessOutcome outcome);

        /// <summary>
        /// Creates a rfid error notification used when a LabX dosing request returns due to a rfid error.
        /// </summary>
        DosingCompletedNotification CreateRfidTagErrorNotification();

        /// <summary>
        /// Provides the start time of the dosing process if the dosing process is/was running.
        /// </summary>
        DateTime DosingStartTime { get; }

        /// <summary>
        /// Provides the head content of the balance before dosing the substance.
        /// If the process has not run null will be returned.
        /// </summary>
        DosingHeadData DosingHeadBeforeDosing { get; }

        /// <summary>
        /// Provides the head content of the balance after dosing the substance.
        /// If the process has not run null will be returned.
        /// </summary>
        DosingHeadData DosingHeadAfterDosing { get; }

        /// <summary>
        /// Provides true if the service is executing a process.
        /// </summary>
        bool IsExecuting { get; }

        /// <summary>
        /// Provides/sets the enabled state of vial placement for current dosing system. 
        /// </summary>
        bool VialPlacementEnabled { get; set; }
    }
}
