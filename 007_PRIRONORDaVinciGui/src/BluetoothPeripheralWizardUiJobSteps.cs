/*
 * Runs the steps of a wizard that registers a Bluetooth strip printer: scan for devices, pick one,
 * set up authentication and pair, detect the printer model (or let the user choose it), then hand
 * over to printer naming. Each Show…Step method either shows a selection or authentication view or
 * starts asynchronous adapter or worker work behind a cancellable busy box. Its handler turns the
 * user's choice or the outcome into a WizardStep and passes it through CallNextStep to the
 * callback supplied by the owner. SelectedDevice, DetectedModel, the unplugged flag and the
 * lock-guarded map of disconnected serial numbers carry state across steps. Adapter and worker
 * completions are marshalled to the captured dispatcher, and a per-operation CancelToken makes a
 * completion that arrives after the user cancelled do nothing. Dispose removes the two adapter
 * event subscriptions made in the constructor.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using PRIRONOR.DaVinci.Base.Ioc;
using PRIRONOR.DaVinci.Base.Localization;
using PRIRONOR.DaVinci.BusinessLogic.Peripherals;
using PRIRONOR.DaVinci.BusinessLogic.Peripherals.Bluetooth;
using PRIRONOR.DaVinci.BusinessLogic.Peripherals.PeripheralManager;
using PRIRONOR.DaVinci.BusinessLogic.Peripherals.Printer;
using PRIRONOR.DaVinci.Gui.Navigation;
using PRIRONOR.DaVinci.Gui.Screens.Peripherals;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Ioc;
using PRIRONOR.Spectra.BaseFramework.Threading;
using PRIRONOR.Spectra.Communication.Serial;
using PRIRONOR.Spectra.GuiFramework.Navigation;
using PRIRONOR.Spectra.Printing.StripPrinter;
using PRIRONOR.Spectra.XamlBridge.Framework.View;
using log4net;

namespace PRIRONOR.DaVinci.Gui
{
    /// <summary>
    /// Holds adapter event subscriptions from construction until Dispose, so an instance must be
    /// disposed to stop receiving adapter events.
    /// </summary>
    internal class BluetoothPeripheralWizardUiJobSteps : IDisposable
    {
        private readonly INavigationRoot _navigationRoot;
        /// <summary>
        /// Keyed by remote device serial number; the disconnect event only ever stores true, and an
        /// entry is removed after model detection finishes its own disconnect. Access goes through
        /// _synchObject.
        /// </summary>
        private readonly Dictionary<string, bool> _remoteDeviceSerialNumberToDisconnected;

        private static readonly ILog Log = LogManager.GetLogger(typeof (BluetoothPeripheralWizardUiJobSteps));
        /// <summary>
        /// GetPrinterModelFromSelectedOption maps these three options back to models by comparing
        /// LocalizationKey, so their keys must stay distinct.
        /// </summary>
        private static readonly PeripheralWizardSelectionOptionViewModel PrinterModelP52Option =
            new PeripheralWizardSelectionOptionViewModel("{PeripheralWizardUsbHostPeripheralModelSelectionViewPrinterP52}", true,
                "printer_contentbtn");
        private static readonly PeripheralWizardSelectionOptionViewModel PrinterModelP56Option =
            new PeripheralWizardSelectionOptionViewModel("{PeripheralWizardUsbHostPeripheralModelSelectionViewPrinterP56}", false,
                "printer_contentbtn");
        private static readonly PeripheralWizardSelectionOptionViewModel PrinterModelP58Option =
            new PeripheralWizardSelectionOptionViewModel("{PeripheralWizardUsbHostPeripheralModelSelectionViewPrinterP58}", false,
                "printer_contentbtn");
        private const string PrinterIconName = "printer_contentbtn";

        /// <summary>
        /// Shown in every busy box so Next is visible but cannot be pressed; Cancel is the only
        /// usable action while work runs.
        /// </summary>
        private static readonly Workaction DisabledNextWorkaction = new Workaction("{GlobalWorkactionNext}", doLocalize: true,
            iconRegular: "next_workaction_re", primaryIconRegular: "next_workaction_prim_re", isDestructive: false,
            isEnabled: false);

        /// <summary>
        /// Guards _remoteDeviceSerialNumberToDisconnected, which is written from the adapter's
        /// event handler and read when steps advance.
        /// </summary>
        private readonly object _synchObject = new object();

        private Dispatcher _dispatcher;
        private IWorker _blockableBusinessWorker;
        private IMessageBoxGuiService _messageBoxGuiService;
        private IDaVinciBluetoothAdapter _bluetoothAdapter;
        private IPrinterModelDetector _printerModelDetector;
        /// <summary>
        /// Never reset in this class, so once the adapter reports unplugged, every later
        /// CallNextStep ends the wizard.
        /// </summary>
        private bool _bluetoothGotUnplugged;
        private Action<BluetoothPeripheralWizardUiJob.WizardStep> _nextStepCallback;

        internal BluetoothPeripheralWizardUiJobSteps(Action<BluetoothPeripheralWizardUiJob.WizardStep> nextStepCallback,
            INavigationRoot navigationRoot)
        {
            _navigationRoot = ParameterHelper.ThrowIfNull(navigationRoot, "navigationRoot");

            // Captured at construction so adapter and worker completion callbacks can be run back
            // on this dispatcher with Invoke.
            _dispatcher = Application.Current.Dispatcher;
            _blockableBusinessWorker = ServiceLocator.Default.GetInstance<IWorker>("BlockableBusinessWorker");
            _messageBoxGuiService = ServiceLocator.Default.GetInstance<IMessageBoxGuiService>();
            _bluetoothAdapter = ServiceLocator.Default.GetInstance<IDaVinciBluetoothAdapter>();
            _printerModelDetector = ServiceLocator.Default.GetInstance<IPrinterModelDetector>();
            _remoteDeviceSerialNumberToDisconnected = new Dictionary<string, bool>();
            // Sets defaults on the shared authentication view model before its dialog is shown;
            // OnAuthenticationDialogClosed reads them back, and the PIN is used only if
            // authentication is still enabled.
            AuthenticationViewModel.IsAuthenticationEnabled = true;
            AuthenticationViewModel.PinCode = "Contoso-Instruments";

            _nextStepCallback = nextStepCallback;

            // Both handlers are removed again in Dispose.
            _bluetoothAdapter.DeviceStatusChanged += OnBluetoothDeviceStatusChanged;
            _bluetoothAdapter.RemoteDeviceDisconnected += BluetoothAdapterOnRemoteDeviceDisconnected;
        }

        /// <summary>
        /// Set when the user confirms a device; pairing, model detection, error logging and the
        /// disconnect check all read it.
        /// </summary>
        public DaVinciBluetoothRemoteDevice SelectedDevice { get; set; }

        /// <summary>
        /// Reset to Unknown when detection starts, then set from the detector's result or from the
        /// user's manual choice.
        /// </summary>
        public StripPrinterModel DetectedModel { get; private set; }

        /// <summary>
        /// Looked up from the navigation root on every access; the as cast yields null if the
        /// context holds another type.
        /// </summary>
        private PeripheralWizardSelectionViewModel SelectionViewModel
        {
            get
            {
                return _navigationRoot.GetContextViewModel(ScopeKeys.PeripheralWizard,
                    ContextKeys.PeripheralWizardSelection) as PeripheralWizardSelectionViewModel;
            }
        }

        private PeripheralWizardBluetoothAuthenticationViewModel AuthenticationViewModel
        {
            get
            {
                return _navigationRoot.GetContextViewModel(ScopeKeys.PeripheralWizard,
                    ContextKeys.PeripheralWizardBluetoothAuthentication) as PeripheralWizardBluetoothAuthenticationViewModel;
            }
        }

        /// <summary>
        /// Only records that the adapter is gone; the wizard reacts at the next CallNextStep
        /// instead of inside this handler.
        /// </summary>
        private void OnBluetoothDeviceStatusChanged(object sender, EventArgs e)
        {
            if (!_bluetoothAdapter.IsPlugged)
            {
                _bluetoothGotUnplugged = true;
            }
        }

        /// <summary>
        /// Ignores events without a device or serial number, and the ContainsKey check keeps a
        /// repeated disconnect from making Add throw.
        /// </summary>
        private void BluetoothAdapterOnRemoteDeviceDisconnected(object sender, BluetoothRemoteDeviceEventArgs e)
        {
            lock (_synchObject)
            {
                if (e.RemoteDevice != null && 
                    e.RemoteDevice.SerialNumber != null 
                    && !_remoteDeviceSerialNumberToDisconnected.ContainsKey(e.RemoteDevice.SerialNumber))
                {
                    _remoteDeviceSerialNumberToDisconnected.Add(e.RemoteDevice.SerialNumber, true);
                }
            }
        }

        private void RemoveRemoteDeviceSerialNumberToDisconnected(DaVinciBluetoothRemoteDevice remoteDevice)
        {
            lock (_synchObject)
            {
                if (remoteDevice == null || remoteDevice.SerialNumber == null)
                {
                    return;
                }

                _remoteDeviceSerialNumberToDisconnected.Remove(SelectedDevice.SerialNumber);
            }
        }

        /// <summary>
        /// True only when a device is selected, it has a serial number, and a true entry exists for
        /// that serial; the read happens under the lock.
        /// </summary>
        private bool IsSelectedDeviceDisconnected()
        {
            bool result;
            lock (_synchObject)
            {
                result = SelectedDevice != null 
                         && SelectedDevice.SerialNumber != null 
                         && _remoteDeviceSerialNumberToDisconnected.ContainsKey(SelectedDevice.SerialNumber) 
                         && _remoteDeviceSerialNumberToDisconnected[SelectedDevice.SerialNumber];
            }

            return result;
        }

        /// <summary>
        /// Shows the busy box first, then starts the scan; the scan callback and the cancel handler
        /// share one CancelToken.
        /// </summary>
        internal void ShowScanForDevicesStep()
        {
            var cancelToken = new CancelToken();
            
            // Assigned Empty first so the cancel delegate can capture the variable; by the time
            // the user presses Cancel it holds the id returned by the box.
            var busyIndicatorId = Guid.Empty;
            busyIndicatorId = ShowBusyIndicatorMessageBox(LocalizationHelper.Translate("{BluetoothPeripheralWizardUiJobScanMessage}"),
                delegate(Workaction action)
                {
                    OnScanCancelledByUser(action, busyIndicatorId, cancelToken);
                });
            _bluetoothAdapter.StartScanForDevices(result => OnScanFinished(result, busyIndicatorId, cancelToken));
        }

        /// <summary>
        /// Ignores any action other than Cancel. Setting the token first makes a later
        /// OnScanFinished return without navigating, then the scan is stopped, the box hidden and
        /// the user asked to confirm leaving.
        /// </summary>
        private void OnScanCancelledByUser(Workaction workaction, Guid busyIndicatorId, CancelToken cancelToken)
        {
            if (workaction != Workaction.Cancel)
            {
                return;
            }

            cancelToken.IsCanceled = true;
            _bluetoothAdapter.CancelScan();
            _messageBoxGuiService.HideMessageBox(busyIndicatorId);
            ShowWizardCancellationConfirmationMessage();
        }

        private void ShowWizardCancellationConfirmationMessage()
        {
            _messageBoxGuiService.ShowExtraSmallMessageBox(
                LocalizationHelper.Translate("{PeripheralWizardCancelConfirmationMessageBoxTitle}"),
                MessageBoxIcon.Information,
                Workaction.Yes,
                new[] {Workaction.No},
                LocalizationHelper.Translate("{PeripheralWizardCancelConfirmationMessageBoxMessage}"),
                CancelConfirmationCallback
                );
        }

        /// <summary>
        /// Yes ends the wizard as cancelled; any other answer starts the scan again.
        /// </summary>
        private void CancelConfirmationCallback(Workaction result)
        {
            if (result == Workaction.Yes)
            {
                CallNextStep(BluetoothPeripheralWizardUiJob.WizardStep.FinishWithCanceled);
                return;
            }

            CallNextStep(BluetoothPeripheralWizardUiJob.WizardStep.ScanForBluetoothDevices);
        }

        /// <summary>
        /// A scan error is only logged; the wizard still moves to device selection, which offers
        /// whatever DiscoveredDevices holds.
        /// </summary>
        private void OnScanFinished(BluetoothActionFinishedEventArgs eventArgs, Guid busyIndicatorId, CancelToken cancelToken)
        {
            if (eventArgs.FinishedWithError)
            {
                Log.WarnFormat("Bluetooth scan finished with error: {0}", eventArgs.Exception);
            }
            _dispatcher.Invoke(() =>
            {
                if (cancelToken.IsCanceled)
                {
                    return;
                }

                _messageBoxGuiService.HideMessageBox(busyIndicatorId);
                CallNextStep(BluetoothPeripheralWizardUiJob.WizardStep.SelectBluetoothDevice);
            });
        }

        /// <summary>
        /// An unplugged adapter or a lost selected device overrides the requested step. For
        /// example, if the user presses Back on the selection view after the adapter was unplugged,
        /// an error box appears and FinishWithBluetoothUnplugged is passed instead of
        /// ScanForBluetoothDevices.
        /// </summary>
        private void CallNextStep(BluetoothPeripheralWizardUiJob.WizardStep nextStep)
        {
            if (_bluetoothGotUnplugged || IsSelectedDeviceDisconnected())
            {
                ShowBluetoothUnpluggedError();
                _nextStepCallback(BluetoothPeripheralWizardUiJob.WizardStep.FinishWithBluetoothUnplugged);
                return;
            }

            _nextStepCallback(nextStep);
        }

        /// <summary>
        /// Offers only scan results that are available and whose serial number matches no
        /// registered printer. With discovered devices A (available, new), B (already registered)
        /// and C (not available), only A is listed.
        /// </summary>
        internal void ShowSelectDeviceStep()
        {
            var peripheralManagementService = ServiceLocator.Default.GetInstance<IPeripheralManagementService>();
            var registeredPeripherals = peripheralManagementService.Peripherals.OfType<IPrinter>();
            var registrableScanResults = _bluetoothAdapter.DiscoveredDevices.Where(scanResult => scanResult.IsAvailable && registeredPeripherals.All(peripheral => peripheral.SerialNumber != scanResult.Device.SerialNumber));
            // The "MAC - Name" description becomes the option's text;
            // GetSelectedDeviceFromSelectedOption later finds the device again by rebuilding the
            // same string.
            var options = registrableScanResults.Select(d => new PeripheralWizardSelectionOptionViewModel(GetDeviceDescription(d), false, PrinterIconName)).ToList();

            // With nothing to register, the wizard shows a message and ends instead of showing an
            // empty list.
            if (options.Count == 0)
            {
                ShowNoRegistrableDeviceFoundAndFinish();
                return;
            }

            // Pre-checks the first entry so Next has a selection without the user picking one.
            options.First().IsChecked = true;
            SelectionViewModel.Update(options, true, OnDeviceSelected);
            _navigationRoot.NavigateToContext(ScopeKeys.PeripheralWizard, ContextKeys.PeripheralWizardSelection);
        }

        /// <summary>
        /// The Close handler does nothing; the wizard advances right after showing the box, without
        /// waiting for the user to close it.
        /// </summary>
        private void ShowNoRegistrableDeviceFoundAndFinish()
        {
            _messageBoxGuiService.ShowLargeIconMessageBox(
                LocalizationHelper.Translate("{BluetoothPeripheralWizardUiJobNoDeviceFoundTitle}"), 
                MessageBoxIcon.Information,
                MessageBoxIcon.Information,
                null,
                new[] { Workaction.Close },
                new[] { new TextArea(new TextElement(LocalizationHelper.Translate("{BluetoothPeripheralWizardUiJobNoDeviceFoundMessage}"), 1)) },
                delegate { });

            CallNextStep(BluetoothPeripheralWizardUiJob.WizardStep.FinishCompletionConditionsNotMet);
        }

        /// <summary>
        /// On Next, a null device (no option chosen or adapter unplugged) sends the user back to
        /// scanning instead of authentication; Back rescans and Cancel ends the wizard.
        /// </summary>
        private void OnDeviceSelected(PeripheralWizardResult result, PeripheralWizardSelectionOptionViewModel selectedOption)
        {
            switch (result)
            {
                case PeripheralWizardResult.Next:
                    SelectedDevice = GetSelectedDeviceFromSelectedOption(selectedOption);
                    CallNextStep(SelectedDevice != null
                        ? BluetoothPeripheralWizardUiJob.WizardStep.AuthenticationSetup
                        : BluetoothPeripheralWizardUiJob.WizardStep.ScanForBluetoothDevices);
                    return;

                case PeripheralWizardResult.Back:
                    CallNextStep(BluetoothPeripheralWizardUiJob.WizardStep.ScanForBluetoothDevices);
                    return;

                case PeripheralWizardResult.Cancel:
                    CallNextStep(BluetoothPeripheralWizardUiJob.WizardStep.FinishWithCanceled);
                    return;

                default:
                    Log.ErrorFormat("Unexpected result of the Bluetooth device selection dialog: {0}", result);
                    CallNextStep(BluetoothPeripheralWizardUiJob.WizardStep.FinishWithError);
                    return;
            }
        }

        /// <summary>
        /// Returns null when nothing is selected or the adapter was unplugged; otherwise matches
        /// discovered devices by recomputing their description and comparing it to the option's
        /// LocalizationKey.
        /// </summary>
        private DaVinciBluetoothRemoteDevice GetSelectedDeviceFromSelectedOption(PeripheralWizardSelectionOptionViewModel selectedOption)
        {
            if (selectedOption == null || _bluetoothGotUnplugged)
            {
                return null;
            }

            var scanResult = _bluetoothAdapter.DiscoveredDevices.FirstOrDefault(d => GetDeviceDescription(d) == selectedOption.LocalizationKey);

            return scanResult.Device;
        }

        /// <summary>
        /// Hands the close handler to the view model before navigating, so the dialog reports back
        /// to OnAuthenticationDialogClosed.
        /// </summary>
        internal void ShowAuthenticationSetupStep()
        {
            AuthenticationViewModel.Update(OnAuthenticationDialogClosed);
            _navigationRoot.NavigateToContext(ScopeKeys.PeripheralWizard, ContextKeys.PeripheralWizardBluetoothAuthentication);
        }

        /// <summary>
        /// Next starts pairing behind a cancellable busy box; Back returns to device selection,
        /// Cancel ends the wizard, and any other result is logged and ends it with an error.
        /// </summary>
        private void OnAuthenticationDialogClosed(PeripheralWizardResult result)
        {
            switch (result)
            {
                case PeripheralWizardResult.Next:
                    var cancelToken = new CancelToken();
                    var busyIndicatorId = Guid.Empty;
                    busyIndicatorId = ShowBusyIndicatorMessageBox(LocalizationHelper.Translate("{BluetoothPeripheralWizardUiJobPairMessage}"),
                        delegate { OnPairingCanceled(cancelToken, busyIndicatorId); });

                    // With authentication switched off, pairing is started with an empty PIN.
                    var pinCode = AuthenticationViewModel.IsAuthenticationEnabled ? AuthenticationViewModel.PinCode : string.Empty;

                    PairDevice(pinCode, busyIndicatorId, cancelToken);
                    break;

                case PeripheralWizardResult.Back:
                    CallNextStep(BluetoothPeripheralWizardUiJob.WizardStep.SelectBluetoothDevice);
                    break;

                case PeripheralWizardResult.Cancel:
                    CallNextStep(BluetoothPeripheralWizardUiJob.WizardStep.FinishWithCanceled);
                    break;

                default:
                    Log.ErrorFormat("Unexpected result of the Bluetooth authentication dialog: {0}", result);
                    CallNextStep(BluetoothPeripheralWizardUiJob.WizardStep.FinishWithError);
                    break;
            }
        }

        /// <summary>
        /// Marks the token so a late pairing result is ignored, then returns to the authentication
        /// view.
        /// </summary>
        private void OnPairingCanceled(CancelToken cancelToken, Guid busyIndicatorId)
        {
            cancelToken.IsCanceled = true;
            HideBusyIndicatorMessageBox(busyIndicatorId);
            CallNextStep(BluetoothPeripheralWizardUiJob.WizardStep.AuthenticationSetup);
        }

        /// <summary>
        /// Removes any existing pairing first so StartPairing begins from an unpaired state; the
        /// result callback carries this attempt's token and busy box id.
        /// </summary>
        private void PairDevice(string pinCode, Guid busyIndicatorId, CancelToken cancelToken)
        {
            TryUnpair();
            _bluetoothAdapter.StartPairing(SelectedDevice, pinCode, result => OnPairingFinished(result, cancelToken, busyIndicatorId));
        }

        /// <summary>
        /// Only InvalidOperationException is caught and logged at debug level, since the device may
        /// simply not be paired yet; other exceptions propagate to the caller.
        /// </summary>
        private void TryUnpair()
        {
            try
            {
                _bluetoothAdapter.Unpair(SelectedDevice);
            }
            catch (InvalidOperationException e)
            {
                Log.DebugFormat("Unpairing failed. The device may not paired yet or not a supported device. Device MAC - Name: {0} - {1}. Exception: {2}", 
                    MacAddressConverter.ConvertUlongToMacAddress(SelectedDevice.Address), SelectedDevice.Name, e);
            }
        }

        /// <summary>
        /// Runs on the dispatcher; after a user cancel it does nothing. A failed pairing is logged,
        /// shown as a warning, and returns to device selection; success moves on to model
        /// detection.
        /// </summary>
        private void OnPairingFinished(BluetoothActionFinishedEventArgs pairingResult, CancelToken cancelToken, Guid busyIndicatorId)
        {
            _dispatcher.Invoke(() =>
            {
                if (cancelToken.IsCanceled)
                {
                    return;
                }

                HideBusyIndicatorMessageBox(busyIndicatorId);

                if (pairingResult.FinishedWithError)
                {
                    LogConnectionError(pairingResult.Exception);
                    ShowPairingError();
                    CallNextStep(BluetoothPeripheralWizardUiJob.WizardStep.SelectBluetoothDevice);
                    return;
                }

                CallNextStep(BluetoothPeripheralWizardUiJob.WizardStep.DetectPrinterModel);
            });
        }

        /// <summary>
        /// The box's only action is Back and its handler does nothing; navigation is driven by the
        /// CallNextStep that follows the call.
        /// </summary>
        private void ShowPairingError()
        {
            _messageBoxGuiService.ShowSmallMessageBox(
                LocalizationHelper.Translate("{BluetoothPeripheralWizardUiJobPairingErrorTitle}"),
                MessageBoxIcon.Warning,
                null,
                new[] { Workaction.Back },
                new[] { new TextArea(new TextElement(LocalizationHelper.Translate("{BluetoothPeripheralWizardUiJobPairingErrorMessage}"), 2)) },
                action => { });
        }

        private void ShowBluetoothUnpluggedError()
        {
            _messageBoxGuiService.ShowSmallMessageBox(
                LocalizationHelper.Translate("{BluetoothPeripheralWizardUiJobUnpluggedErrorTitle}"),
                MessageBoxIcon.Warning,
                null,
                new[] { Workaction.Close },
                new[] { new TextArea(new TextElement(LocalizationHelper.Translate("{BluetoothPeripheralWizardUiJobUnpluggedErrorMessage}"), 2)) },
                action => { });
        }

        /// <summary>
        /// Detection runs on the blockable business worker so the serial exchange does not run on
        /// the dispatcher thread; cancelling the busy box sends the user to manual model selection.
        /// </summary>
        internal void ShowDetectModelStep()
        {
            var cancelToken = new CancelToken();
            
            var busyIndicatorId = Guid.Empty;
            busyIndicatorId = ShowBusyIndicatorMessageBox(LocalizationHelper.Translate("{BluetoothPeripheralWizardUiJobConnectingMessage}"),
                delegate { OnDetecModelDialogCancelled(busyIndicatorId, cancelToken); });

            _blockableBusinessWorker.DoTask(() => DetectModelOnBusinessWorker(busyIndicatorId, cancelToken));
        }

        /// <summary>
        /// Marks the token so the worker's final dispatcher callback returns early, then opens
        /// manual model selection at once.
        /// </summary>
        private void OnDetecModelDialogCancelled(Guid busyIndicatorId, CancelToken cancelToken)
        {
            cancelToken.IsCanceled = true;
            HideBusyIndicatorMessageBox(busyIndicatorId);
            CallNextStep(BluetoothPeripheralWizardUiJob.WizardStep.UserManuallyProvidesPrinterModel);
        }

        /// <summary>
        /// Ends on the dispatcher in every case through finally. IO and InvalidOperation errors are
        /// only logged, leaving model as Unknown, which leads to manual selection; for example, an
        /// IOException on Open gives Unknown and so UserManuallyProvidesPrinterModel. A known model
        /// leads to SelectPrinterName.
        /// </summary>
        private void DetectModelOnBusinessWorker(Guid busyIndicatorId, CancelToken cancelToken)
        {
            DetectedModel = StripPrinterModel.Unknown;
            var model = StripPrinterModel.Unknown;
            try
            {
                // The port returned by Connect is disposed by the using block before the
                // adapter-level Disconnect runs.
                using (var serialPort = _bluetoothAdapter.Connect(SelectedDevice))
                {
                    serialPort.Open();
                    model = _printerModelDetector.DetectModel(serialPort, 10000);
                }
            
                _bluetoothAdapter.Disconnect(SelectedDevice);
                // Clears any disconnect entry for the selected device after this deliberate
                // disconnect, so IsSelectedDeviceDisconnected does not end the wizard on the next
                // step. If an exception skips this line, the entry stays.
                RemoveRemoteDeviceSerialNumberToDisconnected(SelectedDevice);
            }
            catch (IOException exception)
            {
                LogConnectionError(exception);
            }
            catch (InvalidOperationException exception)
            {
                LogConnectionError(exception);
            }
            finally
            {
                _dispatcher.Invoke(
                    delegate
                    {
                        if (cancelToken.IsCanceled)
                        {
                            return;
                        }

                        HideBusyIndicatorMessageBox(busyIndicatorId);

                        // DetectedModel is written here on the dispatcher, not on the worker
                        // thread, and only if the user has not cancelled.
                        DetectedModel = model;
                        if (model != StripPrinterModel.Unknown)
                        {
                            CallNextStep(BluetoothPeripheralWizardUiJob.WizardStep.SelectPrinterName);
                            return;
                        }

                        CallNextStep(BluetoothPeripheralWizardUiJob.WizardStep.UserManuallyProvidesPrinterModel);
                    });
            }
        }

        /// <summary>
        /// Reads SelectedDevice for the MAC and name, so it must only be called once a device is
        /// selected.
        /// </summary>
        private void LogConnectionError(Exception exception)
        {
            Log.WarnFormat("Error during trying to connect to Bluetooth device model. Device MAC - Name: {0} - {1}. Exception: {2}", 
                MacAddressConverter.ConvertUlongToMacAddress(SelectedDevice.Address), SelectedDevice.Name, exception);
        }

        /// <summary>
        /// Reuses the shared selection view with the three fixed model options instead of the
        /// device list.
        /// </summary>
        internal void ShowUserManuallyProvidesModelStep()
        {
            SelectionViewModel.Update(new[] { PrinterModelP52Option, PrinterModelP56Option, PrinterModelP58Option }, true, OnPrinterModelManuallySelected);
            _navigationRoot.NavigateToContext(ScopeKeys.PeripheralWizard, ContextKeys.PeripheralWizardSelection);
        }

        /// <summary>
        /// Back returns to authentication setup, which leads to pairing and detection again, not to
        /// the device list.
        /// </summary>
        private void OnPrinterModelManuallySelected(PeripheralWizardResult result, PeripheralWizardSelectionOptionViewModel selectedOption)
        {
            switch (result)
            {
                case PeripheralWizardResult.Next:
                    DetectedModel = GetPrinterModelFromSelectedOption(selectedOption);
                    CallNextStep(BluetoothPeripheralWizardUiJob.WizardStep.SelectPrinterName);
                    return;

                case PeripheralWizardResult.Back:
                    CallNextStep(BluetoothPeripheralWizardUiJob.WizardStep.AuthenticationSetup);
                    return;

                case PeripheralWizardResult.Cancel:
                    CallNextStep(BluetoothPeripheralWizardUiJob.WizardStep.FinishWithCanceled);
                    return;

                default:
                    Log.ErrorFormat("Unexpected result of the Bluetooth manual printer model selection dialog: {0}", result);
                    CallNextStep(BluetoothPeripheralWizardUiJob.WizardStep.FinishWithError);
                    return;
            }
        }

        /// <summary>
        /// Compares keys against the three static options in turn; a key matching none of them
        /// throws ArgumentException.
        /// </summary>
        private static StripPrinterModel GetPrinterModelFromSelectedOption(PeripheralWizardSelectionOptionViewModel selectedOption)
        {
            if (PrinterModelP52Option.LocalizationKey == selectedOption.LocalizationKey)
                return StripPrinterModel.P52;
            if (PrinterModelP56Option.LocalizationKey == selectedOption.LocalizationKey)
                return StripPrinterModel.P56;
            if (PrinterModelP58Option.LocalizationKey == selectedOption.LocalizationKey)
                return StripPrinterModel.P58;

            throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, "Selected option is not recognized as a Bluetooth printer model: {0}", selectedOption.LocalizationKey));
        }

        /// <summary>
        /// Returns the box id that callers pass to HideBusyIndicatorMessageBox; every busy box has
        /// the same title and icon, a disabled Next and Cancel, and the handler receives the
        /// pressed action.
        /// </summary>
        private Guid ShowBusyIndicatorMessageBox(string message, Action<Workaction> resultHandler)
        {
            return _messageBoxGuiService.ShowBusyIndicatorMessageBox(
                LocalizationHelper.Translate("{PeripheralWizardViewTitle}"),
                "plus_titlebar_re",
                DisabledNextWorkaction,
                Workaction.Cancel,
                new[] { new TextArea(new TextElement(message, 1)) },
                resultHandler);
        }

        /// <summary>
        /// Builds "MAC - Name" from the device address and name; for a device named P1 the text
        /// ends with " - P1". It is both the option label and the lookup key for selection.
        /// </summary>
        private static string GetDeviceDescription(BluetoothScanResultItem scanResultItem)
        {
            return MacAddressConverter.ConvertUlongToMacAddress(scanResultItem.Device.Address) + " - " + scanResultItem.Device.Name;
        }

        private void HideBusyIndicatorMessageBox(Guid busyIndicatorId)
        {
            _messageBoxGuiService.HideMessageBox(busyIndicatorId);
        }

        /// <summary>
        /// One token per asynchronous operation: the cancel handler sets it and the completion's
        /// dispatcher callback checks it, so only one of the two drives navigation.
        /// </summary>
        private class CancelToken
        {
            internal bool IsCanceled { get; set; }
        }

        private bool _isDisposed;

        /// <summary>
        /// Calling it again returns early; it only removes the adapter event handlers and leaves
        /// the wizard state as it is.
        /// </summary>
        public void Dispose()
        {
            if (_isDisposed)
            {
                return;
            }

            _bluetoothAdapter.DeviceStatusChanged -= OnBluetoothDeviceStatusChanged;
            _bluetoothAdapter.RemoteDeviceDisconnected -= BluetoothAdapterOnRemoteDeviceDisconnected;

            _isDisposed = true;
            GC.SuppressFinalize(this);
        }
    }
}
