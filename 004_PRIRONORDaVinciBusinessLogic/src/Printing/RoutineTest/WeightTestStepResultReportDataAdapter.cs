/*
 * Turns one weight step of a routine test into printable strip-printout strings: headers,
 * tolerance limits, measured and deviation weights, result, level state, zero, tare and dosing
 * time. The constructor does all the lookup work once. It finds the step's list position, the
 * nearest zero-calibration and tare steps before it, and the step's 1-based number among the
 * weight steps, then builds adapters for the test weights recorded in the step's history. The
 * properties read only these cached fields, so they can be called in any order after construction.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PRIRONOR.DaVinci.BusinessLogic.Printing.ReportEngine;
using PRIRONOR.DaVinci.BusinessLogic.Printing.TestWeights;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.RoutineTest;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.TestWeights;
using PRIRONOR.DaVinci.Database;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.DaVinci.Base.Collections;
using PRIRONOR.DaVinci.Base.Localization;

namespace PRIRONOR.DaVinci.BusinessLogic.Printing.RoutineTest
{
    /// <summary>
    /// Missing optional values become the base class's ValueNotDefined text instead of a formatted
    /// number.
    /// </summary>
    public class WeightTestStepResultReportDataAdapter : ReportDataAdapter
    {
        #region Members

        /// <summary>
        /// Supplies the full ordered step list and the test type that selects high-precision
        /// formatting for the limits.
        /// </summary>
        private readonly IRoutineTestData _testData;

        /// <summary>
        /// The step this adapter reports on; most properties read it directly.
        /// </summary>
        private readonly RoutineTestStepData _weightStepData;
        /// <summary>
        /// Nearest zero-calibration step before the weight step, or null if there is none.
        /// </summary>
        private readonly RoutineTestStepData _zeroStepData;
        /// <summary>
        /// Nearest tare step before the weight step, or null; HasTare and every tare property
        /// depend on it.
        /// </summary>
        private readonly RoutineTestStepData _tareStepData;
        /// <summary>
        /// 1-based number of the step among weight steps only, used in every header and label; it
        /// stays 0 when the step is not of type Weight.
        /// </summary>
        private readonly int _weightStepIndex;

        #endregion

        public WeightTestStepResultReportDataAdapter(IRoutineTestData testData, RoutineTestStepData stepData)
        {
            // Both arguments are null-checked first, because the step list search below depends on
            // both.
            _testData = testData.ThrowIfNull("testData");
            _weightStepData = stepData.ThrowIfNull("stepData");

            List<RoutineTestStepData> stepDatas = _testData.StepData.ToList();
            int stepDataIndex = stepDatas.IndexOf(stepData);

            // FindLastIndex searches backwards from the step just before this one down to index 0,
            // so the closest earlier zero step wins. When the step is at index 0, the step itself
            // is the only element checked.
            int zeroStepIndex = stepDatas.FindLastIndex(Math.Max(0, stepDataIndex - 1), testStep =>
                testStep.StepType == RoutineTestStepType.ZeroCalibrationStep);
            _zeroStepData = zeroStepIndex == -1 ? null : stepDatas[zeroStepIndex];

            // The tare step is found with the same backward search. For steps [Zero, Weight, Tare,
            // Weight] and the last Weight step (index 3), the search starts at index 2 and finds
            // the Tare there, and the zero search finds index 0.
            int tareStepIndex = stepDatas.FindLastIndex(Math.Max(0, stepDataIndex - 1), testStep =>
                testStep.StepType == RoutineTestStepType.Tare);
            _tareStepData = tareStepIndex == -1 ? null : stepDatas[tareStepIndex];

            if (stepData.StepType == RoutineTestStepType.Weight)
            {
                // Counts only weight steps, so in [Zero, Weight, Tare, Weight] the second weight
                // step gets filtered index 1, plus 1, giving 2.
                _weightStepIndex = 1 + stepDatas.Where(step => step.StepType == RoutineTestStepType.Weight).IndexOf(
                    step => step == stepData);
            }

            InitTestWeights(_weightStepData);
        }

        /// <summary>
        /// Lists the weight loaded from the step's history first, then, if it is combined, each
        /// individual weight it is made of.
        /// </summary>
        private void InitTestWeights(RoutineTestStepData weightStepData)
        {
            ITestWeight loadedTestWeight = weightStepData.LoadTestWeightFromHistory();

            var testWeights = new List<ITestWeight> { loadedTestWeight };
            var combinedTestWeight = loadedTestWeight as ICombinedTestWeight;
            if (combinedTestWeight != null)
            {
                // OfType keeps only individual items that implement ITestWeight.
                testWeights.AddRange(combinedTestWeight.IndividualTestWeights.OfType<ITestWeight>());
            }

            // Select is deferred, so new TestWeightReportDataAdapter objects are created every
            // time the sequence is enumerated.
            TestWeightReportDataAdapters = testWeights.Select(w => new TestWeightReportDataAdapter(w));
        }

        public IEnumerable<TestWeightReportDataAdapter> TestWeightReportDataAdapters { get; private set; }

        public string TestWeightHeader
        {
            get
            {
                string weightStepName = "{StripPrintoutRoutineTestWeightStepName}".Translate(_weightStepIndex);
                return "{StripPrintoutRoutineTestStepTestWeightHeader}".Translate(weightStepName);
            }
        }

        public string LimitsHeader
        {
            get
            {
                string weightStepName = "{StripPrintoutRoutineTestWeightStepName}".Translate(_weightStepIndex);
                return "{StripPrintoutRoutineTestStepLimitsHeader}".Translate(weightStepName);
            }
        }

        public string WarningLimitValue
        {
            get
            {
                // The last argument is true only for a HighPrecisionTest; it is passed to the
                // formatter together with the warning tolerance value and unit.
                return FormatToleranceWeight(_weightStepData.WarningToleranceValue, _weightStepData.WarningToleranceUnit,
                    _testData.TestType == RoutineTestType.HighPrecisionTest);
            }
        }

        public string ControlLimitValue
        {
            get
            {
                // Same as WarningLimitValue, but it uses the error tolerance value and unit.
                return FormatToleranceWeight(_weightStepData.ErrorToleranceValue, _weightStepData.ErrorToleranceUnit,
                    _testData.TestType == RoutineTestType.HighPrecisionTest);
            }
        }

        public string ResultHeader
        {
            get
            {
                string weightStepName = "{StripPrintoutRoutineTestWeightStepName}".Translate(_weightStepIndex);
                return "{StripPrintoutRoutineTestStepResultHeader}".Translate(weightStepName);
            }
        }

        public string WeightLabelWithResultId
        {
            get { return "{StripPrintoutRoutineTestStepWeightWithIndex}".Translate(_weightStepIndex); }
        }

        public string NetLabelWithResultId
        {
            get { return "{StripPrintoutRoutineTestStepNetWithIndex}".Translate(_weightStepIndex); }
        }

        public string Weight
        {
            get { return FormatMeasuredWeight(_weightStepData.NetWeight, _weightStepData.WeightUnit); }
        }

        public string Deviation
        {
            get { return FormatMeasuredWeight(_weightStepData.WeightDeviation, _weightStepData.WeightUnit); }
        }

        public string Status
        {
            get { return TranslateRoutineTestStepResult(_weightStepData.Result); }
        }

        public string LevelState
        {
            get { return TranslateLevelState(_weightStepData.InLevel); }
        }

        public string Zero
        {
            get
            {
                return _zeroStepData == null
                    ? ValueNotDefined
                    : FormatMeasuredWeight(_zeroStepData.NetWeight, _zeroStepData.WeightUnit);
            }
        }

        public bool HasTare
        {
            get { return _tareStepData != null; }
        }

        public string TareName
        {
            get { return !HasTare ? ValueNotDefined : _tareStepData.TareName; }
        }

        public string TareWeight
        {
            get
            {
                // The tare amount comes from the weight step, not the tare step. It prints only
                // when an earlier tare step exists and the weight step has both a tare value and a
                // tare unit.
                return !HasTare || !_weightStepData.TareWeightValue.HasValue || !_weightStepData.TareUnit.HasValue
                    ? ValueNotDefined
                    : FormatMeasuredWeight(_weightStepData.TareWeight, _weightStepData.TareUnit);
            }
        }

        public string MinTare
        {
            get
            {
                // The minimum tare is read from the tare step, with its own stored precision,
                // because it is a set value rather than a measured one.
                return !HasTare
                    ? ValueNotDefined
                    : FormatNotMeasuredWeight(_tareStepData.MinTareWeight, _tareStepData.MinTareWeightPrecision,
                        _tareStepData.MinTareUnit);
            }
        }

        public string DosingDurationInS
        {
            get
            {
                // The F0 specifier prints whole seconds, so 12.6 is written as "13 s".
                return !_weightStepData.DosingDurationInS.HasValue
                    ? ValueNotDefined
                    : StringHelper.Format("{0:F0} s", _weightStepData.DosingDurationInS.Value);
            }
        }

        #region private Members

        /// <summary>
        /// Any result value other than Ok, Warning or Error falls to the default branch and prints
        /// as unknown.
        /// </summary>
        private static string TranslateRoutineTestStepResult(RoutineTestStepResult result)
        {
            switch (result)
            {
                case RoutineTestStepResult.Ok:
                    return "{StripPrintoutRoutineTestStepResultOk}".Translate();

                case RoutineTestStepResult.Warning:
                    return "{StripPrintoutRoutineTestStepResultWarning}".Translate();

                case RoutineTestStepResult.Error:
                    return "{StripPrintoutRoutineTestStepResultError}".Translate();

                default:
                    return "{StripPrintoutRoutineTestStepResultUnknown}".Translate();
            }
        }

        #endregion
    }
}
