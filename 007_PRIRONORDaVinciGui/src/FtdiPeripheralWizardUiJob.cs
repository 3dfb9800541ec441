/*
 * Runs a multi-step wizard that turns a newly plugged FTDI USB device into a configured
 * peripheral. ControlWorkflow dispatches on _currentStep to show one step. Each step fills a
 * shared view model with a result callback, and that callback sets _currentStep and calls
 * ControlWorkflow again, so control moves as a chain of callbacks. The USB host path goes
 * connection selection, printer model, name, success. The RS232 path goes connection selection,
 * peripheral type, connection settings, name, success. Peripheral is created at model or type
 * selection, edited by later steps and registered only when the success step is confirmed.
 */
using System;
using System.Linq;
using PRIRONOR.DaVinci.Base;
using PRIRONOR.DaVinci.Base.Ioc;
using PRIRONOR.DaVinci.Base.Localization;
using PRIRONOR.DaVinci.BusinessLogic.Methods;
using PRIRONOR.DaVinci.BusinessLogic.Peripherals;
using PRIRONOR.DaVinci.BusinessLogic.Peripherals.Printer;
using PRIRONOR.DaVinci.BusinessLogic.Peripherals.PassThrough;
using PRIRONOR.DaVinci.BusinessLogic.Settings;
using PRIRONOR.DaVinci.Devices.Peripherals;
using PRIRONOR.DaVinci.Gui.Navigation;
using PRIRONOR.DaVinci.LabXContracts;
using PRIRONOR.Spectra.BaseFramework.Ioc;
using PRIRONOR.Spectra.GuiFramework.Navigation;
using PrinterModel = PRIRONOR.DaVinci.Database.PrinterModel;

namespace PRIRONOR.DaVinci.Gui
{
    public class FtdiPeripheralWizardUiJob : PeripheralWizardUiJob
    {
        /// <summary>
        /// Holds the wizard position that ControlWorkflow reads. Every result handler sets it
        /// before calling ControlWorkflow again.
        /// </summary>
        FtdiPeripheralWizardStep _currentStep;

        /// <summary>
        /// These option view models are static, so all instances of this job share them. Each
        /// Show...Step method replaces them with new instances, and the result handlers match the
        /// user's choice against them by LocalizationKey.
        /// </summary>
        static PeripheralWizardSelectionOptionViewModel _usbHostOption;
        static PeripheralWizardSelectionOptionViewModel _usbRs232Option;
        static PeripheralWizardSelectionOptionViewModel _usbHostPrinterModelP52Option;
        static PeripheralWizardSelectionOptionViewModel _usbHostPrinterModelP56Option;
        static PeripheralWizardSelectionOptionViewModel _usbHostPrinterModelP58Option;
        static PeripheralWizardSelectionOptionViewModel _usbRsTypePrinterOption;
        static PeripheralWizardSelectionOptionViewModel _usbRsTypeSicsClientOption;
        static PeripheralWizardSelectionOptionViewModel _usbRsTypePassThroughOption;
        /// <summary>
        /// Records which branch was taken at connection selection. Back from the name step uses it
        /// to return to the printer model step (true) or to connection settings (false).
        /// </summary>
        static bool _usbHostPathWasSelected;

        /// <summary>
        /// The base receives only the plugged device's serial number. The full event args are kept
        /// because every ConfigurePeripheral call needs their UsbDeviceChangedEventArgs.
        /// </summary>
        public FtdiPeripheralWizardUiJob(FtdiDevicePluggedEventArgs ftdiDeviceArgs, INavigationRoot navigationRoot, IUiJobDisplayConditions uiJobConditions, IWeighingTaskApplicationFacade weighingTaskApplicationFacade) :
            base(ftdiDeviceArgs.UsbDeviceChangedEventArgs.SerialNumber, navigationRoot, uiJobConditions, weighingTaskApplicationFacade)
        {
            FtdiDeviceArgs = ftdiDeviceArgs;
        }

        public FtdiDevicePluggedEventArgs FtdiDeviceArgs { get; private set; }

        /// <summary>
        /// Signals start, then passes the first-step lambda to HandleSystemSettingsPendingChanges
        /// and returns that method's result. The wizard enters PreconditionCheck only if the lambda
        /// is invoked.
        /// </summary>
        protected override bool Start()
        {
            FireStarted();

            var step = HandleSystemSettingsPendingChanges(
                () =>
                {
                    _currentStep = FtdiPeripheralWizardStep.PreconditionCheck;

                    ControlWorkflow();
                    return true;
                });

            return step;
        }

