/*
 * Declares what a LabX dosing task runs through. Callers first set the instruction lines,
 * SmartTrac configuration, substance data and static-detection data. They then pass a process to
 * the three-argument ExecuteDosingProcess, which prepares it and may wait for the parameterless
 * overload to start it. Progress is reported by the step, state and prompt events,
 * CancelDosingProcess stops a started process, and the two Create methods build the
 * DosingCompletedNotification returned to LabX.
 */
using PRIRONOR.DaVinci.BusinessLogic.Dosing.DosingProcess;
using PRIRONOR.DaVinci.BusinessLogic.Rfid.TagData;
using PRIRONOR.DaVinci.Base.Process;
using PRIRONOR.DaVinci.LabXContracts.Midl;
using PRIRONOR.DaVinci.Base.Progress;
using System;

namespace PRIRONOR.DaVinci.BusinessLogic.MtRpc.LabX.DosingService
{
    public interface ILabXDosingProcessExecutor
    {
        event EventHandler ProcessStateChanged;
        event EventHandler ProcessStepChanged;
        event EventHandler PromptForAction;

        IProcess<DosingProcessAbortReason, DosingProcessStepIdentifier> CurrentProcess { get; }
        InstructionLinesData InstructionLines { get; set;  }
        LabXSmartTrac SmartTracConfiguration { get; set;  }
        DosingHeadSubstanceData SubstanceData { get; set; }
        StaticDetectData StaticDetectData { get; set; }
        bool IsExecuting { get; }
        bool VialPlacementEnabled { get; set; }
        EsdPromptResult? PromptForActionCanceledByUserState { get; set; }
        void ExecuteDosingProcess(IProcess<DosingProcessAbortReason, DosingProcessStepIdentifier> process, Action onDosingStarted, Action<DosingCompletedNotification> onProcessFinished);
        void ExecuteDosingProcess();
        CancelProcessResult CancelDosingProcess();
        DosingCompletedNotification CreateDosingCompletedNotification(IProcess<DosingProcessAbortReason, DosingProcessStepIdentifier> process, ProcessOutcome outcome);
        DosingCompletedNotification CreateRfidTagErrorNotification();
    }
}
