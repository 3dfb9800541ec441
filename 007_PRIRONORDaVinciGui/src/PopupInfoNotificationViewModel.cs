/*
 * Drives a popup that shows a single info system message and reacts to its buttons.
 * UpdateProperties reads the message type into _infoSystemMessageType. It builds localization tags
 * from that type's name to fill the title, description, details and primary action label, then
 * raises change notifications for the button-visibility properties, which are computed from that
 * same field. OnPrimaryAction and OnLeaveContext branch on the stored type: the primary action
 * opens another screen, restarts the terminal or asks the dosing service to change pump pressure,
 * and leaving first confirms the warning with a monitor service for some types. Both rely on
 * UpdateProperties having run with an InfoSystemMessage. Any type missing from a switch throws
 * InvalidOperationException, so a new message type must be added to each switch.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using PRIRONOR.DaVinci.BusinessLogic.Dosing;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.QualityStates;
using PRIRONOR.DaVinci.BusinessLogic.Settings;
using PRIRONOR.DaVinci.BusinessLogic.SystemMessage;
using PRIRONOR.DaVinci.BusinessLogic.Time;
using PRIRONOR.DaVinci.Devices.AlibiMemory.Generated;
using PRIRONOR.DaVinci.Devices.Loadcell;
using PRIRONOR.DaVinci.Devices.RfidDataAdapter;
using PRIRONOR.DaVinci.Gui.Navigation;
using PRIRONOR.Spectra.BaseFramework.Ioc;
using PRIRONOR.Spectra.GuiFramework.Navigation;
using PRIRONOR.Spectra.XamlBridge.Framework.Mvvm;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.XamlBridge.Framework.Base;
using PRIRONOR.DaVinci.Base.Ioc;
using PRIRONOR.DaVinci.Base.Localization;
using PRIRONOR.DaVinci.BusinessLogic.Application;
using PRIRONOR.DaVinci.BusinessLogic.AlibiMemory;
using PRIRONOR.Spectra.GuiFramework;
using System.Globalization;

#endregion

namespace PRIRONOR.DaVinci.Gui
{
    public class PopupInfoNotificationViewModel : PopupNotificationViewModelBase
    {
        #region Define and Undefine

        #endregion

        #region Constants and Statics

        /// <summary>
        /// Translates brace-wrapped tags such as "{SystemMessageTitleLot}" into display text,
        /// optionally filling in format arguments.
        /// </summary>
        private readonly ILocalization _localization;

        /// <summary>
        /// Shared by all instances: the static constructor registers the bindable properties on it,
        /// and every constructor call hands it to the base class.
        /// </summary>
        private static readonly ITypeDescriptor<PopupInfoNotificationViewModel> TypeDescriptor = GetTypeDescriptor<PopupInfoNotificationViewModel>();
        
    #endregion

        #region Fields
        
        private readonly IMessageBoxGuiService _messageBoxGuiService;
     
        private readonly IDosingService _dosingService;
   
        /// <summary>
        /// Set only in UpdateProperties; until then it holds the enum's default value. The
        /// visibility properties and both action handlers read it.
        /// </summary>
        private InfoSystemMessageType _infoSystemMessageType;
        
        #endregion

        #region Construction, Finalization, Cleanup


        /// <summary>
        /// Registers the base properties, then the five visibility properties by name so bindings
        /// can resolve them; the names must match the strings passed to OnPropertyChanged at the
        /// end of UpdateProperties.
        /// </summary>
        static PopupInfoNotificationViewModel()
        {
            MapProperties(TypeDescriptor);
            TypeDescriptor.MapProperty("IsCloseVisible", vm => vm.IsCloseVisible);
            TypeDescriptor.MapProperty("IsBackVisible", vm => vm.IsBackVisible);
            TypeDescriptor.MapProperty("IsStartVisible", vm => vm.IsStartVisible);
            TypeDescriptor.MapProperty("IsResetVisible", vm => vm.IsResetVisible);
            TypeDescriptor.MapProperty("IsInfoVisible", vm => vm.IsInfoVisible);
        }

        /// <summary>
        /// Each injected dependency is null-checked so a missing registration fails at construction
        /// rather than on first use.
        /// </summary>
        public PopupInfoNotificationViewModel(IContext context, INavigationRoot navigationRoot, IMessageBoxGuiService messageBoxGuiService, IDosingService dosingService, ILocalization localization)
            : base(TypeDescriptor, context, navigationRoot)
        {
            _dosingService = dosingService.ThrowIfNull("dosingService");
            _messageBoxGuiService = messageBoxGuiService.ThrowIfNull("messageBoxGuiService");
            _localization = localization.ThrowIfNull("localization");
        }

        #endregion

        #region Properties, Indexer

        /// <summary>
        /// Close is offered only when the popup was not opened from the system message summary.
        /// LoadcellBridgeClaimedForAnotherPairing, UvLampLifetimeReminder and DeviceReconnected are
        /// also excluded, because they must be dismissed another way.
        /// </summary>
        public bool IsCloseVisible
        {
            get { return ((!ReturnToSystemMessageSummary) && (_infoSystemMessageType != InfoSystemMessageType.LoadcellBridgeClaimedForAnotherPairing) && (_infoSystemMessageType != InfoSystemMessageType.UvLampLifetimeReminder) && (_infoSystemMessageType != InfoSystemMessageType.DeviceReconnected)); }
        }

        /// <summary>
        /// Back replaces Close when the popup returns to the summary. For UvLampLifetimeReminder
        /// and DeviceReconnected neither Back nor Close is shown, whereas
        /// LoadcellBridgeClaimedForAnotherPairing still gets Back when opened from the summary.
        /// </summary>
        public bool IsBackVisible
        {
            get { return (ReturnToSystemMessageSummary && (_infoSystemMessageType != InfoSystemMessageType.UvLampLifetimeReminder) && (_infoSystemMessageType != InfoSystemMessageType.DeviceReconnected)); }
        }

        /// <summary>
        /// Together with the two properties below, exactly one of Start, Reset and Info is visible.
        /// Info wins for BalanceOverWeightInfo, Reset for TerminalRestartRequired and
        /// DeviceReconnected, and Start for every other type.
        /// </summary>
        public bool IsStartVisible
        {
            get { return !IsResetVisible && !IsInfoVisible; }
        }

        public bool IsResetVisible
        {
            get
            {
                // Checking Info first keeps Reset and Info mutually exclusive, even if the two
                // sets of types ever overlap.
                if (IsInfoVisible)
                {
                    return false;
                }

                return (_infoSystemMessageType == InfoSystemMessageType.TerminalRestartRequired) || (_infoSystemMessageType == InfoSystemMessageType.DeviceReconnected);
            }
        }

        public bool IsInfoVisible
        {
            get { return _infoSystemMessageType == InfoSystemMessageType.BalanceOverWeightInfo; }
        }

        /// <summary>
        /// Key the navigation framework uses to pick the view bound to this view model.
        /// </summary>
        protected override string ViewKey
        {
            get { return ViewKeys.PopupInfoNotification; }
        }

        #endregion

        #region Methods

        #region Public

        /// <summary>
        /// Every known type ends in base.OnLeaveContext. Some types first confirm their warning
        /// with a monitor service, so the confirmation always happens before the context is left.
        /// </summary>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
        public override void OnLeaveContext(NavigationTicket navigationTicket)
        {
            switch (_infoSystemMessageType)
            {
                case InfoSystemMessageType.AutomaticDoorNotWorking:
                    // Confirms the automatic-door warning with the hardware monitor so it is
                    // recorded as acknowledged.
                    ServiceLocator.Default.GetInstance<IHardwareMonitor>().ConfirmWarningForAutomaticDoorNotWorking();
                    base.OnLeaveContext(navigationTicket);
                    break;
                case InfoSystemMessageType.BalanceHardwareNotWorking:
                case InfoSystemMessageType.LoadcellMissing:
                case InfoSystemMessageType.RfidReaderNotWorking:
                case InfoSystemMessageType.SmartSensNotWorking:
                case InfoSystemMessageType.WeighingDisplayNotWorking:
                case InfoSystemMessageType.AutomaticInternalIonizerNotWorking:
                case InfoSystemMessageType.StaticDetectionNotWorking:
                case InfoSystemMessageType.McpInitializationError:
                case InfoSystemMessageType.McpTempOrOverCurrentError:
                case InfoSystemMessageType.McpConnectionError:
                    // The message type is passed along so the hardware monitor knows which
                    // optional device's warning was confirmed.
                    ServiceLocator.Default.GetInstance<IHardwareMonitor>().ConfirmWarningForOptionalHardwareNotWorking(_infoSystemMessageType);
                    base.OnLeaveContext(navigationTicket);
                    break;
                case InfoSystemMessageType.ServiceReminder:
                    // Confirms the service reminder with the service monitor before leaving.
                    ServiceLocator.Default.GetInstance<IServiceMonitor>().ConfirmServiceReminder();
                    base.OnLeaveContext(navigationTicket);
                    break;
                case InfoSystemMessageType.LevelingAid:
                case InfoSystemMessageType.BalanceConnectionError:
                case InfoSystemMessageType.BalanceMalfunction:
                case InfoSystemMessageType.RfidReaderConnectionError:
                case InfoSystemMessageType.Bluetooth:
                case InfoSystemMessageType.Lot:
                case InfoSystemMessageType.SystemInformationStateError:
                case InfoSystemMessageType.HardwareMalfunction:
                case InfoSystemMessageType.EmptyWeighingRequired:
                case InfoSystemMessageType.TerminalRestartRequired:
                case InfoSystemMessageType.BalanceOverWeightInfo:
                case InfoSystemMessageType.BalanceOverWeightError:
                case InfoSystemMessageType.BalanceNotFound:
                case InfoSystemMessageType.BalanceDriverNotWorking:
                case InfoSystemMessageType.RfidReaderFailure:
                case InfoSystemMessageType.RfidReaderParametrizationError:
                case InfoSystemMessageType.RfidReaderUsbDeviceConnectionError:
                case InfoSystemMessageType.RfidReaderComPortFailure:
                case InfoSystemMessageType.DosingServiceNotInitialized:
                case InfoSystemMessageType.DosingPumpConnectionLost:
                case InfoSystemMessageType.BuildupLiquidPressure:
                case InfoSystemMessageType.ReleaseLiquidPressure:
                case InfoSystemMessageType.ResetHardwareLastError:
                case InfoSystemMessageType.RfidReaderHardwareMalfunction:
                case InfoSystemMessageType.UvLampLifetimeReminder:
                case InfoSystemMessageType.LoadcellBridgeClaimedForAnotherPairing:
                case InfoSystemMessageType.MemoryLow:
                case InfoSystemMessageType.DeviceReconnected:
                case InfoSystemMessageType.BalanceFirmwareOutdated:
                case InfoSystemMessageType.BalanceDevicesOverflow:
                case InfoSystemMessageType.DeviceConnectionError:
                case InfoSystemMessageType.LiquidReconditioned:
                case InfoSystemMessageType.LpuReplacementRequired:
                case InfoSystemMessageType.LoadcellConnectionError:
                case InfoSystemMessageType.CleaningRequired:
                case InfoSystemMessageType.PrinterConnectionError:
                case InfoSystemMessageType.PrinterMalfunction:
                case InfoSystemMessageType.BarcodeReaderConnectionError:
                case InfoSystemMessageType.BarcodeReaderMalfunction:
                case InfoSystemMessageType.DosingPumpMalfunction:
                case InfoSystemMessageType.DosingHeadMalfunction:
                case InfoSystemMessageType.DatabaseError:
                case InfoSystemMessageType.OutOfLevel:
                case InfoSystemMessageType.LevelingSensorError:
                case InfoSystemMessageType.DateNotSetOrLost:
                case InfoSystemMessageType.BalanceResetFailed:
                case InfoSystemMessageType.PairingError:
                case InfoSystemMessageType.AlibiMemoryAlmostFull:
                case InfoSystemMessageType.AlibiMemoryFull:
                case InfoSystemMessageType.AlibiMemoryNotWorking:
                case InfoSystemMessageType.PumpHardwareError:
                case InfoSystemMessageType.HighMemoryUsage:
                case InfoSystemMessageType.CriticalMemoryUsage:
                case InfoSystemMessageType.HighSystemStorageUsage:
                case InfoSystemMessageType.CriticalSystemStorageUsage:
                case InfoSystemMessageType.GwpModeHasError:
                case InfoSystemMessageType.LicenseAgreementMissing:
                case InfoSystemMessageType.NoPumpAttached:
                case InfoSystemMessageType.DosingProcessFailed:
                case InfoSystemMessageType.MoveDosingHeadToHomeFailed:
                    // These types need no confirmation; leaving the context is all that happens.
                    base.OnLeaveContext(navigationTicket);
                    break;
                default:
                    // Reached for any type not listed above, including whatever the field holds if
                    // UpdateProperties never ran.
                    throw new InvalidOperationException("Unknown InfoSystemMessageType: " + _infoSystemMessageType);
            }
        }

        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
        protected override void UpdateProperties()
        {
            // Only InfoSystemMessage and its subclasses are accepted. Other message kinds are
            // rejected before any property is changed.
            InfoSystemMessage infoSystemMessage = SystemMessage as InfoSystemMessage;
            if (infoSystemMessage == null)
            {
                throw new InvalidOperationException("SystemMessage in not of type InfoSystemMessage");
            }
            _infoSystemMessageType = infoSystemMessage.InfoSystemMessageType;

            // Tags come from the enum member's name; for example, ServiceReminder gives
            // "{SystemMessageTitleServiceReminder}". Every message type therefore needs matching
            // entries in the localization resources.
            string titleTag = "{SystemMessageTitle" + _infoSystemMessageType + "}";
            Title = _localization.Translate(titleTag);

            string descriptionTag = "{SystemMessageDescription" + _infoSystemMessageType + "}";
            string descriptionDetailsTag = "{SystemMessageDescriptionDetails" + _infoSystemMessageType + "}";
            string primaryActionTag = "{SystemMessagePrimaryAction" + _infoSystemMessageType + "}";

            switch (_infoSystemMessageType)
            {
                case InfoSystemMessageType.ServiceReminder:
                    // The service due date from the service monitor is passed as a format argument
                    // into the translated description.
                    Description = _localization.Translate(descriptionTag, ServiceLocator.Default.GetInstance<IServiceMonitor>().ServiceDueDate.ToDateString());
                    break;

                case InfoSystemMessageType.BalanceFirmwareOutdated:
                    // Both serial numbers are inserted: the bridge recorded as paired in the
                    // history settings and the bridge serial currently in the loadcell settings.
                    Description = _localization.Translate(descriptionTag, HistorySettings.General.PairedBridgeSerialNumber, ServiceLocator.Default.GetInstance<ILoadcellSettings>().BridgeSerialNumber);
                    break;

                case InfoSystemMessageType.MemoryLow:
                    Description = _localization.Translate(descriptionTag);
                    AlibiError lastAlibiError = ServiceLocator.Default.GetInstance<IAlibiMemoryService>().LastError;
                    // Shows the alibi memory's last error by its enum name, or the translated "not
                    // available" text when the error is None.
                    DescriptionDetails = _localization.Translate(descriptionDetailsTag, lastAlibiError != AlibiError.None? lastAlibiError.ToString() : _localization.Translate("{GlobalValueNotAvailable}"));
                    break;

                // These types have a fixed details text, translated from the
                // "{SystemMessageDescriptionDetails...}" tag with no arguments.
                case InfoSystemMessageType.LoadcellBridgeClaimedForAnotherPairing:
                case InfoSystemMessageType.SystemInformationStateError:
                case InfoSystemMessageType.BalanceNotFound:
                case InfoSystemMessageType.BalanceDriverNotWorking:
                case InfoSystemMessageType.DosingServiceNotInitialized:
                case InfoSystemMessageType.ResetHardwareLastError:
                case InfoSystemMessageType.DatabaseError:
                    {
                        Description = _localization.Translate(descriptionTag);
                        DescriptionDetails = _localization.Translate(descriptionDetailsTag);
                        break;
                    }
                case InfoSystemMessageType.BuildupLiquidPressure:
                case InfoSystemMessageType.LiquidReconditioned:
                case InfoSystemMessageType.DosingPumpConnectionLost:
                    // A direct cast, so a message of these types that is not a
                    // PumpInfoSystemMessage throws InvalidCastException here. The details line
                    // then names the pump, such as "- Pump 1".
                    PumpInfoSystemMessage buildUpMessage = (PumpInfoSystemMessage)SystemMessage;
                    Description = _localization.Translate(descriptionTag);
                    DescriptionDetails = GetPumpDescriptionDetails(buildUpMessage.PeripheralName);
                    break;
                case InfoSystemMessageType.ReleaseLiquidPressure:
                    PumpInfoSystemMessage llanMessage = (PumpInfoSystemMessage)SystemMessage;
                    // The translated primary action label is inserted into the description, so the
                    // text can refer to the button the user has to press.
                    Description = _localization.Translate(descriptionTag, _localization.Translate(primaryActionTag));
                    DescriptionDetails = GetPumpDescriptionDetails(llanMessage.PeripheralName);
                    break;
                case InfoSystemMessageType.RfidReaderConnectionError:
                    // A RfidReaderConnectionError message is expected to carry its reader type, so
                    // it is cast to the reader-specific subclass.
                    RfidReaderInfoSystemMessage rfidMessage = (RfidReaderInfoSystemMessage)infoSystemMessage;
                    // The internal and the dosing reader share one description with a reader-specific
                    // fragment inserted. For example, Internal uses
                    // "{SystemMessageDescriptionRfidReaderConnectionErrorInternalReaderDescription}".
                    // The external (EasyScan) reader has its own full text.
                    switch (rfidMessage.RfidReaderType)
                    {
                        case RfidReaderType.Internal:
                        case RfidReaderType.Dosing:
                            // Although named as a tag, this holds the already-translated reader
                            // fragment that is inserted into the shared description below.
                            string readerDescriptionTag = _localization.Translate("{SystemMessageDescriptionRfidReaderConnectionError" + rfidMessage.RfidReaderType + "ReaderDescription}");
                            Description = _localization.Translate("{SystemMessageDescriptionRfidReaderConnectionError}", readerDescriptionTag);
                            break;
                        case RfidReaderType.External:
                            Description = _localization.Translate("{SystemMessageDescriptionRfidReaderConnectionErrorEasyScan}");
                            break;
                        default:
                            // Reader types other than Internal, Dosing and External are rejected
                            // rather than shown with an empty description.
                            throw new ArgumentOutOfRangeException("rfidReaderType", StringHelper.Format("'{0}' is not supported.", rfidMessage.RfidReaderType));
                    }
                    break;
                default:
                    // Only this branch clears DescriptionDetails. The ServiceReminder,
                    // BalanceFirmwareOutdated and RfidReaderConnectionError branches above do not
                    // assign it.
                    Description = _localization.Translate(descriptionTag);
                    DescriptionDetails = null;
                    break;
            }

            // Reset first, so the next switch only has to turn the contact hint on for the types
            // that show it.
            ShowContactService = false;

            // Decides per type whether the popup offers a primary action. Every type that can get
            // true here has a matching case in OnPrimaryAction.
            bool withPrimaryAction;
            switch (_infoSystemMessageType)
            {
                case InfoSystemMessageType.LevelingAid:
                case InfoSystemMessageType.OutOfLevel:
                    // The action opens another screen, so it is withheld while the login screen is
                    // shown.
                    withPrimaryAction = !IsLoginScreenShown();
                    break;
                case InfoSystemMessageType.Lot:
                case InfoSystemMessageType.DateNotSetOrLost:
                    withPrimaryAction = !IsLoginScreenShown();
                    // Same login-screen rule as above, with the contact-service hint added.
                    ShowContactService = true;
                    break;
                case InfoSystemMessageType.BalanceConnectionError:
                case InfoSystemMessageType.BalanceMalfunction:
                case InfoSystemMessageType.AutomaticDoorNotWorking:
                case InfoSystemMessageType.BalanceHardwareNotWorking:
                case InfoSystemMessageType.LoadcellMissing:
                case InfoSystemMessageType.RfidReaderNotWorking:
                case InfoSystemMessageType.ServiceReminder:
                case InfoSystemMessageType.Bluetooth:
                case InfoSystemMessageType.SystemInformationStateError:
                case InfoSystemMessageType.RfidReaderConnectionError:
                case InfoSystemMessageType.BalanceNotFound:
                case InfoSystemMessageType.BalanceDriverNotWorking:
                case InfoSystemMessageType.BalanceDevicesOverflow:
                case InfoSystemMessageType.LoadcellBridgeClaimedForAnotherPairing:
                case InfoSystemMessageType.RfidReaderFailure:
                case InfoSystemMessageType.RfidReaderParametrizationError:
                case InfoSystemMessageType.RfidReaderUsbDeviceConnectionError:
                case InfoSystemMessageType.RfidReaderComPortFailure:
                case InfoSystemMessageType.DosingServiceNotInitialized:
                case InfoSystemMessageType.DosingPumpConnectionLost:
                case InfoSystemMessageType.HardwareMalfunction:
                case InfoSystemMessageType.ResetHardwareLastError:
                case InfoSystemMessageType.RfidReaderHardwareMalfunction:
                case InfoSystemMessageType.MemoryLow:
                case InfoSystemMessageType.BalanceFirmwareOutdated:
                case InfoSystemMessageType.BalanceOverWeightError:
                case InfoSystemMessageType.DeviceConnectionError:
                case InfoSystemMessageType.UvLampLifetimeReminder:
                case InfoSystemMessageType.LoadcellConnectionError:
                case InfoSystemMessageType.PrinterConnectionError:
                case InfoSystemMessageType.PrinterMalfunction:
                case InfoSystemMessageType.BarcodeReaderConnectionError:
                case InfoSystemMessageType.BarcodeReaderMalfunction:
                case InfoSystemMessageType.DosingPumpMalfunction:
                case InfoSystemMessageType.DosingHeadMalfunction:
                case InfoSystemMessageType.DatabaseError:
                case InfoSystemMessageType.LevelingSensorError:
                case InfoSystemMessageType.BalanceResetFailed:
                case InfoSystemMessageType.PairingError:
                case InfoSystemMessageType.SmartSensNotWorking:
                case InfoSystemMessageType.WeighingDisplayNotWorking:
                case InfoSystemMessageType.AutomaticInternalIonizerNotWorking:
                case InfoSystemMessageType.StaticDetectionNotWorking:
                case InfoSystemMessageType.McpInitializationError:
                case InfoSystemMessageType.McpTempOrOverCurrentError:
                case InfoSystemMessageType.McpConnectionError:
                case InfoSystemMessageType.AlibiMemoryNotWorking:
                case InfoSystemMessageType.PumpHardwareError:
                    // Hardware and connection problems the user cannot resolve from this popup: no
                    // action, only the contact hint.
                    withPrimaryAction = false;
                    ShowContactService = true;
                    break;
                case InfoSystemMessageType.TerminalRestartRequired:
                case InfoSystemMessageType.DeviceReconnected:
                case InfoSystemMessageType.ReleaseLiquidPressure:
                case InfoSystemMessageType.HighMemoryUsage:
                case InfoSystemMessageType.CriticalMemoryUsage:
                    // The action here restarts the terminal or releases pump pressure, and the
                    // contact hint is shown as well.
                    withPrimaryAction = true;
                    ShowContactService = true;
                    break;
                case InfoSystemMessageType.EmptyWeighingRequired:
                case InfoSystemMessageType.LpuReplacementRequired:
                case InfoSystemMessageType.CleaningRequired:
                case InfoSystemMessageType.AlibiMemoryAlmostFull:
                case InfoSystemMessageType.AlibiMemoryFull:
                case InfoSystemMessageType.HighSystemStorageUsage:
                case InfoSystemMessageType.CriticalSystemStorageUsage:
                case InfoSystemMessageType.GwpModeHasError:
                case InfoSystemMessageType.NoPumpAttached:
                case InfoSystemMessageType.DosingProcessFailed:
                case InfoSystemMessageType.MoveDosingHeadToHomeFailed:
                    // Informational types with neither an action nor the contact hint.
                    withPrimaryAction = false;
                    break;

                case InfoSystemMessageType.BalanceOverWeightInfo:
                case InfoSystemMessageType.LicenseAgreementMissing:
                case InfoSystemMessageType.BuildupLiquidPressure:
                case InfoSystemMessageType.LiquidReconditioned:
                    // These have an action but no contact hint: opening balance info, or building
                    // up pump pressure.
                    withPrimaryAction = true;
                    break;
                default:
                    // An unlisted type fails here as well, so a new type must be classified in
                    // this switch too.
                    throw new InvalidOperationException("Unknown InfoSystemMessageType: " + _infoSystemMessageType);
            }
            if (withPrimaryAction)
            {
                // Uses the same "{SystemMessagePrimaryAction...}" tag as the ReleaseLiquidPressure
                // description above.
                PrimaryActionLabel = _localization.Translate(primaryActionTag);
            }
            else
            {
                // An empty label rather than null signals that no primary action is offered.
                PrimaryActionLabel = string.Empty;
            }

            // The visibility properties are computed from _infoSystemMessageType and never raise
            // notifications themselves, so the bindings are told to re-read them after the field
            // changes.
            OnPropertyChanged("IsBackVisible");
            OnPropertyChanged("IsCloseVisible");
            OnPropertyChanged("IsStartVisible");
            OnPropertyChanged("IsResetVisible");
            OnPropertyChanged("IsInfoVisible");
        }

        /// <summary>
        /// Branches on the type stored by UpdateProperties. The cases match the types that received
        /// a primary action label there, and any other type throws.
        /// </summary>
        protected override void OnPrimaryAction()
        {
            switch (_infoSystemMessageType)
            {
                case InfoSystemMessageType.LevelingAid:
                case InfoSystemMessageType.OutOfLevel:
                    // Opens the leveling aid and then closes this popup.
                    ServiceLocator.Default.GetInstance<ILevelingAidGuiService>().ShowLevelingAid();
                    ClosePopup();
                    break;
                case InfoSystemMessageType.Lot:
                case InfoSystemMessageType.DateNotSetOrLost:
                    // Opens the system settings at the balance region page, then closes the popup.
                    ServiceLocator.Default.GetInstance<ISystemSettingsGuiService>().RequestShowArea(SystemSettingsArea.Balance, SystemSettingsSubArea.BalanceRegion);
                    ClosePopup();
                    break;
                case InfoSystemMessageType.TerminalRestartRequired:
                case InfoSystemMessageType.DeviceReconnected:
                case InfoSystemMessageType.HighMemoryUsage:
                case InfoSystemMessageType.CriticalMemoryUsage:
                    // The popup is closed before the terminal restart is requested.
                    ClosePopup();
                    MemoryLowApplicationRestart();
                    break;
                case InfoSystemMessageType.BalanceOverWeightInfo:
                case InfoSystemMessageType.LicenseAgreementMissing:
                    ClosePopup();
                    // After closing, the overlay scope is navigated to the balance info context.
                    NavigationRoot.NavigateToContext(ScopeKeys.Overlay, ContextKeys.BalanceInfo);
                    break;
                case InfoSystemMessageType.BuildupLiquidPressure:
                case InfoSystemMessageType.LiquidReconditioned:
                    // The popup stays open here; BuildUpPumpPressure closes it only when the
                    // dosing service reports Done.
                    BuildUpPumpPressure();
                    break;
                case InfoSystemMessageType.ReleaseLiquidPressure:
                    // As with build-up, closing depends on the result the dosing service returns.
                    ReleasePumpPressure();
                    break;
                default:
                    throw new InvalidOperationException("No primary action defined for InfoSystemMessageType: " + _infoSystemMessageType);
            }
        }

        /// <summary>
        /// Used for several restart-related types, not only for low memory. Asks the application
        /// service to restart the terminal only.
        /// </summary>
        private static void MemoryLowApplicationRestart()
        {
            IDaVinciApplication service = ServiceLocator.Default.GetInstance<IDaVinciApplication>();
            service.RestartTerminalOnly();
        }

        private void BuildUpPumpPressure()
        {
            // Needs the pump's id and peripheral name, so the message must be a
            // PumpInfoSystemMessage.
            PumpInfoSystemMessage pumpInfoSystemMessage = SystemMessage as PumpInfoSystemMessage;
            if (pumpInfoSystemMessage == null)
            {
                throw new InvalidOperationException("SystemMessage in not of type PumpInfoSystemMessage");
            }

            // On Done, the pump's system message is removed from the hardware monitor and the
            // popup closes. On NoLiquidHeadFound a warning box is shown and the popup stays open.
            // Any other result leaves everything as it is.
            BuildupPumpPressureResult response = _dosingService.BuildupPumpPressure();
            switch (response)
            {
                case BuildupPumpPressureResult.Done:
                    ServiceLocator.Default.GetInstance<IHardwareMonitor>().RemoveSystemMessageForSpecifiedPump(pumpInfoSystemMessage.PumpId);
                    ClosePopup();
                    break;
                case BuildupPumpPressureResult.NoLiquidHeadFound:
                    ShowMessageBoxForMissingLiquidHead(pumpInfoSystemMessage.PeripheralName);
                    break;
            }
        }

        /// <summary>
        /// Works like BuildUpPumpPressure, but only the Done result is handled; every other result
        /// leaves the popup open with no feedback.
        /// </summary>
        private void ReleasePumpPressure()
        {
            PumpInfoSystemMessage pumpInfoSystemMessage = SystemMessage as PumpInfoSystemMessage;
            if (pumpInfoSystemMessage == null)
            {
                throw new InvalidOperationException("SystemMessage in not of type PumpInfoSystemMessage");
            }

            ReleasePumpPressureResult response = _dosingService.ReleasePumpPressure();
            switch (response)
            {
                case ReleasePumpPressureResult.Done:
                    // Removes the message for this pump by its PumpId, then closes the popup.
                    ServiceLocator.Default.GetInstance<IHardwareMonitor>().RemoveSystemMessageForSpecifiedPump(pumpInfoSystemMessage.PumpId);
                    ClosePopup();
                    break;
            }
        }

        /// <summary>
        /// Shows a small warning box whose only action is Close, with the not-attached message in
        /// one text area and the "- &lt;peripheral name&gt;" line in a second.
        /// </summary>
        private void ShowMessageBoxForMissingLiquidHead(string peripheralName)
        {
            string pumpDescriptionDetails = GetPumpDescriptionDetails(peripheralName);

            _messageBoxGuiService.ShowSmallMessageBox(
                _localization.Translate("{LiquidLiquidDosingHeadIsNotAttachedMessageBoxTitle}"),
                MessageBoxIcon.Warning,
                null,
                new[] { Workaction.Close },
                new List<TextArea>
                    {
                        new TextArea(new TextElement(_localization.Translate("{LiquidLiquidDosingHeadIsNotAttachedMessageBoxMessage}"), 1, TextStyle.Normal)),
                        new TextArea(new TextElement(pumpDescriptionDetails, 1, TextStyle.Normal))
                    },
                null);
        }

        /// <summary>
        /// Formats with the invariant culture, for example "Pump A" becomes "- Pump A". Composite
        /// formatting renders a null name as empty, giving "- ".
        /// </summary>
        private static string GetPumpDescriptionDetails(string peripheralName)
        {
            string pumpDescriptionDetails = string.Format(CultureInfo.InvariantCulture, "- {0}", peripheralName);
            return pumpDescriptionDetails;
        }

        /// <summary>
        /// Nothing to release: the view model holds only injected service references and the
        /// message type.
        /// </summary>
        protected override void ReleaseResources()
        {
        }

        #endregion

        #endregion
    }
}
