/*
 * Drives a wizard for adding a supported USB peripheral as a small state machine: _currentStep
 * selects what ControlWorkflow runs, and each handler sets the next step and calls ControlWorkflow
 * again. Start resets the job to the precondition check through the pending-settings handling. For
 * RPC peripherals the job then checks the device version at once or waits for a connection-state
 * event, which is marshalled to the UI dispatcher. A passed version check leads to the name step
 * and then the success step. A failed check shows a message box whose callback finishes the job,
 * and subclasses supply the device preconditions and the confirmation action.
 */
using System;
using System.Linq;
using log4net;
using PRIRONOR.DaVinci.Base;
using PRIRONOR.DaVinci.Base.Localization;
using PRIRONOR.DaVinci.BusinessLogic.FirmwareUpdate.CommonWithUpdater;
using PRIRONOR.DaVinci.BusinessLogic.Methods;
using PRIRONOR.DaVinci.BusinessLogic.Peripherals;
using PRIRONOR.DaVinci.Devices.SerialRpcDevice;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Ioc;
using PRIRONOR.Spectra.GuiFramework.Navigation;
using PRIRONOR.Spectra.XamlBridge.Framework.View;

namespace PRIRONOR.DaVinci.Gui
{
    /// <summary>
    /// Manages the basic wizard for adding supported peripherals. 
    /// </summary>
    /// <remarks>
    /// The job is abstract to allow subclasses to define the steps to be taken after the user has confirmed addition of the peripheral
    /// and when an exception occurs in the devices wizard.
    /// </remarks>
    public abstract class SupportedPeripheralWizardUiJobBase : PeripheralWizardUiJob
    {
        private static readonly ILog Log = LogManager.GetLogger(typeof(SupportedPeripheralWizardUiJobBase));
        /// <summary>
        /// Holds the current wizard step; it is set before every ControlWorkflow call so the switch
        /// shows the matching screen.
        /// </summary>
        private SupportedPeripheralWizardStep _currentStep;

        protected SupportedPeripheralWizardUiJobBase(IUsbPeripheral peripheral, INavigationRoot navigationRoot, IUiJobDisplayConditions uiJobConditions, IWeighingTaskApplicationFacade weighingTaskApplicationFacade) : base(peripheral.SerialNumber, navigationRoot, uiJobConditions, weighingTaskApplicationFacade)
        {
            ParameterHelper.ThrowIfNull(peripheral, "peripheral");

            Peripheral = peripheral;
        }

        protected override bool Start()
        {
            // The step is reset to the precondition check inside the callback given to
            // HandleSystemSettingsPendingChanges, so the workflow starts only through that call.
            FireStarted();
            return HandleSystemSettingsPendingChanges(() =>
                                                          {
                                                              _currentStep = SupportedPeripheralWizardStep.PreconditionCheck;
                                                              return ControlWorkflow();
                                                          });
        }

        /// <summary>
        /// Only the precondition check can return false; the screen steps, and any step value not
        /// listed, return true.
        /// </summary>
        protected override bool ControlWorkflow()
        {
            var result = true;
            switch (_currentStep)
            {
                case SupportedPeripheralWizardStep.PreconditionCheck:
                    result = CheckPreconditions();
                    break;
                case SupportedPeripheralWizardStep.PeripheralName:
                    ShowNameStep(false);
                    break;
                case SupportedPeripheralWizardStep.SuccesssPopup:
                    ShowSuccessStep();
                    break;
            }

            return result;
        }

        private bool CheckPreconditions()
        {
            // The generic and subclass checks both get a callback that finishes the job with
            // CompletionConditionsNotMet, and a false result stops the workflow here.
            if (!CheckPreconditions(() => Finish(JobTerminationReason.CompletionConditionsNotMet)))
            {
                return false;
            }

            if (!CheckDevicePreconditions(() => Finish(JobTerminationReason.CompletionConditionsNotMet)))
            {
                return false;
            }

            var rpcPeripheral = Peripheral as IUsbRpcPeripheral;
            if (rpcPeripheral != null)
            {
                // Subscribing before ConnectionState is read means a later change still reaches
                // OnDeviceStatusChanged. TryAttachDevice removes the subscription again.
                rpcPeripheral.ConnectionStateChanged += OnDeviceStatusChanged;

                // Any state other than Disconnected is handled now. Disconnected returns true and
                // leaves the job waiting for a connection-state event.
                if (rpcPeripheral.ConnectionState != UsbRpcPeripheralConnectionState.Disconnected)
                {
                    if (!TryAttachDevice(rpcPeripheral.ConnectionState))
                    {
                        return false;
                    }

                    // A passed version check has already shown the name step.
                    return true;
                }
                else
                {
                    return true;
                }
            }
            else
            {
                // A peripheral without the RPC interface has no version to check and goes straight
                // to the name step.
                _currentStep = SupportedPeripheralWizardStep.PeripheralName;
                return ControlWorkflow();
            }
        }

