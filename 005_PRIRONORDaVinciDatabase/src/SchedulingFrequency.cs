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
   }
}
