namespace PRIRONOR.DaVinci.Database
{
   /// <summary>
   /// Enumeration for RoutineTestTrigger
   /// </summary>
   public enum RoutineTestTrigger
   {
      /// <summary>
      /// Manual is 0, the default; values follow declaration order.
      /// </summary>
      Manual, 
      Automatic,
      // A test started through the web service.
      None,
      Manually = Manual,
      Automatically = Automatic,
      ScheduleStart = 3,
   }
}
