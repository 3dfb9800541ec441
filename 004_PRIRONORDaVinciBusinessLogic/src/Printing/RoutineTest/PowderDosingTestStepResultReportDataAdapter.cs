/*
 * Exposes a routine test step's net weight and dosing duration as printable strings for report
 * lines.
 */
namespace PRIRONOR.DaVinci.BusinessLogic.Printing.RoutineTest
{
    using PRIRONOR.DaVinci.BusinessLogic.Printing.ReportEngine;
    using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.RoutineTest;
    using PRIRONOR.Spectra.BaseFramework;

    public class PowderDosingTestStepResultReportDataAdapter : ReportDataAdapter
    {
        private readonly RoutineTestStepData _stepData;

        public PowderDosingTestStepResultReportDataAdapter(RoutineTestStepData stepData)
        {
            _stepData = ParameterHelper.ThrowIfNull(stepData, "stepData");
        }

        public string Weight
        {
            // Formatting of the weight and its unit is left to the base adapter.
            get { return FormatMeasuredWeight(_stepData.NetWeight, _stepData.WeightUnit); }
        }

        public string DosingDurationInS
        {
            get
            {
                // A missing duration prints the shared not-defined text. Otherwise F0 rounds to
                // whole seconds, so 12.6 prints as "13 s".
                return _stepData.DosingDurationInS == null
                    ? ValueNotDefined
                    : StringHelper.Format("{0:F0} s", _stepData.DosingDurationInS.Value);
            }
        }
    }
}
