/*
 * Shows one weight step of a routine test as display-ready text and flags. The constructor rejects
 * steps that are not weight steps. For plain weight steps it then finds the governing zero step
 * and any tare step earlier in the test's step list. Last, it builds one child view model for the
 * step's test weight, plus one for each individual weight of a combined weight. The property
 * getters read the step and test under one static lock shared by all instances. They turn nullable
 * values into strings, localized texts or booleans. The static constructor registers those getters
 * by name, and Dispose tears the child view models down.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using PRIRONOR.DaVinci.Base.Localization;
using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.RoutineTest;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.TestWeights;
using PRIRONOR.DaVinci.BusinessLogic.Weighing;
using PRIRONOR.DaVinci.Database;
using PRIRONOR.DaVinci.Devices.Utilities;
using PRIRONOR.Spectra.XamlBridge.Framework.Collections;
using PRIRONOR.Spectra.XamlBridge.Framework.Mvvm;

namespace PRIRONOR.DaVinci.Gui
{
    public class RoutineTestStepDataViewModel : NotifyPropertyChangedBase
    {
        #region Private members

        /// <summary>
        /// Built once in the static constructor and shared by every instance through the base
        /// constructor; it holds the name-to-getter map.
        /// </summary>
        private static readonly Spectra.XamlBridge.Framework.Base.ITypeDescriptor<RoutineTestStepDataViewModel> TypeDescriptor;
        /// <summary>
        /// One lock for all instances. The constructor calls
        /// IsRepeatabilityTestWithDosingAutomation, and DosingToleranceState calls
        /// IsDosingToleranceOk, while each already holds the lock. Both rely on the same thread
        /// being able to take it again.
        /// </summary>
        private static readonly ReentrantLock Lock = ServiceLock.Instance;
        private static readonly log4net.ILog Logger = log4net.LogManager.GetLogger(typeof(RoutineTestStepDataViewModel));
        private bool _disposed;
        /// <summary>
        /// The last Zero step before this step in the test. It is set only for steps of type Weight
        /// and stays null for IndividualWeight steps.
        /// </summary>
        private readonly RoutineTestStepData _zeroResultData;
        /// <summary>
        /// The last Tare step before this step, kept only when it comes after the zero step.
        /// Otherwise it is null.
        /// </summary>
        private readonly RoutineTestStepData _tareStep;
        private readonly IRoutineTestData _test;
        /// <summary>
        /// Stays null when the step has no test weight id, because InitTestWeights returns early in
        /// that case.
        /// </summary>
        private ITestWeight _testWeight;

        #endregion

        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
        static RoutineTestStepDataViewModel()
        {
            // Each name maps to a getter on an instance. "TestWeights" is the only name that
            // differs from its property, mapping to WeightDataViewModels.
            TypeDescriptor = GetTypeDescriptor<RoutineTestStepDataViewModel>();

            TypeDescriptor.MapProperty("TestWeights", vm => vm.WeightDataViewModels);
            TypeDescriptor.MapProperty("IsWarningToleranceSet", vm => vm.IsWarningToleranceSet);
            TypeDescriptor.MapProperty("WarningToleranceValue", vm => vm.WarningToleranceValue);
            TypeDescriptor.MapProperty("ErrorToleranceValue", vm => vm.ErrorToleranceValue);
            TypeDescriptor.MapProperty("IsTareSet", vm => vm.IsTareSet);
            TypeDescriptor.MapProperty("IsFirstTareStep", vm => vm.IsFirstTareStep);
            TypeDescriptor.MapProperty("TareWeight", vm => vm.TareWeight);
            TypeDescriptor.MapProperty("TareName", vm => vm.TareName);
            TypeDescriptor.MapProperty("MinTareWeight", vm => vm.MinTareWeight);
            TypeDescriptor.MapProperty("ResultId", vm => vm.ResultId);
            TypeDescriptor.MapProperty("IsResultStatusOk", vm => vm.IsResultStatusOk);
            TypeDescriptor.MapProperty("IsResultStatusWarning", vm => vm.IsResultStatusWarning);
            TypeDescriptor.MapProperty("IsResultStatusError", vm => vm.IsResultStatusError);
            TypeDescriptor.MapProperty("NetWeight", vm => vm.NetWeight);
            TypeDescriptor.MapProperty("WeightDeviation", vm => vm.WeightDeviation);
            TypeDescriptor.MapProperty("IsDeviationResultError", vm => vm.IsDeviationResultError);
            TypeDescriptor.MapProperty("ZeroStepNetWeight", vm => vm.ZeroStepNetWeight);
            TypeDescriptor.MapProperty("IsLevelSet", vm => vm.IsLevelSet);
            TypeDescriptor.MapProperty("InLevelText", vm => vm.InLevelText);
            TypeDescriptor.MapProperty("IsInLevelRequirementFulfilled", vm => vm.IsInLevelRequirementFulfilled);
            TypeDescriptor.MapProperty("IsSensitivityWeightTestStep", vm => vm.IsSensitivityWeightTestStep);
            TypeDescriptor.MapProperty("IsRepeatabilityTestStep", vm => vm.IsRepeatabilityTestStep);
            // The lambda ignores vm because IsZeroStepNetWeightVisible is static.
            TypeDescriptor.MapProperty("IsZeroStepNetWeightVisible", vm => IsZeroStepNetWeightVisible);
            TypeDescriptor.MapProperty("DosingHeadId", vm => vm.DosingHeadId);
            TypeDescriptor.MapProperty("DosingHeadType", vm => vm.DosingHeadType);
            TypeDescriptor.MapProperty("IsRepeatabilityTestWithDosingAutomation", vm => vm.IsRepeatabilityTestWithDosingAutomation);        
        }
        
        /// <summary>
        /// Throws InvalidOperationException for any type other than Weight or IndividualWeight.
        /// Only Weight steps must carry a TestWeightId; an IndividualWeight step may have none.
        /// </summary>
        public RoutineTestStepDataViewModel(RoutineTestStepData weightStep, IRoutineTestData test, bool isCombinedWeightIdVisible)
            : base(TypeDescriptor)
        {
            using (new LockScope(Lock))
            {
                if (weightStep.StepType != RoutineTestStepType.Weight && weightStep.StepType != RoutineTestStepType.IndividualWeight)
                {
                    throw new InvalidOperationException("RoutineTestStep is not a step with weight");
                }

                if (weightStep.StepType != RoutineTestStepType.IndividualWeight)
                {
                    if (!weightStep.TestWeightId.HasValue)
                    {
                        throw new InvalidOperationException("RoutineTestStep has no test weight id");
                    }
                }

                WeightStep = weightStep;
                _test = test;

                if (weightStep.StepType == RoutineTestStepType.Weight)
                {
                    // The step list is copied into a List so that index searches can be used on
                    // it.
                    var testSteps = test.StepData.ToList();
                    try
                    {
                        // Three inputs throw ArgumentOutOfRangeException, and the catch below
                        // handles all of them. If the step is missing, IndexOf gives -1 and the
                        // search start becomes -2. If the step is at index 0 of a non-empty list,
                        // the start is -1. If no Zero step precedes it, the search returns -1,
                        // which then indexes testSteps.
                        var weightStepIndex = testSteps.IndexOf(weightStep);
                        var weightStepZeroIndex = testSteps.FindLastIndex(weightStepIndex - 1, 
                                                                          testStep => testStep.StepType == RoutineTestStepType.Zero);
                        _zeroResultData = testSteps[weightStepZeroIndex];

                        // tare index == -1 if no tare step before weighting step has been found
                        var tareStepIndex = testSteps.FindLastIndex(weightStepIndex - 1, 
                                                                    testStep => testStep.StepType == RoutineTestStepType.Tare);
                        // Traced examples: for [Zero, Tare, Weight], the zero index is 0 and the
                        // tare index is 1, so the tare is kept. For [Tare, Zero, Weight], the tare
                        // index is 0 and the zero index is 1, so no tare is kept. A missing tare
                        // gives -1, which never passes this check.
                        if (tareStepIndex > weightStepZeroIndex)
                        {
                            _tareStep = testSteps[tareStepIndex];
                        }
                    }
                    catch(ArgumentOutOfRangeException)
                    {
                        // Logs the entity id and then every step of the list before rethrowing, so
                        // the failing step order can be rebuilt from the log.
                        Logger.WarnFormat("RoutineTestStepData with EntityId {0} not found in StepData!", weightStep.Entity.EntityId);

                        testSteps.ForEach(s => Logger.ErrorFormat("TestStep of failing test: StepType={0}, EntityId={1}, SortOrder={2}",
                                                                  s.StepType, s.Entity.EntityId, s.SortOrder));

                        throw;
                    }
                        
                    
                }

                // This must run after WeightStep and _test are set. InitTestWeights reads
                // IsRepeatabilityTestWithDosingAutomation, which dereferences _test.
                InitTestWeights(weightStep, isCombinedWeightIdVisible);
            }
        }

        private void InitTestWeights(RoutineTestStepData weightStep, bool isCombinedWeightIdVisible)
        {
            // The collection is created before the early return. That way it exists even when the
            // step has no test weight, and Dispose can iterate it.
            WeightDataViewModels = new ObservableCollection<WeightDataViewModel>();

            if (!weightStep.TestWeightId.HasValue)
            {
                return;
            }

            _testWeight = weightStep.LoadTestWeightFromHistory();

            // The step's own weight always comes first. A combined weight adds its individual
            // weights after it; for example, a combined weight made of two weights yields three
            // child view models.
            var testWeights = new List<ITestWeight> { _testWeight };

            // Add individual test weights for combined test weights
            var combinedTestWeight = _testWeight as ICombinedTestWeight;
            if (combinedTestWeight != null)
            {
                // OfType keeps only the entries that implement ITestWeight.
                testWeights.AddRange(combinedTestWeight.IndividualTestWeights.OfType<ITestWeight>());
            }

            // Every child shares the same zero-window flag, which is false when the test's
            // abbreviation marks dosing automation.
            var isZeroWindowVisible = !IsRepeatabilityTestWithDosingAutomation;

            foreach (var testWeight in testWeights)
            {
                WeightDataViewModels.Add(new WeightDataViewModel(testWeight, isZeroWindowVisible, isCombinedWeightIdVisible));
            }
        }

        public ObservableCollection<WeightDataViewModel> WeightDataViewModels { get; private set; }

        /// <summary>
        /// This is null when _testWeight is null or does not implement IIndividualTestWeight. The
        /// dosing head getters check for that case.
        /// </summary>
        private IIndividualTestWeight IndividualTestWeight
        {
            get { return _testWeight as IIndividualTestWeight; }
        }

        public RoutineTestStepData WeightStep { get; private set; }

        public bool IsWarningToleranceSet
        {
            get { return Lock.DoSafe(() => WeightStep.WarningToleranceValue.HasValue); }
        }

        /// <summary>
        /// Returns "---" when no warning tolerance is set, whereas ErrorToleranceValue returns null
        /// in the same case. The final formatting flag is true only for Repeatability tests.
        /// </summary>
        public string WarningToleranceValue
        {
            get 
            {
                using (new LockScope(Lock))
                {
                    return WeightStep.WarningToleranceValue.HasValue 
                        ? "±" + WeightHelper.FormatControlAndWarningWeight(WeightStep.WarningToleranceValue, WeightStep.WarningToleranceUnit, String.Empty, true, _test.TestType == RoutineTestType.Repeatability) 
                        : "---";
                }
            }
        }

        public string ErrorToleranceValue
        {
            get 
            {
                using (new LockScope(Lock))
                {
                    return WeightStep.ErrorToleranceValue.HasValue 
                        ? "±" + WeightHelper.FormatControlAndWarningWeight(WeightStep.ErrorToleranceValue, WeightStep.ErrorToleranceUnit, String.Empty, true, _test.TestType == RoutineTestType.Repeatability) 
                        : null;
                }
            }
        }

        public bool IsTareSet
        {
            get { return _tareStep != null; }
        }

        /// <summary>
        /// First() would throw if there were no Tare step, but IsTareSet short-circuits before it
        /// runs. A tare step exists only if the list contains a Tare. The comparison uses the ==
        /// operator of RoutineTestStepData.
        /// </summary>
        public bool IsFirstTareStep
        {
            get { return IsTareSet && (_test.StepData.First(s => s.StepType == RoutineTestStepType.Tare) == _tareStep); }
        }

        /// <summary>
        /// The tare value and unit come from the weight step itself, but they are shown only when a
        /// tare step was found before it.
        /// </summary>
        public string TareWeight
        {
            get
            {
                using (new LockScope(Lock))
                {
                    return _tareStep != null && WeightStep.TareWeightValue.HasValue && WeightStep.TareUnit.HasValue
                        ? WeightHelper.FormatMeasuredWeight(WeightStep.TareWeight, WeightStep.TareUnit, "---") 
                        : null;
                }
            }
        }

        public string TareName
        {
            get 
            {
                return Lock.DoSafe(() => _tareStep != null ? _tareStep.TareName : null);
            }
        }

        public string MinTareWeight
        {
            get 
            {
                using (new LockScope(Lock))
                {
                    // Built from the tare step, as the weight formatted with its precision, a
                    // space, and the unit's string.
                    return _tareStep != null && _tareStep.MinTareWeight.HasValue && _tareStep.MinTareUnit.HasValue
                        ? WeightHelper.GetFormattedWeight(_tareStep.MinTareWeight, _tareStep.MinTareWeightPrecision) + " " + WeightUnitStringMapper.GetStringValue(_tareStep.MinTareUnit)
                        : null; 
                }
            }
        }

        public string ResultId
        {
            get { return Lock.DoSafe(() => WeightStep.ResultId); }
        }

        public bool IsResultStatusOk
        {
            get { return Lock.DoSafe(() => WeightStep.Result == RoutineTestStepResult.Ok); }
        }

        public bool IsResultStatusWarning
        {
            get { return Lock.DoSafe(() => WeightStep.Result == RoutineTestStepResult.Warning); }
        }

        public bool IsResultStatusError
        {
            get { return Lock.DoSafe(() => WeightStep.Result == RoutineTestStepResult.Error); }
        }

        public string NetWeight
        {
            get
            {
                using (new LockScope(Lock))
                {
                    // Like the other measured weights, this passes "---" as the third argument to
                    // FormatMeasuredWeight.
                    return WeightHelper.FormatMeasuredWeight(WeightStep.NetWeight, WeightStep.WeightUnit, "---");
                }
            }
        }

        public string WeightDeviation
        {
            get 
            {
                using (new LockScope(Lock))
                {
                    return WeightHelper.FormatMeasuredWeight(WeightStep.WeightDeviation, WeightStep.WeightUnit, "---");
                }
            }
        }

        public bool IsDeviationResultError
        {
            get
            {
                using (new LockScope(Lock))
                {
                    return WeightStep.DeviationResult.HasValue && WeightStep.DeviationResult.Value == RoutineTestDeviationResult.Error;
                }
            }
        }

        public string ZeroStepNetWeight
        {
            get
            {
                // Checked outside the lock because the field is readonly and set only in the
                // constructor. IndividualWeight steps always return null here.
                if (_zeroResultData == null)
                {
                    return null;
                }

                using (new LockScope(Lock))
                {
                    return WeightHelper.FormatMeasuredWeight(_zeroResultData.NetWeight, _zeroResultData.WeightUnit, "---");
                }
            }
        }

        public bool IsLevelSet
        {
            get { return Lock.DoSafe(() => WeightStep.InLevel.HasValue); }
        }

        public string InLevelText
        {
            get 
            {
                using (new LockScope(Lock))
                {
                    // Null when the level was not recorded. Otherwise the text is the localized
                    // "leveling ok" or "leveling no".
                    return WeightStep.InLevel.HasValue
                               ? (WeightStep.InLevel.Value
                                      ? LocalizationHelper.Translate("{PopupRoutineTestCompletionLevelingOk}")
                                      : LocalizationHelper.Translate("{PopupRoutineTestCompletionLevelingNo}"))
                               : null;
                }
            }
        }

        public bool IsInLevelRequirementFulfilled
        {
            // True only when the flag is recorded and false. Both null and true give false.
            get { return Lock.DoSafe(() => (WeightStep.IsInLevelRequirementFulfilled.HasValue && !WeightStep.IsInLevelRequirementFulfilled.Value)); }
        }

        public bool IsSensitivityWeightTestStep
        {
            get { return Lock.DoSafe(() => _test.TestType == RoutineTestType.SensitivityTest); }
        }

        public bool IsRepeatabilityTestStep
        {
            get { return Lock.DoSafe(() => _test.TestType== RoutineTestType.Repeatability); }
        }

        public bool IsRepeatabilityTestWithDosingAutomation
        {
            // A null abbreviation gives false. The prefix check ignores case.
            get { return Lock.DoSafe(() => _test.Abbreviation != null && _test.Abbreviation.StartsWith("ARPT", StringComparison.OrdinalIgnoreCase)); }
        }

        /// <summary>
        /// Always true, so the zero-step net weight is shown for every test type.
        /// </summary>
        public static bool IsZeroStepNetWeightVisible
        {
            // Now also visible in the sensitivy weighing test - ZERO - and not only in the automation routines
            get { return true; }
        }

        public string DosingHeadType
        {
            // Returns an empty string rather than null when no individual test weight is loaded,
            // and so does DosingHeadId.
            get { return Lock.DoSafe(() => IndividualTestWeight != null ? IndividualTestWeight.DosingHeadType : string.Empty); }
        }

        public string DosingHeadId
        {
            get { return Lock.DoSafe(() => IndividualTestWeight != null ? IndividualTestWeight.DosingHeadId : string.Empty); }
        }

        public string DosingDurationInS
        {
            get
            {
                using (new LockScope(Lock))
                {
                    // Invariant culture keeps the decimal point fixed whatever the UI language;
                    // for example, a value of 12.5 gives "12.5 s".
                    return WeightStep.DosingDurationInS.HasValue ? (WeightStep.DosingDurationInS.Value.ToString(CultureInfo.InvariantCulture) + " s") 
                                                                 : "---";
                }
            }
        }

        public bool IsDosingDurationError
        {
            get
            {
                using (new LockScope(Lock))
                {
                    // Always false for tests without PowderTestData, whatever DosingDurationResult
                    // holds.
                    return _test.PowderTestData != null && WeightStep.DosingDurationResult == RoutineTestDosingDurationResult.Error;
                }
            }
        }
        
        public bool IsDosingToleranceOk
        {
            get
            {
                using (new LockScope(Lock))
                {
                    // Always false for tests without PowderTestData, so DosingToleranceState then
                    // shows the not-ok text.
                    return _test.PowderTestData != null && WeightStep.DosingResult == RoutineTestDosingResult.Ok;
                }
            }
        }

        public string DosingToleranceState
        {
            get
            {
                using (new LockScope(Lock))
                {
                    // Calls IsDosingToleranceOk while already holding the lock, which depends on
                    // the lock allowing re-entry.
                    return (IsDosingToleranceOk
                                ? LocalizationHelper.Translate("{TaskProtocolToleranceOk}")
                                : LocalizationHelper.Translate("{TaskProtocolToleranceNotOk}"));
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            // The _disposed flag makes repeated calls skip the cleanup, while base.Dispose still
            // runs every time. Each child is disposed before the collection itself.
            // WeightDataViewModels is null afterwards, so the collection must not be read after
            // disposal.
            if (disposing && !_disposed)
            {
                foreach (var weightDataViewModel in WeightDataViewModels)
                {
                    weightDataViewModel.Dispose();
                }

                WeightDataViewModels.Dispose();
                WeightDataViewModels = null;
                
                _disposed = true;
            }

            base.Dispose(disposing);
        }
    }
}
