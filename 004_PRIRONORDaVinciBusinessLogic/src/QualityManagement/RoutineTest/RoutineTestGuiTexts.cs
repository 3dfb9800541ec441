namespace PRIRONOR.DaVinci.BusinessLogic.QualityManagement.RoutineTest
{
    /// <summary>
    /// The text keys of the routine tests that are translated where they are shown.
    /// </summary>
    internal static class RoutineTestGuiTexts
    {
        public const string RoutineTestStepsSensitivityWeightItemName = "{RoutineTestStepsSensitivityWeightItemName}";

        public const string RoutineTestStepsTareItemName = "{RoutineTestStepsTareItemName}";

        public const string StripPrintoutSensitivityTestResult = "{StripPrintoutSensitivityTestResult}";
    }
}