        /// <summary>
        /// Shows the step that _currentStep names, and a value with no case does nothing. It
        /// returns true in every case because failures are reported through Finish and exceptions
        /// inside the steps.
        /// </summary>
        protected override bool ControlWorkflow()
        {
            switch (_currentStep)
            {
                case FtdiPeripheralWizardStep.PreconditionCheck:
                    CheckPreconditions();
                    break;
                case FtdiPeripheralWizardStep.UsbConnectionSelection:
                    ShowUsbConnectionSelectionStep();
                    break;
                case FtdiPeripheralWizardStep.UsbHostPrinterModelSelection:
                    ShowUsbHostPrinterModelSelectionStep();
                    break;
                case FtdiPeripheralWizardStep.UsbRs232PeripheralTypeSelection:
                    ShowUsbRs232PeripheralTypeSelectionStep();
                    break;
                case FtdiPeripheralWizardStep.ConnectionSettings:
                    ShowConnectionSettingsStep();
                    break;
                case FtdiPeripheralWizardStep.PeripheralName:
                    // The name step comes from the base class, and its result returns through the
                    // PeripheralWizardNameStepOnResult override below.
                    ShowNameStep(true);
                    break;
                // The success step's result returns through the
                // PeripheralWizardSuccessStepOnResult override.
                case FtdiPeripheralWizardStep.SuccesssPopup:
                    ShowSuccessStep();
                    break;
            }

            return true;
        }

        void CheckPreconditions()
        {
            // The base check gets a callback that finishes the job with
            // CompletionConditionsNotMet. When it returns false, this method stops and the wizard
            // never leaves PreconditionCheck.
            var preconditionsFulfilled = PeripheralWizardUiJob.CheckPreconditions(() => Finish(JobTerminationReason.CompletionConditionsNotMet));
            if (!preconditionsFulfilled)
            {
                return;
            }

            // This is the only automatic transition that needs no user input.
            _currentStep = FtdiPeripheralWizardStep.UsbConnectionSelection;
            ControlWorkflow();
        }

        void ShowUsbConnectionSelectionStep()
        {
            // The boolean argument is true only for the first option of each step. Options are
            // rebuilt every time the step is shown, so going Back and forth produces fresh
            // instances.
            _usbHostOption = new PeripheralWizardSelectionOptionViewModel("{PeripheralWizardUsbSelectionViewUsbHost}", true, "settings_devices_connectivity_contentbtn");
            _usbRs232Option = new PeripheralWizardSelectionOptionViewModel("{PeripheralWizardUsbSelectionViewUsbRs232}", false, "settings_devices_connectivity_contentbtn");

            var peripheralWizardSelectionViewModel = NavigationRoot.GetContextViewModel(ScopeKeys.PeripheralWizard, ContextKeys.PeripheralWizardSelection) as PeripheralWizardSelectionViewModel;
            // If the context holds no PeripheralWizardSelectionViewModel, nothing is shown and no
            // callback is registered, so the wizard does not advance.
            if (peripheralWizardSelectionViewModel != null)
            {
                // Unlike the later selection steps, this Update overload also passes a translated
                // message. The boolean after the option array is false here but true in the other
                // selection steps.
                peripheralWizardSelectionViewModel.Update(LocalizationHelper.Translate("{PeripheralWizardUsbSelectionViewMessage}"), true, new[] { _usbHostOption, _usbRs232Option }, false, PeripheralWizardUsbConnectionSelectionStepOnResult);
                NavigationRoot.NavigateToContext(ScopeKeys.PeripheralWizard, ContextKeys.PeripheralWizardSelection);
            }
        }

