/*
 * Exposes one adjustment result as display strings and flags for data binding. The static
 * constructor registers the bound properties once with a shared type descriptor. Either Update
 * overload stores a live adjustment and/or its result data, rebuilds the list of test weight view
 * models, and raises one change notification. The getters then compute their text from the stored
 * fields each time they are read, and most return "---" while no data is set. Dispose clears the
 * stored references and disposes the weight view models and their collection.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using PRIRONOR.DaVinci.Base;
using PRIRONOR.DaVinci.Base.Ioc;
using PRIRONOR.DaVinci.Base.Localization;
using PRIRONOR.DaVinci.BusinessLogic;
using PRIRONOR.DaVinci.BusinessLogic.Helpers;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.Adjustment;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.TestWeights;
using PRIRONOR.DaVinci.BusinessLogic.Settings;
using PRIRONOR.DaVinci.BusinessLogic.Time;
using PRIRONOR.DaVinci.BusinessLogic.Weighing;
using PRIRONOR.Spectra.BaseFramework.Ioc;
using PRIRONOR.Spectra.XamlBridge.Framework.Base;
using PRIRONOR.Spectra.XamlBridge.Framework.Collections;
using PRIRONOR.Spectra.XamlBridge.Framework.Mvvm;

namespace PRIRONOR.DaVinci.Gui
{
    public class AdjustmentDataViewModel : NotifyPropertyChangedBase
    {
        /// <summary>
        /// Built once in the static constructor and passed to every instance through the base
        /// constructor, so all instances share one property map.
        /// </summary>
        private static readonly ITypeDescriptor<AdjustmentDataViewModel> TypeDescriptor;

        /// <summary>
        /// Guards Dispose so the child view models and the collection are disposed at most once.
        /// </summary>
        private bool _disposed;
        /// <summary>
        /// Set only by Update(BaseAdjustment, bool); Update(AdjustmentData, bool) resets it to
        /// null, which turns IsShownAfterCompletion and IsBlockingEnabledAndAdjustmentFailed false.
        /// </summary>
        private BaseAdjustment _adjustment;
        private AdjustmentData _adjustmentData;
        /// <summary>
        /// Copied from the data only when the data is non-null, so an Update with null data keeps
        /// the previous type for IsServiceAdjustment.
        /// </summary>
        private AdjustmentType _adjustmentType;
        /// <summary>
        /// Weight read from history for the data's TestWeightId, or null when there is no id;
        /// InitTestWeights builds the weight list from it.
        /// </summary>
        private ITestWeight _testWeight;

        [SuppressMessage("Microsoft.Maintainability", "CA1505:AvoidUnmaintainableCode")]
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
        static AdjustmentDataViewModel()
        {
            // The descriptor must exist before any MapProperty call below.
            TypeDescriptor = GetTypeDescriptor<AdjustmentDataViewModel>();

            // Registered under the name "TestWeights" rather than the property's own name, so a
            // binding must use "TestWeights".
            TypeDescriptor.MapProperty("TestWeights", vm => vm.WeightDataViewModels);
            TypeDescriptor.MapProperty(nameof(IsAsFoundTestEnabled), vm => vm.IsAsFoundTestEnabled);

            TypeDescriptor.MapProperty(nameof(IsAsLeftTestEnabled), vm => vm.IsAsLeftTestEnabled);
            TypeDescriptor.MapProperty(nameof(IsAsLeftTestEnabledAndRun), vm => vm.IsAsLeftTestEnabledAndRun);
            // At least one test was performed (As Found / As Left)
            TypeDescriptor.MapProperty(nameof(IsAnyTestEnabled), vm => vm.IsAnyTestEnabled);

            TypeDescriptor.MapProperty(nameof(IsAdjustmentPassedOrPassedWithWarning), vm => vm.IsAdjustmentPassedOrPassedWithWarning);

            TypeDescriptor.MapProperty(nameof(IsAdjustmentPassed), vm => vm.IsAdjustmentPassed);

            TypeDescriptor.MapProperty(nameof(IsAdjustmentFailed), vm => vm.IsAdjustmentFailed);

            TypeDescriptor.MapProperty(nameof(IsAdjustmentPassedWithWarning), vm => vm.IsAdjustmentPassedWithWarning);

            TypeDescriptor.MapProperty(nameof(IsBlockingEnabledAndAdjustmentFailed), vm => vm.IsBlockingEnabledAndAdjustmentFailed);
            TypeDescriptor.MapProperty(nameof(ResultNotFailedMessage), vm => vm.ResultNotFailedMessage);

            TypeDescriptor.MapProperty(nameof(IsAsFoundTestFailed), vm => vm.IsAsFoundTestFailed);

            TypeDescriptor.MapProperty(nameof(IsAsLeftTestFailed), vm => vm.IsAsLeftTestFailed);

            //Is adjustment external?
            TypeDescriptor.MapProperty(nameof(IsExternalAdjustment), vm => vm.IsExternalAdjustment);
            TypeDescriptor.MapProperty(nameof(AsLeftTestDeviation), vm => vm.AsLeftTestDeviation);
            TypeDescriptor.MapProperty(nameof(AsLeftTestResult), vm => vm.AsLeftTestResult);
            TypeDescriptor.MapProperty(nameof(AsFoundTestDeviation), vm => vm.AsFoundTestDeviation);
            TypeDescriptor.MapProperty(nameof(AsFoundTestResult), vm => vm.AsFoundTestResult);
            TypeDescriptor.MapProperty(nameof(MessageOverview), vm => vm.MessageOverview);
            TypeDescriptor.MapProperty(nameof(MessageAsFound), vm => vm.MessageAsFound);
            TypeDescriptor.MapProperty(nameof(MessageAsLeft), vm => vm.MessageAsLeft);
            // The properties that compute text, such as AdjustmentMethod, CancelationReason,
            // IsServiceAdjustment and IsShownAfterCompletion, are not registered in this list.
            TypeDescriptor.MapProperty(nameof(AdjustmentType), vm => vm.AdjustmentType);
            TypeDescriptor.MapProperty(nameof(BalanceAdjusted), vm => vm.BalanceAdjusted);
            TypeDescriptor.MapProperty(nameof(AdjustmentTrigger), vm => vm.AdjustmentTrigger);
            TypeDescriptor.MapProperty(nameof(UserName), vm => vm.UserName);
            TypeDescriptor.MapProperty(nameof(Correction), vm => vm.Correction);
            TypeDescriptor.MapProperty(nameof(WarnLimit), vm => vm.WarnLimit);
            TypeDescriptor.MapProperty(nameof(ControlLimit), vm => vm.ControlLimit);
            TypeDescriptor.MapProperty(nameof(IsLevelEnforced), vm => vm.IsLevelEnforced);
            TypeDescriptor.MapProperty(nameof(IsInLevel), vm => vm.IsInLevel);
            TypeDescriptor.MapProperty(nameof(Temperature), vm => vm.Temperature);
            TypeDescriptor.MapProperty(nameof(StartDate), vm => vm.StartDate);
        }

        /// <summary>
        /// The collection is created here, so Update and Dispose can clear and dispose it even if
        /// no data was ever set.
        /// </summary>
        public AdjustmentDataViewModel()
            : base(TypeDescriptor)
        {
            WeightDataViewModels = new ObservableCollection<WeightDataViewModel>();
        }

        /// <summary>
        /// Turns the adjustment type into localized text. Any enum value other than Internal,
        /// External and Service throws, so reading this property can raise
        /// InvalidOperationException during binding.
        /// </summary>
        public string AdjustmentType
        {
            get
            {
                if (_adjustmentData == null)
                {
                    return "---";
                }

                switch (_adjustmentData.AdjustmentType)
                {
                    case PRIRONOR.DaVinci.Base.AdjustmentType.Internal:
                        return LocalizationHelper.Translate("{AdjustmentTypeNameInternal}");

                    case PRIRONOR.DaVinci.Base.AdjustmentType.External:
                        return LocalizationHelper.Translate("{AdjustmentTypeNameExternal}");

                    case PRIRONOR.DaVinci.Base.AdjustmentType.Service:
                        return LocalizationHelper.Translate("{AdjustmentTypeNameService}");

                    default:
                        throw new InvalidOperationException($"Unknown adjustment type: {_adjustmentData.AdjustmentType}");
                }
            }
        }

        public string AdjustmentMethod
        {
            get
            {
                if (_adjustmentData == null)
                {
                    return "---";
                }

                return ValueTranslator.TranslateEnum(_adjustmentData.Method);
            }
        }

        /// <summary>
        /// True only after an Update that received a live adjustment; stored data alone leaves it
        /// false.
        /// </summary>
        public bool IsShownAfterCompletion => _adjustment != null;

        /// <summary>
        /// A null AsFoundResult means the test is not part of this adjustment; NotPerformed still
        /// counts as enabled.
        /// </summary>
        public bool IsAsFoundTestEnabled => _adjustmentData?.AsFoundResult != null;

        public bool IsAsLeftTestEnabled => _adjustmentData?.AsLeftResult != null;

        /// <summary>
        /// Like IsAsLeftTestEnabled, but also false when the As Left outcome is NotPerformed.
        /// </summary>
        public bool IsAsLeftTestEnabledAndRun => _adjustmentData?.AsLeftResult != null && _adjustmentData?.AsLeftResult != AdjustmentOutcome.NotPerformed;

        public bool IsAnyTestEnabled => IsAsFoundTestEnabled || IsAsLeftTestEnabled;

        public bool IsAdjustmentPassedOrPassedWithWarning => IsAdjustmentPassed || IsAdjustmentPassedWithWarning;

        /// <summary>
        /// Checks the overall Result for an exact match, so PassedWithWarning does not count here;
        /// IsAdjustmentPassedOrPassedWithWarning combines the two.
        /// </summary>
        public bool IsAdjustmentPassed => _adjustmentData != null && _adjustmentData.Result == AdjustmentOutcome.Passed;

        /// <summary>
        /// Reads the cached _adjustmentType rather than _adjustmentData, so it can still be true
        /// after the data is cleared.
        /// </summary>
        public bool IsServiceAdjustment => _adjustmentType == PRIRONOR.DaVinci.Base.AdjustmentType.Service;

        /// <summary>
        /// Unlike the other outcome flags, this compares the value returned by
        /// BaseAdjustment.GetAdjustmentOutcomeSummary with Canceled, not the raw Result.
        /// </summary>
        public bool IsAdjustmentCanceled => _adjustmentData != null && BaseAdjustment.GetAdjustmentOutcomeSummary(_adjustmentData.Result) == AdjustmentOutcome.Canceled;

        public bool IsAdjustmentFailed => _adjustmentData != null && _adjustmentData.Result == AdjustmentOutcome.Failed;

        public bool IsAdjustmentFailedOrCanceled => IsAdjustmentFailed || IsAdjustmentCanceled;

        public bool IsAdjustmentPassedWithWarning => _adjustmentData != null && _adjustmentData.Result == AdjustmentOutcome.PassedWithWarning;

        public bool IsBlockingEnabledAndAdjustmentFailed
        {
            get
            {
                // BlockOnError comes only from the live adjustment, so this is always false when
                // the view model was filled from stored data alone.
                var blockOnError = _adjustment != null && _adjustment.BlockOnError;
                return blockOnError && IsAdjustmentFailed;
            }
        }

        /// <summary>
        /// Returns the translated overall result for every outcome, Failed included; only missing
        /// data gives "---".
        /// </summary>
        public string ResultNotFailedMessage
        {
            get
            {
                if (_adjustmentData == null)
                {
                    return "---";
                }
                return ValueTranslator.TranslateEnum(_adjustmentData.Result);
            }
        }

        /// <summary>
        /// With no data the null-conditional comparison is false, so this and the other test flags
        /// report not failed.
        /// </summary>
        public bool IsAsFoundTestFailed => _adjustmentData?.AsFoundResult == AdjustmentOutcome.Failed;

        private bool IsAsFoundTestPassedWithWarning => _adjustmentData?.AsFoundResult == AdjustmentOutcome.PassedWithWarning;

        public bool IsAsLeftTestFailed => _adjustmentData?.AsLeftResult == AdjustmentOutcome.Failed;

        private bool IsAsLeftTestPassedWithWarning => _adjustmentData?.AsLeftResult == AdjustmentOutcome.PassedWithWarning;

        /// <summary>
        /// Uses ValueTranslator.Translate, not TranslateEnum as the other enum-backed texts do.
        /// </summary>
        public string AdjustmentTrigger
        {
            get
            {
                if (_adjustmentData == null)
                {
                    return "---";
                }

                return ValueTranslator.Translate(_adjustmentData.Trigger);
            }
        }

        [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic", Justification = "Bound properties cannot be static")]
        public bool IsLevelEnforced => SystemSettings.Balance.GetLevelingWarningMode() == LevelingWarningMode.ForcedLeveling;

        /// <summary>
        /// The number of decimals comes from the correction (AdjustedValue), not from the deviation
        /// itself, and " %" is appended; a null deviation shows the localized not-available text.
        /// </summary>
        public string AsLeftTestDeviation => _adjustmentData?.AsLeftDeviation == null ? LocalizationHelper.Translate("{GlobalValueNotAvailable}") : $"{WeightHelper.GetFormattedWeight(_adjustmentData.AsLeftDeviation, (int)BaseAdjustment.GetAdjustmentCorrectionPrecision(_adjustmentData.AdjustedValue))} %";

        /// <summary>
        /// Three cases: a null outcome shows "---", NotPerformed shows its own localized text, and
        /// any other outcome shows the translated enum value.
        /// </summary>
        public string AsLeftTestResult => _adjustmentData?.AsLeftResult == null ? "---" : _adjustmentData.AsLeftResult == AdjustmentOutcome.NotPerformed ? LocalizationHelper.Translate("{GlobalAdjustmentOutcomeNotPerformed}") : ValueTranslator.TranslateEnum(_adjustmentData.AsLeftResult);

        /// <summary>
        /// Formatted in the same way as AsLeftTestDeviation, from the As Found deviation.
        /// </summary>
        public string AsFoundTestDeviation => _adjustmentData?.AsFoundDeviation == null ? LocalizationHelper.Translate("{GlobalValueNotAvailable}") : $"{WeightHelper.GetFormattedWeight(_adjustmentData.AsFoundDeviation, (int)BaseAdjustment.GetAdjustmentCorrectionPrecision(_adjustmentData.AdjustedValue))} %";

        public string AsFoundTestResult => _adjustmentData?.AsFoundResult == null ? "---" : _adjustmentData.AsFoundResult == AdjustmentOutcome.NotPerformed ? LocalizationHelper.Translate("{GlobalAdjustmentOutcomeNotPerformed}") : ValueTranslator.TranslateEnum(_adjustmentData.AsFoundResult);

        /// <summary>
        /// All four canceled outcomes share one message. Any outcome not listed in the switch
        /// leaves the initial "---".
        /// </summary>
        public string MessageOverview
        {
            get
            {
                string result = "---";
                if (_adjustmentData == null)
                {
                    return result;
                }

                switch (_adjustmentData.Result)
                {
                    case AdjustmentOutcome.Canceled:
                    case AdjustmentOutcome.CanceledSecondZeroDrift:
                    case AdjustmentOutcome.CanceledUnstable:
                    case AdjustmentOutcome.CanceledInvalidPreload:
                        result = LocalizationHelper.Translate("{AdjustmentCanceledMessage}");
                        break;
                    case AdjustmentOutcome.Failed:
                        result = LocalizationHelper.Translate("{AdjustmentFailureMessage}");
                        break;
                    case AdjustmentOutcome.Passed:
                        result = LocalizationHelper.Translate("{AdjustmentSuccessMessage}");
                        break;
                    case AdjustmentOutcome.PassedWithWarning:
                        result = LocalizationHelper.Translate("{AdjustmentWarningMessage}");
                        break;
                }

                return result;
            }
        }

        /// <summary>
        /// Gives a separate reason for each canceled outcome; any outcome that is not canceled, and
        /// missing data, give "---".
        /// </summary>
        public string CancelationReason
        {
            get
            {
                string result = "---";
                if (_adjustmentData == null)
                {
                    return result;
                }

                switch (_adjustmentData.Result)
                {
                    case AdjustmentOutcome.Canceled:
                        result = LocalizationHelper.Translate("{AdjustmentDataCancelReasonUser}");
                        break;
                    case AdjustmentOutcome.CanceledUnstable:
                        result = LocalizationHelper.Translate("{AdjustmentDataCancelReasonInstability}");
                        break;
                    case AdjustmentOutcome.CanceledSecondZeroDrift:
                        result = LocalizationHelper.Translate("{AdjustmentDataCancelReasonSecondZeroDrift}");
                        break;
                    case AdjustmentOutcome.CanceledInvalidPreload:
                        result = LocalizationHelper.Translate("{AdjustmentDataCancelReasonInvalidPreload}");
                        break;
                }

                return result;
            }
        }

        /// <summary>
        /// The order of the checks decides the text: not enabled first, then failed, then warning,
        /// then NotPerformed, and success only when none of these match.
        /// </summary>
        public string MessageAsFound
        {
            get
            {
                if (!IsAsFoundTestEnabled)
                {
                    return LocalizationHelper.Translate("{InternalAdjustmentAsFoundNotExecutedMessage}");
                }

                if (IsAsFoundTestFailed)
                {
                    return LocalizationHelper.Translate("{InternalAdjustmentAsFoundFailureMessage}");
                }
                else if (IsAsFoundTestPassedWithWarning)
                {
                    return LocalizationHelper.Translate("{InternalAdjustmentAsFoundWarningMessage}");
                }
                else if (_adjustmentData?.AsFoundResult == AdjustmentOutcome.NotPerformed)
                {
                    return LocalizationHelper.Translate("{InternalAdjustmentAsFoundNotPerformedMessage}");
                }
                return LocalizationHelper.Translate("{InternalAdjustmentAsFoundSuccessMessage}");
            }
        }

        public string MessageAsLeft
        {
            get
            {
                // A NotPerformed outcome reports not performed rather than the success text.
                if (!IsAsLeftTestEnabled)
                {
                    return LocalizationHelper.Translate("{InternalAdjustmentAsLeftNotExecutedMessage}");
                }

                // Failure is checked before NotPerformed, and the warning or success choice is
                // made last.
                if (IsAsLeftTestFailed)
                {
                    return LocalizationHelper.Translate("{InternalAdjustmentAsLeftFailureMessage}");
                }
                if (_adjustmentData?.AsLeftResult == AdjustmentOutcome.NotPerformed)
                {
                    // Uses the general NotPerformed key, while MessageAsFound uses its own As
                    // Found key for the same outcome.
                    return LocalizationHelper.Translate("{GlobalAdjustmentOutcomeNotPerformed}");
                }
                return IsAsLeftTestPassedWithWarning
                    ? LocalizationHelper.Translate("{InternalAdjustmentAsLeftWarningMessage}")
                    : LocalizationHelper.Translate("{InternalAdjustmentAsLeftSuccessMessage}");
            }
        }

        public bool IsExternalAdjustment => _adjustmentData?.AdjustmentType == PRIRONOR.DaVinci.Base.AdjustmentType.External;

        public string BalanceAdjusted
        {
            get
            {
                if (_adjustmentData == null)
                {
                    return "---";
                }

                // Only an Adjusted value equal to false gives "No"; every other value gives "Yes".
                return _adjustmentData.Adjusted == false ? LocalizationHelper.Translate("{GlobalValueNo}") : LocalizationHelper.Translate("{GlobalValueYes}");
            }
        }

        public string UserName
        {
            get
            {
                var result = "---";

                if (_adjustmentData != null)
                {
                    // The stored user name is passed through translation; a null or empty result
                    // falls back to "---" below.
                    result = LocalizationHelper.Translate(_adjustmentData.UserName);
                }

                if (string.IsNullOrEmpty(result))
                {
                    return "---";
                }

                return result;
            }
        }

        public string Correction
        {
            get
            {
                if (_adjustmentData == null)
                {
                    return "---";
                }

                // A missing correction shows the not-available text; otherwise the percentage uses
                // the precision derived from that same value.
                return _adjustmentData.AdjustedValue == null
                  ? LocalizationHelper.Translate("{GlobalValueNotAvailable}")
                  : ValueTranslator.TranslatePercent(_adjustmentData.AdjustedValue.Value, BaseAdjustment.GetAdjustmentCorrectionPrecision(_adjustmentData.AdjustedValue));
            }
        }

        public string WarnLimit
        {
            get
            {
                if (_adjustmentData == null)
                {
                    return "---";
                }

                // The warning tolerance uses the correction's precision and its own unit, with
                // "---" as the fallback; any other result X is returned as "±X".
                var limit = WeightHelper.FormatMeasuredWeight(
                    WeightHelper.GetFormattedWeight(
                        _adjustmentData.WarningToleranceValue,
                        (int)BaseAdjustment.GetAdjustmentCorrectionPrecision(_adjustmentData.AdjustedValue)),
                    _adjustmentData.WarningToleranceUnit,
                    "---");

                if (!limit.Equals("---"))
                {
                    return string.Format(CultureInfo.InvariantCulture, "{0}{1}", "±", limit);
                }
                return "---";
            }
        }

        public string ControlLimit
        {
            get
            {
                if (_adjustmentData == null)
                {
                    return "---";
                }

                // Formatted like WarnLimit, but from the error tolerance value and unit, and with
                // string.Empty as the fallback passed to FormatMeasuredWeight.
                var limit = WeightHelper.FormatMeasuredWeight(
                    WeightHelper.GetFormattedWeight(
                        _adjustmentData.ErrorToleranceValue,
                        (int)BaseAdjustment.GetAdjustmentCorrectionPrecision(_adjustmentData.AdjustedValue)),
                    _adjustmentData.ErrorToleranceUnit,
                    string.Empty);

                if (!limit.Equals("---"))
                {
                    return string.Format(
                        CultureInfo.InvariantCulture,
                        "{0}{1}",
                        "±",
                        limit);
                }

                return "---";
            }
        }

        /// <summary>
        /// Missing data and an unknown level state (InLevel null) both count as not level.
        /// </summary>
        public bool IsInLevel
        {
            get
            {
                if (_adjustmentData != null)
                {
                    if (_adjustmentData.InLevel != null)
                    {
                        return _adjustmentData.InLevel.Value;
                    }
                }

                return false;
            }
        }

        public string Temperature
        {
            get
            {
                if (_adjustmentData != null)
                {
                    // The temperature is inserted into the localized format named
                    // "{TemperatureFormat}".
                    return LocalizationHelper.Translate("{TemperatureFormat}", _adjustmentData.Temperature);
                }

                return "---";
            }
        }

        public string StartDate
        {
            get
            {
                if (_adjustmentData != null)
                {
                    // Uses the ToDateTimeString extension for display; missing data gives "---".
                    return _adjustmentData.StartDate.ToDateTimeString();
                }

                return "---";
            }
        }

        /// <summary>
        /// Uses the adjustment's ResultData as the data, so the adjustment must not be null here.
        /// </summary>
        public void Update(BaseAdjustment adjustment, bool isCombinedWeightIdVisible)
        {
            Update(adjustment, adjustment.ResultData, isCombinedWeightIdVisible);
        }

        /// <summary>
        /// For stored results with no live adjustment: _adjustment becomes null, and the flags that
        /// need it report false.
        /// </summary>
        public void Update(AdjustmentData adjustmentData, bool isCombinedWeightIdVisible)
        {
            Update(null, adjustmentData, isCombinedWeightIdVisible);
        }

        /// <summary>
        /// Both fields are assigned before the weights are rebuilt and before the notification, so
        /// the getters read the new data when bindings refresh.
        /// </summary>
        private void Update(BaseAdjustment adjustment, AdjustmentData adjustmentData, bool isCombinedWeightIdVisible)
        {
            _adjustment = adjustment;
            _adjustmentData = adjustmentData;
            if (_adjustmentData != null)
            {
                _adjustmentType = _adjustmentData.AdjustmentType;
            }

            // Test weights are looked up and rebuilt only when the data names a test weight id;
            // otherwise the weight list is cleared.
            if (_adjustmentData?.TestWeightId != null)
            {
                // The weight is resolved through the service locator from history by the stored
                // id, not taken from the adjustment object.
                _testWeight = ServiceLocator.Default.GetInstance<ITestWeightService>().GetTestWeightFromHistory(_adjustmentData.TestWeightId.Value);
                InitTestWeights(isCombinedWeightIdVisible);
            }
            else
            {
                _testWeight = null;
                WeightDataViewModels.Clear(true);
            }

            // A null property name follows the INotifyPropertyChanged convention that every
            // property may have changed, so one call refreshes all bindings.
            OnPropertyChanged((string)null);
        }

        /// <summary>
        /// The weight itself comes first; if it is a combined weight, its individual weights
        /// follow. A combined weight made of two weights gives three view models.
        /// </summary>
        private void InitTestWeights(bool isCombinedWeightIdVisible)
        {
            var testWeights = new List<ITestWeight>() { _testWeight };

            var combinedTestWeight = _testWeight as ICombinedTestWeight;
            if (combinedTestWeight != null)
            {
                // OfType keeps only the items that implement ITestWeight.
                testWeights.AddRange(combinedTestWeight.IndividualTestWeights.OfType<ITestWeight>());
            }

            // The list is cleared before adding, so repeated Updates do not leave earlier weights
            // behind.
            WeightDataViewModels.Clear(true);
            foreach (var testWeight in testWeights)
            {
                WeightDataViewModels.Add(new WeightDataViewModel(testWeight, true, isCombinedWeightIdVisible));
            }
        }

        /// <summary>
        /// Filled only by Update; the setter is private, and this one instance lives from
        /// construction until Dispose.
        /// </summary>
        public ObservableCollection<WeightDataViewModel> WeightDataViewModels { get; private set; }

        /// <summary>
        /// The work is done only when called with disposing true and only the first time;
        /// base.Dispose runs on every call.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (!_disposed)
                {
                    ReleaseResources();

                    // Each child view model is disposed before the collection that holds it.
                    foreach (var weightDataViewModel in WeightDataViewModels)
                    {
                        weightDataViewModel.Dispose();
                    }

                    WeightDataViewModels.Dispose();

                    _disposed = true;
                }
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Drops the references to the adjustment and its data; the getters that check for null
        /// then fall back to "---" or false.
        /// </summary>
        private void ReleaseResources()
        {
            _adjustment = null;
            _adjustmentData = null;
        }
    }
}
