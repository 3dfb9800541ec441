/*
 * Picks the step that follows the dose step from the executed-steps history. If the dose step is
 * present with any outcome other than Success, the process goes to the dose cleanup step.
 * Otherwise, including when the dose step never ran, it goes straight to the step after cleanup.
 */
using System.Collections.Generic;
using System.Linq;
using PRIRONOR.DaVinci.Base.Process;
using PRIRONOR.DaVinci.Base.Progress;

namespace PRIRONOR.DaVinci.BusinessLogic.Dosing.DosingProcess
{
  public class CleanupDoseStepDecision<TStepIdentifier, TAbortReason> : IDecision<TStepIdentifier, TAbortReason>
      where TStepIdentifier : struct
      where TAbortReason : struct
  {
    private readonly TStepIdentifier _doseStepIdentifier;
    private readonly TStepIdentifier _doseStepCleanupStepIdentifier;
    private readonly TStepIdentifier _stepAfterCleanupStepIdentifier;

    public CleanupDoseStepDecision(TStepIdentifier doseStepIdentifier,
        TStepIdentifier doseStepCleanupStepIdentifier,
        TStepIdentifier stepAfterCleanupStepIdentifier)
    {
      _doseStepIdentifier = doseStepIdentifier;
      _doseStepCleanupStepIdentifier = doseStepCleanupStepIdentifier;
      _stepAfterCleanupStepIdentifier = stepAfterCleanupStepIdentifier;
    }

    public TStepIdentifier? NextStep(IEnumerable<ExecutedStepState<TStepIdentifier, TAbortReason>> executedStepsHistory)
    {
      // SingleOrDefault returns null when there is no entry and throws InvalidOperationException
      // when the history holds more than one entry for the dose step.
      ExecutedStepState<TStepIdentifier, TAbortReason> doseStep = executedStepsHistory.SingleOrDefault(step => step.StepIdentifier.Equals(_doseStepIdentifier));

      // Aborted, canceled and failed dose steps all need cleanup; only a successful dose skips it.
      bool needToCleanup = doseStep != null && doseStep.StepOutcome != ProcessOutcome.Success;

      TStepIdentifier nextStep = needToCleanup ? _doseStepCleanupStepIdentifier : _stepAfterCleanupStepIdentifier;

      return nextStep;
    }
  }
}
