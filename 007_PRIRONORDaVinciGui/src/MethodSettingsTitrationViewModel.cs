/*
 * Shows and edits the titration-specific settings of a weighing method: the RFID mode, and the
 * density and factor stored on the method's first item template. Every read or write of the method
 * or template happens inside a LockScope on ServiceLock.Instance. Density and factor are exposed
 * as invariant-culture strings, and text that fails validation is dropped rather than stored.
 * Change events from the item template are sent on to the view on the dispatcher thread. Whenever
 * the method reference is swapped or resources are released, the template subscription is moved
 * along with it.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using PRIRONOR.DaVinci.Base.Localization;
using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Titration;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.XamlBridge.Framework.Base;
using PRIRONOR.Spectra.XamlBridge.Framework.Input;
using PRIRONOR.Spectra.XamlBridge.Framework.View;
using PRIRONOR.DaVinci.Base.Helpers;
using PRIRONOR.DaVinci.Gui.Navigation;

namespace PRIRONOR.DaVinci.Gui
{
    public sealed class MethodSettingsTitrationViewModel : MethodSettingsSpecificConfigurationViewModel
    {
        private static readonly ITypeDescriptor<MethodSettingsTitrationViewModel> TypeDescriptor = GetTypeDescriptor<MethodSettingsTitrationViewModel>();

        /// <summary>
        /// Maps each translated RFID mode label to its enum value, so the text picked in the
        /// selection list can be turned back into a mode; two modes translating to the same text
        /// would make the initializer throw.
        /// </summary>
        private readonly Dictionary<string, TitrationRfidMode> _rfidModes;
        private readonly IMessageBoxGuiService _messageBoxGuiService;
        private readonly ILocalization _localization;

        /// <summary>
        /// Both fields are replaced together, and only by UpdateTitrationMethodAndItemTemplate;
        /// they become null after ReleaseResources.
        /// </summary>
        private ITitrationMethod _titrationMethod;
        private ITitrationItemTemplate _titrationItemTemplate;

        static MethodSettingsTitrationViewModel()
        {
            MapProperties<MethodSettingsTitrationViewModel>(TypeDescriptor);
            TypeDescriptor.MapProperty("RfidMode", (vm) => vm.RfidMode);
            TypeDescriptor.MapProperty("Density", (vm) => vm.Density, (vm, value) => vm.Density = value);
            TypeDescriptor.MapProperty("Factor", (vm) => vm.Factor, (vm, value) => vm.Factor = value);
            TypeDescriptor.MapProperty("RfidModeCommand", (vm) => vm.RfidModeCommand);
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
        public MethodSettingsTitrationViewModel(ITitrationMethod method, IMessageBoxGuiService messageBoxGuiService, ILocalization localization)
            : base(method, TypeDescriptor)
        {
            _messageBoxGuiService = messageBoxGuiService.ThrowIfNull("messageBoxGuiService");
            _localization = localization.ThrowIfNull("localization");

            // This runs before the command and mode map exist, so the item template is already
            // subscribed when the first getter is bound.
            UpdateTitrationMethodAndItemTemplate(method);

            RfidModeCommand = new RelayCommand(HandleRfidModeCommand);

            _rfidModes = new Dictionary<string, TitrationRfidMode>
                             {
                                 { MethodsValueTranslator.Translate(TitrationRfidMode.NotUsed), TitrationRfidMode.NotUsed }, 
                                 { MethodsValueTranslator.Translate(TitrationRfidMode.RecommendedForSingleMethod), TitrationRfidMode.RecommendedForSingleMethod }, 
                                 { MethodsValueTranslator.Translate(TitrationRfidMode.RequiredForSingleMethod), TitrationRfidMode.RequiredForSingleMethod }
                             };
        }

        public string RfidMode
        {
            get
            {
                using (new LockScope(ServiceLock.Instance))
                {
                    return MethodsValueTranslator.Translate(_titrationMethod.RfidMode);
                }
            }
        }

        public ICommand RfidModeCommand { get; private set; }

        public bool IsDensityMandatory
        {
            get
            {
                using (new LockScope(ServiceLock.Instance))
                {
                    return _titrationMethod.IsDensityMandatory;
                }
            }
        }

        /// <summary>
        /// The value is formatted with the invariant culture, so a density of 1.5 reads as "1.5"
        /// whatever the UI culture is, and an unset value reads as an empty string.
        /// </summary>
        public string Density
        {
            get
            {
                using (new LockScope(ServiceLock.Instance))
                {
                    var densityOpt = _titrationItemTemplate.Density;
                    return densityOpt.HasValue ? densityOpt.Value.ToString(CultureInfo.InvariantCulture) : String.Empty;
                }
            }
            set
            {
                string validationError = MethodsValidation.ValidateTitrationDensity(value);

                // The rejected text is not stored. A deferred change notice makes bindings re-read
                // the getter, so the view shows the stored value again; it is skipped if the view
                // model was disposed in the meantime.
                if (!String.IsNullOrEmpty(validationError))
                {
                    Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        if (!IsDisposed)
                        {
                            OnPropertyChanged("Density");
                        }
                    }));
                    return;
                }

                using (new LockScope(ServiceLock.Instance))
                {
                    // Reaching this point means validation passed, so the text is parsed and
                    // written to the template under the service lock.
                    _titrationItemTemplate.Density = NumberHelper.ParseDecimal(value);
                }
            }
        }

        public bool IsFactorMandatory
        {
            get
            {
                using (new LockScope(ServiceLock.Instance))
                {
                    return _titrationMethod.IsFactorMandatory;
                }
            }
        }

        /// <summary>
        /// Works like Density: invariant-culture text, an empty string when unset, and invalid
        /// input reverted through a deferred change notice.
        /// </summary>
        public string Factor
        {
            get
            {
                using (new LockScope(ServiceLock.Instance))
                {
                    var factorOpt = _titrationItemTemplate.Factor;
                    return factorOpt.HasValue ? factorOpt.Value.ToString(CultureInfo.InvariantCulture) : String.Empty;
                }
            }
            set
            {
                string validationError = MethodsValidation.ValidateTitrationFactor(value);

                if (!String.IsNullOrEmpty(validationError))
                {
                    Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        if (!IsDisposed)
                        {
                            OnPropertyChanged("Factor");
                        }
                    }));
                    return;
                }

                using (new LockScope(ServiceLock.Instance))
                {
                    _titrationItemTemplate.Factor = NumberHelper.ParseDecimal(value);
                }
            }
        }

        public override string Title
        {
            get { return "{MethodSettingsListItemSpecificConfigurationTitration}".Translate(); }
        }

        public override string ViewKey
        {
            get { return ViewKeys.MethodSettingsTitration; }
        }

        /// <summary>
        /// Rejects a null method or one that is not a titration method before anything is swapped,
        /// so the cached method and template are never left half-updated.
        /// </summary>
        protected override void OnUpdateMethodReference(IWeighingMethod method)
        {
            method.ThrowIfNull("method");

            var newTitrationMethod = method as ITitrationMethod;

            if (newTitrationMethod == null)
            {
                throw new InvalidOperationException("Provided method is not of expected type");
            }

            UpdateTitrationMethodAndItemTemplate(newTitrationMethod);
        }

        /// <summary>
        /// Unsubscribing from the old template before subscribing to the new one keeps exactly one
        /// live handler. Passing null clears both fields and leaves no subscription.
        /// </summary>
        private void UpdateTitrationMethodAndItemTemplate(ITitrationMethod method)
        {
            using (new LockScope(ServiceLock.Instance))
            {
                if (_titrationItemTemplate != null)
                {
                    _titrationItemTemplate.PropertyChanged -= OnItemTemplatePropertyChanged;
                }

                _titrationMethod = method;
                // Only item template 0 is used; the cast throws if that template is not a
                // titration template.
                _titrationItemTemplate = _titrationMethod != null ? (ITitrationItemTemplate)_titrationMethod.ItemTemplates[0] : null;

                if (_titrationItemTemplate != null)
                {
                    _titrationItemTemplate.PropertyChanged += OnItemTemplatePropertyChanged;
                }
            }
        }

        /// <summary>
        /// Template events may be raised on any thread. The handler re-posts itself to the
        /// dispatcher and then runs again there, checking IsDisposed a second time before it
        /// forwards the property name unchanged, for example "Density" or "Factor".
        /// </summary>
        private void OnItemTemplatePropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (IsDisposed)
            {
                return;
            }

            Dispatcher dispatcher = Application.Current.Dispatcher;

            if (!dispatcher.CheckAccess())
            {
                dispatcher.BeginInvoke(new Action(() => this.OnItemTemplatePropertyChanged(sender, e)));
                return;
            }

            OnPropertyChanged(e.PropertyName);
        }

        private void HandleRfidModeCommand()
        {
            // The picker shows the translated labels with the current label preselected. The
            // callback ignores an empty selection or the already-active label.
            SelectValue("{MethodSettingsTitrationRfidMode}".Translate(), _rfidModes.Keys, RfidMode, (selectedKey) =>
            {
                if (String.IsNullOrEmpty(selectedKey) || RfidMode == selectedKey)
                {
                    return;
                }

                string validationError = MethodsValidation.ValidateRfidModeSettingChangeable(_titrationMethod);
                // When the method forbids changing the RFID mode, a warning is shown and a
                // deferred RfidMode notice makes the picker fall back to the stored mode.
                if (!String.IsNullOrEmpty(validationError))
                {
                    ShowSettingsChangeNotAllowedWarning(validationError, _messageBoxGuiService, _localization);
                    Application.Current.Dispatcher.BeginInvoke(new Action(() => OnPropertyChanged("RfidMode")));
                    return;
                }

                TitrationRfidMode selectedValue;
                // An unknown label is ignored rather than throwing.
                if (!_rfidModes.TryGetValue(selectedKey, out selectedValue))
                {
                    return;
                }

                using (new LockScope(ServiceLock.Instance))
                {
                    _titrationMethod.RfidMode = selectedValue;
                }
            });
        }

        protected override void ApplyMethodPropertyChange(string propertyName)
        {
        }

        /// <summary>
        /// Drops the template subscription and both references, so no further template events reach
        /// this view model.
        /// </summary>
        protected override void ReleaseResources()
        {
            UpdateTitrationMethodAndItemTemplate(null);
        }
    }
}
