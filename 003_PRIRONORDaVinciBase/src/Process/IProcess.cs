using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using PRIRONOR.DaVinci.Base.Progress;
using PRIRONOR.DaVinci.Base.Threading;

namespace PRIRONOR.DaVinci.Base.Process
{
   /// <summary>
   /// Runs a sequence of steps; AbortReason and Exception describe why the last run did not
   /// succeed.
   /// </summary>
   public interface IProcess<TAbortReason,TStepIdentifier>
      where TAbortReason : struct
      where TStepIdentifier : struct
   {
      event EventHandler CurrentStepChanged;

      event EventHandler CurrentStepsStateChanged;

      IStep<TAbortReason> CurrentStep { get; }

      TStepIdentifier? CurrentStepIdentifier { get; }

      /// <summary>
      /// The step that was left unfinished, if any.
      /// </summary>
      TStepIdentifier? NotFinishedStepIdentifier { get; }

      /// <summary>
      /// Do not call Execute several times in a row, it must be ensured that a previous Execute call has been finished.
      /// </summary>
      void Execute(Action<ProcessOutcome> onExecutionFinished);

      /// <summary>
      /// Do not call Execute several times in a row, it must be ensured that a previous Execute call has been finished.
      /// </summary>
      /// <param name="onExecutionFinished">this method may be called from an async thread</param>
      [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "Nullable type")]
      void ExecuteWithAsyncCallback(AsyncCallback<TAbortReason?> onExecutionFinished);

      /// <summary>
      /// Cancels the current execution.
      /// The process might not be finished when the cancel method returns, use the Cancel-overload with callback for this purpose
      /// </summary>
      void Cancel();

      /// <summary>
      /// Cancels the current execution, taking the given callbacks 
      /// </summary>
      void Cancel(Threading.AsyncCallback onCancelStarted,Action onCancelFinished);

      /// <summary>
      /// Collects the results of executed steps that match resultType; a process may yield several.
      /// </summary>
      IEnumerable<object> GetResults(Type resultType);

      TAbortReason? AbortReason { get; }

      Exception Exception { get; }
   }
}
