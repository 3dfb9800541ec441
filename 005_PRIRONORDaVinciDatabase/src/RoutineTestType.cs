namespace PRIRONOR.DaVinci.Database
{
   /// <summary>
   /// Enumeration for RoutineTestType
   /// </summary>
   public enum RoutineTestType
   {
      /// <summary>
      /// Values follow declaration order from 0; add new test types only at the end.
      /// </summary>
      Sensitivity, 
      Repeatability, 
      Eccentricity, 
      Linearity
   }
}
