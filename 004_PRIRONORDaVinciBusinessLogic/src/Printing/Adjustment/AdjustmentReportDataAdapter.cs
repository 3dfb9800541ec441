/*
 * Turns one stored adjustment record into display strings for a printed adjustment report, and
 * prepares report adapters for the test weights used in the adjustment. The constructor looks up
 * the test weight from history once. Every other member reads the record only when the report
 * engine asks for it. Missing optional values print as ValueNotDefined, while missing as-found or
 * as-left outcomes print as ValueNotAvailable. Tolerances, deviations and the adjusted value all
 * take their precision from the adjusted value, so they print with matching decimals.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Diagnostics.CodeAnalysis;
using PRIRONOR.DaVinci.BusinessLogic.Helpers;
using PRIRONOR.DaVinci.BusinessLogic.Printing.ReportEngine;
using PRIRONOR.DaVinci.BusinessLogic.Time;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.TestWeights;
using PRIRONOR.DaVinci.BusinessLogic.Printing.TestWeights;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.Adjustment;
using PRIRONOR.DaVinci.BusinessLogic.Weighing;
using PRIRONOR.DaVinci.Devices.Utilities;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.DaVinci.Base;
using PRIRONOR.DaVinci.Base.Localization;

namespace PRIRONOR.DaVinci.BusinessLogic.Printing.Adjustment {
    /// <summary>
    /// Read-only view of an AdjustmentData record; it holds no state beyond the record, the service
    /// and the test-weight adapters built in the constructor.
    /// </summary>
    public class AdjustmentReportDataAdapter : ReportDataAdapter {
        private readonly AdjustmentData _data;
        /// <summary>
        /// Used only during construction to load the historical test weight version.
        /// </summary>
        private readonly ITestWeightService _testWeightService;


        public AdjustmentReportDataAdapter(AdjustmentData data, ITestWeightService testWeightService) {
            _data = data;
            _testWeightService = testWeightService;
            // When no test weight is recorded, the else branch leaves an empty sequence rather
            // than null, so report code can enumerate TestWeightReportDataAdapters either way.
            if (data.TestWeightId.HasValue) {
                InitTestWeights((long) data.TestWeightId);

            } else {
                TestWeightReportDataAdapters = new List<TestWeightReportDataAdapter>();
            }
        }
        
        /// <summary>
        /// Builds the test-weight list: the weight version stored for the adjustment comes first,
        /// followed by its individual weights when it is a combined weight.
        /// </summary>
        private void InitTestWeights(long testWeightId) {
            // Reads the history entry by id, so the report shows the weight as it was stored under
            // that id rather than any newer edit.
            ITestWeight testWeightVersion = _testWeightService.GetTestWeightFromHistory(testWeightId);
            var weights = new List<ITestWeight> { testWeightVersion };
            // For a combined weight, the list ends up with the combined entry plus each of its
            // parts; for example, a combination of two weights yields three adapters.
            var combinedTestWeight = testWeightVersion as ICombinedTestWeight;
            if (combinedTestWeight != null) {
                weights.AddRange(combinedTestWeight.IndividualTestWeights.OfType<ITestWeight>());
            }
            // Select is lazy, so a new TestWeightReportDataAdapter is created each time the
            // sequence is enumerated.
            TestWeightReportDataAdapters = weights.Select(w => new TestWeightReportDataAdapter(w));
        }

        #region Testweights

        public IEnumerable<TestWeightReportDataAdapter> TestWeightReportDataAdapters { get; private set; }

        #endregion

        public string AdjustmentType { get { return ValueTranslator.TranslateStripPrintoutEnum(_data.AdjustmentType); } }

        /// <summary>
        /// Compares the raw enum directly, unlike AdjustmentType, which returns a translated
        /// string.
        /// </summary>
        public bool IsServiceAdjustment { get { return _data.AdjustmentType == Base.AdjustmentType.Service; } }

        public string AdjustmentMethod { get { return ValueTranslator.TranslateStripPrintoutEnum(_data.Method); } }

        public string ReportTitle {
            // The adjustment type is placed inside the resource key name, so each adjustment type
            // resolves to its own translated header.
            get { return LocalizationHelper.Translate("{{StripPrintout{0}AdjustmentResultHeader}}".FormatUi(_data.AdjustmentType)); }
        }

        /// <summary>
        /// Checks run in order: Unknown prints as not defined; any outcome whose summary is
        /// Canceled prints the generic Canceled text; any other outcome prints its own translation.
        /// </summary>
        public string Result {
            get {
                if (_data.Result == Base.AdjustmentOutcome.Unknown) {
                    return ValueNotDefined;
                }
                if (IsCanceled) {
                    return ValueTranslator.TranslateEnum(Base.AdjustmentOutcome.Canceled);
                }

                return ValueTranslator.TranslateEnum(_data.Result);
            }
        }

        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Cancelation")]
        public string CancelationResult {
            // Unlike Result, this translates the detailed outcome even when the outcome counts as
            // canceled, so the specific cancel reason can be printed.
            get { return ValueTranslator.TranslateEnum(_data.Result); }
        }

        /// <summary>
        /// True for every outcome whose summary, computed by BaseAdjustment, is Canceled, not only
        /// for the Canceled value itself.
        /// </summary>
        public bool IsCanceled {
            get { return BaseAdjustment.GetAdjustmentOutcomeSummary(_data.Result) == Base.AdjustmentOutcome.Canceled; }
        }

        public bool IsAdjustmentDoneIndicator {
            get { return _data.Adjusted; }
        }

        public String IsAdjustmentDone {
            get { return ValueTranslator.TranslateYesNo(IsAdjustmentDoneIndicator); }
        }

        public string Trigger {
            get { return ValueTranslator.TranslateEnum(_data.Trigger); }
        }

        /// <summary>
        /// The temperature value goes into the localized TemperatureFormat resource; a null
        /// temperature prints as not defined.
        /// </summary>
        public string Temperature {
            get {
                if (!_data.Temperature.HasValue) {
                    return ValueNotDefined;
                }

                return LocalizationHelper.Translate("{TemperatureFormat}", _data.Temperature);
            }
        }

        /// <summary>
        /// A null level state prints as not defined; otherwise it prints as a translated yes or no.
        /// </summary>
        public string InLevel {
            get { return _data.InLevel.HasValue ? ValueTranslator.TranslateYesNo((bool) _data.InLevel) : ValueNotDefined; }
        }

        public string AdjustmentTimestamp {
            get { return _data.AdjustmentTimestamp.HasValue ? _data.AdjustmentTimestamp.Value.ToDateTimeString() : ValueNotDefined; }
        }

        public string CreatedAt {
            get { return _data.CreatedAt.ToDateTimeString(); }
        }

        /// <summary>
        /// A non-empty name is passed through Translate instead of being printed raw; a null or
        /// empty name prints as not defined.
        /// </summary>
        public string UserName {
            get {
                return !string.IsNullOrEmpty(_data.UserName)
                    ? LocalizationHelper.Translate(_data.UserName)
                    : ValueNotDefined;
            }
        }

        /// <summary>
        /// The limit section appears when at least one of the as-left or as-found results is
        /// non-null.
        /// </summary>
        public bool IsLimitSectionAvailable {
            get { return AsLeftActive || AsFoundActive; }
        }

        /// <summary>
        /// A null tolerance prints as not defined. Otherwise it is formatted with the adjusted
        /// value's precision, not its own, and printed with a ± sign; for example, a formatted
        /// weight of "0.5" and a unit string of "g" give "±0.5 g".
        /// </summary>
        public string WarningTolerance {
            get {
                if (!_data.WarningToleranceValue.HasValue) {
                    return ValueNotDefined;
                }

                string formattedWeightValue = WeightHelper.GetFormattedWeight(
                    _data.WarningToleranceValue,
                    BaseAdjustment.GetAdjustmentCorrectionPrecision(_data.AdjustedValue));

                return "±{0} {1}".FormatUi(formattedWeightValue, WeightUnitStringMapper.GetStringValue(_data.WarningToleranceUnit));
            }
        }

        public string ErrorTolerance {
            get {
                if (!_data.ErrorToleranceValue.HasValue) {
                    return ValueNotDefined;
                }

                string formattedWeightValue = WeightHelper.GetFormattedWeight(
                    _data.ErrorToleranceValue,
                    BaseAdjustment.GetAdjustmentCorrectionPrecision(_data.AdjustedValue));

                return "±{0} {1}".FormatUi(formattedWeightValue, WeightUnitStringMapper.GetStringValue(_data.ErrorToleranceUnit));
            }
        }

        /// <summary>
        /// Depends only on the Adjusted flag and not on whether AdjustedValue holds a number; when
        /// the flag is false, this prints as not defined.
        /// </summary>
        public string AdjustedValue {
            get {
                if (!IsAdjustmentDoneIndicator) {
                    return ValueNotDefined;
                }

                string formattedWeightValue = WeightHelper.GetFormattedWeight(
                    _data.AdjustedValue, BaseAdjustment.GetAdjustmentCorrectionPrecision(_data.AdjustedValue));
                return "{0} {1}".FormatUi(formattedWeightValue, WeightUnitStringMapper.GetStringValue(_data.AdjustedValueUnit));
            }
        }


        /// <summary>
        /// Each of these flags is true only when the matching outcome is non-null; an Unknown
        /// outcome still counts as active.
        /// </summary>
        public bool AsLeftActive {
            get { return _data.AsLeftResult != null; }
        }

        public bool AsFoundActive {
            get { return _data.AsFoundResult != null; }
        }

        /// <summary>
        /// Deviations have no ± sign and use the adjusted value's precision, so they line up with
        /// the adjusted value printed above them.
        /// </summary>
        public string AsFoundDeviation {
            get {
                if (!_data.AsFoundDeviation.HasValue) {
                    return ValueNotDefined;
                }

                string formattedWeightValue = WeightHelper.GetFormattedWeight(
                    _data.AsFoundDeviation,
                    BaseAdjustment.GetAdjustmentCorrectionPrecision(_data.AdjustedValue));

                return "{0} {1}".FormatUi(formattedWeightValue, WeightUnitStringMapper.GetStringValue(_data.AsFoundDeviationUnit));
            }
        }

        public string AsLeftDeviation {
            get {
                if (!_data.AsLeftDeviation.HasValue) {
                    return ValueNotDefined;
                }

                string formattedWeightValue = WeightHelper.GetFormattedWeight(
                    _data.AsLeftDeviation,
                    BaseAdjustment.GetAdjustmentCorrectionPrecision(_data.AdjustedValue));

                return "{0} {1}".FormatUi(formattedWeightValue, WeightUnitStringMapper.GetStringValue(_data.AsLeftDeviationUnit));
            }
        }

        /// <summary>
        /// Returns ValueNotAvailable, not ValueNotDefined, when the outcome is null or Unknown. Any
        /// outcome whose summary is Canceled prints as the generic Canceled text, and every other
        /// outcome prints its own translation.
        /// </summary>
        public string AsFoundResult {
            get {
                if (_data.AsFoundResult == null || _data.AsFoundResult == AdjustmentOutcome.Unknown) {
                    return ValueNotAvailable;
                }
                // The cast is valid here because the check above has already returned for null.
                if (BaseAdjustment.GetAdjustmentOutcomeSummary((AdjustmentOutcome) _data.AsFoundResult) ==
                    AdjustmentOutcome.Canceled) {
                    return ValueTranslator.TranslateEnum(AdjustmentOutcome.Canceled);
                }
                if (_data.AsFoundResult == AdjustmentOutcome.Unknown) {
                    return LocalizationHelper.Translate("{GlobalAdjustmentOutcomeNotPerformed}");
                }

                return ValueTranslator.TranslateEnum(_data.AsFoundResult);
            }
        }

        /// <summary>
        /// Same mapping as AsFoundResult, applied to the as-left outcome.
        /// </summary>
        public string AsLeftResult {
            get {
                if (_data.AsLeftResult == null || _data.AsLeftResult == AdjustmentOutcome.Unknown) {
                    return ValueNotAvailable;
                }
                if (BaseAdjustment.GetAdjustmentOutcomeSummary((AdjustmentOutcome) _data.AsLeftResult) ==
                    AdjustmentOutcome.Canceled) {
                    return ValueTranslator.TranslateEnum(AdjustmentOutcome.Canceled);
                }
                if (_data.AsLeftResult == AdjustmentOutcome.Unknown) {
                    return LocalizationHelper.Translate("{GlobalAdjustmentOutcomeNotPerformed}");
                }

                return ValueTranslator.TranslateEnum(_data.AsLeftResult);
            }
        }

    }


}