        /// <summary>
        /// Handles the first user choice. It handles only Cancel and Next, so any other result,
        /// Back included, reaches the default branch, ends the job with Error and throws.
        /// </summary>
        void PeripheralWizardUsbConnectionSelectionStepOnResult(PeripheralWizardResult result, PeripheralWizardSelectionOptionViewModel selectedOption)
        {
            switch (result)
            {
                case PeripheralWizardResult.Cancel:
                    WizardCanceled();
                    break;

                case PeripheralWizardResult.Next:
                    // Options are compared by LocalizationKey, not by reference. A selectedOption
                    // therefore matches whenever its key equals that of the option built for this
                    // step.
                    if (selectedOption.LocalizationKey == _usbHostOption.LocalizationKey)
                    {
                        // Remembered for PeripheralWizardNameStepOnResult, because this path skips
                        // the connection settings step.
                        _usbHostPathWasSelected = true;
                        _currentStep = FtdiPeripheralWizardStep.UsbHostPrinterModelSelection;
                        ControlWorkflow();
                    }
                    else if (selectedOption.LocalizationKey == _usbRs232Option.LocalizationKey)
                    {
                        _usbHostPathWasSelected = false;
                        _currentStep = FtdiPeripheralWizardStep.UsbRs232PeripheralTypeSelection;
                        ControlWorkflow();
                    }
                    else
                    {
                        // Finish runs before the throw, so the job is already terminated with
                        // Error when the exception propagates.
                        Finish(JobTerminationReason.Error);
                        throw new InvalidOperationException("Unsupported selection option from peripheral wizard selection view");
                    }

                    break;

                default:
                    Finish(JobTerminationReason.Error);
                    throw new InvalidOperationException("Unsupported peripheral wizard result");
            }
        }

        /// <summary>
        /// Offers the three USB host printer models, each mapped to its own FtdiDevice value in the
        /// result handler.
        /// </summary>
        void ShowUsbHostPrinterModelSelectionStep()
        {
            _usbHostPrinterModelP52Option = new PeripheralWizardSelectionOptionViewModel("{PeripheralWizardUsbHostPeripheralModelSelectionViewPrinterP52}", true, "printer_contentbtn");
            _usbHostPrinterModelP56Option = new PeripheralWizardSelectionOptionViewModel("{PeripheralWizardUsbHostPeripheralModelSelectionViewPrinterP56}", false, "printer_contentbtn");
            _usbHostPrinterModelP58Option = new PeripheralWizardSelectionOptionViewModel("{PeripheralWizardUsbHostPeripheralModelSelectionViewPrinterP58}", false, "printer_contentbtn");

            var peripheralWizardSelectionViewModel = NavigationRoot.GetContextViewModel(ScopeKeys.PeripheralWizard, ContextKeys.PeripheralWizardSelection) as PeripheralWizardSelectionViewModel;
            if (peripheralWizardSelectionViewModel != null)
            {
                peripheralWizardSelectionViewModel.Update(new[] { _usbHostPrinterModelP52Option, _usbHostPrinterModelP56Option, _usbHostPrinterModelP58Option }, true,
                    PeripheralWizardUsbHostPrinterModelSelectionStepOnResult);
                NavigationRoot.NavigateToContext(ScopeKeys.PeripheralWizard, ContextKeys.PeripheralWizardSelection);
            }
        }

        /// <summary>
        /// Creates Peripheral from the chosen printer model. Cancel and Back are handled, and any
        /// other result besides Next finishes the job with Error and throws.
        /// </summary>
        void PeripheralWizardUsbHostPrinterModelSelectionStepOnResult(PeripheralWizardResult result, PeripheralWizardSelectionOptionViewModel selectedOption)
        {
            switch (result)
            {
                case PeripheralWizardResult.Cancel:
                    WizardCanceled();
                    break;
                case PeripheralWizardResult.Back:
                    _currentStep = FtdiPeripheralWizardStep.UsbConnectionSelection;
                    ControlWorkflow();
                    break;
                case PeripheralWizardResult.Next:
                    if (selectedOption.LocalizationKey == _usbHostPrinterModelP52Option.LocalizationKey)
                    {
                        // ConfigurePeripheral builds the peripheral from the plugged device's USB
                        // event args and the FtdiDevice value. Choosing P56 passes
                        // FtdiDevice.UsbHostP56, for example.
                        Peripheral = PeripheralManagementService.ConfigurePeripheral(FtdiDeviceArgs.UsbDeviceChangedEventArgs, FtdiDevice.UsbHostP52);
                    }
                    else if (selectedOption.LocalizationKey == _usbHostPrinterModelP56Option.LocalizationKey)
                    {
                        Peripheral = PeripheralManagementService.ConfigurePeripheral(FtdiDeviceArgs.UsbDeviceChangedEventArgs, FtdiDevice.UsbHostP56);
                    }
                    else if (selectedOption.LocalizationKey == _usbHostPrinterModelP58Option.LocalizationKey)
                    {
                        Peripheral = PeripheralManagementService.ConfigurePeripheral(FtdiDeviceArgs.UsbDeviceChangedEventArgs, FtdiDevice.UsbHostP58);
                    }
                    else
                    {
                        Finish(JobTerminationReason.Error);
                        throw new InvalidOperationException("Unsupported selection option from peripheral wizard selection view");
                    }

                    // A null result from ConfigurePeripheral counts as failure: the job is
                    // finished with Error, then the exception is thrown.
                    if (Peripheral == null)
                    {
                        Finish(JobTerminationReason.Error);
                        throw new InvalidOperationException("Unable to create a peripheral with selected model");
                    }

                    // USB host printers skip the connection settings step and go straight to
                    // naming.
                    _currentStep = FtdiPeripheralWizardStep.PeripheralName;
                    ControlWorkflow();
                    break;

                default:
                    Finish(JobTerminationReason.Error);
                    throw new InvalidOperationException("Unsupported peripheral wizard result");
            }
        }

