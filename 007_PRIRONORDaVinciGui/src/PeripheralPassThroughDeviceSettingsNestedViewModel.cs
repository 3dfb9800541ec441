/*
 * Lets the user edit a pass-through device's enabled flag, line ending and character set without
 * touching the device until the changes are applied. The chosen values are kept in private fields,
 * and their translated display texts are kept in the public properties. Each of the three commands
 * opens a selection dialog, and its callback updates both the field and the text. ApplyChanges
 * writes the fields to the device, then saves and reconnects it. The constructor and Reload
 * re-read the device, and a PropertyChanged subscription refreshes the activation text until
 * Dispose removes it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using PRIRONOR.DaVinci.Base.Ioc;
using PRIRONOR.DaVinci.Base.Localization;
using PRIRONOR.DaVinci.BusinessLogic.Peripherals;
using PRIRONOR.DaVinci.BusinessLogic.Peripherals.PassThrough;
using PRIRONOR.DaVinci.BusinessLogic.Helpers;
using PRIRONOR.DaVinci.Database;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.GuiFramework.Navigation;
using PRIRONOR.Spectra.XamlBridge.Framework.Base;
using PRIRONOR.Spectra.XamlBridge.Framework.Input;
using PRIRONOR.Spectra.XamlBridge.Framework.Mvvm;
using PRIRONOR.Spectra.XamlBridge.Framework.View;

namespace PRIRONOR.DaVinci.Gui
{
    public class PeripheralPassThroughDeviceSettingsNestedViewModel : NestedSettingsViewModelBase
    {
        #region fields

        /// <summary>
        /// Built once by the static constructor and handed to the base class by every instance.
        /// </summary>
        private static readonly ITypeDescriptor<PeripheralPassThroughDeviceSettingsNestedViewModel> TypeDescriptor;
        private readonly Dispatcher _dispatcher;
        /// <summary>
        /// These three fields hold pending values, which may differ from the device until
        /// ApplyChanges copies them over.
        /// </summary>
        private bool _activationState;
        private EndOfLine _lineEnd;
        private CharacterSet _characterSet;

        #endregion

        #region constructor & destructor

        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
        static PeripheralPassThroughDeviceSettingsNestedViewModel()
        {
            // Maps each property name to a getter so the base class can read values by name; a
            // name here must match the public member exactly.
            TypeDescriptor = NotifyPropertyChangedBase.GetTypeDescriptor<PeripheralPassThroughDeviceSettingsNestedViewModel>();
            TypeDescriptor.MapProperty<RelayCommand>("ActivationCommand", vm => vm.ActivationCommand);
            TypeDescriptor.MapProperty<RelayCommand>("LineEndCommand", vm => vm.LineEndCommand);
            TypeDescriptor.MapProperty<RelayCommand>("CharacterSetCommand", vm => vm.CharacterSetCommand);
            TypeDescriptor.MapProperty<string>("ActivationState", vm => vm.ActivationState);
            TypeDescriptor.MapProperty<string>("LineEnd", vm => vm.LineEnd);
            TypeDescriptor.MapProperty<string>("CharacterSet", vm => vm.CharacterSet);
        }

        [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
        public PeripheralPassThroughDeviceSettingsNestedViewModel(IPassThroughDevice passThroughDevice, INavigationRoot navigationRoot)
            : base(TypeDescriptor, navigationRoot)
        {
            // Throws before any subscription is made, so a null device leaves no handler attached.
            ParameterHelper.ThrowIfNull(passThroughDevice, "passThroughDevice");

            PassThroughDevice = passThroughDevice;

            // This subscription lasts until Dispose(true) removes it.
            PassThroughDevice.PropertyChanged += PassThroughDevicePropertyChanged;

            // The dispatcher of Application.Current is captured here, so construction needs a
            // current application; ReloadAll later uses it to get back to that thread.
            _dispatcher = Application.Current.Dispatcher;

            ActivationCommand = new RelayCommand(HandleActivationCommand);
            LineEndCommand = new RelayCommand(HandleLineEndCommand);
            CharacterSetCommand = new RelayCommand(HandleCharacterSetCommand);

            // Runs last, after PassThroughDevice and the commands are set, because the reload
            // reads the device.
            ReloadAll();
        }

        private void PassThroughDevicePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only IsEnabled is followed; a device-side change to the line ending or character set
            // shows only after Reload. This overwrites any pending activation choice with the
            // device value and raises OnPropertyChanged rather than OnSettingChanged.
            if (e.PropertyName == "IsEnabled")
            {
                _activationState = PassThroughDevice.IsEnabled;
                ActivationState = ValueTranslator.TranslateActivatedDeactivated(_activationState);

                OnPropertyChanged("ActivationState");
            }
        }

        #endregion

        #region properties
        public IPassThroughDevice PassThroughDevice { get; private set; }
        public string ActivationState { get; private set; }
        public string LineEnd { get; private set; }
        public string CharacterSet { get; private set; }
        #endregion

        #region commands

        public RelayCommand ActivationCommand { get; private set; }
        public RelayCommand LineEndCommand { get; private set; }
        public RelayCommand CharacterSetCommand { get; private set; }

        #endregion

        #region apply & reload

        protected override void ApplyChanges()
        {
            // All three values are assigned before Save and Reconnect, so the reconnect uses the
            // saved settings.
            PassThroughDevice.IsEnabled = _activationState;
            PassThroughDevice.EndOfLine = _lineEnd;
            PassThroughDevice.CharacterSet = _characterSet;

            PassThroughDevice.Save();
            PassThroughDevice.Reconnect();
        }

        protected override void Reload()
        {
            ReloadAll();
        }

        #endregion

        #region handles

        private void HandleActivationCommand()
        {
            // Keys are the translated texts shown to the user and values are the settings they
            // stand for; two equal translations would make this initializer throw an
            // ArgumentException.
            var selections = new Dictionary<string, bool>
            {
                {ValueTranslator.TranslateActivatedDeactivated(false), false}, 
                {ValueTranslator.TranslateActivatedDeactivated(true), true}
            };

            var selectionService = ServiceLocator.Default.GetInstance<ISelectionService>();
            // The current display text is passed in as the preselected entry.
            selectionService.ShowSelection(LocalizationHelper.Translate("{SystemSettingsPeripheralDetailsViewPeripheralDevice}"), selections.Keys, ActivationState, IsSelectedCallback);

            void IsSelectedCallback(string selected, bool isInputAccepted)
            {
                // Updates only on a real change: if the pending value is false and the user picks
                // the text for true, the field becomes true and OnSettingChanged fires, but
                // picking the current text raises nothing.
                if (_activationState != selections[selected])
                {
                    _activationState = selections[selected];
                    ActivationState = selected;

                    OnSettingChanged("ActivationState");
                }
            }
        }

        private void HandleLineEndCommand()
        {
            // Same pattern as the activation handler, with three line-ending options and the
            // LineEnd text as the preselection.
            var selections = new Dictionary<string, EndOfLine>
            {
                {ValueTranslator.Translate(EndOfLine.CarriageReturnLineFeed), EndOfLine.CarriageReturnLineFeed}, 
                {ValueTranslator.Translate(EndOfLine.CarriageReturn), EndOfLine.CarriageReturn}, 
                {ValueTranslator.Translate(EndOfLine.LineFeed), EndOfLine.LineFeed}
            };

            var selectionService = ServiceLocator.Default.GetInstance<ISelectionService>();
            selectionService.ShowSelection(LocalizationHelper.Translate("{SystemSettingsPrinterSettingsViewLineEnd}"), selections.Keys, LineEnd, IsSelectedCallback);

            void IsSelectedCallback(string selected, bool isInputAccepted)
            {
                if (_lineEnd != selections[selected])
                {
                    _lineEnd = selections[selected];
                    LineEnd = selected;

                    OnSettingChanged("LineEnd");
                }
            }
        }

        private void HandleCharacterSetCommand()
        {
            // The enum is written with its full namespace because the CharacterSet property of
            // this class has the same name.
            var selections = new Dictionary<string, CharacterSet>
            {
                {ValueTranslator.Translate(PRIRONOR.DaVinci.Database.CharacterSet.IBM850), PRIRONOR.DaVinci.Database.CharacterSet.IBM850}, 
                {ValueTranslator.Translate(PRIRONOR.DaVinci.Database.CharacterSet.IBM860), PRIRONOR.DaVinci.Database.CharacterSet.IBM860}, 
                {ValueTranslator.Translate(PRIRONOR.DaVinci.Database.CharacterSet.ISOLatin1), PRIRONOR.DaVinci.Database.CharacterSet.ISOLatin1}
            };

            var selectionService = ServiceLocator.Default.GetInstance<ISelectionService>();
            selectionService.ShowSelection(LocalizationHelper.Translate("{SystemSettingsPrinterSettingsViewCharacterSet}"), selections.Keys, CharacterSet, IsSelectedCallback);

            void IsSelectedCallback(string selected, bool isInputAccepted)
            {
                // Compares the enum values, not the texts, so a change is detected by value.
                if (_characterSet != selections[selected])
                {
                    _characterSet = selections[selected];
                    CharacterSet = selected;

                    OnSettingChanged("CharacterSet");
                }
            }
        }

        #endregion

        private void ReloadAll()
        {
            // When called off the dispatcher's thread, ReloadAll queues itself there and returns
            // at once, so the refresh happens later and not asynchronously before this method
            // returns.
            if (_dispatcher.CheckAccess() == false)
            {
                _dispatcher.BeginInvoke((Action) ReloadAll);
                return;
            }
            
            // Pending fields are reset from the device first, which discards unapplied choices,
            // and then the display texts are derived from them.
            _activationState = PassThroughDevice.IsEnabled;
            _lineEnd = PassThroughDevice.EndOfLine;
            _characterSet = PassThroughDevice.CharacterSet;

            ActivationState = ValueTranslator.TranslateActivatedDeactivated(_activationState);
            LineEnd = ValueTranslator.Translate(_lineEnd);
            CharacterSet = ValueTranslator.Translate(_characterSet);

            // A null property name signals that all properties changed, so bindings re-read
            // everything at once.
            OnPropertyChanged(null);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Unsubscribing stops the device's event from holding a reference to this view
                // model after disposal.
                PassThroughDevice.PropertyChanged -= PassThroughDevicePropertyChanged;
            }

            base.Dispose(disposing);
        }
    }
}