        /// <summary>
        /// Unsubscribes first so that later connection changes no longer drive the wizard. Only
        /// Connected goes on to the version check; any other state, such as a failed connection,
        /// finishes the job with Error.
        /// </summary>
        private bool TryAttachDevice(UsbRpcPeripheralConnectionState state)
        {
            var rpcPeripheral = Peripheral as IUsbRpcPeripheral;
            if (rpcPeripheral == null)
            {
                return false;
            }

            rpcPeripheral.ConnectionStateChanged -= OnDeviceStatusChanged;

            switch (state)
            {
                case UsbRpcPeripheralConnectionState.Connected:
                    return CheckDeviceVersion(rpcPeripheral);
                default:
                    Finish(JobTerminationReason.Error);
                    return false;
            }
        }

        private void OnDeviceStatusChanged(object sender, StateChangedEventArgs<UsbRpcPeripheralConnectionState> args)
        {
            // Connection events can arrive off the UI thread, so the handler posts itself back to
            // the dispatcher and TryAttachDevice always runs there. The bool result is dropped
            // because each failure has already finished the job.
            var currentDispatcher = Application.Current.Dispatcher;
            if (currentDispatcher.CheckAccess())
            {
                TryAttachDevice(args.State);
            }
            else
            {
                currentDispatcher.BeginInvoke(new Action(() => OnDeviceStatusChanged(sender, args)));
            }
        }

        /// <summary>
        /// If the product software info lists software for the device type name, the device must
        /// report exactly that version. Otherwise the type must be a known peripheral, and its
        /// major.minor must match one of the supported versions. Each failure shows a message and
        /// returns false; a pass moves to the name step.
        /// </summary>
        private bool CheckDeviceVersion(IUsbRpcPeripheral device)
        {
            var productSoftwareInfo = Base.Ioc.ServiceLocator.Default.GetInstance<IProductSoftwareInfo>();
            DeviceSoftwareInfo deviceSoftware = null;

            if (productSoftwareInfo.DeviceSoftware != null)
            {
                deviceSoftware = productSoftwareInfo.DeviceSoftware.FirstOrDefault(i => i.Name.Equals(device.DeviceTypeName));
            }

            if (deviceSoftware != null)
            {
                if (device.NodeInformation == null)
                {
                    Log.Info("Device version could not be read. NodeInformation not available. This might be because of a connection problem.");
                    ShowDeviceVersionNotSupportedMessageAndFinish(LocalizationHelper.Translate("{PeripheralWizardUnavailableDeviceVersion}"), deviceSoftware.Version);
                    return false;
                }

                var currentVersion = TryParseVersion(device.NodeInformation.SoftwareVersion);
                var requiredVersion = TryParseVersion(deviceSoftware.Version);
                if ((requiredVersion == null) || (!requiredVersion.Equals(currentVersion)))
                {
                    // An empty reported version is shown as the localized unavailable text.
                    var deviceSoftwareVersion = string.IsNullOrEmpty(device.NodeInformation.SoftwareVersion)
                                                    ? LocalizationHelper.Translate("{PeripheralWizardUnavailableDeviceVersion}")
                                                    : device.NodeInformation.SoftwareVersion;
                    ShowDeviceVersionNotSupportedMessageAndFinish(deviceSoftwareVersion, deviceSoftware.Version);
                    return false;
                }
            }
            else
            {
                var peripheral = productSoftwareInfo.Peripherals.FirstOrDefault(p => p.Name == device.DeviceTypeName);
                if (peripheral == null)
                {
                    Log.WarnFormat("Device {0} not supported.", device.DeviceTypeName);
                    ShowDeviceNotSupportedMessageAndFinish(device.DeviceTypeName);
                    return false;
                }

                // Lists the major.minor of each supported version. For example, 1.2.5 and 2.0.1
                // give "1.2.* 2.0.* ", which keeps a trailing space.
                var supportedVersionsString = peripheral.SupportedVersions.Aggregate(string.Empty, (current, supportedVersion) => current + (supportedVersion.ToString(2) + ".* "));

                if (device.NodeInformation == null)
                {
                    Log.Info("Device version could not be read. NodeInformation not available. This might be because of a connection problem.");
                    ShowDeviceVersionNotSupportedMessageAndFinish(LocalizationHelper.Translate("{PeripheralWizardUnavailableDeviceVersion}"), supportedVersionsString);
                    return false;
                }

                var currentVersion = TryParseVersion(device.NodeInformation.SoftwareVersion);
                // Only major and minor count here, so a device reporting 1.2.7 matches a supported
                // 1.2.0.
                if ((currentVersion == null) || (peripheral.SupportedVersions.Any(p => p.Major == currentVersion.Major && p.Minor == currentVersion.Minor) == false))
                {
                    var deviceSoftwareVersion = string.IsNullOrEmpty(device.NodeInformation.SoftwareVersion)
                                                    ? LocalizationHelper.Translate("{PeripheralWizardUnavailableDeviceVersion}")
                                                    : device.NodeInformation.SoftwareVersion;
                    ShowDeviceVersionNotSupportedMessageAndFinish(deviceSoftwareVersion, supportedVersionsString);
                    return false;
                }
            }

            _currentStep = SupportedPeripheralWizardStep.PeripheralName;
            // The ControlWorkflow result is not used, because showing the name step returns true.
            ControlWorkflow();
            return true;
        }

