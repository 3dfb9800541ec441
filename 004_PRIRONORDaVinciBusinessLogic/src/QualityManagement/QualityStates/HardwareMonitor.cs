using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

using log4net;
using PRIRONOR.DaVinci.BusinessLogic.AlibiMemory;
using PRIRONOR.DaVinci.BusinessLogic.Application;
using PRIRONOR.DaVinci.BusinessLogic.Peripherals.Pump;
using PRIRONOR.DaVinci.BusinessLogic.ResourceAccess;
using PRIRONOR.DaVinci.BusinessLogic.ResourceAccess.SampleChanger;
using PRIRONOR.DaVinci.BusinessLogic.Rfid;
using PRIRONOR.DaVinci.BusinessLogic.SmartSens;
using PRIRONOR.DaVinci.BusinessLogic.SystemMessage;
using PRIRONOR.DaVinci.BusinessLogic.WeighingDisplay;
using PRIRONOR.DaVinci.Devices;
using PRIRONOR.DaVinci.Devices.AlibiMemory;
using PRIRONOR.DaVinci.Devices.Bridge;
using PRIRONOR.DaVinci.Devices.Door;
using PRIRONOR.DaVinci.Devices.InternalIonizer;
using PRIRONOR.DaVinci.Devices.Mcp;
using PRIRONOR.DaVinci.Devices.MtRpc.DosingLift;
using PRIRONOR.DaVinci.Devices.MtRpc.DosingModule;
using PRIRONOR.DaVinci.Devices.StaticDetection;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Threading;

namespace PRIRONOR.DaVinci.BusinessLogic.QualityManagement.QualityStates
{
    /// <summary>
    /// Watches the balance hardware: the weighing bridge (application state), the automatic doors, the alibi
    /// memory, the pumps and the optional devices. It posts the matching system messages and keeps the flags the
    /// hardware quality limitation reads. All evaluation runs on the business worker.
    /// </summary>
    public class HardwareMonitor : IHardwareMonitor
    {
        private static readonly ILog Log = LogManager.GetLogger(typeof(HardwareMonitor));

        private readonly IDaVinciApplication _daVinciApplication;
        private readonly ISystemMessageService _systemMessageService;
        private readonly IDoorService _doorService;
        private readonly ISmartSensService _smartSensService;
        private readonly IWeighingDisplayService _weighingDisplayService;
        private readonly IAlibiMemoryService _alibiMemoryService;
        private readonly IInternalIonizerRpcDevice _internalIonizerRpcDevice;
        private readonly IPumpService _pumpService;
        private readonly IStaticDetection _staticDetection;
        private readonly IMcpDeviceService _mcpDeviceService;
        private readonly IWorker _businessWorker;

        // Optional devices currently not working, and those whose warning is not confirmed yet.
        private readonly HashSet<InfoSystemMessageType> _optionalHardwareErrors = new HashSet<InfoSystemMessageType>();
        private readonly HashSet<InfoSystemMessageType> _unconfirmedOptionalHardwareErrors = new HashSet<InfoSystemMessageType>();

