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
      Linearity,
      PowderDosing,
      // The repeatability test with the min weigh test head on the dosing automation.
      RepeatabilityTestWithDosingAutomation,
      Verification,
      HighPrecisionTest,
      Span,
      LoadcellReplacementTest,
      // Other names callers use for the types above.
      SensitivityTest = Sensitivity,
      AbsoluteLinearityTest = Linearity,
      MinWeigh = RepeatabilityTestWithDosingAutomation,
      Tare = 10,
      Gross = 11,
      Net = 12,
      Reporting = 13,
      ShowLoading = 14,
      SpecificEvent = 15,
   }
}
