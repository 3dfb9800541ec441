/*
 * Edits one tolerance profile inside a settings list. The constructor takes the profile, builds
 * child view models for units, min-weigh and the indicator preview, and loads a working copy of
 * the profile's values into private fields through ReloadAll. Each selection command fills the
 * selection service from the load cell settings or a fixed set and maps the chosen label back to a
 * value. Most choices pass through SetValueIfUserAcceptsBreakingChange, which asks for
 * confirmation only on the default profile, then updates the field, raises its change and sets
 * HasChanges. ApplyChanges writes the working copy back to the profile, Reload throws it away by
 * reading the profile again, and Dispose detaches the children and the permission event.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using PRIRONOR.DaVinci.Base.Helpers;
using PRIRONOR.DaVinci.Base.Ioc;
using PRIRONOR.DaVinci.Base.Localization;
using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.DaVinci.BusinessLogic.Helpers;
using PRIRONOR.DaVinci.BusinessLogic.Methods;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement;
using PRIRONOR.DaVinci.BusinessLogic.Settings;
using PRIRONOR.DaVinci.BusinessLogic.Time;
using PRIRONOR.DaVinci.BusinessLogic.UserManagement;
using PRIRONOR.DaVinci.BusinessLogic.Utilities;
using PRIRONOR.DaVinci.Database;
using PRIRONOR.DaVinci.Devices.Loadcell;
using PRIRONOR.DaVinci.Devices.Loadcell.Generated;
using PRIRONOR.DaVinci.Devices.QualityManagement;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Threading;
using PRIRONOR.Spectra.GuiFramework.Navigation;
using PRIRONOR.Spectra.XamlBridge.Framework.Base;
using PRIRONOR.Spectra.XamlBridge.Framework.Input;
using PRIRONOR.Spectra.XamlBridge.Framework.Mvvm;
using PRIRONOR.Spectra.XamlBridge.Framework.View;
using ILoadcellSettings = PRIRONOR.DaVinci.Devices.Loadcell.ILoadcellSettings;

namespace PRIRONOR.DaVinci.Gui
{
    /// <summary>
    /// Builds on NestedSettingsViewModelBase, which provides ApplyChanges, Reload, HasChanges,
    /// OnSettingChanged and the child view model list used here. Views bind through the names
    /// mapped in the static constructor. Private fields hold edited values until ApplyChanges
    /// copies them into ToleranceProfile.
    /// </summary>
    public class ToleranceProfileNestedViewModel : NestedSettingsViewModelBase
    {
        /// <summary>
        /// The IsDefault setter raises the change under this constant and the static constructor
        /// maps it, so the mapped name and the raised name cannot drift apart.
        /// </summary>
        private const string SetAsDefaultCommandCanExecuteProperty = "SetAsDefaultCommandCanExecute";
        /// <summary>
        /// One descriptor is shared by every instance. The static constructor fills it once and the
        /// instance constructor hands it to the base class.
        /// </summary>
        private static readonly ITypeDescriptor<ToleranceProfileNestedViewModel> TypeDescriptor = NotifyPropertyChangedBase.GetTypeDescriptor<ToleranceProfileNestedViewModel>();
        private readonly Dispatcher _dispatcher;
        /// <summary>
        /// Set in Dispose only after ReleaseResources and the indicator disposal have run, so a
        /// second Dispose call skips the release.
        /// </summary>
        private volatile bool _disposed;
        private readonly ILoadcellSettings _loadcellSettings;
        private readonly IToleranceProfileService _toleranceProfileService;
        private bool _isPressed;
        private bool _isSelected;
        private bool _isDefault;
        private bool _isCalibrated;
        private string _nameWithSuffix;
        private string _name;
        /// <summary>
        /// Working copy of the selected calibration, filled by ReloadAll and by the calibration
        /// selection. ApplyChanges writes it back only while the profile is not read-only.
        /// </summary>
        private ICalibrationInformation _calibration;
        /// <summary>
        /// Working copies of the weighing settings, filled from ToleranceProfile.WeighingSettings
        /// in ReloadAll. ApplyChanges writes them back only when no calibration ends up on the
        /// profile.
        /// </summary>
        private EnvironmentMode _environment;
        private WeighingMode _weighingMode;
        private ValueReleaseMode _valueRelease;
        private Readability _readability;
        private bool _autoZeroDriftCompensation;
        private bool _canBeDeleted;
        private bool _cannotConfigureToleranceProfile;
        private string _nextCalibrationDate;
        private IndicatorColor _indicatorColor;
        private string _indicatorText;
        /// <summary>
        /// Resolved and subscribed on the first ReloadAll, so later reloads do not add the handler
        /// again. ReleaseResources unsubscribes and clears it.
        /// </summary>
        private IPermissionService _permissionService;
        /// <summary>
        /// Once the user confirms a breaking change on the default profile, later changes in the
        /// same editing session skip the prompt. Reload and a No answer reset it.
        /// </summary>
        private bool _isUserAcceptingBreakingChanges;
        /// <summary>
        /// Formatted with ToDateString. It is null when there is no calibration or the calibration
        /// has no date.
        /// </summary>
        private string _calibrationDate;

        /// <summary>
        /// Registers each bindable property with a getter. Only IsPressed, Name and IndicatorText
        /// also get a setter, so those three are the only ones a binding can write through the
        /// descriptor.
        /// </summary>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
        static ToleranceProfileNestedViewModel()
        {
            TypeDescriptor.MapProperty("ShowMoreButton", vm => vm.ShowMoreButton);
            TypeDescriptor.MapProperty("ShowDeleteButton", vm => vm.ShowDeleteButton);
            TypeDescriptor.MapProperty("ShowDeleteButtonGwpInactive", vm => vm.ShowDeleteButtonGwpInactive);
            TypeDescriptor.MapProperty("ShowDeleteButtonGwpActive", vm => vm.ShowDeleteButtonGwpActive);
            TypeDescriptor.MapProperty("SelectCommand", vm => vm.SelectCommand);
            TypeDescriptor.MapProperty("SetAsDefaultCommand", vm => vm.SetAsDefaultCommand);
            TypeDescriptor.MapProperty("ShowCalibrationSelectionCommand", vm => vm.ShowCalibrationSelectionCommand);
            TypeDescriptor.MapProperty("ShowEnvironmentSelectionCommand", vm => vm.ShowEnvironmentSelectionCommand);
            TypeDescriptor.MapProperty("ShowWeighingModeSelectionCommand", vm => vm.ShowWeighingModeSelectionCommand);
            TypeDescriptor.MapProperty("ShowValueReleaseSelectionCommand", vm => vm.ShowValueReleaseSelectionCommand);
            TypeDescriptor.MapProperty("ShowReadabilitySelectionCommand", vm => vm.ShowReadabilitySelectionCommand);
            TypeDescriptor.MapProperty("ShowAutoZeroDriftCompensationSelectionCommand", vm => vm.ShowAutoZeroDriftCompensationSelectionCommand);
            TypeDescriptor.MapProperty("ShowIndicatorColorCommand", vm => vm.ShowIndicatorColorCommand);
            TypeDescriptor.MapProperty("CannotConfigureToleranceProfile", vm => vm.CannotConfigureToleranceProfile);
            TypeDescriptor.MapProperty("CanBeDeleted", vm => vm.CanBeDeleted);
            TypeDescriptor.MapProperty("IsSetAsDefaultActionEnabled", vm => vm.IsSetAsDefaultActionEnabled);
            TypeDescriptor.MapProperty("IsPressed", vm => vm.IsPressed, (vm, value) => vm.IsPressed = value);
            TypeDescriptor.MapProperty("IsGwpLocked", vm => vm.IsGwpLocked);
            TypeDescriptor.MapProperty("IsReadOnly", vm => vm.IsReadOnly);
            TypeDescriptor.MapProperty("IsDefault", vm => vm.IsDefault);
            TypeDescriptor.MapProperty("IsCalibrated", vm => vm.IsCalibrated);
            TypeDescriptor.MapProperty("HasMinWeigh", vm => vm.HasMinWeigh);
            TypeDescriptor.MapProperty("IsAutomaticZeroDriftSwitchable", vm => vm.IsAutomaticZeroDriftSwitchable);
            TypeDescriptor.MapProperty("IsReadabilitySwitchable", vm => vm.IsReadabilitySwitchable);
            TypeDescriptor.MapProperty("NameWithSuffix", vm => vm.NameWithSuffix);
            TypeDescriptor.MapProperty("Name", vm => vm.Name, (viewmodel, value) => viewmodel.Name = value);
            TypeDescriptor.MapProperty("CalibrationCertificateId", vm => vm.CalibrationCertificateId);
            TypeDescriptor.MapProperty("CalibrationDate", vm => vm.CalibrationDate);
            TypeDescriptor.MapProperty("NextCalibrationDate", vm => vm.NextCalibrationDate);
            TypeDescriptor.MapProperty("EnvironmentString", vm => vm.EnvironmentString);
            TypeDescriptor.MapProperty("WeighingModeString", vm => vm.WeighingModeString);
            TypeDescriptor.MapProperty("ValueReleaseString", vm => vm.ValueReleaseString);
            TypeDescriptor.MapProperty("ReadabilityString", vm => vm.ReadabilityString);
            TypeDescriptor.MapProperty("AutoZeroDriftCompensationString", vm => vm.AutoZeroDriftCompensationString);
            TypeDescriptor.MapProperty("IndicatorColorString", vm => vm.IndicatorColorString);
            TypeDescriptor.MapProperty("IndicatorText", vm => vm.IndicatorText, (viewmodel, value) => viewmodel.IndicatorText = value);
            TypeDescriptor.MapProperty("IsIndicatorTextVisible", vm => vm.IsIndicatorTextVisible);
            // Uses the shared constant so that the name raised in the IsDefault setter matches
            // this mapping.
            TypeDescriptor.MapProperty(SetAsDefaultCommandCanExecuteProperty, vm => vm.SetAsDefaultCommandCanExecute);
        }

        /// <summary>
        /// Order matters here. ToleranceProfile is assigned first because the child view models and
        /// ReloadAll read it. ReloadAll runs last because it reads _loadcellSettings and needs the
        /// children in place. The property changes raised during the load find the commands already
        /// created.
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
        public ToleranceProfileNestedViewModel(
            IToleranceProfileService toleranceProfileService,
            IToleranceProfile toleranceProfile,
            INavigationRoot navigationRoot)
            : base(TypeDescriptor, navigationRoot)
        {
            // The profile is only checked here and is assigned two lines below. The service is
            // stored straight from the helper's return value.
            ParameterHelper.ThrowIfNull(toleranceProfile, "toleranceProfile");
            _toleranceProfileService = ParameterHelper.ThrowIfNull(toleranceProfileService, "toleranceProfileService");
            // start with setting the tolerance profile since many other methods use it internally
            ToleranceProfile = toleranceProfile;
            // Captured once. ReloadAll compares the current thread against this dispatcher to
            // decide whether to run at once or post itself.
            _dispatcher = Application.Current.Dispatcher;

            // Resolved once. ReloadAll reads whether auto zero drift is switchable from it, and
            // the selection commands read the available modes and legal-for-trade state from it.
            _loadcellSettings = ServiceLocator.Default.GetInstance<ILoadcellSettings>();

            SelectCommand = new RelayCommand(HandleSelectCommand);
            // The can-execute delegate uses the same condition as SetAsDefaultCommandCanExecute,
            // so a profile that is already default cannot be set again.
            SetAsDefaultCommand = new RelayCommand(HandleSetAsDefaultCommand, () => !IsDefault);
            ShowCalibrationSelectionCommand = new RelayCommand(HandleShowCalibrationSelectionCommand);
            ShowEnvironmentSelectionCommand = new RelayCommand(HandleShowEnvironmentSelectionCommand);
            ShowWeighingModeSelectionCommand = new RelayCommand(HandleShowWeighingModeSelectionCommand);
            ShowValueReleaseSelectionCommand = new RelayCommand(HandleShowValueReleaseSelectionCommand);
            ShowReadabilitySelectionCommand = new RelayCommand(HandleShowReadabilitySelectionCommand);
            ShowAutoZeroDriftCompensationSelectionCommand = new RelayCommand(HandleShowAutoZeroSelectionCommand);
            ShowIndicatorColorCommand = new RelayCommand(HandleShowIndicatorColorSelectionCommand);
            // Both children are registered with the base class and built from the same profile
            // instance. ReleaseResources removes and disposes them.
            UnitsViewModel = new ToleranceProfileUnitsNestedViewModel(ToleranceProfile, navigationRoot);
            AddChildViewModel(UnitsViewModel);
            MinWeighViewModel = new ToleranceProfileMinWeighNestedViewModel(ToleranceProfile.MinWeigh, navigationRoot);
            AddChildViewModel(MinWeighViewModel);
            // The worker is looked up by the name "GuiWorker" and passed to the indicator view
            // model, which is the only user of it in this class.
            var weighingMethodServiceWorkingQueue = ServiceLocator.Default.GetInstance<IWorker>("GuiWorker");
            ToleranceProfileIndicatorViewModel = new ToleranceProfileIndicatorViewModel(
                ToleranceProfile,
                weighingMethodServiceWorkingQueue);
            // The indicator view model is activated here and disposed in Dispose, separately from
            // the children that ReleaseResources handles.
            ToleranceProfileIndicatorViewModel.Activate();

            // The initial load. If the constructor runs off the dispatcher thread, ReloadAll only
            // posts itself, and the fields stay at their defaults until the posted call runs.
            ReloadAll();
        }

        /// <summary>
        /// ReleaseResources clears this to null, and ReloadAll throws InvalidOperationException if
        /// it runs after that.
        /// </summary>
        public IToleranceProfile ToleranceProfile { get; private set; }

        /// <summary>
        /// Shown only for the selected profile while GWP approved mode is off. The IsSelected
        /// setter raises the change for this property; a change of the system setting alone raises
        /// nothing here.
        /// </summary>
        public bool ShowMoreButton
        {
            get
            {
                return !SystemSettings.QualityManagement.GwpApprovedModeEnabled && IsSelected;
            }
        }

        /// <summary>
        /// Visible whenever the profile is selected. The two Gwp variants split the same condition
        /// on approved mode, so exactly one of them is true for a selected profile.
        /// </summary>
        public bool ShowDeleteButton
        {
            get
            {
                return IsSelected;
            }
        }

        public bool ShowDeleteButtonGwpInactive
        {
            get
            {
                return !SystemSettings.QualityManagement.GwpApprovedModeEnabled && IsSelected;
            }
        }

        public bool ShowDeleteButtonGwpActive
        {
            get
            {
                return SystemSettings.QualityManagement.GwpApprovedModeEnabled && IsSelected;
            }
        }

        public ToleranceProfileMinWeighNestedViewModel MinWeighViewModel { get; private set; }

        public ToleranceProfileUnitsNestedViewModel UnitsViewModel { get; private set; }

        public ToleranceProfileIndicatorViewModel ToleranceProfileIndicatorViewModel { get; private set; }

        public RelayCommand SelectCommand { get; private set; }

        public RelayCommand SetAsDefaultCommand { get; private set; }

        /// <summary>
        /// Bindable form of the SetAsDefaultCommand can-execute condition. The IsDefault setter
        /// raises its change.
        /// </summary>
        public bool SetAsDefaultCommandCanExecute
        {
            get
            {
                return !IsDefault;
            }
        }

        public RelayCommand ShowCalibrationSelectionCommand { get; private set; }

        public RelayCommand ShowEnvironmentSelectionCommand { get; private set; }

        public RelayCommand ShowWeighingModeSelectionCommand { get; private set; }

        public RelayCommand ShowValueReleaseSelectionCommand { get; private set; }

        public RelayCommand ShowReadabilitySelectionCommand { get; private set; }

        public RelayCommand ShowAutoZeroDriftCompensationSelectionCommand { get; private set; }

        public RelayCommand ShowIndicatorColorCommand { get; private set; }

        /// <summary>
        /// The setter also raises IsSetAsDefaultActionEnabled because that value depends on this
        /// flag. ReloadAll and the permission handler are the only places that assign it.
        /// </summary>
        public bool CannotConfigureToleranceProfile
        {
            get
            {
                return _cannotConfigureToleranceProfile;
            }
            set
            {
                if (_cannotConfigureToleranceProfile == value)
                {
                    return;
                }

                _cannotConfigureToleranceProfile = value;
                OnPropertyChanged("CannotConfigureToleranceProfile");
                OnPropertyChanged("IsSetAsDefaultActionEnabled");
            }
        }

        public bool CanBeDeleted
        {
            get
            {
                return _canBeDeleted;
            }
            set
            {
                if (_canBeDeleted == value)
                {
                    return;
                }

                _canBeDeleted = value;
                OnPropertyChanged("CanBeDeleted");
            }
        }

        /// <summary>
        /// Copied from the load cell settings on each ReloadAll. Its change reaches bindings
        /// through the OnPropertyChanged(null) call at the end of that method.
        /// </summary>
        public bool IsAutomaticZeroDriftSwitchable { get; private set; }

        /// <summary>
        /// False when the profile is read-only or when any weighing method with LftStartup uses
        /// this profile. ReloadAll computes it.
        /// </summary>
        public bool IsReadabilitySwitchable { get; private set; }

        /// <summary>
        /// Depends on CannotConfigureToleranceProfile and IsDefault; the setters of both raise
        /// it.
        /// </summary>
        public bool IsSetAsDefaultActionEnabled
        {
            get
            {
                return !CannotConfigureToleranceProfile && !IsDefault;
            }
        }

        /// <summary>
        /// Pure view state with no link to the profile. It is writable through the descriptor and
        /// raises a change only when the value differs.
        /// </summary>
        public bool IsPressed
        {
            get
            {
                return _isPressed;
            }
            set
            {
                if (_isPressed == value)
                {
                   return;
                }

                _isPressed = value;
                OnPropertyChanged("IsPressed");
            }
        }

        /// <summary>
        /// There is no equality check, so every assignment raises all five notifications.
        /// SelectCommand sets it to true and Reload sets it to false.
        /// </summary>
        public bool IsSelected
        {
            get
            {
                return _isSelected;
            }
            private set
            {
                _isSelected = value;
                OnPropertyChanged("IsSelected");
                OnPropertyChanged("ShowMoreButton");
                OnPropertyChanged("ShowDeleteButton");
                OnPropertyChanged("ShowDeleteButtonGwpInactive");
                OnPropertyChanged("ShowDeleteButtonGwpActive");
            }
        }

        /// <summary>
        /// Copied from the profile in ReloadAll. It also counts toward IsReadOnly.
        /// </summary>
        public bool IsGwpLocked { get; private set; }

        /// <summary>
        /// True when min-weigh is on, the profile was modified externally, or it is GWP-locked.
        /// ApplyChanges then leaves the calibration and weighing settings untouched.
        /// </summary>
        public bool IsReadOnly { get; private set; }

        /// <summary>
        /// The setter reports through OnSettingChanged rather than OnPropertyChanged, so setting it
        /// counts as an edit for the base class. It also refreshes the two dependent flags and the
        /// suffixed name. ReloadAll writes the field directly, so loading does not go through this
        /// setter.
        /// </summary>
        public bool IsDefault
        {
            get
            {
                return _isDefault;
            }
            set
            {
                if (_isDefault == value)
                {
                    return;
                }

                _isDefault = value;
                OnSettingChanged("IsDefault");
                OnPropertyChanged("IsSetAsDefaultActionEnabled");
                OnPropertyChanged(SetAsDefaultCommandCanExecuteProperty);
                // Runs after the field changes so that the suffix reflects the new default state.
                UpdateNameWithWithSuffix();
            }
        }

        /// <summary>
        /// The calibration selection sets it through this private setter to raise the change.
        /// ReloadAll writes _isCalibrated directly and relies on its final OnPropertyChanged(null).
        /// </summary>
        public bool IsCalibrated
        {
            get
            {
                return _isCalibrated;
            }
            private set
            {
                if (_isCalibrated == value)
                {
                   return;
                }

                _isCalibrated = value;
                OnPropertyChanged("IsCalibrated");
            }
        }

        public bool HasMinWeigh { get; private set; }

        /// <summary>
        /// Derived text, assigned only by UpdateNameWithWithSuffix whenever Name or IsDefault
        /// changes or a reload runs.
        /// </summary>
        public string NameWithSuffix
        {
            get
            {
                return _nameWithSuffix;
            }
            private set
            {
                if (_nameWithSuffix == value)
                {
                   return;
                }

                _nameWithSuffix = value;

                OnPropertyChanged("NameWithSuffix");
            }
        }

        /// <summary>
        /// The shown name is the translated form of the profile's stored name. Only a valid value
        /// that differs from the current one is stored, marked as a setting change and echoed into
        /// the suffixed name and, when the indicator text is empty, the indicator text.
        /// </summary>
        public string Name
        {
            get
            {
                return _name;
            }
            set
            {
                // The name is validated against the profile before anything else. A rejected value
                // is not stored.
                if (!GuiValidationHelper.ValidateToleranceProfileNameWithoutShowingValidationMessage(ToleranceProfile, value))
                {
                    // For a rejected value, a change for Name is posted to the dispatcher so the
                    // binding reads back the unchanged _name after the current edit finishes. The
                    // IsDisposed check covers a callback that runs after disposal.
                    Application.Current.Dispatcher.BeginInvoke((Action)delegate
                    {
                        if (!IsDisposed)
                        {
                            OnPropertyChanged("Name");
                        }
                    });
                    return;
                }

                if (_name == value)
                {
                   return;
                }

                _name = value;

                OnSettingChanged("Name");
                UpdateNameWithWithSuffix();

                // An empty indicator text is seeded from the first characters of the new name. For
                // example, "Sugar" gives "Sug" and "Ab" gives "Ab", since the length is capped at
                // 3. Assigning through IndicatorText also pushes the text to the indicator
                // preview.
                if (string.IsNullOrEmpty(IndicatorText))
                {
                    var length = _name.Length < 3 ? _name.Length : 3;
                    IndicatorText = _name.Substring(0, length);
                }
            }
        }

        /// <summary>
        /// Returns the translated "none" label when there is no calibration or it is not
        /// calibrated. The calibration selection uses that same label as the key for its null
        /// entry, so it also marks "none" as the current choice in the list.
        /// </summary>
        public string CalibrationCertificateId
        {
            get
            {
                if (_calibration == null || !_isCalibrated)
                {
                    return LocalizationHelper.Translate("{SystemSettingsToleranceProfileEditorViewCalibrationSelectionNone}");
                }

                return _calibration.CertificateId;
            }
        }

        /// <summary>
        /// Assigned by ReloadAll and after a calibration is chosen. It is null when the chosen
        /// calibration has no date.
        /// </summary>
        public string CalibrationDate
        {
            get
            {
                return _calibrationDate;
            }
            private set
            {
                if (_calibrationDate == value)
                {
                   return;
                }

                _calibrationDate = value;

                OnPropertyChanged("CalibrationDate");
            }
        }

        /// <summary>
        /// Filled the same way as CalibrationDate, from the calibration's NextCalibration value.
        /// </summary>
        public string NextCalibrationDate
        {
            get
            {
                return _nextCalibrationDate;
            }
            private set
            {
                if (_nextCalibrationDate == value)
                {
                   return;
                }

                _nextCalibrationDate = value;

                OnPropertyChanged("NextCalibrationDate");
            }
        }

        /// <summary>
        /// Translated from the working field on each read. The selection handlers raise the change
        /// by this name after they change the field.
        /// </summary>
        public string EnvironmentString
        {
            get
            {
                return ValueTranslator.Translate(_environment);
            }
        }

        public string WeighingModeString
        {
            get
            {
                return ValueTranslator.Translate(_weighingMode);
            }
        }

        public string ValueReleaseString
        {
            get
            {
                return ValueTranslator.Translate(_valueRelease);
            }
        }

        public string ReadabilityString
        {
            get
            {
                return ValueTranslator.Translate(_readability);
            }
        }

        /// <summary>
        /// Uses the dedicated auto zero translation for the boolean. The auto zero selection builds
        /// its keys with the same call, so this text matches one of its entries.
        /// </summary>
        public string AutoZeroDriftCompensationString
        {
            get
            {
                return ValueTranslator.TranslateAutoZeroDriftCompensation(_autoZeroDriftCompensation);
            }
        }

        /// <summary>
        /// Uses the tolerance profile translator, the same one the indicator color selection uses
        /// for its keys, so this text marks the current entry.
        /// </summary>
        public string IndicatorColorString
        {
            get
            {
                return ToleranceProfileValueTranslator.Translate(_indicatorColor);
            }
        }

        /// <summary>
        /// The setter pushes the color into the indicator preview at once, before ApplyChanges
        /// runs. It also raises IndicatorText and IsIndicatorTextVisible, because text visibility
        /// depends on the color.
        /// </summary>
        public IndicatorColor IndicatorColor
        {
            get
            {
                return _indicatorColor;
            }
            set
            {
                if (value == _indicatorColor)
                {
                    return;
                }

                _indicatorColor = value;
                ToleranceProfileIndicatorViewModel.IndicatorColor = value;

                OnPropertyChanged("IndicatorColor");
                OnPropertyChanged("IndicatorColorString");
                OnPropertyChanged("IndicatorText");
                OnPropertyChanged("IsIndicatorTextVisible");
            }
        }

        /// <summary>
        /// The setter forwards the text to the indicator preview and reports through
        /// OnSettingChanged, so an edit counts as a change for the base class.
        /// </summary>
        public string IndicatorText
        {
            get
            {
                return _indicatorText;
            }
            set
            {
                if (_indicatorText == value)
                {
                    return;
                }

                _indicatorText = value;
                ToleranceProfileIndicatorViewModel.IndicatorText = value;

                OnSettingChanged("IndicatorText");
            }
        }

        public bool IsIndicatorTextVisible
        {
            get
            {
                // The indicator text is hidden only for IndicatorColor.None.
                return _indicatorColor != IndicatorColor.None;
            }
        }

        /// <summary>
        /// Writes the working copy into the profile. Name, default flag and indicator are always
        /// written. Calibration and weighing settings are written only while the profile is not
        /// read-only, and then the units child applies its own edits.
        /// </summary>
        protected override void ApplyChanges()
        {
            // ReloadAll shows the translated stored name, so the stored name is overwritten only
            // when the shown text differs from that translation. An untouched name keeps its
            // stored form.
            if (LocalizationHelper.Translate(ToleranceProfile.Name) != Name)
            {
                ToleranceProfile.Name = Name;
            }

            ToleranceProfile.IsDefault = IsDefault;
            ToleranceProfile.IndicatorColor = _indicatorColor;
            ToleranceProfile.IndicatorText = _indicatorText;

            if (!IsReadOnly)
            {
                // The calibration is assigned first. The check below then reads it back from the
                // profile, so the five weighing settings are written only when the result is null.
                ToleranceProfile.Calibration = _calibration;

                // only save settings if no calibration is set
                if (ToleranceProfile.Calibration == null)
                {
                    ToleranceProfile.ProfileEnvironmentMode = _environment;
                    ToleranceProfile.ProfileWeighingMode = _weighingMode;
                    ToleranceProfile.ProfileValueReleaseMode = _valueRelease;
                    ToleranceProfile.ProfileReadability = _readability;
                    ToleranceProfile.ProfileAutomaticZeroDriftCompensation = _autoZeroDriftCompensation;
                }
            }

            // Runs last and whether or not the profile is read-only, so unit edits are applied
            // even when calibration and settings are skipped.
            UnitsViewModel.OnApplyChanges();
        }

        /// <summary>
        /// Discards unsaved edits. It clears the breaking-change acceptance and the selection
        /// before reading the profile again.
        /// </summary>
        protected override void Reload()
        {
            // since we are here, reset breaking changes flag
            _isUserAcceptingBreakingChanges = false;

            // HINT: Reloading should reseting the selection or it is not deterministic.
            IsSelected = false;
            // The reload may be posted to the dispatcher, so the selection change above can be
            // raised before the reloaded values arrive.
            ReloadAll();
        }

        /// <summary>
        /// Copies every value from the profile into the working fields on the dispatcher thread.
        /// Fields are written directly, without setters, so no OnSettingChanged fires. One
        /// OnPropertyChanged(null) at the end then refreshes all bindings.
        /// </summary>
        private void ReloadAll()
        {
            // Off the dispatcher thread the method posts itself and returns at once. The reload
            // then happens later and asynchronously.
            if (_dispatcher.CheckAccess())
            {
                if (ToleranceProfile == null)
                {
                    throw new InvalidOperationException("ToleranceProfile must be set first");
                }

                // retrieve permission service
                if (_permissionService == null)
                {
                    // Resolved only on the first call. The subscription made here is removed in
                    // ReleaseResources.
                    _permissionService = ServiceLocator.Default.GetInstance<IPermissionService>();
                    _permissionService.CurrentPermissionsChanged += OnPermissionServiceOnCurrentPermissionsChanged;
                }

                // compute cannot configure tolerance profile
                CannotConfigureToleranceProfile = !_permissionService.IsPermitted(Operation.CanConfigureToleranceProfile);

                _calibration = ToleranceProfile.Calibration;
                // A calibration that exists but is not calibrated counts as not calibrated.
                // CalibrationCertificateId then shows the "none" label.
                _isCalibrated = _calibration != null && _calibration.IsCalibrated;
                // Both dates are null unless the calibration exists and carries the respective
                // value. Otherwise the date is formatted with ToDateString.
                CalibrationDate = _calibration == null || _calibration.CalibrationDate == null ? null : _calibration.CalibrationDate.Value.ToDateString();
                NextCalibrationDate = _calibration == null || _calibration.NextCalibration == null ? null : _calibration.NextCalibration.Value.ToDateString();
                HasMinWeigh = ToleranceProfile.MinWeigh.MinWeighType != MinWeighType.Off;
                IsGwpLocked = ToleranceProfile.IsGwpLocked;
                // Must follow HasMinWeigh and IsGwpLocked because it combines them with the
                // external modification flag.
                IsReadOnly = HasMinWeigh || ToleranceProfile.IsExternalModified || IsGwpLocked;

                _isDefault = ToleranceProfile.IsDefault;
                // The name is shown in translated form. ApplyChanges compares against this same
                // translation before it writes the name back.
                _name = LocalizationHelper.Translate(ToleranceProfile.Name);
                // Runs after both _isDefault and _name are loaded, because the suffix depends on
                // both.
                UpdateNameWithWithSuffix();

                _environment = ToleranceProfile.WeighingSettings.EnvironmentMode;
                _weighingMode = ToleranceProfile.WeighingSettings.WeighingMode;
                _valueRelease = ToleranceProfile.WeighingSettings.ValueReleaseMode;
                _readability = ToleranceProfile.WeighingSettings.Readability;
                _autoZeroDriftCompensation = ToleranceProfile.WeighingSettings.AutomaticZeroDriftCompensation;
                _indicatorColor = ToleranceProfile.IndicatorColor;
                _indicatorText = ToleranceProfile.IndicatorText;

                IsAutomaticZeroDriftSwitchable = _loadcellSettings.IsAutomaticZeroDriftSwitchable;

                bool usedInMethod;
                // The weighing method list is read while holding ServiceLock.Instance, and the
                // lock is released when the using block ends.
                using (new LockScope(ServiceLock.Instance))
                {
                    // A method counts only if it has LftStartup and refers to this exact profile
                    // object; == on interface types compares references.
                    usedInMethod = ServiceLocator.Default.GetInstance<IWeighingMethodService>().Methods.Any(m => m.LftStartup && m.ToleranceProfile == ToleranceProfile);
                }

                // Readability can be switched only for an editable profile that no LftStartup
                // method uses.
                IsReadabilitySwitchable = !IsReadOnly && !usedInMethod;

                // A null property name tells bindings that all properties changed. This covers
                // every field written directly above.
                OnPropertyChanged(null);
            }
            else
            {
                _dispatcher.BeginInvoke((Action)ReloadAll);
            }
        }

        /// <summary>
        /// Recomputes only the configure permission when the current permissions change. Everything
        /// else waits for the next reload.
        /// </summary>
        private void OnPermissionServiceOnCurrentPermissionsChanged(object sender, EventArgs eventArgs)
        {
            // compute cannot configure tolerance profile
            CannotConfigureToleranceProfile = !_permissionService.IsPermitted(Operation
                .CanConfigureToleranceProfile);
        }

        /// <summary>
        /// Appends the translated default suffix after a space for the default profile. For
        /// example, "Standard" becomes "Standard" followed by the suffix text. Other profiles show
        /// the plain name.
        /// </summary>
        private void UpdateNameWithWithSuffix()
        {
            NameWithSuffix = IsDefault ? StringHelper.Format("{0} {1}", Name, LocalizationHelper.Translate("{SystemSettingsToleranceProfilesViewDefaultSuffix}")) : Name;
        }

        private void HandleSelectCommand()
        {
            IsSelected = true;
        }

        /// <summary>
        /// Asks for confirmation with Yes and No. Only Yes sets IsDefault to true, which goes
        /// through its setter and marks a setting change. Nothing here sets the flag back to false.
        /// </summary>
        private void HandleSetAsDefaultCommand()
        {
            var messageBoxGuiService = ServiceLocator.Default.GetInstance<IMessageBoxGuiService>();
            messageBoxGuiService.ShowSmallMessageBox(
                    LocalizationHelper.Translate("{SystemSettingsToleranceProfileEditorViewSetAsDefaultMessageBoxTitle}"),
                    MessageBoxIcon.Warning,
                    Workaction.Yes,
                    new[] { Workaction.No },
                    new[]
                    {
                        LocalizationHelper.Translate("{SystemSettingsToleranceProfileEditorViewSetAsDefaultMessageBoxMessage1}"),
                        LocalizationHelper.Translate("{SystemSettingsToleranceProfileEditorViewSetAsDefaultMessageBoxMessage2}")
                    }.ToMessageBoxTextAreas(),
                    workaction =>
                    {
                        if (workaction == Workaction.Yes)
                        {
                            IsDefault = true;
                        }
                    });
        }

        /// <summary>
        /// Offers the certificate IDs of usable calibrations plus a "none" entry. After
        /// confirmation it replaces the calibration and all five weighing settings with those of
        /// the chosen calibration, or with the profile's own settings for "none".
        /// </summary>
        private void HandleShowCalibrationSelectionCommand()
        {
            //get all calibration information items which are calibrated and were successfully finished
            var calibrationInformationItems = new List<ICalibrationInformation>();

            foreach (ICalibrationInformation calibrationInformation in _toleranceProfileService.Calibrations)
            {
                // Calibrations that are not calibrated or have type None are never offered.
                if (!calibrationInformation.IsCalibrated || calibrationInformation.CalibrationType == CalibrationType.None) continue;
                //only add readability required calibration information when legal for trade is not configured
                if (calibrationInformation.Readability == Readability.Undefined)
                {
                    // A calibration without a required readability is always offered. One with a
                    // specific readability is offered only when legal for trade is not configured
                    // on the load cell.
                    calibrationInformationItems.Add(calibrationInformation);
                }
                else
                {
                    var isLegalForTradeConfigured = _loadcellSettings.IsLegalForTradeConfigured;
                    if (!isLegalForTradeConfigured)
                    {
                        calibrationInformationItems.Add(calibrationInformation);
                    }
                }
            }

            // Keys are certificate IDs, so each offered calibration needs its own ID. The "none"
            // label is then added with a null value.
            var selections = calibrationInformationItems.ToDictionary(c => c.CertificateId);
            selections.Add(LocalizationHelper.Translate("{SystemSettingsToleranceProfileEditorViewCalibrationSelectionNone}"), null);

            var selectionService = ServiceLocator.Default.GetInstance<ISelectionService>();

            // The current certificate is preselected only when the list holds more than the "none"
            // entry. With only "none", nothing is preselected.
            selectionService.ShowSelection(LocalizationHelper.Translate("{SystemSettingsToleranceProfileEditorViewCalibrationCertificate}"), selections.Keys, selections.Count > 1 ? CalibrationCertificateId : null, (selected, isInputAccepted) =>
                                                                                                                                                                                                  {
                                                                                                                                                                                                      // Nothing happens when the chosen certificate equals
                                                                                                                                                                                                      // the current one or when no entry was chosen.
                                                                                                                                                                                                      if(CalibrationCertificateId != selected  &&  selected != null)
                        {
                            var selectedCalibration = selections[selected];
                            // no calibration selected -> compare against the profile's own settings
                            var weighingSettings = selectedCalibration ?? (IWeighingSettings)ToleranceProfile;

                            // determine all changed settings as strings since the messagebox handles only strings
                            var changedSettings = new List<string[]>();
                            // The certificate always comes first in the confirmation. A setting is
                            // added only when its value changes. For example, if only readability
                            // differs, the prompt lists two rows.
                            changedSettings.Add(new[] { "{SystemSettingsToleranceProfileEditorViewCalibrationCertificate}", selected });
                            if (_environment != weighingSettings.EnvironmentMode)
                            {
                                changedSettings.Add(new[] { "{SystemSettingsToleranceProfileEditorViewEnvironment}", ValueTranslator.Translate(weighingSettings.EnvironmentMode) });
                            }

                            if (_weighingMode != weighingSettings.WeighingMode)
                            {
                                changedSettings.Add(new[] { "{SystemSettingsToleranceProfileEditorViewWeighingMode}", ValueTranslator.Translate(weighingSettings.WeighingMode) });
                            }

                            if (_valueRelease != weighingSettings.ValueReleaseMode)
                            {
                                changedSettings.Add(new[] { "{SystemSettingsToleranceProfileEditorViewValueRelease}", ValueTranslator.Translate(weighingSettings.ValueReleaseMode) });
                            }

                            if (_readability != weighingSettings.Readability)
                            {
                                changedSettings.Add(new[] { "{SystemSettingsToleranceProfileEditorViewReadability}", ValueTranslator.Translate(weighingSettings.Readability) });
                            }

                            if (_autoZeroDriftCompensation != weighingSettings.AutomaticZeroDriftCompensation)
                            {
                                changedSettings.Add(new[] { "{SystemSettingsToleranceProfileEditorViewAutoZeroDriftCompensationShort}", ValueTranslator.Translate(weighingSettings.AutomaticZeroDriftCompensation) });
                            }

                            var currentSettingsNames = changedSettings.ConvertAll(item => item[0]).ToArray();
                            var currentSettingsValues = changedSettings.ConvertAll(item => item[1]).ToArray();

                            // The whole set of changes is confirmed together. If accepted, the
                            // five settings are taken from the chosen calibration, or from the
                            // profile for "none", so they can no longer differ from it.
                            SetValueIfUserAcceptsBreakingChange(currentSettingsNames, currentSettingsValues, () =>
                                                                                                             {
                                // apply selected calibrationprofile to changes
                                _calibration = selectedCalibration;
                                IsCalibrated = _calibration != null && _calibration.IsCalibrated;
                                OnPropertyChanged("CalibrationCertificateId");
                                CalibrationDate = _calibration == null || _calibration.CalibrationDate == null ? null : _calibration.CalibrationDate.Value.ToDateString();
                                NextCalibrationDate = _calibration == null || _calibration.NextCalibration == null ? null : _calibration.NextCalibration.Value.ToDateString();

                                _environment = weighingSettings.EnvironmentMode;
                                OnPropertyChanged("EnvironmentString");
                                _weighingMode = weighingSettings.WeighingMode;
                                OnPropertyChanged("WeighingModeString");
                                _valueRelease = weighingSettings.ValueReleaseMode;
                                OnPropertyChanged("ValueReleaseString");
                                _readability = weighingSettings.Readability;
                                OnPropertyChanged("ReadabilityString");
                                _autoZeroDriftCompensation = weighingSettings.AutomaticZeroDriftCompensation;
                                OnPropertyChanged("AutoZeroDriftCompensationString");

                                // Marks unsaved edits for the base class, since these fields are
                                // written without OnSettingChanged.
                                HasChanges = true;
                            });
                        }
                                                                                                                                                                                                  });
        }

        /// <summary>
        /// Keys are translated environment names, so EnvironmentString marks the current entry. The
        /// callback maps the chosen label back through the same dictionary.
        /// </summary>
        private void HandleShowEnvironmentSelectionCommand()
        {
            var selections = _loadcellSettings.AvailableEnvironmentModes.ToDictionary(environment => ValueTranslator.Translate(environment));

            var selectionService = ServiceLocator.Default.GetInstance<ISelectionService>();

            selectionService.ShowSelection(
                                           LocalizationHelper.Translate("{SystemSettingsToleranceProfileEditorViewEnvironment}"),
                                           selections.Keys,
                                           EnvironmentString,
                                           (selected, isInputAccepted) =>
                                           {
                                               // Only a different mode goes to the confirmation.
                                               // Choosing the current one changes nothing.
                                               if (_environment != selections[selected])
                                               {
                                                   SetValueIfUserAcceptsBreakingChange(
                                                                                       new[] { "{SystemSettingsToleranceProfileEditorViewEnvironment}" },
                                                                                       new[] { selected },
                                                                                       () =>
                                                                                       {
                                                                                           _environment = selections[selected];
                                                                                           OnPropertyChanged("EnvironmentString");
                                                                                           HasChanges = true;
                                                                                       });
                                               }
                                           });
        }

        /// <summary>
        /// Same pattern as the environment selection, using the weighing modes the load cell
        /// reports as available.
        /// </summary>
        private void HandleShowWeighingModeSelectionCommand()
        {
            var selections = _loadcellSettings.AvailableWeighingModes.ToDictionary(weighingMode => ValueTranslator.Translate(weighingMode));

            var selectionService = ServiceLocator.Default.GetInstance<ISelectionService>();

            selectionService.ShowSelection(LocalizationHelper.Translate("{SystemSettingsToleranceProfileEditorViewWeighingMode}"), selections.Keys, WeighingModeString, (selected, isInputAccepted) =>
                                                                                                                                                                       {
                                                                                                                                                                           if (_weighingMode != selections[selected])
                                                                                                                                                                           {
                                                                                                                                                                               SetValueIfUserAcceptsBreakingChange(
                                                                                                                                                                                                                   new[] { "{SystemSettingsToleranceProfileEditorViewWeighingMode}" },
                                                                                                                                                                                                                   new[] { selected },
                                                                                                                                                                                                                   () =>
                                                                                                                                                                                                                   {
                                                                                                                                                                                                                       _weighingMode = selections[selected];
                                                                                                                                                                                                                       OnPropertyChanged("WeighingModeString");
                                                                                                                                                                                                                       HasChanges = true;
                                                                                                                                                                                                                   });
                                                                                                                                                                           }
                                                                                                                                                                       });
        }

        /// <summary>
        /// Same pattern again, for the value release modes the load cell reports as available.
        /// </summary>
        private void HandleShowValueReleaseSelectionCommand()
        {
            var selections = _loadcellSettings.AvailableValueReleaseModes.ToDictionary(valueReleaseMode => ValueTranslator.Translate(valueReleaseMode));

            var selectionService = ServiceLocator.Default.GetInstance<ISelectionService>();

            selectionService.ShowSelection(LocalizationHelper.Translate("{SystemSettingsToleranceProfileEditorViewValueRelease}"), selections.Keys, ValueReleaseString, (selected, isInputAccepted) =>
                                                                                                                                                                         {
                                                                                                                                                                             if (_valueRelease != selections[selected])
                                                                                                                                                                             {
                                                                                                                                                                                 SetValueIfUserAcceptsBreakingChange(
                                                                                                                                                                                                                     new[] { "{SystemSettingsToleranceProfileEditorViewValueRelease}" },
                                                                                                                                                                                                                     new[] { selected },
                                                                                                                                                                                                                     () =>
                                                                                                                                                                                                                     {
                                                                                                                                                                                                                         _valueRelease = selections[selected];
                                                                                                                                                                                                                         OnPropertyChanged("ValueReleaseString");
                                                                                                                                                                                                                         HasChanges = true;
                                                                                                                                                                                                                     });
                                                                                                                                                                             }
                                                                                                                                                                         });
        }

        /// <summary>
        /// Same pattern, except the readabilities are first put into numeric order so the list runs
        /// from the smallest number upward.
        /// </summary>
        private void HandleShowReadabilitySelectionCommand()
        {
            var sortedReadabilities = SortAvailableReadabilitiesByValue(_loadcellSettings.AvailableReadabilities);
            var selections = sortedReadabilities.ToDictionary(readability => ValueTranslator.Translate(readability));

            var selectionService = ServiceLocator.Default.GetInstance<ISelectionService>();

            selectionService.ShowSelection(LocalizationHelper.Translate("{SystemSettingsToleranceProfileEditorViewReadability}"), selections.Keys, ReadabilityString, (selected, isInputAccepted) =>
                                                                                                                                                                      {
                                                                                                                                                                          if (_readability != selections[selected])
                                                                                                                                                                          {
                                                                                                                                                                              SetValueIfUserAcceptsBreakingChange(
                                                                                                                                                                                                                  new[] { "{SystemSettingsToleranceProfileEditorViewReadability}" },
                                                                                                                                                                                                                  new[] { selected },
                                                                                                                                                                                                                  () =>
                                                                                                                                                                                                                  {
                                                                                                                                                                                                                      _readability = selections[selected];
                                                                                                                                                                                                                      OnPropertyChanged("ReadabilityString");
                                                                                                                                                                                                                      HasChanges = true;
                                                                                                                                                                                                                  });
                                                                                                                                                                          }
                                                                                                                                                                      });
        }

        /// <summary>
        /// The choice is between two fixed entries, on and off, keyed by their translated texts.
        /// AutoZeroDriftCompensationString therefore matches one of them.
        /// </summary>
        private void HandleShowAutoZeroSelectionCommand()
        {
            var selections = new Dictionary<string, bool>
            {
                { ValueTranslator.TranslateAutoZeroDriftCompensation(true), true },
                { ValueTranslator.TranslateAutoZeroDriftCompensation(false), false }
            };

            var selectionService = ServiceLocator.Default.GetInstance<ISelectionService>();

            selectionService.ShowSelection(LocalizationHelper.Translate("{SystemSettingsToleranceProfileEditorViewAutoZeroDriftCompensationShort}"), selections.Keys, AutoZeroDriftCompensationString, (selected, isInputAccepted) =>
                                                                                                                                                                                                  {
                                                                                                                                                                                                      if (_autoZeroDriftCompensation != selections[selected])
                                                                                                                                                                                                      {
                                                                                                                                                                                                          SetValueIfUserAcceptsBreakingChange(
                                                                                                                                                                                                                                              new[] { "{SystemSettingsToleranceProfileEditorViewAutoZeroDriftCompensation}" },
                                                                                                                                                                                                                                              new[] { selected },
                                                                                                                                                                                                                                              () =>
                                                                                                                                                                                                                                              {
                                                                                                                                                                                                                                                  _autoZeroDriftCompensation = selections[selected];
                                                                                                                                                                                                                                                  OnPropertyChanged("AutoZeroDriftCompensationString");
                                                                                                                                                                                                                                                  HasChanges = true;
                                                                                                                                                                                                                                              });
                                                                                                                                                                                                      }
                                                                                                                                                                                                  });
        }

        /// <summary>
        /// Offers a fixed list of eight colors, not one read from the load cell. A change is
        /// applied at once without the breaking-change prompt, even on the default profile.
        /// </summary>
        private void HandleShowIndicatorColorSelectionCommand()
        {
            var selections = new Dictionary<string, IndicatorColor>
            {
                { ToleranceProfileValueTranslator.Translate(IndicatorColor.None), IndicatorColor.None },
                { ToleranceProfileValueTranslator.Translate(IndicatorColor.White), IndicatorColor.White },
                { ToleranceProfileValueTranslator.Translate(IndicatorColor.Black), IndicatorColor.Black },
                { ToleranceProfileValueTranslator.Translate(IndicatorColor.Green), IndicatorColor.Green },
                { ToleranceProfileValueTranslator.Translate(IndicatorColor.Blue), IndicatorColor.Blue },
                { ToleranceProfileValueTranslator.Translate(IndicatorColor.Yellow), IndicatorColor.Yellow },
                { ToleranceProfileValueTranslator.Translate(IndicatorColor.Red), IndicatorColor.Red },
                { ToleranceProfileValueTranslator.Translate(IndicatorColor.Neutral), IndicatorColor.Neutral }
            };

            var selectionService = ServiceLocator.Default.GetInstance<ISelectionService>();

            selectionService.ShowSelection(LocalizationHelper.Translate("{SystemSettingsToleranceProfileEditorViewIndicatorColor}"), selections.Keys, IndicatorColorString, (selected, isInputAccepted) =>
                                                                                                                                                                          {
                                                                                                                                                                              if (_indicatorColor != selections[selected])
                                                                                                                                                                              {
                                                                                                                                                                                  // Goes through the IndicatorColor setter so the
                                                                                                                                                                                  // preview and the dependent text properties update.
                                                                                                                                                                                  // HasChanges is set because that setter does not
                                                                                                                                                                                  // report a setting change.
                                                                                                                                                                                  IndicatorColor = selections[selected];
                                                                                                                                                                                  HasChanges = true;
                                                                                                                                                                              }
                                                                                                                                                                          });
        }

        /// <summary>
        /// Detaches and disposes both children before dropping them, then clears the profile and
        /// unsubscribes from permission changes. ReloadAll would throw after this because
        /// ToleranceProfile is null.
        /// </summary>
        private void ReleaseResources()
        {
            RemoveChildViewModel(MinWeighViewModel);
            MinWeighViewModel.Dispose();
            MinWeighViewModel = null;
            RemoveChildViewModel(UnitsViewModel);
            UnitsViewModel.Dispose();
            UnitsViewModel = null;
            ToleranceProfile = null;

            if (_permissionService != null)
            {
                _permissionService.CurrentPermissionsChanged -= OnPermissionServiceOnCurrentPermissionsChanged;
                _permissionService = null;
            }
        }

        /// <summary>
        /// Runs acceptedAction at once for a non-default profile, or when the user has already
        /// accepted breaking changes in this session. Otherwise it shows a Yes/No box listing each
        /// label with its new value, and runs the action only on Yes. The two arrays are read in
        /// parallel by index.
        /// </summary>
        private void SetValueIfUserAcceptsBreakingChange(string[] propertyLabel, string[] newPropertyValue, Action acceptedAction)
        {
            if (!IsDefault)
            {
                acceptedAction();
                return;
            }

            if (!_isUserAcceptingBreakingChanges)
            {
                var messageBoxGuiService = ServiceLocator.Default.GetInstance<IMessageBoxGuiService>();

                var sb = new StringBuilder();
                for (var index = 0; index < propertyLabel.Length; index++)
                {
                    // Each row starts with a newline and has the form "- label: value". For
                    // example, one environment change yields a single row holding the translated
                    // environment label and the chosen text.
                    sb.AppendFormat(CultureInfo.InvariantCulture, "{0}- {1}: {2}", Environment.NewLine, LocalizationHelper.Translate(propertyLabel[index]), newPropertyValue[index]);
                }

                var messageText = new List<string>
                {
                    LocalizationHelper.Translate("{SystemSettingsToleranceProfileEditorViewConfirmChangesMessageBoxMessage1}", sb),
                    LocalizationHelper.Translate("{SystemSettingsToleranceProfileEditorViewConfirmChangesMessageBoxMessage2}")
                };

                messageBoxGuiService.ShowSmallMessageBox(
                    LocalizationHelper.Translate("{SystemSettingsToleranceProfileEditorViewConfirmChangesMessageBoxTitle}"),
                    MessageBoxIcon.Warning,
                    Workaction.Yes,
                    new[] { Workaction.No },
                    messageText.ToArray().ToMessageBoxTextAreas(),
                    delegate(Workaction workaction)
                    {
                        if (workaction == Workaction.Yes)
                        {
                            // accept changes for all children, too...
                            _isUserAcceptingBreakingChanges = true;
                            // The flag is set before the action runs, so any further change in
                            // this session applies without another prompt.
                            acceptedAction();
                        }
                        else
                        {
                            // On No the action is not run and the working fields keep their old
                            // values, so the choice is discarded.
                            _isUserAcceptingBreakingChanges = false;
                        }
                    });
            }
            else
            {
                acceptedAction();
            }
        }

        /// <summary>
        /// Sorts by the first run of digits in each enum name, compared as a number. A name with
        /// "10" therefore follows one with "2". Names without digits, or whose digits ParseInt
        /// rejects, get key 0 and come first. OrderBy is stable, so ties keep their input order.
        /// </summary>
        private static IEnumerable<Readability> SortAvailableReadabilitiesByValue(IEnumerable<Readability> readabilities)
        {
            var extractNumberRegex = new Regex(@"\d+");
            Func<string, int> extractNumberFromReadabilityFunc = (readability) =>
            {
                var number = 0;
                var match = extractNumberRegex.Match(readability);
                if (match.Success)
                {
                    // ParseInt returns a nullable value. A null result counts as 0, so such names
                    // sort with the digitless ones.
                    number = NumberHelper.ParseInt(match.Value) ?? 0;
                }

                return number;
            };

            // The query is lazy and runs when the caller's ToDictionary enumerates it.
            var result = readabilities
                .Select(readability => new { Readability = readability, SortKey = extractNumberFromReadabilityFunc(readability.ToString()) })
                .OrderBy(x => x.SortKey)
                .Select(x => x.Readability);

            return result;
        }


        /// <summary>
        /// Managed cleanup runs once, guarded by _disposed: the children and permission handler
        /// first, then the indicator view model. The base Dispose is called on every path.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (!_disposed)
                {
                    ReleaseResources();
                    ToleranceProfileIndicatorViewModel.Dispose();
                    _disposed = true;
                }
            }

            base.Dispose(disposing);
        }
    }
}