        /// <summary>
        /// Offers the three RS232 peripheral types: printer, SICS client and pass-through.
        /// </summary>
        void ShowUsbRs232PeripheralTypeSelectionStep()
        {
            _usbRsTypePrinterOption = new PeripheralWizardSelectionOptionViewModel("{PeripheralWizardUsbRs232PeripheralTypeSelectionViewPrinterP42}", true, "printer_contentbtn");
            _usbRsTypeSicsClientOption = new PeripheralWizardSelectionOptionViewModel("{PeripheralWizardUsbRs232PeripheralTypeSelectionViewSicsClient}", false, "server_contentbtn");
            _usbRsTypePassThroughOption = new PeripheralWizardSelectionOptionViewModel("{PeripheralWizardUsbRs232PeripheralTypeSelectionViewPassThrough}", false, "pass_through_contentbtn");

            var peripheralWizardSelectionViewModel = NavigationRoot.GetContextViewModel(ScopeKeys.PeripheralWizard, ContextKeys.PeripheralWizardSelection) as PeripheralWizardSelectionViewModel;
            if (peripheralWizardSelectionViewModel != null)
            {
                peripheralWizardSelectionViewModel.Update(new[] { _usbRsTypePrinterOption, _usbRsTypeSicsClientOption, _usbRsTypePassThroughOption }, true, PeripheralWizardUsbRs232PeripheralTypeSelectionStepOnResult);
                NavigationRoot.NavigateToContext(ScopeKeys.PeripheralWizard, ContextKeys.PeripheralWizardSelection);
            }
        }

        /// <summary>
        /// Creates Peripheral from the chosen RS232 type. The SICS client choice may be refused,
        /// which keeps the wizard on this step.
        /// </summary>
        void PeripheralWizardUsbRs232PeripheralTypeSelectionStepOnResult(PeripheralWizardResult result, PeripheralWizardSelectionOptionViewModel selectedOption)
        {
            switch (result)
            {
                case PeripheralWizardResult.Cancel:
                    WizardCanceled();
                    break;
                case PeripheralWizardResult.Back:
                    _currentStep = FtdiPeripheralWizardStep.UsbConnectionSelection;
                    ControlWorkflow();
                    break;
                case PeripheralWizardResult.Next:
                    if (selectedOption.LocalizationKey == _usbRsTypePrinterOption.LocalizationKey)
                    {
                        Peripheral = PeripheralManagementService.ConfigurePeripheral(FtdiDeviceArgs.UsbDeviceChangedEventArgs, FtdiDevice.UsbRsP42);
                    }

                    else if (selectedOption.LocalizationKey == _usbRsTypeSicsClientOption.LocalizationKey)
                    {
                        // When the SICS client is refused, a warning has already been shown and
                        // this step is rebuilt. The inner break leaves the switch, so the null
                        // check and the advance to ConnectionSettings are skipped.
                        if (IsUsbRsTypeSicsClientOptionAllowed())
                        {
                            Peripheral = PeripheralManagementService.ConfigurePeripheral(FtdiDeviceArgs.UsbDeviceChangedEventArgs, FtdiDevice.UsbRsSics);
                        }
                        else
                        {
                            _currentStep = FtdiPeripheralWizardStep.UsbRs232PeripheralTypeSelection;
                            ControlWorkflow();
                            break;
                        }
                    }
                    else if (selectedOption.LocalizationKey == _usbRsTypePassThroughOption.LocalizationKey)
                    {
                        // The pass-through device also goes through connection settings, where its
                        // character set can be edited.
                        Peripheral = PeripheralManagementService.ConfigurePeripheral(FtdiDeviceArgs.UsbDeviceChangedEventArgs, FtdiDevice.PassThrough);
                    }
                    else
                    {
                        Finish(JobTerminationReason.Error);
                        throw new InvalidOperationException("Unsupported selection option from peripheral wizard selection view");
                    }

                    // A null result from ConfigurePeripheral finishes the job with Error, then the
                    // exception is thrown.
                    if (Peripheral == null)
                    {
                        Finish(JobTerminationReason.Error);
                        throw new InvalidOperationException("Unable to create a peripheral with selected type");
                    }

                    // Every RS232 type continues to connection settings, which requires Peripheral
                    // to implement IRs232Peripheral.
                    _currentStep = FtdiPeripheralWizardStep.ConnectionSettings;
                    ControlWorkflow();
                    break;

                default:
                    Finish(JobTerminationReason.Error);
                    throw new InvalidOperationException("Unsupported peripheral wizard result");
            }
        }

