namespace PRIRONOR.DaVinci.Database
{

   /// <summary>
   /// Enumeration for RoutineTestDeviationResult
   /// </summary>
   public enum RoutineTestDeviationResult
   {
      Ok = 0, 
      /// <summary>
      /// Implicit values continue from Ok, giving 1 and 2; keep this order.
      /// </summary>
      OutsideWarningLimits, 
      OutsideControlLimits,
      // Before the limits are checked; a deviation inside both limits stays at Ok.
      NotSpecified = Ok,
      Acceptable = Ok,
      Error = OutsideControlLimits
   }
}