        private bool _started;
        private bool _disposed;
        private bool _automaticDoorNotWorking;
        private bool _hasUnconfirmedWarningForAutomaticDoorNotWorking;
        private bool _communicationWithWeighingBridgeNotPossible;
        private bool _pairingErrorDetected;
        private AlibiMemoryStatus _alibiMemoryStatus = AlibiMemoryStatus.Ok;

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
        public HardwareMonitor(IDaVinciApplication daVinciApplication, ISystemMessageService systemMessageService, IDoorService doorService,
            ISmartSensService smartSensService, IWeighingDisplayService weighingDisplayService, IAlibiMemoryService alibiMemoryService,
            IBridgeInfo bridgeInfo, IInternalIonizerRpcDevice internalIonizerRpcDevice, IDosingLiftService dosingLiftService,
            IDosingModuleService dosingModuleService, IPumpService pumpService, ISampleChangerService sampleChangerService,
            IStaticDetection staticDetection, IMcpDeviceService mcpDeviceService, IRfidReaderService rfidReaderService, IWorker businessWorker)
        {
            _daVinciApplication = ParameterHelper.ThrowIfNull(daVinciApplication, "daVinciApplication");
            _systemMessageService = ParameterHelper.ThrowIfNull(systemMessageService, "systemMessageService");
            _doorService = doorService;
            _smartSensService = smartSensService;
            _weighingDisplayService = weighingDisplayService;
            _alibiMemoryService = alibiMemoryService;
            _internalIonizerRpcDevice = internalIonizerRpcDevice;
            _pumpService = pumpService;
            _staticDetection = staticDetection;
            _mcpDeviceService = mcpDeviceService;
            _businessWorker = ParameterHelper.ThrowIfNull(businessWorker, "businessWorker");
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public bool HasUnconfirmedWarningForAutomaticDoorNotWorking
        {
            get { return _hasUnconfirmedWarningForAutomaticDoorNotWorking; }
        }

        public bool OptionalHardwareNotWorking
        {
            get { return _optionalHardwareErrors.Count > 0; }
        }

        public bool HasUnconfirmedWarningForOptionalHardwareNotWorking
        {
            get { return _unconfirmedOptionalHardwareErrors.Count > 0; }
        }

        public bool AlibiMemoryFull
        {
            get { return _alibiMemoryStatus == AlibiMemoryStatus.Full || _alibiMemoryStatus == AlibiMemoryStatus.NeedsToBeCleared; }
        }

        public bool AlibiMemoryAlmostFull
        {
            get { return _alibiMemoryStatus == AlibiMemoryStatus.AlmostFull; }
        }

        public bool AlibiMemoryNotWorking
        {
            get { return _alibiMemoryStatus == AlibiMemoryStatus.IsNotWorking; }
        }

        public bool CommunicationWithWeighingBridgeNotPossible
        {
            get { return _communicationWithWeighingBridgeNotPossible; }
        }

        public bool PairingErrorDetected
        {
            get { return _pairingErrorDetected; }
        }

        public void Start()
        {
            if (_started)
            {
                return;
            }
            _started = true;
            _businessWorker.DoTask(() =>
            {
                _daVinciApplication.OperationStateChanged += OnOperationStateChanged;
                if (_doorService != null)
                {
                    _doorService.DoorStatusChanged += OnDoorStatusChanged;
                }
                if (_smartSensService != null)
                {
                    _smartSensService.PropertyChanged += OnDevicePropertyChanged;
                }
                if (_weighingDisplayService != null)
                {
                    _weighingDisplayService.PropertyChanged += OnDevicePropertyChanged;
                }
                if (_alibiMemoryService != null)
                {
                    _alibiMemoryService.AlibiMemoryStatusChanged += OnAlibiMemoryStatusChanged;
                }
                if (_internalIonizerRpcDevice != null)
                {
                    _internalIonizerRpcDevice.ServiceStatusChanged += OnRpcServiceStatusChanged;
                }
                if (_staticDetection != null)
                {
                    _staticDetection.ServiceStatusChanged += OnRpcServiceStatusChanged;
                }
                if (_mcpDeviceService != null)
                {
                    _mcpDeviceService.StateChanged += OnMcpStateChanged;
                }
                if (_pumpService != null)
                {
                    _pumpService.PumpStatusUpdate += OnPumpStatusUpdate;
                }
                UpdateApplicationState();
                UpdateDoor();
                UpdateOptionalHardware();
                if (_alibiMemoryService != null)
                {
                    UpdateAlibiMemory(_alibiMemoryService.AlibiMemoryStatus);
                }
            });
        }

        public void ConfirmWarningForAutomaticDoorNotWorking()
        {
            _businessWorker.DoTask(() =>
            {
                RemoveMessages(InfoSystemMessageType.AutomaticDoorNotWorking);
                SetField(ref _hasUnconfirmedWarningForAutomaticDoorNotWorking, false, nameof(HasUnconfirmedWarningForAutomaticDoorNotWorking));
            });
        }

        public void ConfirmWarningForOptionalHardwareNotWorking(InfoSystemMessageType infoSystemMessageType)
        {
            _businessWorker.DoTask(() =>
            {
                RemoveMessages(infoSystemMessageType);
                if (_unconfirmedOptionalHardwareErrors.Remove(infoSystemMessageType) && _unconfirmedOptionalHardwareErrors.Count == 0)
                {
                    OnPropertyChanged(nameof(HasUnconfirmedWarningForOptionalHardwareNotWorking));
                }
            });
        }

        public void RemoveSystemMessageForSpecifiedPump(Guid pumpId)
        {
            foreach (var message in _systemMessageService.SystemMessages.OfType<PumpInfoSystemMessage>().Where(m => m.PumpId == pumpId).ToList())
            {
                _systemMessageService.Remove(message);
            }
        }

        #region evaluation

        private void UpdateApplicationState()
        {
            var state = _daVinciApplication.OperationState;
            SetField(ref _communicationWithWeighingBridgeNotPossible, state == OperationState.BridgeError, nameof(CommunicationWithWeighingBridgeNotPossible));
            if (SetField(ref _pairingErrorDetected, state == OperationState.PairingError, nameof(PairingErrorDetected)))
            {
                ShowMessage(InfoSystemMessageType.PairingError, _pairingErrorDetected);
            }
        }

        private void UpdateDoor()
        {
            var notWorking = _doorService != null && _doorService.DoorDeviceServiceStatus == ServiceStatus.Error;
            if (notWorking == _automaticDoorNotWorking)
            {
                return;
            }
            _automaticDoorNotWorking = notWorking;
            Log.InfoFormat("Automatic door not working: {0}", notWorking);
            ShowMessage(InfoSystemMessageType.AutomaticDoorNotWorking, notWorking);
            // A new failure has to be confirmed again; a recovered door needs no confirmation.
            SetField(ref _hasUnconfirmedWarningForAutomaticDoorNotWorking, notWorking, nameof(HasUnconfirmedWarningForAutomaticDoorNotWorking));
        }

        private void UpdateOptionalHardware()
        {
            SetOptionalHardwareError(InfoSystemMessageType.SmartSensNotWorking, _smartSensService != null && _smartSensService.IsInErrorState);
            SetOptionalHardwareError(InfoSystemMessageType.WeighingDisplayNotWorking, _weighingDisplayService != null && _weighingDisplayService.IsInErrorState);
            SetOptionalHardwareError(InfoSystemMessageType.AutomaticInternalIonizerNotWorking,
                _internalIonizerRpcDevice != null && _internalIonizerRpcDevice.ServiceStatus == ServiceStatus.Error);
            SetOptionalHardwareError(InfoSystemMessageType.StaticDetectionNotWorking,
                _staticDetection != null && _staticDetection.ServiceStatus == ServiceStatus.Error);
        }

        private void UpdateMcp(McpState state)
        {
            var deviceState = state == null ? McpDeviceState.NotAvailable : state.State;
            SetOptionalHardwareError(InfoSystemMessageType.McpInitializationError, deviceState == McpDeviceState.InitializationError);
            SetOptionalHardwareError(InfoSystemMessageType.McpTempOrOverCurrentError, deviceState == McpDeviceState.TempOrOverCurrentError);
            SetOptionalHardwareError(InfoSystemMessageType.McpConnectionError, deviceState == McpDeviceState.ConnectionError);
        }

        private void SetOptionalHardwareError(InfoSystemMessageType type, bool notWorking)
        {
            var wasNotWorking = OptionalHardwareNotWorking;
            var wasUnconfirmed = HasUnconfirmedWarningForOptionalHardwareNotWorking;
            if (notWorking ? !_optionalHardwareErrors.Add(type) : !_optionalHardwareErrors.Remove(type))
            {
                return;
            }
            Log.InfoFormat("{0}: {1}", type, notWorking);
            ShowMessage(type, notWorking);
            if (notWorking)
            {
                _unconfirmedOptionalHardwareErrors.Add(type);
            }
            else
            {
                _unconfirmedOptionalHardwareErrors.Remove(type);
            }
            if (wasNotWorking != OptionalHardwareNotWorking)
            {
                OnPropertyChanged(nameof(OptionalHardwareNotWorking));
            }
            if (wasUnconfirmed != HasUnconfirmedWarningForOptionalHardwareNotWorking)
            {
                OnPropertyChanged(nameof(HasUnconfirmedWarningForOptionalHardwareNotWorking));
            }
        }

        private void UpdateAlibiMemory(AlibiMemoryStatus status)
        {
            if (status == _alibiMemoryStatus)
            {
                return;
            }
            _alibiMemoryStatus = status;
            ShowMessage(InfoSystemMessageType.AlibiMemoryAlmostFull, AlibiMemoryAlmostFull);
            ShowMessage(InfoSystemMessageType.AlibiMemoryFull, AlibiMemoryFull);
            ShowMessage(InfoSystemMessageType.AlibiMemoryNotWorking, AlibiMemoryNotWorking);
            OnPropertyChanged(nameof(AlibiMemoryAlmostFull));
            OnPropertyChanged(nameof(AlibiMemoryFull));
            OnPropertyChanged(nameof(AlibiMemoryNotWorking));
        }

        private void UpdatePump(PumpStatusUpdateEventArgs e)
        {
            var hasMessage = _systemMessageService.SystemMessages.OfType<PumpInfoSystemMessage>().Any(m => m.PumpId == e.PumpId);
            if (e.Status == PumpStatus.Error && !hasMessage)
            {
                _systemMessageService.Add(new PumpInfoSystemMessage(InfoSystemMessageType.PumpHardwareError, e.PumpId, e.PumpName));
            }
            else if (e.Status == PumpStatus.NoPumpAvailable)
            {
                RemoveSystemMessageForSpecifiedPump(e.PumpId);
            }
        }

        #endregion

        #region helpers

        private void ShowMessage(InfoSystemMessageType type, bool show)
        {
            if (!show)
            {
                RemoveMessages(type);
            }
            else if (!_systemMessageService.SystemMessages.OfType<InfoSystemMessage>().Any(m => m.InfoSystemMessageType == type))
            {
                _systemMessageService.Add(new InfoSystemMessage(type));
            }
        }

        private void RemoveMessages(InfoSystemMessageType type)
        {
            foreach (var message in _systemMessageService.SystemMessages.OfType<InfoSystemMessage>()
                .Where(m => m.InfoSystemMessageType == type && !(m is PumpInfoSystemMessage)).ToList())
            {
                _systemMessageService.Remove(message);
            }
        }

        private bool SetField(ref bool field, bool value, string propertyName)
        {
            if (field == value)
            {
                return false;
            }
            field = value;
            OnPropertyChanged(propertyName);
            return true;
        }

        private void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion

        #region event handlers

        private void OnOperationStateChanged(object sender, OperationStateChangedEventArgs e)
        {
            _businessWorker.DoTask(UpdateApplicationState);
        }

        private void OnDoorStatusChanged(object sender, DoorStatusChangedEventArgs e)
        {
            _businessWorker.DoTask(UpdateDoor);
        }

        private void OnDevicePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (string.IsNullOrEmpty(e.PropertyName) || e.PropertyName == "IsInErrorState")
            {
                _businessWorker.DoTask(UpdateOptionalHardware);
            }
        }