        /// <summary>
        /// Returns true only when both LabX mode and web service mode are Inactive. Otherwise it
        /// shows a warning box and returns false. Example: LabX Inactive and web service active
        /// gives the web-service info text and false.
        /// </summary>
        static bool IsUsbRsTypeSicsClientOptionAllowed()
        {
            if (SystemSettings.Communication.LabXMode != LabXMode.Inactive || (SystemSettings.Communication.WebServiceMode != WebServiceMode.Inactive))
            {
                // The LabX text is chosen whenever LabX is not Inactive, so it wins when both are
                // active.
                var infoText = SystemSettings.Communication.LabXMode != LabXMode.Inactive
                    ? LocalizationHelper.Translate("{ActivateMtSicserviceDeactivateLabXServiceInfoText}")
                    : LocalizationHelper.Translate("{ActivateMtSicserviceDeactivateWebServiceInfoText}");

                var messageBoxService = ((IInstanceProvider)ServiceLocator.Default).GetInstance<IMessageBoxGuiService>();
                // Only a Back action is offered and the action callback is empty, so closing the
                // box does nothing more. The caller re-shows the type step itself.
                messageBoxService.ShowSmallMessageBox(LocalizationHelper.Translate("{NotAllowedToConfigureMtSicsClientInfoTitle}"),
                                                      MessageBoxIcon.Warning,
                                                      null, new[] { Workaction.Back }, new[] { new TextArea(new TextElement(infoText, 2, TextStyle.Normal)) }, action => { });
                return false;
            }

            return true;
        }