        private void ShowDeviceVersionNotSupportedMessageAndFinish(string deviceSoftwareVersion, string supportedVersionsString)
        {
            var peripheralGuiService = Base.Ioc.ServiceLocator.Default.GetInstance<IPeripheralGuiService>();
            peripheralGuiService.ShowDeviceVersionNotSupportedMessageBox(deviceSoftwareVersion, supportedVersionsString, () => Finish(JobTerminationReason.CompletionConditionsNotMet));
        }

        private void ShowDeviceNotSupportedMessageAndFinish(string deviceTypeName)
        {
            var peripheralGuiService = Base.Ioc.ServiceLocator.Default.GetInstance<IPeripheralGuiService>();
            // Reuses the version message box and passes the device type name as both the device
            // version and the supported versions text.
            peripheralGuiService.ShowDeviceVersionNotSupportedMessageBox(deviceTypeName, deviceTypeName, () => Finish(JobTerminationReason.CompletionConditionsNotMet));
        }

        /// <summary>
        /// Returns null instead of throwing for unparsable input, such as null, "1" (one component)
        /// or "1.x", and logs each case at debug level. ArgumentNullException and
        /// ArgumentOutOfRangeException derive from ArgumentException, so they must be caught before
        /// it.
        /// </summary>
        private static Version TryParseVersion(string softwareVersion)
        {
            Version result = null;

            try
            {
                result = new Version(softwareVersion);
            }
            catch (ArgumentNullException ex)
            {
                Log.Debug("The software version parsing failed: " + ex.Message);
            }
            catch (ArgumentOutOfRangeException ex)
            {
                Log.Debug("The software version parsing failed: " + ex.Message);
            }
            catch (ArgumentException ex)
            {
                Log.Debug("The software version parsing failed: " + ex.Message);
            }
            catch (FormatException ex)
            {
                Log.Debug("The software version parsing failed: " + ex.Message);
            }
            catch (OverflowException ex)
            {
                Log.Debug("The software version parsing failed: " + ex.Message);
            }

            return result;
        }

        /// <summary>
        /// Cancel disconnects the peripheral before finishing. Next stores the entered name and
        /// moves to the success step. Any other result finishes the job with Error and then throws.
        /// </summary>
        protected override void PeripheralWizardNameStepOnResult(PeripheralWizardResult result, string name)
        {
            switch (result)
            {
                case PeripheralWizardResult.Cancel:
                    Peripheral.Disconnect();
                    Finish(JobTerminationReason.Canceled);
                    break;
                case PeripheralWizardResult.Next:
                    Peripheral.Name = name;
                    _currentStep = SupportedPeripheralWizardStep.SuccesssPopup;
                    ControlWorkflow();
                    break;
                default:
                    Finish(JobTerminationReason.Error);
                    throw new InvalidOperationException("Unsupported peripheral wizard result");
            }
        }

        /// <summary>
        /// Back returns to the name step, which ControlWorkflow shows with the same false argument
        /// as on first entry. Confirm passes control to the subclass, and no further step is set
        /// here.
        /// </summary>
        protected override void PeripheralWizardSuccessStepOnResult(PeripheralWizardResult result)
        {
            switch (result)
            {
                case PeripheralWizardResult.Cancel:
                    Peripheral.Disconnect();
                    Finish(JobTerminationReason.Canceled);
                    break;
                case PeripheralWizardResult.Back:
                    _currentStep = SupportedPeripheralWizardStep.PeripheralName;
                    ControlWorkflow();
                    break;
                case PeripheralWizardResult.Confirm:
                    ConfirmPeripheralWizard();
                    break;
                default:
                    Finish(JobTerminationReason.Error);
                    throw new InvalidOperationException("Unsupported peripheral wizard result");
            }
        }

        /// <summary>
        /// Called during the precondition check once the generic checks pass. A false result stops
        /// the workflow, and failedAction finishes the job with CompletionConditionsNotMet.
        /// </summary>
        protected abstract bool CheckDevicePreconditions(Action failedAction);

        /// <summary>
        /// Invoked when the user confirms on the success step; this class does nothing further
        /// after the call.
        /// </summary>
        protected abstract void ConfirmPeripheralWizard();
    }
}