        private void OnRpcServiceStatusChanged(object sender, RpcServiceStatusChangedEventArgs e)
        {
            _businessWorker.DoTask(UpdateOptionalHardware);
        }

        private void OnMcpStateChanged(object sender, McpStateEventArgs e)
        {
            _businessWorker.DoTask(() => UpdateMcp(e.State));
        }

        private void OnAlibiMemoryStatusChanged(object sender, AlibiMemoryStatusEventArgs e)
        {
            var status = e.AlibiMemoryStatus ?? AlibiMemoryStatus.Unknown;
            _businessWorker.DoTask(() => UpdateAlibiMemory(status));
        }

        private void OnPumpStatusUpdate(object sender, PumpStatusUpdateEventArgs e)
        {
            _businessWorker.DoTask(() => UpdatePump(e));
        }

        #endregion

        public void Dispose()
        {
            if (_disposed)
            {
                return;
            }
            _disposed = true;
            if (!_started)
            {
                return;
            }
            _daVinciApplication.OperationStateChanged -= OnOperationStateChanged;
            if (_doorService != null)
            {
                _doorService.DoorStatusChanged -= OnDoorStatusChanged;
            }
            if (_smartSensService != null)
            {
                _smartSensService.PropertyChanged -= OnDevicePropertyChanged;
            }
            if (_weighingDisplayService != null)
            {
                _weighingDisplayService.PropertyChanged -= OnDevicePropertyChanged;
            }
            if (_alibiMemoryService != null)
            {
                _alibiMemoryService.AlibiMemoryStatusChanged -= OnAlibiMemoryStatusChanged;
            }
            if (_internalIonizerRpcDevice != null)
            {
                _internalIonizerRpcDevice.ServiceStatusChanged -= OnRpcServiceStatusChanged;
            }
            if (_staticDetection != null)
            {
                _staticDetection.ServiceStatusChanged -= OnRpcServiceStatusChanged;
            }
            if (_mcpDeviceService != null)
            {
                _mcpDeviceService.StateChanged -= OnMcpStateChanged;
            }
            if (_pumpService != null)
            {
                _pumpService.PumpStatusUpdate -= OnPumpStatusUpdate;
            }
        }
    }
}
