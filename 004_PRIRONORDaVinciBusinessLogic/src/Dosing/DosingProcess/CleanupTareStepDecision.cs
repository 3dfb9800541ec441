/*
 * Picks the step that follows the tare step by inspecting the tare step's entry in the history.
 * Cleanup runs only when the tare step did not succeed and its abort reason equals the reason
 * given to the constructor. Every other case, including a missing tare step, goes to the step
 * after cleanup.
 */
using System.Collections.Generic;
using System.Linq;
using PRIRONOR.DaVinci.Base.Process;
using PRIRONOR.DaVinci.Base.Progress;

namespace PRIRONOR.DaVinci.BusinessLogic.Dosing.DosingProcess
{
  public class CleanupTareStepDecision<TStepIdentifier, TAbortReason> : IDecision<TStepIdentifier, TAbortReason>
      where TStepIdentifier : struct
      where TAbortReason : struct
  {
    private readonly TStepIdentifier _tareStepIdentifier;
    /// <summary>
    /// The only abort reason that sends an unsuccessful tare step to cleanup.
    /// </summary>
    private readonly TAbortReason _targetWeightExceedsBalanceCapacityAbortReason;
    private readonly TStepIdentifier _tareStepCleanupStepIdentifier;
    private readonly TStepIdentifier _stepAfterCleanupStepIdentifier;

    public CleanupTareStepDecision(TStepIdentifier tareStepIdentifier,
        TAbortReason targetWeightExceedsBalanceCapacityAbortReason,
        TStepIdentifier tareStepCleanupStepIdentifier,
        TStepIdentifier stepAfterCleanupStepIdentifier)
    {
      _tareStepIdentifier = tareStepIdentifier;
      _targetWeightExceedsBalanceCapacityAbortReason = targetWeightExceedsBalanceCapacityAbortReason;
      _tareStepCleanupStepIdentifier = tareStepCleanupStepIdentifier;
      _stepAfterCleanupStepIdentifier = stepAfterCleanupStepIdentifier;
    }

    public TStepIdentifier? NextStep(IEnumerable<ExecutedStepState<TStepIdentifier, TAbortReason>> executedStepsHistory)
    {
      // SingleOrDefault returns null when the tare step is absent and throws
      // InvalidOperationException when it appears more than once.
      ExecutedStepState<TStepIdentifier, TAbortReason> tareStep = executedStepsHistory.SingleOrDefault(step => step.StepIdentifier.Equals(_tareStepIdentifier));

      // Both conditions must hold: a tare step that aborted for any other reason skips cleanup,
      // and so does a successful tare step whatever its abort reason.
      bool needToCleanup = tareStep != null && tareStep.StepOutcome != ProcessOutcome.Success && tareStep.AbortReason.Equals(_targetWeightExceedsBalanceCapacityAbortReason);

      return needToCleanup ? _tareStepCleanupStepIdentifier : _stepAfterCleanupStepIdentifier;
    }
  }
}
