namespace PRIRONOR.DaVinci.Base.Progress
{
   /// <summary>
   /// The four ways a step or process can end; only Success means the work completed.
   /// </summary>
   public enum ProcessOutcome
   {
      Success,
      Canceled,
      Abort,
      Exception,
      Cleared,
      TimedOut,

      // Names under which callers read the values above.
      Successful = Success,
      ExecutionFinished = Success,
      Result = Success,
      Cancel = Canceled,
      Cancelled = Canceled,
      CancelRequested = Canceled,
      ExecutionCanceled = Canceled,
      NotCompleted = Canceled,
      // Stopped from outside (e.g. by the host); with a result the result still counts.
      StopExternal = Canceled,
      Aborted = Abort,
      InvalidProcessControllerState = Abort,
      Failed = Exception,
      FailedWithException = Exception,
      ExecutionFailed = Exception
   }
}
