/*
 * Executes one step and hands a ProcessOutcome to the callback. AbortReason and Exception can be
 * read separately; AbortReason is nullable.
 */
using PRIRONOR.DaVinci.Base.Progress;

namespace PRIRONOR.DaVinci.Base.Process
{
   public interface IStep<TAbortReason>
      where TAbortReason : struct
   {
      TAbortReason? AbortReason { get; }

      System.Exception Exception { get; }

      void Execute(System.Action<ProcessOutcome> onExecutionFinished);

      void Cancel();
   }
}
