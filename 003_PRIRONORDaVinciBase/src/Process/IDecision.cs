/*
 * Picks the next step from the history of executed steps. The return type is nullable, so null is
 * a possible answer.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace PRIRONOR.DaVinci.Base.Process
{
   public interface IDecision<TStepIdentifier, TAbortReason>
      where TStepIdentifier : struct
      where TAbortReason : struct
   {
      /// <summary>
      /// The suppression accepts the executed step states nested inside IEnumerable.
      /// </summary>
      [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures",Justification = "The outer type is a container.")]
      TStepIdentifier? NextStep(IEnumerable<ExecutedStepState<TStepIdentifier, TAbortReason>> executedStepsHistory);
   }
}
