/*
 * Presents one routine test result to the GUI as bindable display values. Either public Update
 * overload stores the result data under the shared service lock, rebuilds the child view models
 * for loading and powder-dosing steps, and then raises a change notification for all properties.
 * Almost every getter reads the stored data inside that same lock and turns it into a flag for the
 * view or into text: translated messages, weights with a "---" placeholder, temperatures and
 * times. The getters dereference the stored data, so Update must run before the first read.
 * Dispose releases the child step view models once.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;

using PRIRONOR.DaVinci.Base;
using PRIRONOR.DaVinci.Base.Collections;
using PRIRONOR.DaVinci.Base.Helpers;
using PRIRONOR.DaVinci.Base.Localization;
using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.RoutineTest;
using PRIRONOR.DaVinci.BusinessLogic.Time;
using PRIRONOR.DaVinci.BusinessLogic.Weighing;
using PRIRONOR.DaVinci.Database;
using PRIRONOR.DaVinci.Devices.Utilities;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.XamlBridge.Framework.Base;
using PRIRONOR.Spectra.XamlBridge.Framework.Collections;
using PRIRONOR.Spectra.XamlBridge.Framework.Mvvm;

namespace PRIRONOR.DaVinci.Gui
{
    public class RoutineTestDataViewModel : NotifyPropertyChangedBase
    {
        /// <summary>
        /// Shared by all instances: the static constructor fills it with name-to-getter mappings,
        /// and every instance passes it to the base constructor.
        /// </summary>
        private static readonly ITypeDescriptor<RoutineTestDataViewModel> TypeDescriptor;

        /// <summary>
        /// Holds ServiceLock.Instance. Getters and Update run inside it, so a read never sees the
        /// data half replaced by an Update running at the same moment.
        /// </summary>
        private static readonly ReentrantLock Lock;

        /// <summary>
        /// Set by the private Update: true only when it was reached through the overload that takes
        /// a BaseRoutineTest, false when only result data was given.
        /// </summary>
        public bool IsShownAfterCompletion { get; private set; }

        private bool _disposed;

        /// <summary>
        /// Null until the first Update, so any getter that dereferences it throws if it is read
        /// earlier.
        /// </summary>
        private IRoutineTestData _routineTestData;

        /// <summary>
        /// Kept in step with the filtered step data by SynchronizeFrom in Update. ReleaseResources
        /// sets it to null, so the step-based getters must not be read after disposal.
        /// </summary>
        private ObservableCollection<RoutineTestStepDataViewModel> _stepDetailsViewModels =
            new ObservableCollection<RoutineTestStepDataViewModel>();

        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
        [SuppressMessage("Microsoft.Maintainability", "CA1505:AvoidUnmaintainableCode")]
        static RoutineTestDataViewModel()
        {
            // Registers each bindable property name with a getter once per type. Properties
            // missing from this list, such as IsSensitivityOrEccentricityTest, IsTestWithTare,
            // StandardDeviation, IsStandardDeviationError and PowderDosingTestDetailsViewModels,
            // get no descriptor entry.
            TypeDescriptor = GetTypeDescriptor<RoutineTestDataViewModel>();

            Lock = ServiceLock.Instance;

            TypeDescriptor.MapProperty("Message", vm => vm.Message);
            TypeDescriptor.MapProperty("TestType", vm => vm.TestType);
            TypeDescriptor.MapProperty("TestName", vm => vm.TestName);
            TypeDescriptor.MapProperty("HasSpecificDetails", vm => vm.HasSpecificDetails);
            TypeDescriptor.MapProperty("IsLevelSet", vm => vm.IsLevelSet);
            TypeDescriptor.MapProperty("InLevelText", vm => vm.InLevelText);
            TypeDescriptor.MapProperty("IsInLevelRequirementFulfilled", vm => vm.IsInLevelRequirementFulfilled);
            TypeDescriptor.MapProperty("IsSensitivityTest", vm => vm.IsSensitivityTest);
            TypeDescriptor.MapProperty("IsRepeatabilityTest", vm => vm.IsRepeatabilityTest);
            TypeDescriptor.MapProperty("IsEccentricityTest", vm => vm.IsEccentricityTest);
            TypeDescriptor.MapProperty("IsSensitivityOrRepeatabilityTest", vm => vm.IsSensitivityOrRepeatabilityTest);
            TypeDescriptor.MapProperty("IsRepeatabilityOrEccentricityTest", vm => vm.IsRepeatabilityOrEccentricityTest);
            TypeDescriptor.MapProperty("IsResultStatusError", vm => vm.IsResultStatusError);
            TypeDescriptor.MapProperty("IsResultStatusPassed", vm => vm.IsResultStatusPassed);
            TypeDescriptor.MapProperty("IsResultStatusPassedWithWarning", vm => vm.IsResultStatusPassedWithWarning);
            TypeDescriptor.MapProperty("IsResultStatusCanceled", vm => vm.IsResultStatusCanceled);
            TypeDescriptor.MapProperty("IsTriggerAutomatic", vm => vm.IsTriggerAutomatic);
            TypeDescriptor.MapProperty("IsZeroStepNetWeightVisible", vm => vm.IsZeroStepNetWeightVisible);
            TypeDescriptor.MapProperty("UserName", vm => vm.UserName);
            TypeDescriptor.MapProperty("IsStandardDeviationSet", vm => vm.IsStandardDeviationSet);
            TypeDescriptor.MapProperty("Temperature", vm => vm.Temperature);
            TypeDescriptor.MapProperty("StartDate", vm => vm.StartDate);
            TypeDescriptor.MapProperty("EndDate", vm => vm.EndDate);
            TypeDescriptor.MapProperty("IsPreparationInstructionsConfirmed", vm => vm.IsPreparationInstructionsConfirmed);
            TypeDescriptor.MapProperty("StepDetailsViewModels", vm => vm.StepDetailsViewModels);
            TypeDescriptor.MapProperty("StepDetailsViewModel0", vm => vm.StepDetailsViewModel0);
            TypeDescriptor.MapProperty("FirstStepDetailsViewModel", vm => vm.FirstStepDetailsViewModel);
            TypeDescriptor.MapProperty("SubsequenceStepDetailsViewModel", vm => vm.SubsequenceStepDetailsViewModel);

            TypeDescriptor.MapProperty("IsRepeatabilityTestWithDosingAutomation", vm => vm.IsRepeatabilityTestWithDosingAutomation);
            TypeDescriptor.MapProperty("IsTestWithoutDosingAutomation", vm => vm.IsTestWithoutDosingAutomation);
            TypeDescriptor.MapProperty("Count", vm => vm.Count);
            TypeDescriptor.MapProperty("IsDosingStepCountError", vm => vm.IsDosingStepCountError);
            TypeDescriptor.MapProperty("Minimum", vm => vm.Minimum);
            TypeDescriptor.MapProperty("Maximum", vm => vm.Maximum);
            TypeDescriptor.MapProperty("Average", vm => vm.Average);
            TypeDescriptor.MapProperty("DosingStandardDeviation", vm => vm.DosingStandardDeviation);
            TypeDescriptor.MapProperty("AverageDosingTimeInS", vm => vm.AverageDosingTimeInS);
            TypeDescriptor.MapProperty("DosingHeadId", vm => vm.DosingHeadId);
            TypeDescriptor.MapProperty("DosingHeadType", vm => vm.DosingHeadType);
            TypeDescriptor.MapProperty("Substance", vm => vm.Substance);
            TypeDescriptor.MapProperty("TargetWeight", vm => vm.TargetWeight);
            TypeDescriptor.MapProperty("ToleranceText", vm => vm.ToleranceText);
            TypeDescriptor.MapProperty("Tolerance", vm => vm.Tolerance);
            TypeDescriptor.MapProperty("StandardDeviationLimit", vm => vm.StandardDeviationLimit);
            TypeDescriptor.MapProperty("DosingTimeLimitInS", vm => vm.DosingTimeLimitInS);
        }

        public RoutineTestDataViewModel()
            : base(TypeDescriptor) { }

        /// <summary>
        /// Picks the completion text by result. Failed gives the failure message and
        /// PassedWithWarning gives the warning message. Every other result, Passed and Canceled
        /// included, gives the success message. The test name is passed as the argument in each
        /// case.
        /// </summary>
        public string Message
        {
            get
            {
                // The name is read inside the lock, but the status checks below each take the lock
                // again on their own.
                string testName = Lock.DoSafe(() => _routineTestData.Name);
                if (IsResultStatusError)
                {
                    return LocalizationHelper.Translate("{PopupRoutineTestCompletionTestFailureMessage}", testName);
                }

                if (IsResultStatusPassedWithWarning)
                {
                    return LocalizationHelper.Translate("{PopupRoutineTestCompletionTestPassedWithWarningMessage}", testName);
                }

                return LocalizationHelper.Translate("{PopupRoutineTestCompletionTestSuccessMessage}", testName);
            }
        }

        public string TestType
        {
            get
            {
                // Builds a localization key from the abbreviation and then strips all spaces. For
                // example, abbreviation "A B" gives "{RoutineTestTypeNameA B}", which becomes
                // "{RoutineTestTypeNameAB}" before translation.
                return LocalizationHelper.Translate(("{RoutineTestTypeName" + Lock.DoSafe(() => _routineTestData.Abbreviation) + "}").Replace(" ", string.Empty));
            }
        }

        public string TestName
        {
            get { return Lock.DoSafe(() => _routineTestData.Name); }
        }

        public bool HasSpecificDetails
        {
            get
            {
                // True for any test type except Sensitivity, but only if at least one step view
                // model exists. The step check runs outside the lock.
                return Lock.DoSafe(() => _routineTestData.TestType != RoutineTestType.Sensitivity) && StepDetailsViewModel0 != null;
            }
        }

        public bool IsRepeatabilityTestWithDosingAutomation
        {
            get
            {
                // Both conditions are read in one locked call, so they come from the same stored
                // data.
                return Lock.DoSafe(() => _routineTestData.TestType == RoutineTestType.Repeatability && _routineTestData.Automation == RoutineTestAutomation.Complete);
            }
        }

        public bool IsLevelSet
        {
            get
            {
                return Lock.DoSafe(() => _routineTestData.InLevel != null);
            }
        }

        public string InLevelText
        {
            get
            {
                using (new LockScope(Lock))
                {
                    // Three outcomes: InLevel true gives the translated OK text, false gives the
                    // translated "No" text, and null gives null. The same null is what makes
                    // IsLevelSet false.
                    return _routineTestData.InLevel != null ?
                        _routineTestData.InLevel.Value
                            ? LocalizationHelper.Translate("{PopupRoutineTestCompletionLevelingOk}")
                            : LocalizationHelper.Translate("{PopupRoutineTestCompletionLevelingNo}")
                        : null;
                }
            }
        }

        public bool IsInLevelRequirementFulfilled
        {
            get
            {
                // Returns true only when the stored flag is present and false. Both null and true
                // give false.
                return Lock.DoSafe(() =>
                    _routineTestData.IsInLevelRequirementFulfilled != null && !_routineTestData.IsInLevelRequirementFulfilled.Value);
            }
        }

        public bool IsSensitivityTest
        {
            get { return Lock.DoSafe(() => _routineTestData.TestType == RoutineTestType.Sensitivity); }
        }

        public bool IsRepeatabilityTest
        {
            get { return Lock.DoSafe(() => _routineTestData.TestType == RoutineTestType.Repeatability); }
        }

        public bool IsTestWithoutDosingAutomation
        {
            get { return Lock.DoSafe(() => _routineTestData.Automation != RoutineTestAutomation.Complete); }
        }

        public bool IsEccentricityTest
        {
            get { return Lock.DoSafe(() => _routineTestData.TestType == RoutineTestType.Eccentricity); }
        }

        public bool IsSensitivityOrRepeatabilityTest
        {
            get
            {
                return Lock.DoSafe(() =>
                    _routineTestData.TestType == RoutineTestType.Sensitivity || _routineTestData.TestType == RoutineTestType.Repeatability);
            }
        }

        public bool IsSensitivityOrEccentricityTest
        {
            get
            {
                return Lock.DoSafe(() =>
                    _routineTestData.TestType == RoutineTestType.Sensitivity || _routineTestData.TestType == RoutineTestType.Eccentricity);
            }
        }

        public bool IsRepeatabilityOrEccentricityTest
        {
            get
            {
                return Lock.DoSafe(() =>
                    _routineTestData.TestType == RoutineTestType.Repeatability || _routineTestData.TestType == RoutineTestType.Eccentricity);
            }
        }

        public bool IsResultStatusPassed
        {
            get { return Lock.DoSafe(() => _routineTestData.Result == RoutineTestResult.Passed); }
        }

        public bool IsResultStatusPassedWithWarning
        {
            get { return Lock.DoSafe(() => _routineTestData.Result == RoutineTestResult.PassedWithWarning); }
        }

        public bool IsResultStatusCanceled
        {
            get { return Lock.DoSafe(() => _routineTestData.Result == RoutineTestResult.Canceled); }
        }

        public bool IsResultStatusError
        {
            get { return Lock.DoSafe(() => _routineTestData.Result == RoutineTestResult.Failed); }
        }

        public bool IsTriggerAutomatic
        {
            get
            {
                return Lock.DoSafe(() => _routineTestData.Trigger == RoutineTestTrigger.Automatic);
            }
        }

        public bool IsTestWithTare
        {
            get
            {
                // Reads the step collection without taking the lock. True if any step reports a
                // tare.
                return _stepDetailsViewModels.Any(vm => vm.IsTareSet);
            }
        }

        public bool IsZeroStepNetWeightVisible
        {
            get
            {
                // IsRepeatabilityTest takes the lock again inside this locked call. The value is
                // simply the negation: hidden for repeatability tests, shown for every other type.
                return Lock.DoSafe(() => !IsRepeatabilityTest);
            }
        }

        public string UserName
        {
            get
            {
                // The stored user name is translated first and then passed through
                // GlobalStrings.GetNotAvailableCheckedString.
                return Lock.DoSafe(() => GlobalStrings.GetNotAvailableCheckedString(LocalizationHelper.Translate(_routineTestData.UserName)));
            }
        }

        public bool IsStandardDeviationSet
        {
            get
            {
                return Lock.DoSafe(() => _routineTestData.StandardDeviation != null);
            }
        }

        public string StandardDeviation
        {
            get
            {
                using (new LockScope(Lock))
                {
                    // Null when there are no steps. Otherwise the unit is taken from the first
                    // step's weight step, and "---" is passed as the placeholder.
                    return StepDetailsViewModel0 == null ? null : WeightHelper.FormatNotMeasuredWeight(_routineTestData.StandardDeviation,
                        StepDetailsViewModel0.WeightStep.WeightUnit, "---");
                }
            }
        }

        public string Temperature
        {
            get
            {
                // This is the same ServiceLock.Instance that the static constructor stores in
                // Lock. One decimal in invariant culture, so 21.46 gives "21.5 °C" whatever the UI
                // culture. No value gives null.
                using (new LockScope(ServiceLock.Instance))
                {
                    return _routineTestData.Temperature != null ?
                        _routineTestData.Temperature.Value.ToString("F1", CultureInfo.InvariantCulture) + " °C"
                        : null;
                }
            }
        }

        public string StartDate
        {
            // Only the read of the date is locked; ToDateTimeString runs after the lock is
            // released.
            get { return Lock.DoSafe(() => _routineTestData.StartDate).ToDateTimeString(); }
        }

        public string EndDate
        {
            get { return Lock.DoSafe(() => _routineTestData.EndDate).ToDateTimeString(); }
        }

        public bool IsPreparationInstructionsConfirmed
        {
            get { return Lock.DoSafe(() => _routineTestData.InstructionConfirmed); }
        }

        public IEnumerable<RoutineTestStepDataViewModel> StepDetailsViewModels
        {
            get { return _stepDetailsViewModels; }
        }

        public RoutineTestStepDataViewModel StepDetailsViewModel0
        {
            // First step view model, or null when the collection is empty. Several other getters
            // test this null to decide whether step details exist.
            get { return _stepDetailsViewModels.Any() ? _stepDetailsViewModels[0] : null; }
        }

        public string Count
        {
            get
            {
                using (new LockScope(ServiceLock.Instance))
                {
                    // Null when there is no powder test data. Otherwise the count is printed with
                    // no decimals in invariant culture, so 10 gives "10".
                    return _routineTestData.PowderTestData != null ? _routineTestData.PowderTestData.Count.ToString("F0", CultureInfo.InvariantCulture) : null;
                }
            }
        }

        public bool IsDosingStepCountError
        {
            get
            {
                using (new LockScope(ServiceLock.Instance))
                {
                    // False when there is no powder test data, so non-powder tests never report a
                    // count error.
                    return _routineTestData.PowderTestData != null && _routineTestData.PowderTestData.IsDosingStepCountError;
                }
            }
        }

        public string Minimum
        {
            get
            {
                using (new LockScope(ServiceLock.Instance))
                {
                    // The minimum and maximum go through FormatMeasuredWeight, while the average,
                    // deviation and limits below go through FormatNotMeasuredWeight. A missing
                    // value is passed on as null, with "---" as the placeholder.
                    Weight minimum = _routineTestData.PowderTestData != null ? _routineTestData.PowderTestData.Minimum : null;
                    return WeightHelper.FormatMeasuredWeight(minimum, "---");
                }
            }
        }

        public string Maximum
        {
            get
            {
                using (new LockScope(ServiceLock.Instance))
                {
                    Weight maximum = _routineTestData.PowderTestData != null ? _routineTestData.PowderTestData.Maximum : null;
                    return WeightHelper.FormatMeasuredWeight(maximum, "---");
                }
            }
        }

        public string Average
        {
            get
            {
                using (new LockScope(ServiceLock.Instance))
                {
                    Weight average = _routineTestData.PowderTestData != null ? _routineTestData.PowderTestData.Average : null;
                    return WeightHelper.FormatNotMeasuredWeight(average, "---");
                }
            }
        }

        public string DosingStandardDeviation
        {
            get
            {
                using (new LockScope(ServiceLock.Instance))
                {
                    Weight standardDeviation = _routineTestData.PowderTestData != null ? _routineTestData.PowderTestData.StandardDeviation : null;
                    return WeightHelper.FormatNotMeasuredWeight(standardDeviation, "---");
                }
            }
        }

        public string AverageDosingTimeInS
        {
            get
            {
                using (new LockScope(ServiceLock.Instance))
                {
                    // Null if either the powder data or its average time is missing. Otherwise one
                    // decimal plus " s", so 2.34 gives "2.3 s".
                    return _routineTestData.PowderTestData == null || _routineTestData.PowderTestData.AverageDosingTimeInS == null ?
                        null : StringHelper.Format("{0:F1} s", _routineTestData.PowderTestData.AverageDosingTimeInS);
                }
            }
        }

        public string DosingHeadType
        {
            // Each of these three getters returns null when the test has no powder data and the
            // stored string as it is when it has.
            get { return Lock.DoSafe(() => _routineTestData.PowderTestData == null ? null : _routineTestData.PowderTestData.DosingHeadType); }
        }

        public string DosingHeadId
        {
            get { return Lock.DoSafe(() => _routineTestData.PowderTestData == null ? null : _routineTestData.PowderTestData.DosingHeadId); }
        }
        public string Substance
        {
            get { return Lock.DoSafe(() => _routineTestData.PowderTestData == null ? null : _routineTestData.PowderTestData.SubstanceName); }
        }

        public string TargetWeight
        {
            get
            {
                using (new LockScope(ServiceLock.Instance))
                {
                    Weight targetWeight = _routineTestData.PowderTestData != null ? _routineTestData.PowderTestData.TargetWeight : null;
                    return WeightHelper.FormatNotMeasuredWeight(targetWeight, "---");
                }
            }
        }

        [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic", Justification = "Bound properties cannot be static!")]
        public string ToleranceText
        {
            get
            {
                // Depends on no instance state: the translated label with a "±" prefix, built with
                // FormatInvariant.
                return "±{0}".FormatInvariant(LocalizationHelper.Translate("{PopupRoutineTestCompletionPowderDosingTestToleranceLabel}"));
            }
        }

        public string Tolerance
        {
            get
            {
                using (new LockScope(ServiceLock.Instance))
                {
                    Weight tolerance = _routineTestData.PowderTestData != null ? _routineTestData.PowderTestData.Tolerance : null;
                    // A missing tolerance gives a plain "---" with no sign. Otherwise the
                    // formatted weight gets a "±" prefix, so the sign only appears when a value
                    // exists.
                    return tolerance == null ? "---" : "±{0}".FormatInvariant(WeightHelper.FormatNotMeasuredWeight(tolerance, "---"));
                }
            }
        }

        public string StandardDeviationLimit
        {
            get
            {
                using (new LockScope(ServiceLock.Instance))
                {
                    Weight standardDeviationLimit = _routineTestData.PowderTestData != null ?
                        _routineTestData.PowderTestData.StandardDeviationLimit : null;
                    return WeightHelper.FormatNotMeasuredWeight(standardDeviationLimit, "---");
                }
            }
        }

        public string DosingTimeLimitInS
        {
            get
            {
                using (new LockScope(ServiceLock.Instance))
                {
                    // Null when there is no powder data. Otherwise the limit is printed with one
                    // decimal in invariant culture, so 30 gives "30.0 s".
                    return _routineTestData.PowderTestData != null ?
                        _routineTestData.PowderTestData.DosingTimeLimitInS.ToString("F1", CultureInfo.InvariantCulture) + " s"
                        : null;
                }
            }
        }

        public bool IsStandardDeviationError
        {
            get
            {
                using (new LockScope(ServiceLock.Instance))
                {
                    // Tests without powder data never report a deviation error.
                    if (_routineTestData.PowderTestData == null)
                    {
                        return false;
                    }

                    RoutineTestDeviationResult? deviationResult = _routineTestData.DeviationResult;
                    // True for any deviation result other than Acceptable, and that includes a
                    // null result. Only an explicit Acceptable gives false.
                    return deviationResult != RoutineTestDeviationResult.Acceptable || deviationResult == null;
                }
            }
        }

        public IEnumerable<RoutineTestStepDataViewModel> FirstStepDetailsViewModel
        {
            get
            {
                // Builds a new collection on every read. It holds the steps from index 1 on and
                // leaves out the first step, which StepDetailsViewModel0 exposes. With three steps
                // it holds the items at index 1 and 2; with zero or one step it is empty.
                var stepDetailsViewModelsToReturn = new ObservableCollection<RoutineTestStepDataViewModel>();
                for (int i = 1; i < _stepDetailsViewModels.Count; i++)
                {
                    stepDetailsViewModelsToReturn.Add(_stepDetailsViewModels[i]);
                }

                return stepDetailsViewModelsToReturn;
            }
        }

        public RoutineTestStepDataViewModel SubsequenceStepDetailsViewModel
        {
            // Returns the first step that has a tare, or null when none has. Read without the
            // lock.
            get { return _stepDetailsViewModels.FirstOrDefault(mv => mv.IsTareSet); }
        }

        public IEnumerable<RoutineTestStepDataViewModel> PowderDosingTestDetailsViewModels
        {
            get
            {
                // A new collection on every read, holding only the powder-dosing steps in their
                // existing order.
                var result = new ObservableCollection<RoutineTestStepDataViewModel>();

                _stepDetailsViewModels.Where(vm => vm.WeightStep.StepType == RoutineTestStepType.PowderDosingStep).DoForEach((vm, index) => result.Add(vm));

                return result;
            }
        }

        /// <summary>
        /// Entry point used when a test has just run. Passing the test object makes
        /// IsShownAfterCompletion true, and its ResultData becomes the stored data.
        /// </summary>
        public void Update(BaseRoutineTest routineTest, Boolean isCombinedWeightIdVisible)
        {
            Lock.DoSafe(() =>
            {
                Update(routineTest, routineTest.ResultData, isCombinedWeightIdVisible);
            });
        }

        /// <summary>
        /// Entry point for stored result data with no test object, so IsShownAfterCompletion
        /// becomes false.
        /// </summary>
        public void Update(IRoutineTestData routineTestData, Boolean isCombinedWeightIdVisible)
        {
            Lock.DoSafe(() =>
            {
                Update(null, routineTestData, isCombinedWeightIdVisible);
            });
        }

        /// <summary>
        /// Called only from inside the lock by the two public overloads, so the data and the step
        /// collection are replaced together.
        /// </summary>
        private void Update(BaseRoutineTest routineTest, IRoutineTestData routineTestData, Boolean isCombinedWeightIdVisible)
        {
            IsShownAfterCompletion = routineTest != null;
            _routineTestData = routineTestData;

            // Only loading and powder-dosing steps get view models. Null step data becomes an
            // empty list, so the synchronization removes every existing step view model instead of
            // failing.
            var stepDetailsCollection = _routineTestData.StepData != null
                ? _routineTestData.StepData.Where(step => step.StepType == RoutineTestStepType.LoadingStep || step.StepType == RoutineTestStepType.PowderDosingStep)
                : new List<RoutineTestStepData>();
            // Step view models whose WeightStep matches a new step by == are kept. New steps get a
            // view model from StepDetailsViewModelsOnCreate, which is given the data already
            // assigned to _routineTestData.
            _stepDetailsViewModels.SynchronizeFrom(stepDetailsCollection, (weightStep, vm) => vm.WeightStep == weightStep,
                routineTestStepData => StepDetailsViewModelsOnCreate(routineTestStepData, isCombinedWeightIdVisible));

            // By the INotifyPropertyChanged convention, a null name signals that any property may
            // have changed, so bound views reread them all after the data is swapped.
            OnPropertyChanged(null);
        }

        private RoutineTestStepDataViewModel StepDetailsViewModelsOnCreate(RoutineTestStepData routineTestStepData, Boolean isCombinedWeightIdVisible)
        {
            // Each step view model gets the whole test data along with its own step, plus the
            // combined weight ID visibility flag from the Update call that created it.
            return new RoutineTestStepDataViewModel(routineTestStepData, _routineTestData, isCombinedWeightIdVisible);
        }

        protected override void Dispose(Boolean disposing)
        {
            // The _disposed flag makes a second Dispose call skip ReleaseResources. The base
            // Dispose still runs on every call.
            if (disposing && ! _disposed)
            {
                ReleaseResources();

                _disposed = true;
            }

            base.Dispose(disposing);
        }

        private void ReleaseResources()
        {
            // The null check covers the field having already been cleared. Children are disposed
            // before the collection that holds them, and the field is then set to null.
            if (_stepDetailsViewModels != null)
            {
                foreach (var viewModel in _stepDetailsViewModels)
                {
                    viewModel.Dispose();
                }
                _stepDetailsViewModels.Dispose();
                _stepDetailsViewModels = null;
            }
        }
    }
}
