/*
 * Picks the step that follows the persist-dosing-result step by reading that step's
 * PersistDosingResultState from the history. Only a Failed state routes to the cleanup step. Any
 * other state, a missing result or a missing step continues with the step after cleanup.
 */
using System.Collections.Generic;
using System.Linq;
using PRIRONOR.DaVinci.Base.Process;

namespace PRIRONOR.DaVinci.BusinessLogic.Dosing.DosingProcess
{
  public class CleanupPersistResultStepDecision<TStepIdentifier, TAbortReason> : IDecision<TStepIdentifier, TAbortReason>
      where TStepIdentifier : struct
      where TAbortReason : struct
  {
    private readonly TStepIdentifier _persistDosingResultStepIdentifier;
    private readonly TStepIdentifier _persistDosingResultStepCleanupStepIdentifier;
    private readonly TStepIdentifier _stepAfterCleanupStepIdentifier;

    public CleanupPersistResultStepDecision(TStepIdentifier persistDosingResultStepIdentifier,
        TStepIdentifier persistDosingResultStepCleanupStepIdentifier,
        TStepIdentifier stepAfterCleanupStepIdentifier)
    {
      _persistDosingResultStepIdentifier = persistDosingResultStepIdentifier;
      _persistDosingResultStepCleanupStepIdentifier = persistDosingResultStepCleanupStepIdentifier;
      _stepAfterCleanupStepIdentifier = stepAfterCleanupStepIdentifier;
    }

    public TStepIdentifier? NextStep(IEnumerable<ExecutedStepState<TStepIdentifier, TAbortReason>> executedStepsHistory)
    {
      // SingleOrDefault returns null when the step is absent and throws InvalidOperationException
      // when the step appears more than once.
      ExecutedStepState<TStepIdentifier, TAbortReason> persistDosingResultStep = executedStepsHistory.SingleOrDefault(step => step.StepIdentifier.Equals(_persistDosingResultStepIdentifier));

      // The null-conditional call yields null for a missing step, and the cast to a nullable
      // PersistDosingResultState keeps that null.
      var result = (PersistDosingResultState?)persistDosingResultStep?.GetResult(typeof(PersistDosingResultState));

      // A null result is not equal to Failed, so a persist step that never ran or stored no result
      // skips cleanup.
      bool needToCleanup = result == PersistDosingResultState.Failed;

      return needToCleanup ? _persistDosingResultStepCleanupStepIdentifier : _stepAfterCleanupStepIdentifier;
    }
  }
}
