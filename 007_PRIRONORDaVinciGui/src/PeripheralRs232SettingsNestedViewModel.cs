/*
 * Keeps an editable copy of one serial peripheral's baud rate, mode, stop bits and handshake, each
 * held as a typed field plus a display string. Each of the four commands opens a selection list
 * from the located selection service. Picking a different entry updates the field and its string,
 * then reports the change through OnSettingChanged. ApplyChanges writes all four fields to the
 * peripheral, saves and reconnects. Reload and the constructor re-read the peripheral through
 * ReloadAll, which runs on the captured dispatcher and posts itself there when called from another
 * thread.
 */
using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO.Ports;
using PRIRONOR.DaVinci.BusinessLogic;
using PRIRONOR.DaVinci.BusinessLogic.Helpers;
using PRIRONOR.DaVinci.BusinessLogic.Peripherals;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Ioc;
using PRIRONOR.Spectra.GuiFramework.Navigation;
using PRIRONOR.DaVinci.Base.Localization;
using PRIRONOR.DaVinci.Base.Ioc;
using PRIRONOR.Spectra.XamlBridge.Framework.Base;
using PRIRONOR.Spectra.XamlBridge.Framework.Input;
using PRIRONOR.Spectra.XamlBridge.Framework.Mvvm;
using PRIRONOR.Spectra.XamlBridge.Framework.View;