        /// <summary>
        /// Prepares the RS232 settings view from the current Peripheral. If the context holds no
        /// matching view model, nothing is shown and the wizard does not advance.
        /// </summary>
        void ShowConnectionSettingsStep()
        {
            var peripheralWizardConnectionSettingsViewModel =
                NavigationRoot.GetContextViewModel(ScopeKeys.PeripheralWizard, ContextKeys.PeripheralWizardConnectionSettings) as PeripheralWizardConnectionSettingsViewModel;

            if (peripheralWizardConnectionSettingsViewModel != null)
            {
                // Only RS232-capable peripherals can be configured here. Anything else finishes
                // the job with Error and throws.
                var rs232Peripheral = Peripheral as IRs232Peripheral;
                if (rs232Peripheral == null)
                {
                    Finish(JobTerminationReason.Error);
                    throw new InvalidOperationException("RS232 peripheral is expected");
                }

                // Settings are seeded from the peripheral's current values, so the view starts
                // from them. After a Back from the name step it shows the values already applied.
                var settings = new FtdiPeripheralConnectionSettings
                    {
                        Baudrate = rs232Peripheral.Baudrate,
                        Rs232Mode = rs232Peripheral.Mode,
                        StopBits = rs232Peripheral.StopBits,
                        Handshake = rs232Peripheral.Handshake
                    };

                // Optional capabilities are detected by interface. EndOfLine and CharacterSet stay
                // null when the peripheral lacks them.
                var printer = Peripheral as IPrinter;
                var passThrough = Peripheral as IPassThroughDevice;
                var eol = Peripheral as IEndOfLineConfiguration;
                if (eol != null)
                {
                    settings.EndOfLine = eol.EndOfLine;
                }

                if (printer != null)
                {
                    // The printer's character set is converted to the Database CharacterSet enum
                    // by numeric value. If a peripheral were both printer and pass-through, the
                    // printer's value would be used.
                    settings.CharacterSet = (PRIRONOR.DaVinci.Database.CharacterSet)printer.CharacterSet;
                }
                else if (passThrough != null)
                {
                    settings.CharacterSet = passThrough.CharacterSet;
                }

                // These flags tell the view which optional fields to show. printerModel stays null
                // for anything that is not a printer.
                var showEol = eol != null;
                var showCharacterset = printer != null || passThrough != null;
                PrinterModel? printerModel = printer == null ? null : (PrinterModel?)printer.Model;

                peripheralWizardConnectionSettingsViewModel.Update(showEol, showCharacterset, printerModel, settings, PeripheralWizardShowConnectionSettingsStepOnResult);
                NavigationRoot.NavigateToContext(ScopeKeys.PeripheralWizard, ContextKeys.PeripheralWizardConnectionSettings);
            }
        }

        /// <summary>
        /// Applies or discards the edited connection settings. Cancel and Back are handled, and any
        /// other result besides Next finishes the job with Error and throws.
        /// </summary>
        void PeripheralWizardShowConnectionSettingsStepOnResult(PeripheralWizardResult result, FtdiPeripheralConnectionSettings settings)
        {
            switch (result)
            {
                case PeripheralWizardResult.Cancel:
                    WizardCanceled();
                    break;
                case PeripheralWizardResult.Back:
                    // Back disposes the peripheral, because pressing Next again at type selection
                    // creates a new one through ConfigurePeripheral.
                    Peripheral.Dispose();
                    _currentStep = FtdiPeripheralWizardStep.UsbRs232PeripheralTypeSelection;
                    ControlWorkflow();
                    break;
                case PeripheralWizardResult.Next:
                    var rs232Peripheral = Peripheral as IRs232Peripheral;
                    if (rs232Peripheral == null)
                    {
                        Finish(JobTerminationReason.Error);
                        throw new InvalidOperationException("RS232 peripheral is expected");
                    }

                    // Edited values are written straight onto the peripheral. Nothing is
                    // registered until the success step is confirmed.
                    rs232Peripheral.Baudrate = settings.Baudrate;
                    rs232Peripheral.Mode = settings.Rs232Mode;
                    rs232Peripheral.StopBits = settings.StopBits;
                    rs232Peripheral.Handshake = settings.Handshake;

                    var printer = Peripheral as IPrinter;
                    var passThrough = Peripheral as IPassThroughDevice;
                    var eol = Peripheral as IEndOfLineConfiguration;
                    // A null EndOfLine or CharacterSet in settings leaves the peripheral's current
                    // value unchanged.
                    if (eol != null && settings.EndOfLine != null)
                    {
                        eol.EndOfLine = settings.EndOfLine.Value;
                    }

                    if (settings.CharacterSet != null)
                    {
                        if (printer != null)
                        {
                            // Converts back to the printer CharacterSet enum by numeric value, the
                            // reverse of the cast in ShowConnectionSettingsStep.
                            printer.CharacterSet = (BusinessLogic.Peripherals.Printer.CharacterSet)settings.CharacterSet.Value;
                        }
                        else if (passThrough != null)
                        {
                            passThrough.CharacterSet = settings.CharacterSet.Value;
                        }
                    }

                    _currentStep = FtdiPeripheralWizardStep.PeripheralName;
                    ControlWorkflow();
                    break;

                default:
                    Finish(JobTerminationReason.Error);
                    throw new InvalidOperationException("Unsupported peripheral wizard result");
            }
        }

