/*
 * Shows the settings of a simple-formulation weighing method on a settings screen and writes the
 * user's edits back to it. Each bindable property reads or writes the method object under the
 * shared ServiceLock, and enum settings are shown as text from MethodsValueTranslator. Picker
 * commands call SelectValue with the translated keys of a lookup dictionary, then map the chosen
 * text back to the enum value before storing it. Edits to calculation settings are first checked
 * with MethodsValidation; a refused edit shows a warning and posts a PropertyChanged on the
 * dispatcher so the control shows the stored value again. OnUpdateMethodReference swaps the edited
 * method and rebuilds the reference-weight unit list, and ReleaseResources drops the method and
 * disposes the unit list and the weight input.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.XamlBridge.Framework;
using PRIRONOR.Spectra.XamlBridge.Framework.Collections;
using PRIRONOR.Spectra.XamlBridge.Framework.Input;
using PRIRONOR.Spectra.XamlBridge.Framework.Mvvm;
using PRIRONOR.Spectra.XamlBridge.Framework.Base;
using PRIRONOR.Spectra.XamlBridge.Framework.View;
using PRIRONOR.DaVinci.Base.Helpers;
using PRIRONOR.DaVinci.Base.Localization;
using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.DaVinci.BusinessLogic.Helpers;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals;
using PRIRONOR.DaVinci.BusinessLogic.Methods.SimpleFormulation;
using PRIRONOR.DaVinci.Devices.MtRpc.Weighing;
using PRIRONOR.DaVinci.Devices.Utilities;
using PRIRONOR.DaVinci.Gui.Navigation;
using ConcentrationUnitValue = PRIRONOR.DaVinci.BusinessLogic.Methods.SimpleFormulation.ConcentrationUnit;
using TargetWeightCalculationModeValue = PRIRONOR.DaVinci.BusinessLogic.Methods.SimpleFormulation.TargetWeightCalculationMode;

#endregion

namespace PRIRONOR.DaVinci.Gui
{
    /// <summary>
    /// View model implementing the UX for the simple formulation constraints.
    /// </summary>
    public sealed class MethodSettingsSimpleFormulationViewModel
        : MethodSettingsSpecificConfigurationViewModel
    {
        #region Fields

        /// <summary>
        /// Built once in the static constructor and handed to the base constructor, so the property
        /// mappings are shared by every instance of this view model.
        /// </summary>
        private static readonly ITypeDescriptor<MethodSettingsSimpleFormulationViewModel> TypeDescriptor;

        /// <summary>
        /// Maps translated display text back to the enum value, so the string picked in a selection
        /// dialog can be stored on the method. Keys are added through the collection initializer,
        /// so two values translating to the same text would throw ArgumentException while the
        /// constructor runs.
        /// </summary>
        private readonly Dictionary<string, ConcentrationUnit> _concentrationUnits;
        /// <summary>
        /// Display text to ProductionMode, filled in the constructor and used only by
        /// HandleProductionDateModeCommand.
        /// </summary>
        private readonly Dictionary<string, ProductionMode> _productionDateModes;
        /// <summary>
        /// Display text to ExpiryMode, filled in the constructor and used only by
        /// HandleExpiryDateModeCommand.
        /// </summary>
        private readonly Dictionary<string, ExpiryMode> _expiryDateModes;
        /// <summary>
        /// Display text to TargetWeightCalculationMode, filled in the constructor and used only by
        /// HandleTargetWeightCalculationModeCommand.
        /// </summary>
        private readonly Dictionary<string, TargetWeightCalculationMode> _targetWeightCalculationModes;

        /// <summary>
        /// The method being edited. It is assigned by UpdateMethod, set to null by
        /// ReleaseResources, and read or written under ServiceLock in the accessors.
        /// </summary>
        private ISimpleFormulationMethod _method;
        private readonly IMessageBoxGuiService _messageBoxGuiService;
        private readonly ILocalization _localization;
        /// <summary>
        /// One collection instance shared with ReferenceWeightViewModel.AvailableUnits;
        /// UpdateAvailableUnits refills it in place instead of replacing it.
        /// </summary>
        private ObservableCollection<GridSelectorItemViewModel> _availableReferenceWeightUnits;
        /// <summary>
        /// When true, a concentration unit change is applied at once, without the changeability
        /// check or the confirmation dialog.
        /// </summary>
        private readonly bool _isWizardMode;

        #endregion

        #region TypeDescriptor

        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
        static MethodSettingsSimpleFormulationViewModel()
        {
            TypeDescriptor = GetTypeDescriptor<MethodSettingsSimpleFormulationViewModel>();
            MapProperties(TypeDescriptor);
            TypeDescriptor.MapProperty("IsEnabled", d => d.IsEnabled);
            TypeDescriptor.MapProperty("IsLocked", d => d.IsLocked);
            TypeDescriptor.MapProperty("CanTargetWeightBeCalculated", d => d.CanTargetWeightBeCalculated);
            TypeDescriptor.MapProperty("ConcentrationUnit", d => d.ConcentrationUnit);
            TypeDescriptor.MapProperty("ProductionDateMode", d => d.ProductionDateMode);
            TypeDescriptor.MapProperty("ExpiryDateMode", d => d.ExpiryDateMode);
            TypeDescriptor.MapProperty("IsExpiryDateModeDays", d => d.IsExpiryDateModeDays);
            TypeDescriptor.MapProperty("IsFlaskVolumeMandatory", d => d.IsFlaskVolumeMandatory);
            TypeDescriptor.MapProperty("AvailableReferenceWeightUnits", d => d.AvailableReferenceWeightUnits);
            TypeDescriptor.MapProperty("ReferenceWeightViewModel", d => d.ReferenceWeightViewModel);
            TypeDescriptor.MapProperty("TargetWeightCalculationMode", d => d.TargetWeightCalculationMode);
            TypeDescriptor.MapProperty("IsConcentrationUnitMandatory", d => d.IsConcentrationUnitMandatory);
            TypeDescriptor.MapProperty("IsReferenceWeightMandatory", d => d.IsReferenceWeightMandatory);
            // Only the four properties mapped with a setter lambda (FlaskVolume,
            // CalculateConcentrationPerComponent, CalculateSubstanceAmount, ExpiryDays) can be
            // written by the view; every other mapping is read-only, and those settings change
            // only through the commands below.
            TypeDescriptor.MapProperty("FlaskVolume", d => d.FlaskVolume, (vm, value) => vm.FlaskVolume = value);
            TypeDescriptor.MapProperty("CalculateConcentrationPerComponent", d => d.CalculateConcentrationPerComponent, (vm, value) => vm.CalculateConcentrationPerComponent = value);
            TypeDescriptor.MapProperty("CalculateSubstanceAmount", d => d.CalculateSubstanceAmount, (vm, value) => vm.CalculateSubstanceAmount = value);
            TypeDescriptor.MapProperty("ExpiryDays", d => d.ExpiryDays, (vm, value) => vm.ExpiryDays = value);

            // Commands are mapped read-only because they are created once in the constructor and
            // never replaced.
            TypeDescriptor.MapProperty("ConcentrationUnitCommand", d => d.ConcentrationUnitCommand);
            TypeDescriptor.MapProperty("ProductionDateModeCommand", d => d.ProductionDateModeCommand);
            TypeDescriptor.MapProperty("ExpiryDateModeCommand", d => d.ExpiryDateModeCommand);
            TypeDescriptor.MapProperty("TargetWeightCalculationModeCommand", d => d.TargetWeightCalculationModeCommand);
        }

        #endregion

        #region Constructor

        [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
        public MethodSettingsSimpleFormulationViewModel(ISimpleFormulationMethod method,
                                                        IMessageBoxGuiService messageBoxGuiService,
                                                        ILocalization localization)
            : this(method, messageBoxGuiService, localization, false)
        {
        }

        [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
        public MethodSettingsSimpleFormulationViewModel(ISimpleFormulationMethod method,
                                                        IMessageBoxGuiService messageBoxGuiService,
                                                        ILocalization localization,
                                                        bool isWizardMode)
            : base(method, TypeDescriptor)
        {            
            _messageBoxGuiService = messageBoxGuiService.ThrowIfNull("messageBoxGuiService");
            _localization = localization.ThrowIfNull("localization");
            _isWizardMode = isWizardMode;

            // The converter is built from the custom unit definition of the method passed here; a
            // later swap through OnUpdateMethodReference does not rebuild it.
            DefaultWeightUnitStringConverter converter = new DefaultWeightUnitStringConverter(method.CurrentCustomUnitDefinition);
            // A typed weight is accepted when MethodsValidation returns a null or empty error.
            // Because the lambda reads _method when it is called, it validates against whichever
            // method is current at that moment.
            Func<string, WeightUnit, bool> isValidReferenceWeight = (string weightValue, WeightUnit unit) =>
                                                                    string.IsNullOrEmpty(MethodsValidation.ValidateReferenceWeight(_method, weightValue, unit));
            // Called by the weight input to store an accepted weight; the write happens under the
            // same lock the getters use.
            Action<Weight> setReferenceWeightAction = (Weight weight) =>
                                                      {
                                                          using (new LockScope(ServiceLock.Instance))
                                                          {
                                                              _method.ReferenceWeight = weight;
                                                          }
                                                      };
            // The weight input must exist before UpdateMethod runs, because UpdateAvailableUnits
            // hands it the unit collection and calls RefreshSelectedWeightUnitIndex on it; the
            // reverse order would dereference null.
            ReferenceWeightViewModel = new WeightInputViewModel(isValidReferenceWeight, setReferenceWeightAction, converter);

            // Sets _method and fills the unit list; the lambdas above and the weight copy below
            // rely on _method being set by now.
            UpdateMethod(method);

            using (new LockScope(ServiceLock.Instance))
            {
                // The starting weight is copied once here; later changes arrive through the
                // "ReferenceWeight" case in ApplyMethodPropertyChange.
                ReferenceWeightViewModel.Weight = _method.ReferenceWeight;
            }

            ConcentrationUnitCommand = new RelayCommand(HandleConcentrationUnitCommand);
            ProductionDateModeCommand = new RelayCommand(HandleProductionDateModeCommand);
            ExpiryDateModeCommand = new RelayCommand(HandleExpiryDateModeCommand);
            TargetWeightCalculationModeCommand = new RelayCommand(HandleTargetWeightCalculationModeCommand);

            // The keys are the same translated strings the ConcentrationUnit getter returns, so
            // the handler can compare the current value and the picked value as text and then look
            // up the enum here.
            _concentrationUnits = new Dictionary<string, ConcentrationUnit>
            {
                { MethodsValueTranslator.Translate(ConcentrationUnitValue.Exponential), ConcentrationUnitValue.Exponential},
                { MethodsValueTranslator.Translate(ConcentrationUnitValue.gPerG), ConcentrationUnitValue.gPerG},
                { MethodsValueTranslator.Translate(ConcentrationUnitValue.GramPerMilliliter), ConcentrationUnitValue.GramPerMilliliter},
                { MethodsValueTranslator.Translate(ConcentrationUnitValue.mgPerPersentage), ConcentrationUnitValue.mgPerPersentage},
                { MethodsValueTranslator.Translate(ConcentrationUnitValue.mgPerg), ConcentrationUnitValue.mgPerg},
                { MethodsValueTranslator.Translate(ConcentrationUnitValue.MilligramPerMilliliter), ConcentrationUnitValue.MilligramPerMilliliter},
                { MethodsValueTranslator.Translate(ConcentrationUnitValue.Percent), ConcentrationUnitValue.Percent},
                { MethodsValueTranslator.Translate(ConcentrationUnitValue.ugPerg), ConcentrationUnitValue.ugPerg}
            };

            // The order of entries follows the initializer; SelectValue receives the Keys
            // collection of this dictionary.
            _productionDateModes = new Dictionary<string, ProductionMode>
            {
                 { MethodsValueTranslator.Translate(ProductionMode.NoProductionDate), ProductionMode.NoProductionDate},
                 { MethodsValueTranslator.Translate(ProductionMode.Weighing), ProductionMode.Weighing},
                 { MethodsValueTranslator.Translate(ProductionMode.Manual), ProductionMode.Manual},
            };

            _expiryDateModes = new Dictionary<string, ExpiryMode>
            {
                 { MethodsValueTranslator.Translate(ExpiryMode.NoExpiryDate), ExpiryMode.NoExpiryDate},
                 { MethodsValueTranslator.Translate(ExpiryMode.Days), ExpiryMode.Days},
                 { MethodsValueTranslator.Translate(ExpiryMode.Manual), ExpiryMode.Manual},
            };

            _targetWeightCalculationModes = new Dictionary<string, TargetWeightCalculationMode>
            {
                 { MethodsValueTranslator.Translate(TargetWeightCalculationModeValue.NoCalculation), TargetWeightCalculationModeValue.NoCalculation},
                 { MethodsValueTranslator.Translate(TargetWeightCalculationModeValue.TOCWithoutTolerance), TargetWeightCalculationModeValue.TOCWithoutTolerance},
                 { MethodsValueTranslator.Translate(TargetWeightCalculationModeValue.TOCWithTolerance), TargetWeightCalculationModeValue.TOCWithTolerance}
            };
        }

        #endregion

        #region Properties

        /// <summary>
        /// True only when SmartTrac is enabled and predefined items are on. Both flags are read
        /// inside one lock, so they come from the same method state. ApplyMethodPropertyChange
        /// raises this property again when IsSmartTracEnabled changes.
        /// </summary>
        public bool CanTargetWeightBeCalculated
        {
            get
            {
                bool canTargetWeightBeCalculated;

                using (new LockScope(ServiceLock.Instance))
                {
                    canTargetWeightBeCalculated = _method.IsSmartTracEnabled &&
                                                  _method.PredefinedItems;
                }

                return canTargetWeightBeCalculated;
            }
        }

        public bool PredefinedItems 
        {
            get
            {
                bool predefinedItems;

                using (new LockScope(ServiceLock.Instance))
                {
                    predefinedItems = _method.PredefinedItems;
                }

                return predefinedItems;
            } 
        }

        /// <summary>
        /// The stored number is formatted with the invariant culture, for example 250 becomes
        /// "250".
        /// </summary>
        public string FlaskVolume
        {
            get
            {
                string flaskVolume;

                using (new LockScope(ServiceLock.Instance))
                {
                    flaskVolume = _method.FlaskVolume.ToString(System.Globalization.CultureInfo.InvariantCulture);
                }

                return flaskVolume;
            }
            set
            {
                // Rejected text is not stored. The PropertyChanged is posted to the dispatcher
                // rather than raised inside the setter, so it runs after the binding's current
                // update and makes the view re-read the stored volume. The IsDisposed check skips
                // it if the view model was released in the meantime.
                if (!string.IsNullOrEmpty(MethodsValidation.ValidateFlaskVolume(_method, value)))
                {
                    Application.Current.Dispatcher.BeginInvoke(() =>
                                                               {
                                                                   if (!IsDisposed)
                                                                   {
                                                                       OnPropertyChanged("FlaskVolume");
                                                                   }
                                                               });
                    return;
                }

                using (new LockScope(ServiceLock.Instance))
                {
                    // Reached only after validation passes; if ParseInt still returns null, 1 is
                    // stored.
                    _method.FlaskVolume = (NumberHelper.ParseInt(value) ?? 1);
                }
            }
        }

        public bool CalculateConcentrationPerComponent
        {
            get
            {
                bool calculateConcentrationPerComponent;

                using (new LockScope(ServiceLock.Instance))
                {
                    calculateConcentrationPerComponent = _method.CalculateConcentrationPerComponent;
                }

                return calculateConcentrationPerComponent;
            }
            set
            {
                // The changeability check and the write happen under one lock, so the check and
                // the write see the same method state.
                using (new LockScope(ServiceLock.Instance))
                {
                    string error = MethodsValidation.ValidateCalculationSettingsChangeable(_method);

                    if (!string.IsNullOrEmpty(error))
                    {
                        ShowSettingsChangeNotAllowedWarning(error, _messageBoxGuiService, _localization);

                        // The posted refresh makes the checkbox show the stored value again after
                        // the refused change.
                        Application.Current.Dispatcher.BeginInvoke(() => OnPropertyChanged("CalculateConcentrationPerComponent"));

                        return;
                    }

                    _method.CalculateConcentrationPerComponent = value;                    
                }
            }
        }

        public bool IsFlaskVolumeMandatory
        {
            get
            {
                bool isFlaskVolumeMandatory;

                using (new LockScope(ServiceLock.Instance))
                {
                    isFlaskVolumeMandatory = _method.IsFlaskVolumeMandatory;
                }

                return isFlaskVolumeMandatory;
            }
        }

        /// <summary>
        /// Returns translated text rather than the enum, matching the keys of _concentrationUnits.
        /// </summary>
        public string ConcentrationUnit
        {
            get
            {
                string concentrationUnit;

                using (new LockScope(ServiceLock.Instance))
                {
                    concentrationUnit = MethodsValueTranslator.Translate(_method.ConcentrationUnit);
                }

                return concentrationUnit;
            }
        }

        public bool CalculateSubstanceAmount
        {
            get
            {
                bool calculateSubstanceAmount;

                using (new LockScope(ServiceLock.Instance))
                {
                    calculateSubstanceAmount = _method.CalculateSubstanceAmount;
                }

                return calculateSubstanceAmount;
            }
            set
            {
                // Same check, warn and revert sequence as CalculateConcentrationPerComponent,
                // applied to the substance-amount flag.
                using (LockScope scope = new LockScope(ServiceLock.Instance))
                {
                    string error = MethodsValidation.ValidateCalculationSettingsChangeable(_method);

                    if (!string.IsNullOrEmpty(error))
                    {
                        ShowSettingsChangeNotAllowedWarning(error, _messageBoxGuiService, _localization);

                        Application.Current.Dispatcher.BeginInvoke(() => OnPropertyChanged("CalculateSubstanceAmount"));

                        return;
                    }

                    _method.CalculateSubstanceAmount = value;                    
                }
            }
        }

        public string ProductionDateMode
        {
            get
            {
                string productionDateMode;

                using (new LockScope(ServiceLock.Instance))
                {
                    productionDateMode = MethodsValueTranslator.Translate(_method.ProductionDateMode);
                }

                return productionDateMode;
            }
        }

        public string ExpiryDateMode
        {
            get
            {
                string expiryDateMode;

                using (new LockScope(ServiceLock.Instance))
                {
                    expiryDateMode = MethodsValueTranslator.Translate(_method.ExpiryDateMode);
                }

                return expiryDateMode;
            }
        }

        /// <summary>
        /// True only when the expiry mode is Days. ApplyMethodPropertyChange raises it again on
        /// every ExpiryDateMode change, so the days field can follow the mode.
        /// </summary>
        public bool IsExpiryDateModeDays
        {
            get
            {
                bool isExpiryDateModeDays;

                using (new LockScope(ServiceLock.Instance))
                {
                    isExpiryDateModeDays = _method.ExpiryDateMode == ExpiryMode.Days;
                }

                return isExpiryDateModeDays;
            }
        }

        /// <summary>
        /// Days until expiry as invariant-culture text; the setter checks typed text against the
        /// bounds 1 and 9999 before storing it.
        /// </summary>
        public string ExpiryDays
        {
            get
            {
                string expiryDays;

                using (new LockScope(ServiceLock.Instance))
                {
                    expiryDays = _method.ExpiryDays.ToString(System.Globalization.CultureInfo.InvariantCulture);
                }

                return expiryDays;
            }
            set
            {
                // For example, "30" passes and is stored as 30, while text failing the 1 to 9999
                // check is dropped and a posted refresh shows the stored value again.
                if (!string.IsNullOrEmpty(ValidationHelper.ValidateIntegerValue(value, 1, 9999)))
                {
                    Application.Current.Dispatcher.BeginInvoke(() =>
                                                                {
                                                                    if (!IsDisposed)
                                                                    {
                                                                        OnPropertyChanged("ExpiryDays");
                                                                    }
                                                                });                    
                    return;
                }

                // A second guard: if validation passed but parsing still returns null, nothing is
                // stored and no refresh is posted.
                int? expiryDaysValue = NumberHelper.ParseInt(value);

                if (!expiryDaysValue.HasValue)
                {
                    return;
                }

                using (new LockScope(ServiceLock.Instance))
                {
                    _method.ExpiryDays = expiryDaysValue.Value;
                }
            }
        }

        public ICommand ConcentrationUnitCommand
        {
            get;
            private set;
        }

        public ICommand ProductionDateModeCommand
        {
            get;
            private set;
        }

        public ICommand ExpiryDateModeCommand
        {
            get;
            private set;
        }

        /// <summary>
        /// Assigning the same instance does nothing. A different instance, including null, is
        /// passed straight to ReferenceWeightViewModel.AvailableUnits, so both always point at one
        /// collection. No PropertyChanged is raised here.
        /// </summary>
        public ObservableCollection<GridSelectorItemViewModel> AvailableReferenceWeightUnits
        {
            get
            {
                return _availableReferenceWeightUnits;
            }
            private set
            {
                if (_availableReferenceWeightUnits == value)
                {
                    return;
                }

                _availableReferenceWeightUnits = value;
                ReferenceWeightViewModel.AvailableUnits = _availableReferenceWeightUnits;
            }
        }

        public WeightInputViewModel ReferenceWeightViewModel
        {
            get;
            private set;
        }
            
        
        /// <summary>
        /// The translated mode is computed inside the lock; the using block releases the lock after
        /// the return value has been evaluated.
        /// </summary>
        public string TargetWeightCalculationMode
        {
            get
            {
                using (new LockScope(ServiceLock.Instance))
                {
                    return MethodsValueTranslator.Translate(_method.TargetWeightCalculationMode);
                }
            }
        }
        
        public ICommand TargetWeightCalculationModeCommand
        {
            get;
            private set;
        }

        public bool IsReferenceWeightMandatory
        {
            get
            {
                bool isReferenceWeightMandatory;
                using (new LockScope(ServiceLock.Instance))
                {
                    isReferenceWeightMandatory = _method.IsReferenceWeightMandatory;
                }

                return isReferenceWeightMandatory;
            }
        }
        
        public bool IsConcentrationUnitMandatory
        {
            get
            {
                bool isConcentrationUnitMandatory;

                using (new LockScope(ServiceLock.Instance))
                {
                    isConcentrationUnitMandatory = _method.IsConcentrationUnitMandatory;
                }

                return isConcentrationUnitMandatory;
            }
        }

        /// <summary>
        /// Translated again on every read.
        /// </summary>
        public override string Title
        {
            get
            {
                return LocalizationHelper.Translate("{MethodSettingsListItemSpecificConfigurationSimpleFormulation}");
            }
        }

        public override string ViewKey
        {
            get
            {
                return ViewKeys.MethodSettingsSimpleFormulation;
            }
        }
        #endregion

        #region Methods

        /// <summary>
        /// Accepts only simple-formulation methods. Any other IWeighingMethod throws
        /// InvalidOperationException before anything is changed; a valid one is installed through
        /// UpdateMethod.
        /// </summary>
        protected override void OnUpdateMethodReference(IWeighingMethod method)
        {
            method.ThrowIfNull("method");

            ISimpleFormulationMethod simpleFormulationMethod = method as ISimpleFormulationMethod;

            if (simpleFormulationMethod == null)
            {
                throw new InvalidOperationException("Provided method is not of expected type");
            }

            UpdateMethod(simpleFormulationMethod);
        }

        /// <summary>
        /// The reference is swapped under the lock, and the unit list is rebuilt after the lock is
        /// released; UpdateAvailableUnits takes the lock itself for the part that reads the method.
        /// </summary>
        private void UpdateMethod(ISimpleFormulationMethod method)
        {
            using (new LockScope(ServiceLock.Instance))
            {
                _method = method;
            }
            UpdateAvailableUnits();
        }

        /// <summary>
        /// On the first call the collection is created and the setter hands it to the weight input.
        /// Later calls clear the existing instance so the weight input keeps the same collection it
        /// already holds.
        /// </summary>
        private void UpdateAvailableUnits()
        {
            if (AvailableReferenceWeightUnits == null)
            {
                AvailableReferenceWeightUnits = new ObservableCollection<GridSelectorItemViewModel>();
            }
            else
            {
                AvailableReferenceWeightUnits.Clear();
            }

            IList<WeightUnit> availableUnits;
            using (new LockScope(ServiceLock.Instance))
            {
                // The units are copied and sorted by WeightUnit's default ordering while the lock
                // is held, so building the items below can run without it.
                availableUnits = _method.AvailableDisplayUnits.OrderBy(unit => unit).ToList();
            }

            foreach (WeightUnit unit in availableUnits)
            {
                // Each item shows the unit's string value and is always enabled.
                GridSelectorItemViewModel selectorItemViewModel = new GridSelectorItemViewModel()
                                                                          {
                                                                              ItemContent = unit.GetStringValue(),
                                                                              IsEnabled = true
                                                                          };
                AvailableReferenceWeightUnits.Add(selectorItemViewModel);
            }
            // After the refill, the weight input recomputes which entry matches its current unit.
            ReferenceWeightViewModel.RefreshSelectedWeightUnitIndex();
        }

        /// <summary>
        /// Turns change notifications from the method into updates of the properties that depend on
        /// them; property names not listed here are ignored.
        /// </summary>
        protected override void ApplyMethodPropertyChange(string propertyName)
        {
            switch (propertyName)
            {
                case "ExpiryDateMode":
                    OnPropertyChanged("IsExpiryDateModeDays");
                    break;

                case "AvailableDisplayUnits":
                    UpdateAvailableUnits();
                    break;

                case "ReferenceWeight":
                    using (new LockScope(ServiceLock.Instance))
                    {
                        // Copies the method's weight into the input, so a change made elsewhere is
                        // shown on screen.
                        ReferenceWeightViewModel.Weight = _method.ReferenceWeight;
                    }
                    break;

                case "IsSmartTracEnabled":
                    OnPropertyChanged("CanTargetWeightBeCalculated");
                    break;                
            }
        }

        /// <summary>
        /// Flow of a selection: an empty or unchanged pick is ignored; in wizard mode the unit is
        /// set at once; otherwise a method whose calculation settings cannot change gets a warning
        /// and nothing is stored; else the user must confirm resetting target concentrations.
        /// </summary>
        private void HandleConcentrationUnitCommand()
        {
            SelectValue(LocalizationHelper.Translate("{MethodSettingsSimpleFormulationConcentrationUnit}"),
                        _concentrationUnits.Keys, ConcentrationUnit,
                        selectedConcentrationUnit =>
                        {
                            if (string.IsNullOrEmpty(selectedConcentrationUnit) || 
                                ConcentrationUnit == selectedConcentrationUnit)
                            {
                                return;
                            }

                            if (_isWizardMode)
                            {
                                SetNewConcentrationUnit(selectedConcentrationUnit);

                                return;
                            }

                            string error = MethodsValidation.ValidateCalculationSettingsChangeable(_method);

                            if (!string.IsNullOrEmpty(error))
                            {
                                ShowSettingsChangeNotAllowedWarning(error, _messageBoxGuiService, _localization);
                                return;
                            }

                            ShowTargetConcentrationResetWarningAndApplyChagesIfConfirmed(selectedConcentrationUnit);
                        });            
        }

        /// <summary>
        /// Only a DestructiveYes answer applies the unit. Any other answer raises ConcentrationUnit
        /// so the picker shows the stored unit again.
        /// </summary>
        private void ShowTargetConcentrationResetWarningAndApplyChagesIfConfirmed(string concentrationUnit)
        {
            GlobalDialogs.WarnContinueChange(LocalizationHelper.Translate("{MethodSettingsSimpleFormulationTargetConcentrationResetTitle}"),
                                             LocalizationHelper.Translate("{MethodSettingsSimpleFormulationTargetConcentrationReset}"),
                                             workaction =>
                                             {
                                                 if (workaction == Workaction.DestructiveYes)
                                                 {
                                                     SetNewConcentrationUnit(concentrationUnit);
                                                 }
                                                 else
                                                 {
                                                     OnPropertyChanged("ConcentrationUnit");
                                                 }
                                             });
        }

        /// <summary>
        /// Text that is not a key does nothing. Under one lock the unit is set and each item
        /// template resets its target concentration from the old unit to the new one; for example,
        /// switching from Percent to mgPerg passes (Percent, mgPerg) to every template.
        /// </summary>
        private void SetNewConcentrationUnit(string concentrationUnit)
        {
            ConcentrationUnit selectedConcentrationUnit;

            if (!_concentrationUnits.TryGetValue(concentrationUnit, out selectedConcentrationUnit))
            {
                return;
            }

            using (new LockScope(ServiceLock.Instance))
            {
                ConcentrationUnit oldConcentrationUnit = _method.ConcentrationUnit;
                _method.ConcentrationUnit = selectedConcentrationUnit;

                foreach (ISimpleFormulationItemTemplate template in _method.ItemTemplates)
                {
                    template.ResetTargetConcentrationDueToConcentrationUnitChange(oldConcentrationUnit,
                                                                                  selectedConcentrationUnit);
                }
            }
        }

        /// <summary>
        /// Empty, unchanged or unknown picks are ignored. Unlike the concentration unit, no
        /// changeability check or confirmation is done before storing.
        /// </summary>
        private void HandleProductionDateModeCommand()
        {
            SelectValue(LocalizationHelper.Translate("{MethodSettingsSimpleFormulationProductionDateMode}"),
                        _productionDateModes.Keys,
                        ProductionDateMode,
                        productionMode =>
                        {
                            if (string.IsNullOrEmpty(productionMode) || ProductionDateMode == productionMode)
                            {
                                return;
                            }

                            ProductionMode selectedProductionMode;

                            if (!_productionDateModes.TryGetValue(productionMode, out selectedProductionMode))
                            {
                                return;
                            }

                            using (new LockScope(ServiceLock.Instance))
                            {
                                _method.ProductionDateMode = selectedProductionMode;
                            }
                        });
        }

        /// <summary>
        /// Same flow as the production date mode. A stored change to Days reaches
        /// IsExpiryDateModeDays through ApplyMethodPropertyChange.
        /// </summary>
        private void HandleExpiryDateModeCommand()
        {
            SelectValue(LocalizationHelper.Translate("{MethodSettingsSimpleFormulationExpiryDateMode}"),
                        _expiryDateModes.Keys, ExpiryDateMode,
                        expiryMode =>
                        {
                            if (string.IsNullOrEmpty(expiryMode) || ExpiryDateMode == expiryMode)
                            {
                                return;
                            }

                            ExpiryMode selectedExpiryMode;

                            if (!_expiryDateModes.TryGetValue(expiryMode, out selectedExpiryMode))
                            {
                                return;
                            }

                            using (new LockScope(ServiceLock.Instance))
                            {
                                _method.ExpiryDateMode = selectedExpiryMode;
                            }
                        });
        }

        /// <summary>
        /// Here the changeability check runs before the empty or unchanged test, so a method whose
        /// settings cannot change shows the warning even when the pick is empty or equals the
        /// current mode.
        /// </summary>
        private void HandleTargetWeightCalculationModeCommand()
        {
            SelectValue(LocalizationHelper.Translate("{MethodSettingsTargetWeightCalculationMode}"),
                        _targetWeightCalculationModes.Keys,
                        TargetWeightCalculationMode,
                        selectedTargetWeightCalculationMode =>
                        {
                            string error = MethodsValidation.ValidateCalculationSettingsChangeable(_method);

                            if (!string.IsNullOrEmpty(error))
                            {
                                ShowSettingsChangeNotAllowedWarning(error, _messageBoxGuiService, _localization);
                                return;
                            }

                            if (string.IsNullOrEmpty(selectedTargetWeightCalculationMode) || 
                                TargetWeightCalculationMode == selectedTargetWeightCalculationMode)
                            {
                                return;
                            }

                            TargetWeightCalculationMode targetWeightCalculationMode;

                            bool converted = _targetWeightCalculationModes.TryGetValue(selectedTargetWeightCalculationMode,
                                                                                        out targetWeightCalculationMode);

                            if (!converted)
                            {
                                return;
                            }

                            using (new LockScope(ServiceLock.Instance))
                            {
                                _method.TargetWeightCalculationMode = targetWeightCalculationMode;
                            }
                        });
        }

        /// <summary>
        /// The method is dropped under the lock, and then the unit list is cleared and disposed.
        /// Setting the collection to null goes through its setter, which also writes null into
        /// ReferenceWeightViewModel.AvailableUnits. That is why the list is released before the
        /// weight input: with the input already null, the setter would throw.
        /// </summary>
        protected override void ReleaseResources()
        {
            using (new LockScope(ServiceLock.Instance))
            {
                _method = null;
            }

            if (AvailableReferenceWeightUnits != null)
            {
                AvailableReferenceWeightUnits.Clear();
                AvailableReferenceWeightUnits.Dispose();
                AvailableReferenceWeightUnits = null;
            }

            if (ReferenceWeightViewModel != null)
            {
                ReferenceWeightViewModel.Dispose();
                ReferenceWeightViewModel = null;
            }
        }

        #endregion
    }
}