namespace PRIRONOR.DaVinci.Gui
{
    /// <summary>
    /// Represents a view model for the rs232 settings for a certain RS232
    /// peripheral device.
    /// </summary>
    [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "Rs")] 
    public class PeripheralRs232SettingsNestedViewModel : NestedSettingsViewModelBase
    {
        /// <summary>
        /// Shared by all instances and filled once in the static constructor; the constructor hands
        /// it to the base class.
        /// </summary>
        private static readonly ITypeDescriptor<PeripheralRs232SettingsNestedViewModel> TypeDescriptor;
        /// <summary>
        /// Captured in the constructor; ReloadAll uses it to decide whether it may touch the
        /// properties directly or must post itself.
        /// </summary>
        private readonly Dispatcher _dispatcher;
        /// <summary>
        /// The typed fields hold the pending selection, which can differ from the peripheral until
        /// ApplyChanges writes them back; the string properties below are their display forms.
        /// </summary>
        private int _baudrate;
        private Rs232Mode _rs232Mode;
        private StopBits _stopBits;
        private Handshake _handshake;

        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
        static PeripheralRs232SettingsNestedViewModel()
        {
            // The registered names are the same strings the handlers pass to OnSettingChanged, so
            // each display string and its command are reachable by name.
            TypeDescriptor = GetTypeDescriptor<PeripheralRs232SettingsNestedViewModel>();
            TypeDescriptor.MapProperty("Handshake", model => model.Handshake);
            TypeDescriptor.MapProperty("StopBits", model => model.StopBits);
            TypeDescriptor.MapProperty("Rs232Mode", model => model.Rs232Mode);
            TypeDescriptor.MapProperty("Baudrate", model => model.Baudrate);
            TypeDescriptor.MapProperty("HandshakeCommand", model => model.HandshakeCommand);
            TypeDescriptor.MapProperty("StopBitsCommand", model => model.StopBitsCommand);
            TypeDescriptor.MapProperty("Rs232ModeCommand", model => model.Rs232ModeCommand);
            TypeDescriptor.MapProperty("BaudrateCommand", model => model.BaudrateCommand);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PeripheralRs232SettingsNestedViewModel"/> class.
        /// </summary>
        /// <param name="peripheral">The peripheral.</param>
        /// <param name="navigationRoot">The navigation root.</param>
		[SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
        public PeripheralRs232SettingsNestedViewModel(IRs232Peripheral peripheral, INavigationRoot navigationRoot)
            : base(TypeDescriptor, navigationRoot)
        {
            // Checked first, because ReloadAll at the end of the constructor reads every setting
            // from the peripheral.
            ParameterHelper.ThrowIfNull(peripheral, "peripheral");

            Peripheral = peripheral;
            // Must be assigned before ReloadAll runs, since ReloadAll calls CheckAccess on it.
            _dispatcher = Application.Current.Dispatcher;

            // The commands have no can-execute condition, so each one opens its selection list
            // whenever invoked.
            BaudrateCommand = new RelayCommand(HandleBaudrateCommand);
            Rs232ModeCommand = new RelayCommand(HandleRs232ModeCommand);
            StopBitsCommand = new RelayCommand(HandleStopBitsCommand);
            HandshakeCommand = new RelayCommand(HandleHandshakeCommand);

            // When the instance is built on the dispatcher thread, the fields and strings are
            // filled right away. Otherwise loading is queued, and the properties keep their
            // default values until the queued call runs.
            ReloadAll();
        }

        /// <summary>
        /// Gets the peripheral.
        /// </summary>
        /// <value>The peripheral.</value>
        public IRs232Peripheral Peripheral { get; private set; }

        /// <summary>
        /// Gets the baudrate.
        /// </summary>
        /// <value>The baudrate.</value>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Baudrate")] 
        public string Baudrate { get; private set; }

        /// <summary>
        /// Gets the rs232 mode.
        /// </summary>
        /// <value>The Rs232 mode.</value>
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "Rs")] 
        public string Rs232Mode { get; private set; }

        /// <summary>
        /// Gets the stop bits.
        /// </summary>
        /// <value>The stop bits.</value>
        public string StopBits { get; private set; }

        /// <summary>
        /// Gets the handshake.
        /// </summary>
        /// <value>The handshake.</value>
        public string Handshake { get; private set; }

        /// <summary>
        /// Gets the baudrate command.
        /// </summary>
        /// <value>The baudrate command.</value>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Baudrate")] 
        public ICommand BaudrateCommand { get; private set; }

        /// <summary>
        /// Gets the rs232 mode command.
        /// </summary>
        /// <value>The Rs232 mode command.</value>
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "Rs")] 
        public ICommand Rs232ModeCommand { get; private set; }

        /// <summary>
        /// Gets the stop bits command.
        /// </summary>
        /// <value>The stop bits command.</value>
        public ICommand StopBitsCommand { get; private set; }

        /// <summary>
        /// Gets the handshake command.
        /// </summary>
        /// <value>The handshake command.</value>
        public ICommand HandshakeCommand { get; private set; }

        /// <summary>
        /// Applies the changes.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "BL rethrows a generic exception")]
        protected override void ApplyChanges()
        {
            // All four values are set before Save, so one save stores the whole set. Reconnect
            // comes only after the values are stored.
            Peripheral.Baudrate = _baudrate;
            Peripheral.Mode = _rs232Mode;
            Peripheral.Handshake = _handshake;
            Peripheral.StopBits = _stopBits;

            Peripheral.Save();
            Peripheral.Reconnect();
        }

        /// <summary>
        /// Reloads the current page.
        /// </summary>
        protected override void Reload()
        {
            // Overwrites the pending fields from the peripheral, which discards any selection not
            // yet applied.
            ReloadAll();
        }

        private void HandleBaudrateCommand()
        {
            // Keys are the shown texts and values the rates. The current rate is passed below in
            // the same invariant format, so 9600 becomes "9600" and matches its key.
            var selections = new Dictionary<string, int>
                {
                    {"600", 600},
                    {"1200", 1200},
                    {"2400", 2400},
                    {"4800", 4800},
                    {"9600", 9600},
                    {"19200", 19200},
                    {"38400", 38400},
                    {"57600", 57600},
                    {"115200", 115200}
                };

            // Resolved from the service locator on every invocation rather than stored in a field.
            var selectionService = ServiceLocator.Default.GetInstance<ISelectionService>();

            selectionService.ShowSelection(
                LocalizationHelper.Translate("{SystemSettingsPeripheralRs232ViewContentBaudrate}"),
                selections.Keys,
                _baudrate.ToString(CultureInfo.InvariantCulture),
                (selected, isInputAccepted) =>
                {
                    // Only a different entry counts as a change. With the rate at 9600, picking
                    // "9600" does nothing. Picking "19200" sets the field to 19200 and the text to
                    // "19200", then raises OnSettingChanged. A selected text that is not a key
                    // makes the indexer throw KeyNotFoundException.
                    if (_baudrate != selections[selected])
                    {
                        _baudrate = selections[selected];
                        Baudrate = selected;
                        OnSettingChanged("Baudrate");
                    }
                });
        }

        private void HandleRs232ModeCommand()
        {
            // Keys are the translated mode names. If two modes ever translated to the same text,
            // the collection initializer would throw ArgumentException for the duplicate key.
            var selections = new Dictionary<string, Rs232Mode>
                {
                    {ValueTranslator.Translate(PRIRONOR.DaVinci.BusinessLogic.Peripherals.Rs232Mode.RS232), PRIRONOR.DaVinci.BusinessLogic.Peripherals.Rs232Mode.RS232},
                    {ValueTranslator.Translate(PRIRONOR.DaVinci.BusinessLogic.Peripherals.Rs232Mode.Keyboard), PRIRONOR.DaVinci.BusinessLogic.Peripherals.Rs232Mode.Keyboard},
                    {ValueTranslator.Translate(PRIRONOR.DaVinci.BusinessLogic.Peripherals.Rs232Mode.LibHm), PRIRONOR.DaVinci.BusinessLogic.Peripherals.Rs232Mode.LibHm},
                    {ValueTranslator.Translate(PRIRONOR.DaVinci.BusinessLogic.Peripherals.Rs232Mode.RS232_9Bit), PRIRONOR.DaVinci.BusinessLogic.Peripherals.Rs232Mode.RS232_9Bit}
                };

            var selectionService = ServiceLocator.Default.GetInstance<ISelectionService>();

            // The current mode goes through the same translation as the keys, so the preselected
            // text can match one of them.
            selectionService.ShowSelection(
                LocalizationHelper.Translate("{SystemSettingsPeripheralRs232ViewContentRs232Mode}"),
                selections.Keys,
                ValueTranslator.Translate(_rs232Mode),
                (selected, isInputAccepted) =>
                {
                    if (_rs232Mode != selections[selected])
                    {
                        _rs232Mode = selections[selected];
                        Rs232Mode = selected;
                        OnSettingChanged("Rs232Mode");
                    }
                });
        }

        private void HandleStopBitsCommand()
        {
            // Only One and Two are offered. A peripheral set to another StopBits value still shows
            // its translated text, but no key matches it.
            var selections = new Dictionary<string, StopBits>
                {
                    {ValueTranslator.Translate(System.IO.Ports.StopBits.One), System.IO.Ports.StopBits.One},
                    {ValueTranslator.Translate(System.IO.Ports.StopBits.Two), System.IO.Ports.StopBits.Two}
                };

            var selectionService = ServiceLocator.Default.GetInstance<ISelectionService>();

            selectionService.ShowSelection(
                LocalizationHelper.Translate("{SystemSettingsPeripheralRs232ViewContentStopBits}"),
                selections.Keys,
                ValueTranslator.Translate(_stopBits),
                (selected, isInputAccepted) =>
                {
                    // Same rule as the other handlers: an unchanged pick leaves the field alone
                    // and raises no change notification.
                    if (_stopBits != selections[selected])
                    {
                        _stopBits = selections[selected];
                        StopBits = selected;
                        OnSettingChanged("StopBits");
                    }
                });
        }

        private void HandleHandshakeCommand()
        {
            // Handshake texts come from TranslateEnum, as do the preselection below and the
            // display string in ReloadAll. All three must use the same translator for the texts to
            // match.
            var selections = new Dictionary<string, Handshake>
                {
                    {ValueTranslator.TranslateEnum(System.IO.Ports.Handshake.None), System.IO.Ports.Handshake.None},
                    {ValueTranslator.TranslateEnum(System.IO.Ports.Handshake.RequestToSend), System.IO.Ports.Handshake.RequestToSend},
                    {ValueTranslator.TranslateEnum(System.IO.Ports.Handshake.XOnXOff), System.IO.Ports.Handshake.XOnXOff}
                };

            var selectionService = ServiceLocator.Default.GetInstance<ISelectionService>();

            selectionService.ShowSelection(
                LocalizationHelper.Translate("{SystemSettingsPeripheralRs232ViewContentHandshake}"),
                selections.Keys,
                ValueTranslator.TranslateEnum(_handshake),
                (selected, isInputAccepted) =>
                {
                    // Selecting the entry that is already active keeps the field as it is and does
                    // not mark the page as changed.
                    if (_handshake != selections[selected])
                    {
                        _handshake = selections[selected];
                        Handshake = selected;
                        OnSettingChanged("Handshake");
                    }
                });
        }

        private void ReloadAll()
        {
            // CheckAccess is true only on the dispatcher's own thread. From any other thread the
            // whole reload is posted with BeginInvoke and runs later, not before this call
            // returns.
            if (_dispatcher.CheckAccess())
            {
                // The typed values are read first, and the display strings are then derived from
                // them, so both forms describe the same snapshot.
                _baudrate = Peripheral.Baudrate;
                _rs232Mode = Peripheral.Mode;
                _stopBits = Peripheral.StopBits;
                _handshake = Peripheral.Handshake;

                // Formatted with the invariant culture to match the baud rate keys built in
                // HandleBaudrateCommand.
                Baudrate = _baudrate.ToString(CultureInfo.InvariantCulture);
                Rs232Mode = ValueTranslator.Translate(_rs232Mode);
                StopBits = ValueTranslator.Translate(_stopBits);
                Handshake = ValueTranslator.TranslateEnum(_handshake);
                // A null property name is the conventional signal that every property changed, so
                // one notification refreshes all four display strings.
                OnPropertyChanged(null);
            }
            else
                _dispatcher.BeginInvoke(new Action(ReloadAll));
        }
    }
}
