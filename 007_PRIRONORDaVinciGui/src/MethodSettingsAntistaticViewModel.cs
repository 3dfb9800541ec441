/*
 * Exposes the antistatic settings of a replaceable configuration provider as bindable properties
 * and two selection commands. Each read and write takes the shared service lock. A write calls a
 * Change method on the current configuration and assigns the returned configuration back to the
 * provider. The mode and ionizer commands open a selection dialog through SelectValue. The chosen
 * translated string is mapped back to a value through a dictionary, and property-changed events
 * then refresh the dependent bindings. After disposal the provider is null, so getters return
 * empty or false and setters do nothing.
 */
namespace PRIRONOR.DaVinci.Gui
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;

    using PRIRONOR.DaVinci.Base.Helpers;
    using PRIRONOR.DaVinci.Base.Ioc;
    using PRIRONOR.DaVinci.Base.Localization;
    using PRIRONOR.DaVinci.Base.Threading;
    using PRIRONOR.DaVinci.BusinessLogic.Helpers;
    using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals;
    using PRIRONOR.Spectra.BaseFramework;
    using PRIRONOR.Spectra.XamlBridge.Framework.Base;
    using PRIRONOR.Spectra.XamlBridge.Framework.Input;
    using PRIRONOR.Spectra.XamlBridge.Framework.Mvvm;
    using PRIRONOR.Spectra.XamlBridge.Framework.View;

    public class MethodSettingsAntistaticViewModel : NotifyPropertyChangedBase
    {
        #region Fields

        /// <summary>
        /// Built once in the static constructor and passed to every instance's base constructor, so
        /// all instances share one set of property mappings.
        /// </summary>
        private static readonly ITypeDescriptor<MethodSettingsAntistaticViewModel> TypeDescriptor;
        /// <summary>
        /// One lock shared by all instances and by other code that uses ServiceLock.Instance; it
        /// guards every access to the provider's configuration in this class.
        /// </summary>
        private static readonly ReentrantLock Lock = ServiceLock.Instance;
        /// <summary>
        /// Makes ReleaseResources run only on the first disposing call.
        /// </summary>
        private bool _disposed;

        // This field must be of type Dictionary<string, bool>. 
        // It contains all translated values because the Gui compares the Gui string with one of the translated values in handler methods:
        private readonly Dictionary<string, bool> _valuesOfIsIonizerEnabled;
        // This field must be of type Dictionary<string, StaticDetectMode>. 
        // It contains all translated values because the Gui compares the Gui string with one of the translated values in handler methods:
        private readonly Dictionary<string, StaticDetectMode> _staticDetectModes;
        /// <summary>
        /// Replaced by UpdateAntistaticConfigurationProviderReference and set to null on disposal,
        /// which is why most getters and setters check it for null.
        /// </summary>
        private IAntistaticConfigurationProvider _antistaticConfigurationProvider;
        #endregion

        /// <summary>
        /// Registers which properties the base class can read by name; only the threshold and the
        /// approximate-weighing-error flag also get setters, so the rest are read-only through the
        /// descriptor.
        /// </summary>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
        static MethodSettingsAntistaticViewModel()
        {
            TypeDescriptor = NotifyPropertyChangedBase.GetTypeDescriptor<MethodSettingsAntistaticViewModel>();

            TypeDescriptor.MapProperty(nameof(AntistaticStaticDetectModeName), vm => vm.AntistaticStaticDetectModeName);
            TypeDescriptor.MapProperty(nameof(IsAntistaticStaticDetectDetectionThresholdMandatory), vm => vm.IsAntistaticStaticDetectDetectionThresholdMandatory);
            TypeDescriptor.MapProperty(nameof(AntistaticIsIonizerEnabledName), vm => vm.AntistaticIsIonizerEnabledName);
            TypeDescriptor.MapProperty(nameof(IsAntistaticStaticDetectDisplayApproximateWeighingErrorMandatory), vm => vm.IsAntistaticStaticDetectDisplayApproximateWeighingErrorMandatory);
            TypeDescriptor.MapProperty(nameof(IsAntistaticStaticDetectAvailable), vm => vm.IsAntistaticStaticDetectAvailable);

            // Two-way mapping: the setter lambda routes through the property setter, including its
            // validation and locking.
            TypeDescriptor.MapProperty(
                nameof(AntistaticStaticDetectDetectionThreshold),
                vm => vm.AntistaticStaticDetectDetectionThreshold,
                (vm, value) => vm.AntistaticStaticDetectDetectionThreshold = value);
            TypeDescriptor.MapProperty(
                nameof(IsAntistaticStaticDetectDisplayApproximateWeighingErrorEnabled),
                vm => vm.IsAntistaticStaticDetectDisplayApproximateWeighingErrorEnabled,
                (vm, value) => vm.IsAntistaticStaticDetectDisplayApproximateWeighingErrorEnabled = value);
            // Commands are exposed getter-only; they are assigned once in the constructor.
            TypeDescriptor.MapProperty(nameof(AntistaticStaticDetectModeCommand), vm => vm.AntistaticStaticDetectModeCommand);
            TypeDescriptor.MapProperty(nameof(AntistaticIsIonizerEnabledCommand), vm => vm.AntistaticIsIonizerEnabledCommand);

        }

        /// <summary>
        /// ThrowIfNull rejects a missing provider up front. Both lookup dictionaries are filled
        /// here, so their keys use the translations that are current when the view model is
        /// created.
        /// </summary>
        public MethodSettingsAntistaticViewModel(IAntistaticConfigurationProvider antistaticConfigurationProvider)
            : base(TypeDescriptor)
        {
            _antistaticConfigurationProvider = antistaticConfigurationProvider.ThrowIfNull(nameof(antistaticConfigurationProvider));

            AntistaticStaticDetectModeCommand = new RelayCommand(HandleAntistaticStaticDetectModeCommand);
            AntistaticIsIonizerEnabledCommand = new RelayCommand(HandleAntistaticIsIonizerEnabledCommand);

            // Keys are the translated display strings for true and false. If both translated to
            // the same string, the collection initializer's Add would throw ArgumentException.
            _valuesOfIsIonizerEnabled = new Dictionary<string, bool>
                                        {
                                            { ValueTranslator.Translate(true), true },
                                            { ValueTranslator.Translate(false), false }
                                        };
            // Same scheme for the two modes; these keys are the choices the mode dialog shows.
            _staticDetectModes = new Dictionary<string, StaticDetectMode>
                                 {
                                     { MethodsValueTranslator.Translate(StaticDetectMode.Automatic), StaticDetectMode.Automatic },
                                     { MethodsValueTranslator.Translate(StaticDetectMode.Manual), StaticDetectMode.Manual }
                                 };
        }

        /// <summary>
        /// Reloads the internal settings context reference when the configuration provider has been switched.
        /// </summary>
        /// <param name="antistaticConfigurationProvider">The antistatic configuration provider.</param>
        public void UpdateAntistaticConfigurationProviderReference(IAntistaticConfigurationProvider antistaticConfigurationProvider)
        {
            // Only swaps the reference; no property-changed events are raised here.
            _antistaticConfigurationProvider = antistaticConfigurationProvider.ThrowIfNull(nameof(antistaticConfigurationProvider));
        }

        #region StaticDetectMode

        public ICommand AntistaticStaticDetectModeCommand { get; private set; }

        public ICommand AntistaticIsIonizerEnabledCommand { get; private set; }

        public string AntistaticStaticDetectModeName
        {
            get
            {
                using (new LockScope(Lock))
                {
                    // Returns an empty string when there is no provider or the mode is undefined
                    // (null). Otherwise it uses the same translator as the dictionary keys, so the
                    // string can be compared with a selected key.
                    return _antistaticConfigurationProvider?.AntistaticConfiguration.StaticDetectMode != null ? MethodsValueTranslator.Translate(_antistaticConfigurationProvider.AntistaticConfiguration.StaticDetectMode.Value) : string.Empty;
                }
            }
        }

        #endregion

        #region IsIonizedEnabled

        public string AntistaticIsIonizerEnabledName
        {
            get
            {
                using (new LockScope(Lock))
                {
                    // No provider gives an empty string; otherwise the flag is translated with the
                    // same ValueTranslator used for the dictionary keys.
                    return _antistaticConfigurationProvider == null ? string.Empty : ValueTranslator.Translate(_antistaticConfigurationProvider.AntistaticConfiguration.IsIonizerEnabled);
                }
            }
        }

        #endregion

        #region StaticDetectDetectionThreshold

        public string AntistaticStaticDetectDetectionThreshold
        {
            get
            {
                using (new LockScope(Lock))
                {
                    // A null threshold (undefined, as set in Manual mode) is shown as an empty
                    // string.
                    return _antistaticConfigurationProvider?.AntistaticConfiguration.StaticDetectDetectionThreshold != null ? _antistaticConfigurationProvider.AntistaticConfiguration.StaticDetectDetectionThreshold.ToString() : string.Empty;
                }
            }

            set
            {
                // A non-empty result from the validator means the input is rejected. The value is
                // dropped, and a change notification is queued so the binding reads the stored
                // threshold again and the view falls back to it.
                if (!string.IsNullOrEmpty(MethodsValidation.ValidateAntistaticStaticDetectDetectionThreshold(value)))
                {
                    BeginInvokePropertyChangedEventAndExecuteIfNotDisposed(nameof(AntistaticStaticDetectDetectionThreshold));
                    return;
                }

                using (new LockScope(Lock))
                {
                    // Validation runs before the lock; a disposed view model silently ignores
                    // valid input.
                    if (_antistaticConfigurationProvider == null)
                    {
                        return;
                    }
                    // Only input that passed validation reaches the parse.
                    var staticDetectDetectionThreshold = NumberHelper.ParseDecimal(value);
                    _antistaticConfigurationProvider.AntistaticConfiguration = _antistaticConfigurationProvider.AntistaticConfiguration.ChangeStaticDetectDetectionThreshold(staticDetectDetectionThreshold);
                }
            }
        }

        #endregion

        /// <summary>
        /// Gets a value indicating whether this setting does exist in the current balance configuration.
        /// </summary>
        /// <value>
        /// True, if the settings does exist; false otherwise.
        /// </value>
        public bool IsAntistaticStaticDetectAvailable => _antistaticConfigurationProvider.AntistaticConfiguration.IsStaticDetectSupportedByBalance;

        /// <summary>
        /// True only in Automatic mode; Manual, an undefined mode or no provider all give false.
        /// </summary>
        public bool IsAntistaticStaticDetectDetectionThresholdMandatory
        {
            get
            {
                using (new LockScope(Lock))
                {
                    return _antistaticConfigurationProvider != null && _antistaticConfigurationProvider.AntistaticConfiguration.StaticDetectMode == StaticDetectMode.Automatic;
                }
            }
        }

        /// <summary>
        /// Same condition as the threshold flag: mandatory only in Automatic mode.
        /// </summary>
        public bool IsAntistaticStaticDetectDisplayApproximateWeighingErrorMandatory
        {
            get
            {
                using (new LockScope(Lock))
                {
                    return _antistaticConfigurationProvider != null && _antistaticConfigurationProvider.AntistaticConfiguration.StaticDetectMode == StaticDetectMode.Automatic;
                }
            }
        }

        #region StaticDetectDisplayApproximateWeighingError

        public bool IsAntistaticStaticDetectDisplayApproximateWeighingErrorEnabled
        {
            get
            {
                using (new LockScope(Lock))
                {
                    // An undefined (null) flag is reported as false.
                    return _antistaticConfigurationProvider?.AntistaticConfiguration.StaticDetectDisplayApproximateWeighingError != null && _antistaticConfigurationProvider.AntistaticConfiguration.StaticDetectDisplayApproximateWeighingError.Value;
                }
            }

            // No validation is needed for a bool; the value is stored as-is unless the provider is
            // null.
            set
            {
                using (new LockScope(Lock))
                {
                    if (_antistaticConfigurationProvider == null)
                    {
                        return;
                    }
                    _antistaticConfigurationProvider.AntistaticConfiguration = _antistaticConfigurationProvider.AntistaticConfiguration.ChangeStaticDetectDisplayApproximateWeighingError(value);
                }
            }
        }

        #endregion

        #region StaticDetectMode
        /// <summary>
        /// Opens the mode dialog with the translated mode names and the current name preselected. A
        /// different, known mode replaces the mode and resets its dependent settings: Manual clears
        /// the threshold and the weighing-error flag to null, and Automatic applies the provider's
        /// defaults. For example, switching from Manual to Automatic sets the threshold to
        /// DefaultStaticDetectDetectionThreshold.
        /// </summary>
        private void HandleAntistaticStaticDetectModeCommand()
        {
            SelectValue(LocalizationHelper.Translate("{GlobalMethodAntistaticStaticDetectMode}"), _staticDetectModes.Keys, AntistaticStaticDetectModeName, selectedKey =>
            {
                // Cancelling never gets here, because SelectValue only calls back on accepted
                // input. An empty selection or the already-shown name ends the callback with no
                // change and no notifications. The getter takes the lock itself.
                if (string.IsNullOrEmpty(selectedKey) || AntistaticStaticDetectModeName == selectedKey)
                {
                    return;
                }

                // Guards against strings that are not among the translated keys.
                var isKeyMappable = _staticDetectModes.TryGetValue(selectedKey, out StaticDetectMode staticDetectMode);
                if (!isKeyMappable)
                {
                    return;
                }
                using (new LockScope(Lock))
                {
                    AntistaticConfiguration updatedAntistaticConfiguration;

                    // StaticDetectMode in the configuration may be null, so choosing any mode
                    // while it is undefined counts as a change.
                    if (staticDetectMode != _antistaticConfigurationProvider.AntistaticConfiguration.StaticDetectMode)
                    {
                        updatedAntistaticConfiguration = _antistaticConfigurationProvider.AntistaticConfiguration.ChangeStaticDetectMode(staticDetectMode);

                        // staticDetectMode can only come from the dictionary, so it is always one
                        // of these two cases.
                        switch (staticDetectMode)
                        {
                            case StaticDetectMode.Manual:
                                updatedAntistaticConfiguration = updatedAntistaticConfiguration.ChangeStaticDetectDetectionThreshold(null);   // null = undefined

                                updatedAntistaticConfiguration = updatedAntistaticConfiguration.ChangeStaticDetectDisplayApproximateWeighingError(null);  // null = undefined
                                break;

                            case StaticDetectMode.Automatic:
                                // Note: Default detection threshold and default flag for approximate weighing should only be set,
                                //       when changing this setting value.
                                updatedAntistaticConfiguration = updatedAntistaticConfiguration.ChangeStaticDetectDetectionThreshold(_antistaticConfigurationProvider.DefaultStaticDetectDetectionThreshold);

                                updatedAntistaticConfiguration = updatedAntistaticConfiguration.ChangeStaticDetectDisplayApproximateWeighingError(_antistaticConfigurationProvider.DefaultStaticDetectDisplayApproximateWeighingError);
                                break;
                        }
                        // All three changes are assigned to the provider in one assignment.
                        _antistaticConfigurationProvider.AntistaticConfiguration = updatedAntistaticConfiguration;
                    }
                }
                // Raised outside the lock; it refreshes the name, both dependent values and both
                // mandatory flags, all of which depend on the mode.
                OnStaticDetectModePropertyChanged();
            });
        }

        private void OnStaticDetectModePropertyChanged()
        {
            OnPropertyChanged(nameof(AntistaticStaticDetectModeName));
            OnPropertyChanged(nameof(AntistaticStaticDetectDetectionThreshold));
            OnPropertyChanged(nameof(IsAntistaticStaticDetectDisplayApproximateWeighingErrorEnabled));
            OnPropertyChanged(nameof(IsAntistaticStaticDetectDetectionThresholdMandatory));
            OnPropertyChanged(nameof(IsAntistaticStaticDetectDisplayApproximateWeighingErrorMandatory));
        }
        #endregion

        #region IsIonizedEnabled
        /// <summary>
        /// Same flow as the mode handler: the ionizer dialog shows the translated true/false
        /// strings. An accepted, different selection is mapped back to a bool and stored.
        /// </summary>
        private void HandleAntistaticIsIonizerEnabledCommand()
        {
            SelectValue(LocalizationHelper.Translate("{GlobalMethodAntistaticIsIonizerEnabled}"), _valuesOfIsIonizerEnabled.Keys, AntistaticIsIonizerEnabledName, selectedKey =>
            {
                if (string.IsNullOrEmpty(selectedKey) || AntistaticIsIonizerEnabledName == selectedKey)
                {
                    return;
                }

                // Rejects any selection that is not one of the two translated keys.
                var isKeyMapable = _valuesOfIsIonizerEnabled.TryGetValue(selectedKey, out bool isIonizerEnabled);
                if (!isKeyMapable)
                {
                    return;
                }

                using (new LockScope(Lock))
                {
                    // Writes only when the value really differs from the stored flag.
                    if (isIonizerEnabled != _antistaticConfigurationProvider.AntistaticConfiguration.IsIonizerEnabled)
                    {
                        var updatedAntistaticConfiguration = _antistaticConfigurationProvider.AntistaticConfiguration.ChangeIsIonizerEnabled(isIonizerEnabled);
                        _antistaticConfigurationProvider.AntistaticConfiguration = updatedAntistaticConfiguration;
                    }
                }
                // Only the displayed name depends on the ionizer flag.
                OnIonizerStatePropertyChanged();
            });
        }

        private void OnIonizerStatePropertyChanged()
        {
            OnPropertyChanged(nameof(AntistaticIsIonizerEnabledName));
        }

        #endregion

        /// <summary>
        /// Resolves the selection service on each call. It forwards the selection to callback only
        /// when the dialog reports the input as accepted; a cancelled dialog does nothing.
        /// </summary>
        private static void SelectValue(string title, IEnumerable<string> values, string current, Action<string> callback)
        {
            var selectionService = ServiceLocator.Default.GetInstance<ISelectionService>();
            selectionService.ShowSelection(
                title,
                values,
                current,
                (selection, isInputAccepted) =>
                {
                    if (isInputAccepted)
                    {
                        callback(selection);
                    }
                });
        }

        /// <summary>
        /// Runs the notification later on the application dispatcher. It is skipped if the view
        /// model has been disposed by the time it runs.
        /// </summary>
        private void BeginInvokePropertyChangedEventAndExecuteIfNotDisposed(string propertyName)
        {
            Application.Current.Dispatcher.BeginInvoke(
                new Action(() =>
                {
                    if (!IsDisposed)
                    {
                        OnPropertyChanged(propertyName);
                    }
                }));
        }

        /// <summary>
        /// Releases the provider only once, and only on the disposing path; base.Dispose is always
        /// called.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (!_disposed)
                {
                    ReleaseResources();
                    _disposed = true;
                }
            }
            base.Dispose(disposing);
        }

        private void ReleaseResources()
        {
            // With the provider gone, the getters return empty strings or false and the setters
            // return early.
            _antistaticConfigurationProvider = null;
        }
    }
}
