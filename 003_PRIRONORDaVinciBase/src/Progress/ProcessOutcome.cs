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
      Exception
   }
}