        /// <summary>
        /// Handles the base class's name step. Back depends on the branch taken at connection
        /// selection, and Next stores the name and moves to the success step.
        /// </summary>
        protected override void PeripheralWizardNameStepOnResult(PeripheralWizardResult result, string name)
        {
            switch (result)
            {
                case PeripheralWizardResult.Cancel:
                    WizardCanceled();
                    break;
                case PeripheralWizardResult.Back:
                    // On the USB host path the peripheral is disposed, because the model step
                    // builds a new one. On the RS232 path it is kept, so connection settings shows
                    // the values already applied.
                    if (_usbHostPathWasSelected)
                    {
                        Peripheral.Dispose();
                        _currentStep = FtdiPeripheralWizardStep.UsbHostPrinterModelSelection;
                    }
                    else
                    {
                        _currentStep = FtdiPeripheralWizardStep.ConnectionSettings;
                    }
                    ControlWorkflow();
                    break;

                case PeripheralWizardResult.Next:
                    // The name is set on the still-unregistered peripheral and is not persisted
                    // until the success step is confirmed.
                    Peripheral.Name = name;
                    _currentStep = FtdiPeripheralWizardStep.SuccesssPopup;
                    ControlWorkflow();
                    break;

                default:
                    Finish(JobTerminationReason.Error);
                    throw new InvalidOperationException("Unsupported peripheral wizard result");
            }
        }

        /// <summary>
        /// Confirm is the only result that commits the wizard. Back returns to naming with the
        /// peripheral intact, and any other unlisted result finishes with Error and throws.
        /// </summary>
        protected override void PeripheralWizardSuccessStepOnResult(PeripheralWizardResult result)
        {
            switch (result)
            {
                case PeripheralWizardResult.Cancel:
                    WizardCanceled();
                    break;
                case PeripheralWizardResult.Back:
                    _currentStep = FtdiPeripheralWizardStep.PeripheralName;
                    ControlWorkflow();
                    break;
                case PeripheralWizardResult.Confirm:
                    // Registration happens only here, so leaving the wizard at any earlier step
                    // leaves no registered peripheral. The peripheral is registered before
                    // Reconnect, and the job is finished before ShowPeripheral is called.
                    PeripheralManagementService.RegisterPeripheral(Peripheral);
                    Peripheral.Reconnect();
                    Finish(JobTerminationReason.Completed);
                    ShowPeripheral();
                    break;

                default:
                    Finish(JobTerminationReason.Error);
                    throw new InvalidOperationException("Unsupported peripheral wizard result");
            }
        }

        /// <summary>
        /// Peripheral is null when cancel happens before a model or type is chosen, hence the
        /// check. It is disconnected, not disposed, and the job ends as Canceled.
        /// </summary>
        private void WizardCanceled()
        {
            if (Peripheral != null)
            {
                Peripheral.Disconnect();
            }
            Finish(JobTerminationReason.Canceled);
        }

        /// <summary>
        /// Disposes whichever option view models exist. Fields for steps never shown are still null
        /// and are skipped. Because the fields are static, this disposes the options most recently
        /// built by any instance.
        /// </summary>
        static void ReleaseResources()
        {
            if (_usbHostOption != null)
            {
                _usbHostOption.Dispose();
            }

            if (_usbRs232Option != null)
            {
                _usbRs232Option.Dispose();
            }

            if (_usbHostPrinterModelP52Option != null)
            {
                _usbHostPrinterModelP52Option.Dispose();
            }

            if (_usbHostPrinterModelP56Option != null)
            {
                _usbHostPrinterModelP56Option.Dispose();
            }

            if (_usbHostPrinterModelP58Option != null)
            {
                _usbHostPrinterModelP58Option.Dispose();
            }

            if (_usbRsTypePrinterOption != null)
            {
                _usbRsTypePrinterOption.Dispose();
            }

            if (_usbRsTypeSicsClientOption != null)
            {
                _usbRsTypeSicsClientOption.Dispose();
            }

            if (_usbRsTypePassThroughOption != null)
            {
                _usbRsTypePassThroughOption.Dispose();
            }
        }

        /// <summary>
        /// Guards ReleaseResources, so repeated Dispose(true) calls release the options only once.
        /// </summary>
        private bool _disposed;

        /// <summary>
        /// Releases the static options only on explicit disposal (disposing true) and forwards to
        /// the base Dispose in every case.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (!_disposed)
                {
                    _disposed = true;
                    ReleaseResources();
                }
            }
            base.Dispose(disposing);
        }
    }
}
