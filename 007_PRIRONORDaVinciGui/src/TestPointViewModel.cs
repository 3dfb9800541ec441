/*
 * Presents one WeightTestStep as string properties for data binding, converting stored weights and
 * units to display text and back while holding the shared service lock. Setters first run
 * RoutineTestValidation, and on rejection they queue a PropertyChanged on the application
 * dispatcher so the view re-reads the unchanged stored value. Accepted edits are written to the
 * step, and the step's own PropertyChanged events come back through OnTestPointPropertyChanged,
 * which hops to the dispatcher given at construction and re-raises them under the same name. The
 * weight class is picked through a selection service. Disposal detaches the step and silences
 * further notifications.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;

using PRIRONOR.DaVinci.Base.Helpers;
using PRIRONOR.DaVinci.Base.Ioc;
using PRIRONOR.DaVinci.Base.Localization;
using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.RoutineTest;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.TestWeights;
using PRIRONOR.DaVinci.BusinessLogic.Weighing;
using PRIRONOR.DaVinci.Database;
using PRIRONOR.DaVinci.Devices.MtRpc.Weighing;
using PRIRONOR.DaVinci.Devices.Utilities;
using PRIRONOR.Spectra.BaseFramework.Ioc;
using PRIRONOR.Spectra.XamlBridge.Framework.Base;
using PRIRONOR.Spectra.XamlBridge.Framework.Mvvm;
using PRIRONOR.Spectra.XamlBridge.Framework.View;
using PRIRONOR.Spectra.XamlBridge.Framework.Input;

namespace PRIRONOR.DaVinci.Gui {
    public class TestPointViewModel : NotifyPropertyChangedBase {

        /// <summary>
        /// Built once in the static constructor and handed to the base class by every instance, so
        /// the property mappings are shared by all view models of this type.
        /// </summary>
        private static readonly ITypeDescriptor<TestPointViewModel> TypeDescriptor;
        /// <summary>
        /// Static and taken from ServiceLock.Instance, so all instances, and any other code using
        /// that instance, serialize their access to test step data on this one lock.
        /// </summary>
        private static readonly ReentrantLock Lock;

        /// <summary>
        /// Set only by Dispose; checked before any notification is raised or forwarded.
        /// </summary>
        private bool _disposed;
        private WeightTestStep _testPoint;

        /// <summary>
        /// Used only to bring step change events onto its thread; cleared on dispose.
        /// </summary>
        private Dispatcher _dispatcher;

        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
        static TestPointViewModel() {

            // The descriptor must exist before any MapProperty call, and Lock must be set before
            // any instance can read a property.
            TypeDescriptor = GetTypeDescriptor<TestPointViewModel>();
            Lock = ServiceLock.Instance;

            // Mapped without a setter because the weight class changes only through
            // WeightClassCommand's selection callback.
            TypeDescriptor.MapProperty(nameof(WeightClass),
                vm => vm.WeightClass);

            TypeDescriptor.MapProperty(nameof(NominalWeight),
                                      vm => vm.NominalWeight,
                                      (vm, value) => vm.NominalWeight = value);

            TypeDescriptor.MapProperty(nameof(NominalWeightUnit),
                                      vm => vm.NominalWeightUnit,
                                      (vm, value) => vm.NominalWeightUnit = value);

            
            TypeDescriptor.MapProperty(nameof(WarningToleranceValue),
                                      vm => vm.WarningToleranceValue,
                                      (vm, value) => vm.WarningToleranceValue = value);

            TypeDescriptor.MapProperty(nameof(WarningToleranceUnit),
                                      vm => vm.WarningToleranceUnit,
                                      (vm, value) => vm.WarningToleranceUnit = value);

            TypeDescriptor.MapProperty(nameof(ErrorToleranceValue),
                                      vm => vm.ErrorToleranceValue,
                                      (vm, value) => vm.ErrorToleranceValue = value);

            TypeDescriptor.MapProperty(nameof(ErrorToleranceUnit),
                                      vm => vm.ErrorToleranceUnit,
                                      (vm, value) => vm.ErrorToleranceUnit = value);

            TypeDescriptor.MapProperty(nameof(WeightClassCommand),
                                      vm => vm.WeightClassCommand);
        }

        /// <summary>
        /// _dispatcher is assigned before TestPoint because the TestPoint setter subscribes
        /// OnTestPointPropertyChanged, which needs the dispatcher as soon as the step raises an
        /// event.
        /// </summary>
        public TestPointViewModel(WeightTestStep testPoint, Dispatcher dispatcher)
            : base(TypeDescriptor) {

            _dispatcher = dispatcher;

            TestPoint = testPoint;

            WeightClassCommand = new RelayCommand(HandleWeightClassCommand);
        }

        /// <summary>
        /// Computed from the getters on each read; the warning tolerance fields are not required,
        /// so a step with only an error tolerance counts as configured.
        /// </summary>
        public bool IsConfigured {
            get {

                return !String.IsNullOrEmpty(NominalWeight) &&
                        !String.IsNullOrEmpty(NominalWeightUnit) &&
                        !String.IsNullOrEmpty(WeightClass) &&
                        !String.IsNullOrEmpty(ErrorToleranceValue) &&
                        !String.IsNullOrEmpty(ErrorToleranceUnit);
            }
        }

        public WeightTestStep TestPoint {
            get {
                return _testPoint;
            }

            set {
                // Reference comparison, so assigning the same step again neither subscribes twice
                // nor raises redundant notifications.
                if (_testPoint == value) {
                    return;
                }

                // Unsubscribing the previous step stops its later changes from being forwarded to
                // this view model.
                if (_testPoint != null) {
                    _testPoint.PropertyChanged -= OnTestPointPropertyChanged;
                }

                _testPoint = value;


                if (_testPoint != null) {
                    _testPoint.PropertyChanged += OnTestPointPropertyChanged;
                }
                
                // Every string property derives from the step, so all of them are refreshed when
                // the step is swapped, including when it is set to null during Dispose.
                OnPropertyChanged(nameof(NominalWeight));
                OnPropertyChanged(nameof(NominalWeightUnit));
                OnPropertyChanged(nameof(WeightClass));
                OnPropertyChanged(nameof(WarningToleranceValue));
                OnPropertyChanged(nameof(WarningToleranceUnit));
                OnPropertyChanged(nameof(ErrorToleranceValue));
                OnPropertyChanged(nameof(ErrorToleranceUnit));
            }
        }


        public string NominalWeight {
            get {
                string nominalWeight;

                using (new LockScope(Lock)) {
                    // Without a step the value is an empty string rather than null.
                    nominalWeight = TestPoint != null
                        ? WeightHelper.GetFormattedWeight(TestPoint.NominalWeight)
                        : String.Empty;
                }
                return nominalWeight;
            }

            set {
                if (TestPoint == null) {
                    return;
                }

                // Validation runs before the lock is taken; a non-empty error string means the
                // input is rejected and the step is left unchanged.
                var error = RoutineTestValidation.ValidateRoutineTestNominalWeight(value, TestPoint);
                if (!String.IsNullOrEmpty(error)) {
                    // Queued rather than raised inline so the bound view re-reads the stored value
                    // once this call has returned; the IsDisposed check covers disposal happening
                    // before the queued callback runs.
                    Application.Current.Dispatcher.BeginInvoke(() => {
                        if (IsDisposed) {
                            return;
                        }
                        OnPropertyChanged(nameof(NominalWeight));
                    });
                    return;
                }

                using (new LockScope(Lock)) {
                    // Text identical to the current formatted value needs no work at all.
                    if (NominalWeight == value) {
                        return;
                    }
                    var weight = WeightHelper.GetWeightValue(value);
                    // When the typed text differs but parses to the same number, nothing is
                    // written, so the step raises no event; the own notification then makes the
                    // view replace the typed text with the formatted value.
                    if (!NumberHelper.IsSame(TestPoint.NominalWeight, weight)) {
                        TestPoint.NominalWeight = weight;
                    } else {
                        OnPropertyChanged(nameof(NominalWeight));
                    }
                }
            }
        }

        public string NominalWeightUnit {
            get {
                string nominalWeightUnit;
                using (new LockScope(Lock)) {
                    // Null, not empty, when there is no step or no unit has been set.
                    nominalWeightUnit = TestPoint?.NominalWeightUnit != null
                        ? WeightUnitStringMapper.GetStringValue(TestPoint.NominalWeightUnit.Value)
                        : null;
                }

                return nominalWeightUnit;
            }

            set {
                if (TestPoint == null) {
                    return;
                }
                using (new LockScope(Lock)) {
                    // A null selection is passed to the mapper as an empty string.
                    TestPoint.NominalWeightUnit = WeightUnitStringMapper.GetWeightUnit(value ?? String.Empty);
                }
            }
        }

        public string WarningToleranceValue {
            get {
                string tolerance;

                using (new LockScope(Lock)) {
                    // Returning inside the using block still releases the lock; a stored value
                    // without a unit is shown as empty.
                    if (TestPoint == null || !TestPoint.WarningToleranceUnit.HasValue) {
                        return String.Empty;
                    }

                    // For Tare tests the formatter is asked for extra decimal places; this reads
                    // RoutineTest, so the step must have one assigned.
                    bool isNegative = _testPoint.RoutineTest.TestType == RoutineTestType.Tare;
                    tolerance = WeightHelper.FormatControlAndWarningWeight(TestPoint.WarningToleranceValue,
                                                                           TestPoint.WarningToleranceUnit,
                                                                           String.Empty,
                                                                           includeUnitInResult: false,
                                                                           addExtraDecimalPlaces: isNegative);
                }

                return tolerance;
            }

            set {
                if (TestPoint == null) {
                    return;
                }

                var error = RoutineTestValidation.ValidateRoutineTestWarningTolerance(value, TestPoint);
                if (!String.IsNullOrEmpty(error)) {
                    Application.Current.Dispatcher.BeginInvoke(() => {
                        if (IsDisposed) {
                            return;
                        }
                        OnPropertyChanged(nameof(WarningToleranceValue));
                    });
                    return;
                }

                using (new LockScope(Lock)) {
                    // Unlike NominalWeight there is no text comparison first; a value that parses
                    // equal to the stored one only re-raises the notification so the text is
                    // reformatted.
                    var weight = WeightHelper.GetWeightValue(value);
                    if (!NumberHelper.IsSame(TestPoint.WarningToleranceValue, weight)) {
                        TestPoint.WarningToleranceValue = weight;
                    } else {
                        OnPropertyChanged(nameof(WarningToleranceValue));
                    }
                }
            }
        }

        public string WarningToleranceUnit {
            get {
                string toleranceUnit;

                using (new LockScope(Lock)) {
                    toleranceUnit = TestPoint?.WarningToleranceUnit != null
                        ? WeightUnitStringMapper.GetStringValue(TestPoint.WarningToleranceUnit.Value)
                        : null;
                }

                return toleranceUnit;
            }

            set {
                if (TestPoint == null) {
                    return;
                }
                using (new LockScope(Lock)) {
                    TestPoint.WarningToleranceUnit = WeightUnitStringMapper.GetWeightUnit(value ?? String.Empty);
                    // The value's text depends on the unit, since the getter returns empty without
                    // a unit and formats with it, so the value is refreshed too.
                    OnPropertyChanged(nameof(WarningToleranceValue));
                }
            }
        }

        public string ErrorToleranceValue {
            get {
                string tolerance;

                using (new LockScope(Lock)) {
                    if (TestPoint == null || !TestPoint.ErrorToleranceUnit.HasValue) {
                        return String.Empty;
                    }

                    bool isNegative = _testPoint.RoutineTest.TestType == RoutineTestType.Tare;
                    tolerance = WeightHelper.FormatControlAndWarningWeight(TestPoint.ErrorToleranceValue,
                                                                           TestPoint.ErrorToleranceUnit,
                                                                           String.Empty,
                                                                           includeUnitInResult: false,
                                                                           addExtraDecimalPlaces: isNegative);
                }

                return tolerance;
            }

            set {
                if (TestPoint == null) {
                    return;
                }

                var error = RoutineTestValidation.ValidateRoutineTestErrorTolerance(value, TestPoint);
                if (!String.IsNullOrEmpty(error)) {
                    Application.Current.Dispatcher.BeginInvoke(() => {
                        if (IsDisposed) {
                            return;
                        }
                        OnPropertyChanged(nameof(ErrorToleranceValue));
                    });
                    return;
                }

                using (new LockScope(Lock)) {
                    // Both tolerances are kept in one unit: if the error unit differs, the warning
                    // value is cleared and the warning unit is aligned. For example, error in g
                    // and warning in mg gives a null warning value with unit g, before the error
                    // value is written.
                    if (TestPoint.ErrorToleranceUnit != TestPoint.WarningToleranceUnit) {
                        TestPoint.WarningToleranceValue = null;
                        TestPoint.WarningToleranceUnit = TestPoint.ErrorToleranceUnit;
                    }

                    var weight = WeightHelper.GetWeightValue(value);
                    if (!NumberHelper.IsSame(TestPoint.ErrorToleranceValue, weight)) {
                        TestPoint.ErrorToleranceValue = weight;
                    } else {
                        OnPropertyChanged(nameof(ErrorToleranceValue));
                    }
                }
            }
        }

        public string ErrorToleranceUnit {
            get {
                string toleranceUnit;

                using (new LockScope(Lock)) {
                    toleranceUnit = TestPoint?.ErrorToleranceUnit != null
                        ? WeightUnitStringMapper.GetStringValue(TestPoint.ErrorToleranceUnit.Value)
                        : null;
                }

                return toleranceUnit;
            }

            set {
                if (TestPoint == null) {
                    return;
                }
                using (new LockScope(Lock)) {
                    TestPoint.ErrorToleranceUnit = WeightUnitStringMapper.GetWeightUnit(value ?? String.Empty);
                    // As with the warning unit, the displayed error value is formatted with this
                    // unit and has to be re-read.
                    OnPropertyChanged(nameof(ErrorToleranceValue));
                }
            }
        }

        public string WeightClass {
            get {

                // The null check happens before the lock is taken, unlike the other getters, which
                // test for a step inside the lock.
                if (TestPoint == null) {
                    return String.Empty;
                }

                string weightClass;
                using (new LockScope(Lock)) {
                    weightClass = WeightClassStringMapper.GetTranslation(TestPoint.WeightClass);
                }

                return weightClass;
            }
        }

        public ICommand WeightClassCommand { get; private set; }

        /// <summary>
        /// Nominal unit is always kilograms; the warning tolerance unit is milligrams for Gross and
        /// Net and kilograms for Tare, and any other test type throws before the step is touched.
        /// The error tolerance unit is not set here, and TestPoint must not be null.
        /// </summary>
        public void LoadDefaults(RoutineTestType routineTestType) {

            WeightUnit nominalWeightUnit = WeightUnit.Kilogram;
            WeightUnit toleranceUnit;

            switch (routineTestType) {
                case RoutineTestType.Gross:
                case RoutineTestType.Net:
                    toleranceUnit = WeightUnit.Milligram;
                    break;

                case RoutineTestType.Tare:
                    toleranceUnit = WeightUnit.Kilogram;
                    break;
                default:
                    throw new ArgumentOutOfRangeException("Test type not supported: " + routineTestType);
            }

            using (new LockScope(Lock)) {
                // No notifications are raised here; the step's own change events are forwarded by
                // OnTestPointPropertyChanged.
                TestPoint.NominalWeightUnit = nominalWeightUnit;
                TestPoint.WarningToleranceUnit = toleranceUnit;
            }
        }

        protected override void Dispose(bool disposing) {

            // Only the first call with disposing true does work. TestPoint is cleared before
            // _disposed is set, so that unsubscribe still raises its refresh notifications.
            if (disposing && !_disposed) {
                TestPoint = null;
                _disposed = true;
                _dispatcher = null;
            }

            base.Dispose(disposing);
        }

        // prevent events while disposed
        public void OnPropertyChanged(string propertyName) {
            if (_disposed) {
                return;
            }
            base.OnPropertyChanged(propertyName);
        }

        private void OnTestPointPropertyChanged(object sender, PropertyChangedEventArgs e) {
            if (_disposed) {
                return;
            }
            // On the dispatcher thread the event is raised directly; from any other thread this
            // same handler is queued, so the _disposed check runs again on the dispatcher thread
            // before anything is raised.
            if (_dispatcher.CheckAccess()) {
                OnPropertyChanged(e.PropertyName);
            } else {
                _dispatcher.BeginInvoke(() => OnTestPointPropertyChanged(sender, e));
            }
        }


        private void HandleWeightClassCommand() {

            // The list comes from ITestWeightService and is resolved and translated each time the
            // command runs, so it reflects the current set of available classes.
            IEnumerable<String> availableWeightClasses =
                WeightClassStringMapper.GenerateTranslatedStringsFromWeightClasses(
                    ServiceLocator.Default.GetInstance<ITestWeightService>().AvailableWeightClasses);

            // The current translated class is passed as the preselected entry; the callback maps
            // the chosen string back to a weight class and writes it under the lock, and the
            // step's change event then refreshes WeightClass.
            SelectValue(LocalizationHelper.Translate("{RoutineTestSettingsWeightClass}"),
                availableWeightClasses,
                WeightClass,
                (s, isInputAccepted) => {
                    using (new LockScope(Lock)) {
                        TestPoint.WeightClass = WeightClassStringMapper.GetWeightClass(s);
                    }
                });
        }

        /// <summary>
        /// Resolves ISelectionService from the default service locator on every call and leaves
        /// display and callback timing to that service.
        /// </summary>
        private static void SelectValue(string title, IEnumerable<string> values, string current, Action<string, bool> callback) {
            ISelectionService selectionService =
                  ServiceLocator.Default.GetInstance<ISelectionService>();
            selectionService.ShowSelection(title, values, current, callback);
        }
    }
}
