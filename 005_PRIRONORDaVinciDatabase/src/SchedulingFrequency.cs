namespace PRIRONOR.DaVinci.Database
{
   /// <summary>
   /// Enumeration for SchedulingFrequency
   /// </summary>
   public enum SchedulingFrequency
   {
      /// <summary>
      /// Values are explicit, running from None 0 to Annually 5.
      /// </summary>
      None = 0, 
      Daily = 1, 
      Weekly = 2,
      Monthly = 3, 
      Quarterly = 4, 
      Annually = 5, 
      Hourly = 6,
      Once = 7,
      Custom = 8,
      // Scheduled by the completion of another test; no due date.
      Completion = 9,
      NoScheduling = None,
      // A test without schedule is started by hand only.
      Manual = None,
   }
}
