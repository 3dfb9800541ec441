/*
 * Backs one wizard step where the user picks serial connection settings for a peripheral: baud
 * rate, RS-232 mode, stop bits and handshake, plus end of line and character set when those are
 * enabled. Update must run first. It stores the caller's callback, copies the incoming settings
 * into typed fields and turns each one into a display string that is bound through the type
 * descriptor. Each selection command opens a list of translated labels and writes the chosen value
 * back to both the typed field and its display string. Cancel, Back and Next leave the context and
 * pass the outcome to the callback, and Next builds a new settings object from the typed fields.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO.Ports;
using PRIRONOR.DaVinci.Base.Localization;
using PRIRONOR.DaVinci.BusinessLogic.Helpers;
using PRIRONOR.DaVinci.BusinessLogic.Peripherals;
using PRIRONOR.DaVinci.Database;
using PRIRONOR.DaVinci.Gui.Navigation;
using PRIRONOR.Spectra.GuiFramework.Navigation;
using PRIRONOR.Spectra.XamlBridge.Framework.Base;
using PRIRONOR.Spectra.XamlBridge.Framework.Input;


namespace PRIRONOR.DaVinci.Gui
{
    /// <summary>
    /// The typed fields hold the values passed on at Next, and the public string properties only
    /// mirror them for display.
    /// </summary>
    public class PeripheralWizardConnectionSettingsViewModel : PeripheralWizardViewModelBase
    {
        #region Constructors and Static Constructor

        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
        static PeripheralWizardConnectionSettingsViewModel()
        {
            // The descriptor is built once for the type and handed to every instance through the
            // base constructor, so the mappings below are shared by all instances.
            TypeDescriptor = GetTypeDescriptor<PeripheralWizardConnectionSettingsViewModel>();
            MapProperties(TypeDescriptor);

            TypeDescriptor.MapProperty("IsEndOfLineConfigurable", model => model.IsEndOfLineConfigurable);
            TypeDescriptor.MapProperty("IsCharacterSetConfigurable", model => model.IsCharacterSetConfigurable);
            TypeDescriptor.MapProperty("BaudrateCommand", model => model.BaudrateCommand);
            TypeDescriptor.MapProperty("Rs232ModeCommand", model => model.Rs232ModeCommand);
            TypeDescriptor.MapProperty("StopBitsCommand", model => model.StopBitsCommand);
            TypeDescriptor.MapProperty("HandshakeCommand", model => model.HandshakeCommand);
            // The bound name here is LineEndCommand while the member is EndOfLineCommand, so a
            // view binding must use the mapped name.
            TypeDescriptor.MapProperty("LineEndCommand", model => model.EndOfLineCommand);
            TypeDescriptor.MapProperty("CharacterSetCommand", model => model.CharacterSetCommand);
            TypeDescriptor.MapProperty("CharacterSet", model => model.CharacterSet);
            TypeDescriptor.MapProperty("EndOfLine", model => model.EndOfLine);
            TypeDescriptor.MapProperty("Rs232Mode", model => model.Rs232Mode);
            TypeDescriptor.MapProperty("Baudrate", model => model.Baudrate);
            TypeDescriptor.MapProperty("StopBits", model => model.StopBits);
            TypeDescriptor.MapProperty("Handshake", model => model.Handshake);
        }

        [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
        public PeripheralWizardConnectionSettingsViewModel(IContext context, INavigationRoot navigationRoot)
            : base(TypeDescriptor, context, navigationRoot)
        {
            // Each command opens the selection list for one setting.
            BaudrateCommand = new RelayCommand(HandleBaudrateCommand);
            Rs232ModeCommand = new RelayCommand(HandleRs232ModeCommand);
            StopBitsCommand = new RelayCommand(HandleStopBitsCommand);
            HandshakeCommand = new RelayCommand(HandleHandshakeCommand);
            EndOfLineCommand = new RelayCommand(HandleEndOfLineCommand);
            CharacterSetCommand = new RelayCommand(HandleCharacterSetCommand);
            // Back is shown on this step, and HandleBackCommand reports it to the callback with no
            // settings.
            IsBackWorkactionVisible = true;
        }

        #endregion

        #region Fields
        
        private static readonly ITypeDescriptor<PeripheralWizardConnectionSettingsViewModel> TypeDescriptor;
        private Rs232Mode _rs232Mode;
        private int _baudrate;
        private StopBits _stopBits;
        private Handshake _handshake;
        /// <summary>
        /// Null when end of line is not configurable or no value was supplied, and Next then passes
        /// null on.
        /// </summary>
        private EndOfLine? _endOfLine;
        private CharacterSet? _characterSet;
        /// <summary>
        /// Set by Update and called on every exit path, so Update must run before Cancel, Back or
        /// Next.
        /// </summary>
        private Action<PeripheralWizardResult, FtdiPeripheralConnectionSettings> _callback;
        /// <summary>
        /// Only used to decide whether Multilanguage2 is offered.
        /// </summary>
        private PrinterModel? _printerModel;

        #endregion

        #region Properties, Indexers
        public override bool IsBackWorkactionVisible { get; protected set; }

        /// <summary>
        /// Always false, so the confirm button is never visible and HandleConfirmCommand throws if
        /// it is invoked anyway.
        /// </summary>
        public override bool IsConfirmWorkactionVisible
        {
            get { return false; }
        }

        public bool IsEndOfLineConfigurable { get; private set; }

        public bool IsCharacterSetConfigurable { get; private set; }

        /// <summary>
        /// These display strings are translated labels, or the invariant-culture number for
        /// Baudrate, and only Update and the selection callbacks set them.
        /// </summary>
        public string CharacterSet { get; private set; }

        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Eol")]
        public string EndOfLine { get; private set; }
        
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "Rs")]
        public string Rs232Mode { get; private set; }

        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Baudrate")]
        public string Baudrate { get; private set; }

        public string StopBits { get; private set; }
        
        public string Handshake { get; private set; }

        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Baudrate")]
        public ICommand BaudrateCommand { get; private set; }

        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "Rs")]
        public ICommand Rs232ModeCommand { get; private set; }

        public ICommand StopBitsCommand { get; private set; }

        public ICommand HandshakeCommand { get; private set; }
        
        public RelayCommand EndOfLineCommand { get; private set; }

        public RelayCommand CharacterSetCommand { get; private set; }

        #endregion

        #region Methods

        /// <summary>
        /// The view is hidden while the confirmation message is shown and is restored if the user
        /// declines.
        /// </summary>
        protected override void HandleCancelCommand()
        {
            HideView(ViewKeys.PeripheralWizardConnectionSettings);
            ShowWizardCancellationConfirmationMessage(CancelConfirmationCallback);
        }

        private void CancelConfirmationCallback(Workaction result)
        {
            // Only an explicit Yes cancels; any other Workaction result shows this step again with
            // a fresh ticket.
            if (result == Workaction.Yes)
            {
                LeaveContext();
                // Cancel carries no settings.
                _callback(PeripheralWizardResult.Cancel, null);
            }
            else
            {
                ShowView(ViewKeys.PeripheralWizardConnectionSettings, new NavigationTicket());
            }
        }

        protected override void HandleBackCommand()
        {
            LeaveContext();
            _callback(PeripheralWizardResult.Back, null);
        }

        protected override void HandleNextCommand()
        {
            // The context is left before the callback runs, so whatever the callback navigates to
            // starts after this step has exited.
            LeaveContext();
            // Built from the typed fields, not the display strings; EndOfLine and CharacterSet are
            // null when Update found them not configurable or absent.
            _callback(PeripheralWizardResult.Next, new FtdiPeripheralConnectionSettings {
                Rs232Mode = _rs232Mode,
                StopBits = _stopBits,
                Baudrate = _baudrate,
                Handshake = _handshake,
                CharacterSet = _characterSet,
                EndOfLine = _endOfLine
            });
        }

        protected override void HandleConfirmCommand()
        {
            throw new InvalidOperationException("No confirm button on connection settings view.");
        }

        protected override void ReleaseResources()
        {
        }

        /// <summary>
        /// Must be called before the step is entered or any work action fires, and settings must
        /// not be null because its members are read directly. Optional values are kept only when
        /// the configurable flag is set and the value is present. For example,
        /// isEndOfLineConfigurable false with EndOfLine CrLf still gives null.
        /// </summary>
        public void Update(bool isEndOfLineConfigurable, bool isCharacterSetConfigurable, PrinterModel? printerModel, FtdiPeripheralConnectionSettings settings, Action<PeripheralWizardResult, FtdiPeripheralConnectionSettings> callback)
        {
            _callback = callback;
            _baudrate = settings.Baudrate;
            _rs232Mode = settings.Rs232Mode;
            _stopBits = settings.StopBits;
            _handshake = settings.Handshake;

            // Invariant culture gives plain digits such as 9600, which match the keys offered by
            // HandleBaudrateCommand, so the current value can be preselected.
            Baudrate = _baudrate.ToString(CultureInfo.InvariantCulture);
            Rs232Mode = ValueTranslator.Translate(_rs232Mode);
            StopBits = ValueTranslator.Translate(_stopBits);
            Handshake = ValueTranslator.TranslateEnum(_handshake);

            if (isEndOfLineConfigurable && settings.EndOfLine.HasValue)
            {
                _endOfLine = settings.EndOfLine;
                EndOfLine = ValueTranslator.Translate(_endOfLine.Value);
            }
            else
            {
                _endOfLine = null;
                EndOfLine = null;
            }

            if (isCharacterSetConfigurable && settings.CharacterSet.HasValue)
            {
                _characterSet = settings.CharacterSet;
                CharacterSet = ValueTranslator.Translate(_characterSet.Value);
            }
            else
            {
                _characterSet = null;
                CharacterSet = null;
            }

            _printerModel = printerModel;
            IsEndOfLineConfigurable = isEndOfLineConfigurable;
            IsCharacterSetConfigurable = isCharacterSetConfigurable;

            // A null property name, by the INotifyPropertyChanged convention, signals that all
            // bound properties may have changed, so every label and flag refreshes at once.
            OnPropertyChanged(null);
        }

        public override void OnEnterContext(NavigationTicket navigationTicket)
        {
            // Base handling runs before the view is shown.
            base.OnEnterContext(navigationTicket);
            ShowView(ViewKeys.PeripheralWizardConnectionSettings, navigationTicket);
        }
        
        private void HandleBaudrateCommand()
        {
            // The keys are the labels shown, and they must match the invariant-culture string of
            // _baudrate to mark the current entry. A stored rate outside this list, such as 14400,
            // matches no key.
            var selections = new System.Collections.Generic.Dictionary<string, int>
                {
                    { "600",    600 },
                    { "1200",  1200 },    
                    { "2400",  2400 }, 
                    { "4800",  4800 }, 
                    { "9600",  9600 },
                    { "19200", 19200 },
                    { "38400", 38400 },
                    { "57600", 57600 },
                    { "115200", 115200 }
                };

            this.ShowSelection(LocalizationHelper.Translate("{SystemSettingsPeripheralRs232ViewContentBaudrate}"), selections.Keys,
                    _baudrate.ToString(CultureInfo.InvariantCulture),
                (selected, isInputAccepted) =>
                {
                    // selected is expected to be one of the offered keys, because the dictionary
                    // indexer throws KeyNotFoundException for any other string. Only the changed
                    // property is announced.
                    _baudrate = selections[selected];
                    Baudrate = selected;
                    OnPropertyChanged("Baudrate");
                });
        }

        private void HandleRs232ModeCommand()
        {
            // The keys are translated labels, so the current value goes through the same
            // translation to find its entry.
            var selections = new System.Collections.Generic.Dictionary<string, Rs232Mode>
                {
                    { ValueTranslator.Translate(PRIRONOR.DaVinci.BusinessLogic.Peripherals.Rs232Mode.FullFunctionality), PRIRONOR.DaVinci.BusinessLogic.Peripherals.Rs232Mode.FullFunctionality },
                    { ValueTranslator.Translate(PRIRONOR.DaVinci.BusinessLogic.Peripherals.Rs232Mode.TransmitData), PRIRONOR.DaVinci.BusinessLogic.Peripherals.Rs232Mode.TransmitData },
                    { ValueTranslator.Translate(PRIRONOR.DaVinci.BusinessLogic.Peripherals.Rs232Mode.GrayMarkCtrl), PRIRONOR.DaVinci.BusinessLogic.Peripherals.Rs232Mode.GrayMarkCtrl },
                    { ValueTranslator.Translate(PRIRONOR.DaVinci.BusinessLogic.Peripherals.Rs232Mode.CashdrawerControl), PRIRONOR.DaVinci.BusinessLogic.Peripherals.Rs232Mode.CashdrawerControl }
                };

            this.ShowSelection(LocalizationHelper.Translate("{SystemSettingsPeripheralRs232ViewContentRs232Mode}"), selections.Keys, 
                    ValueTranslator.Translate(_rs232Mode),
                (selected, isInputAccepted) =>
                {
                    _rs232Mode = selections[selected];
                    Rs232Mode = selected;
                    OnPropertyChanged("Rs232Mode");
                });
        }

        private void HandleStopBitsCommand()
        {
            // Only One and Two are offered.
            var selections = new System.Collections.Generic.Dictionary<string, StopBits>
                {
                    { ValueTranslator.Translate(System.IO.Ports.StopBits.One), System.IO.Ports.StopBits.One },
                    { ValueTranslator.Translate(System.IO.Ports.StopBits.Two), System.IO.Ports.StopBits.Two }
                };

            this.ShowSelection(LocalizationHelper.Translate("{SystemSettingsPeripheralRs232ViewContentStopBits}"), selections.Keys,
                    ValueTranslator.Translate(_stopBits),
                (selected, isInputAccepted) =>
                {
                    _stopBits = selections[selected];
                    StopBits = selected;
                    OnPropertyChanged("StopBits");
                });
        }

        private void HandleHandshakeCommand()
        {
            // Handshake uses TranslateEnum rather than Translate, both here and in Update, so the
            // labels match between the list and the displayed value.
            var selections = new System.Collections.Generic.Dictionary<string, Handshake>
                {
                    { ValueTranslator.TranslateEnum(System.IO.Ports.Handshake.None), System.IO.Ports.Handshake.None },
                    { ValueTranslator.TranslateEnum(System.IO.Ports.Handshake.RequestToSend), System.IO.Ports.Handshake.RequestToSend },
                    { ValueTranslator.TranslateEnum(System.IO.Ports.Handshake.XOnXOff), System.IO.Ports.Handshake.XOnXOff }
                };

            this.ShowSelection(LocalizationHelper.Translate("{SystemSettingsPeripheralRs232ViewContentHandshake}"), selections.Keys, 
                    ValueTranslator.TranslateEnum(_handshake),
                (selected, isInputAccepted) =>
                {
                    _handshake = selections[selected];
                    Handshake = selected;
                    OnPropertyChanged("Handshake");
                });
        }

        private void HandleCharacterSetCommand()
        {
            var selections = new System.Collections.Generic.Dictionary<string, CharacterSet>
                {
                    { ValueTranslator.Translate(PRIRONOR.DaVinci.Database.CharacterSet.Uk), PRIRONOR.DaVinci.Database.CharacterSet.Uk },
                    { ValueTranslator.Translate(PRIRONOR.DaVinci.Database.CharacterSet.Multilanguage), PRIRONOR.DaVinci.Database.CharacterSet.Multilanguage }
                };

            // A missing printer model counts as not being PcFarge78Pro, so Multilanguage2 is
            // offered in that case too.
            if (!_printerModel.HasValue || _printerModel.Value != PrinterModel.PcFarge78Pro)
            {
                selections.Add(ValueTranslator.Translate(PRIRONOR.DaVinci.Database.CharacterSet.Multilanguage2), PRIRONOR.DaVinci.Database.CharacterSet.Multilanguage2);
            }

            this.ShowSelection(LocalizationHelper.Translate("{SystemSettingsPrinterSettingsViewCharacterSet}"), selections.Keys,
                    _characterSet.HasValue ? ValueTranslator.Translate(_characterSet.Value) : null,
                (selected, isInputAccepted) =>
                {
                    // Choosing here turns a null character set into a concrete one, which Next
                    // then passes on.
                    _characterSet = selections[selected];
                    CharacterSet = selected;
                    OnPropertyChanged("CharacterSet");
                });
        }

        /// <summary>
        /// The handler does not check IsEndOfLineConfigurable itself.
        /// </summary>
        private void HandleEndOfLineCommand()
        {
            var selections = new System.Collections.Generic.Dictionary<string, EndOfLine>
                {
                    { ValueTranslator.Translate(PRIRONOR.DaVinci.Database.EndOfLine.CrLf), PRIRONOR.DaVinci.Database.EndOfLine.CrLf },
                    { ValueTranslator.Translate(PRIRONOR.DaVinci.Database.EndOfLine.Cr), PRIRONOR.DaVinci.Database.EndOfLine.Cr },
                    { ValueTranslator.Translate(PRIRONOR.DaVinci.Database.EndOfLine.Lf), PRIRONOR.DaVinci.Database.EndOfLine.Lf }
                };

            this.ShowSelection(LocalizationHelper.Translate("{SystemSettingsPrinterSettingsViewLineEnd}"), selections.Keys,
                    _endOfLine.HasValue ? ValueTranslator.Translate(_endOfLine.Value) : null,
                (selected, isInputAccepted) =>
                {
                    _endOfLine = selections[selected];
                    EndOfLine = selected;
                    OnPropertyChanged("EndOfLine");
                });
        }

        #endregion
    }
}
