/*
 * Simulates a USB sample changer peripheral on top of a SampleChangerDeviceMock. Sample changer
 * commands go straight to that device, and its status and move events are raised again with this
 * peripheral as sender. Connection state changes happen under a lock, and ConnectionStateChanged
 * is raised after the lock is released. Absolute position commands finish at once through the
 * worker. Node information and firmware update results come from the IProductSoftwareInfo entry
 * whose name matches DeviceTypeName.
 */
using System;
using System.Linq;
using PRIRONOR.DaVinci.Base;
using PRIRONOR.DaVinci.Base.Helpers;
using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.DaVinci.BusinessLogic.FirmwareUpdate.CommonWithUpdater;
using PRIRONOR.DaVinci.Database;
using PRIRONOR.DaVinci.Devices.Engineering;
using PRIRONOR.DaVinci.Devices.SampleChanger;
using PRIRONOR.DaVinci.Devices.SerialRpcDevice;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Threading;
using PRIRONOR.Spectra.MtRpc.Node;

namespace PRIRONOR.DaVinci.BusinessLogic.Peripherals.SampleChanger
{
	public class SampleChangerPeripheralMock : Peripheral, ISampleChangerDevice, IPositionController, IUsbRpcPeripheral, IUsbPeripheral, IUpdateableDevice
    {
        /// <summary>
        /// Source of the software entry looked up by DeviceTypeName in NodeInformation and Update.
        /// </summary>
        private readonly IProductSoftwareInfo _productSoftwareInfo;
        private readonly SampleChangerDeviceMock _sampleChangerDevice;
        private UsbRpcPeripheralConnectionState _connectionState;
        /// <summary>
        /// Guards reads and writes of _connectionState in OnDisconnect and in the ConnectionState
        /// property.
        /// </summary>
        private readonly object _lock = new object();
        /// <summary>
        /// Runs the completion callbacks of MoveToAbsolutePosition and
        /// CancelMoveToAbsolutePosition.
        /// </summary>
        private IWorker _worker;
        public event EventHandler<SampleChangerStatusEventArgs> SampleChangerStatusUpdated;
        public event EventHandler<SampleChangerMoveEventArgs> SampleChangerMoveFinished;

        public SampleChangerPeripheralMock(PeripheralEntity entity, SampleChangerDeviceMock sampleChangerDevice,
           IWorker worker, IProductSoftwareInfo productSoftwareInfo)
          : base(entity)
        {
           _sampleChangerDevice = ParameterHelper.ThrowIfNull(sampleChangerDevice, "sampleChangerDevice");
           _worker = ParameterHelper.ThrowIfNull(worker, "worker");
           _productSoftwareInfo = ParameterHelper.ThrowIfNull(productSoftwareInfo, "productSoftwareInfo");

           IsPersistentDevice = false;
           DeviceName = "Sample Changer";
           // This name is the key for the software lookup, so changing it changes what
           // NodeInformation and Update find.
           DeviceTypeName = "ModulusSampleChanger";
           // These subscriptions stay until Dispose removes them, so device events keep reaching
           // this peripheral for its whole life.
           _sampleChangerDevice.SampleChangerStatusUpdated += OnSampleChangerDeviceSampleChangerInitializeUpdated;
           _sampleChangerDevice.SampleChangerMoveFinished += OnSampleChangerDeviceSampleChangerMoveResultUpdated;
        }

        public SampleChangerDeviceMock Device
        {
             get { return _sampleChangerDevice; }
        }

        public int VendorId
        {
            // Returns int.MinValue when the entity has no USB vendor id; ProductId below works the
            // same way.
            get { return Entity.UsbVendorId ?? int.MinValue; }
        }

        public int ProductId
        {
            get { return Entity.UsbProductId ?? int.MinValue; }
        }

        public string SerialNumber
        {
            get { return Entity.UsbSerialNumber; }
        }

        public void Initialize(AsyncCallback<SampleChangerInitializeResult> onInitializeFinished)
        {
            _sampleChangerDevice.Initialize(onInitializeFinished);
        }

        private void OnSampleChangerDeviceSampleChangerInitializeUpdated(object sender, SampleChangerStatusEventArgs eventArgs)
        {
            // Builds new event args from the device result, so subscribers get this peripheral as
            // sender and not the inner device.
            SampleChangerStatusUpdated.Raise(this, new SampleChangerStatusEventArgs(eventArgs.Result));
        }

        private void OnSampleChangerDeviceSampleChangerMoveResultUpdated(object sender, SampleChangerMoveEventArgs eventArgs)
        {
            SampleChangerMoveFinished.Raise(this, new SampleChangerMoveEventArgs(eventArgs.Result));
        }

        /// <summary>
        /// Return the distance between the light barrier and the home position of the sample changer in steps
        /// </summary>
        public int GetLightBarrierHomePosDistance()
        {
            // The value is in motor steps and is read from the simulated device; the setter below
            // stores it there.
            return _sampleChangerDevice.GetLightBarrierHomePosDistance();
        }

        public void SetLightBarrierHomePosDistance(int distanceInSteps)
        {
            _sampleChangerDevice.SetLightBarrierHomePosDistance(distanceInSteps);
        }

        public void MoveToVialPosition(int position, AsyncCallback<SampleChangerMoveResult> onMoveToVialFinished)
        {
            _sampleChangerDevice.MoveToVialPosition(position, onMoveToVialFinished);
        }

        public void MoveCounterclockwise(int numberOfPositions, AsyncCallback<SampleChangerMoveResult> onMoveFinished)
        {
            _sampleChangerDevice.MoveCounterclockwise(numberOfPositions, onMoveFinished);
        }

        public void MoveClockwise(int numberOfPositions, AsyncCallback<SampleChangerMoveResult> onMoveFinished)
        {
            _sampleChangerDevice.MoveClockwise(numberOfPositions, onMoveFinished);
        }

        public void CancelAndStay()
        {
            _sampleChangerDevice.CancelAndStay();
        }

        public void CancelAndPosition()
        {
            _sampleChangerDevice.CancelAndPosition();
        }

        public SampleChangerPositionAndStatus GetCurrentPosition()
        {
            return _sampleChangerDevice.GetCurrentPosition();
        }

        public SampleChangerStatus Status
        {
            get { return _sampleChangerDevice.Status; }
        }

        public string DeviceTypeName { get; private set; }


        #region UpdateableDevice

        /// <summary>
        /// raised for firmware update progress
        /// </summary>
        public event EventHandler<UpdateProgressEventArgs> UpdateProgressChanged;

        /// <summary>
        /// raised when the connection state changes
        /// </summary>
        public event EventHandler<StateChangedEventArgs<UsbRpcPeripheralConnectionState>> ConnectionStateChanged;

        protected virtual void OnUpdateProgressChanged(UpdateProgressEventArgs e)
        {
            // The handler is copied to a local first, so an unsubscribe between the null check and
            // the call cannot cause a null call.
            EventHandler<UpdateProgressEventArgs> progressChanged = UpdateProgressChanged;
            if (progressChanged != null)
            {
                progressChanged(this, e);
            }
        }

        #endregion
        
        public override string ModelDesignation
        {
            // Always reports the default sample changer model, whatever model the entity holds.
            get { return Helpers.ValueTranslator.DeclaredName(SampleChangerModel.Default).ToString(); }
        }

        /// <summary>
        /// Moves through Connecting to Connected. Each step raises ConnectionStateChanged only if
        /// the value changes. The method never reports failure.
        /// </summary>
        protected override bool OnReconnect()
        {
            ConnectionState = UsbRpcPeripheralConnectionState.Connecting;

            ConnectionState = UsbRpcPeripheralConnectionState.Connected;

            return true;
        }

        protected override void OnDisconnect()
        {
            //check the current connection state
            lock (_lock)
            {
                // The check is made under the lock, so an already disconnected peripheral returns
                // without raising any events.
                if (_connectionState == UsbRpcPeripheralConnectionState.Disconnected)
                {
                    //we are already disconnected, return
                    return;
                }
            }

            // As in OnReconnect, the setter raises one event for Disconnecting and then one for
            // Disconnected.
            ConnectionState = UsbRpcPeripheralConnectionState.Disconnecting;

            ConnectionState = UsbRpcPeripheralConnectionState.Disconnected;
        }

        /// <summary>
        /// gets the connection state
        /// </summary>
        public UsbRpcPeripheralConnectionState ConnectionState
        {
            get
            {
                UsbRpcPeripheralConnectionState result;
                lock (_lock)
                {
                    result = _connectionState;
                }

                return result;
            }
            // The value is compared and stored under the lock, but the event is raised after the
            // lock is released, so handlers never run while it is held. Setting the current value
            // again raises nothing.
            private set
            {
                UsbRpcPeripheralConnectionState? newState = null;
                lock (_lock)
                {
                    if (value != _connectionState)
                    {
                        _connectionState = value;
                        newState = _connectionState;
                    }
                }

                if (newState.HasValue)
                {
                    OnConnectionStateChanged(new StateChangedEventArgs<UsbRpcPeripheralConnectionState>(newState.Value));
                }
            }
        }

        public NodeInformation NodeInformation
        {
            get
            {
                // Takes the first software entry whose name equals DeviceTypeName. A new
                // NodeInformation is built on every read.
                DeviceSoftwareInfo deviceSoftware = _productSoftwareInfo.DeviceSoftware.FirstOrDefault(d => d.Name == DeviceTypeName);

                if (deviceSoftware == null)
                {
                    return new NodeInformation()
                    {
                        Name = Name,
                        SerialNumber = SerialNumber,
                    };
                }

                // uint.Parse throws FormatException or OverflowException if HardwareId is not a
                // number within uint range.
                return new NodeInformation()
                {
                    Name = Name,
                    SerialNumber = SerialNumber,
                    HardwareNumber = uint.Parse(deviceSoftware.HardwareId),
                    SoftwareVersion = deviceSoftware.Version,
                    SoftwareNumber = deviceSoftware.Id
                };
            }
        }

        protected virtual void OnConnectionStateChanged(StateChangedEventArgs<UsbRpcPeripheralConnectionState> e)
        {
            EventHandler<StateChangedEventArgs<UsbRpcPeripheralConnectionState>> stateChanged =
                ConnectionStateChanged;
            if (stateChanged != null)
            {
                stateChanged(this, e);
            }
        }

        public void MoveToAbsolutePosition(byte deviceIndex, decimal position,
      AsyncCallback<MoveToAbsolutePositionResult> asyncCallback)
        {
            // Always reports Positioned at the requested position and ignores deviceIndex. The
            // callback runs through the worker and not within this call.
            _worker.DoTask(() => AsyncResult<MoveToAbsolutePositionResult>.NotifyCompleted(asyncCallback, new MoveToAbsolutePositionResult(MoveToAbsolutePositionStatus.Positioned, position)));
        }

        public void CancelMoveToAbsolutePosition(byte deviceIndex, AsyncCallback<bool> asyncCallback)
        {
            // Always reports false, through the worker.
            _worker.DoTask(() => AsyncResult<bool>.NotifyCompleted(asyncCallback, false));
        }

        public decimal GetCurrentPosition(byte deviceIndex)
        {
            throw new NotSupportedException();
        }

        public PositionControlCapabilities GetPositionControlCapabilities(byte deviceIndex)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// gets a value indicating if the connections state is connected
        /// </summary>
        public bool IsAvailable
        {
            // Reads the field without taking the lock that the ConnectionState property uses.
            get { return _connectionState == UsbRpcPeripheralConnectionState.Connected; }
        }

        /// <summary>
        /// The status determines whether the used device software is the latest of its type, not accessible or is out of date.
        /// </summary>
        public DeviceSoftwareStatus SoftwareStatus
        {
            // The NodeInformation getter never returns null, and DeviceVersion reads the same
            // lookup. So while the software info does not change, the two versions are equal and
            // the result is UpToDate.
            get { return (NodeInformation == null) || (NodeInformation.SoftwareVersion != DeviceVersion) ? DeviceSoftwareStatus.Unknown :  DeviceSoftwareStatus.UpToDate; }
            
        }

        /// <summary>
        /// gets the device software version of the current software image or null if the device software version is not available.
        /// </summary>
        public string DeviceVersion 
        {
            get { return (NodeInformation == null) ? null : NodeInformation.SoftwareVersion; } 
        }

        protected override void Dispose(bool disposing)
        {
            // Event handlers are removed before base disposal, and the inner device is disposed
            // last, so no device event can reach a half-disposed peripheral.
            Device.SampleChangerStatusUpdated -= OnSampleChangerDeviceSampleChangerInitializeUpdated;
            Device.SampleChangerMoveFinished -= OnSampleChangerDeviceSampleChangerMoveResultUpdated;
            base.Dispose(disposing);
            Device.Dispose();
        }

        public void Update()
        {
            // Nothing is downloaded. If a matching entry exists, a copy of it is reported with one
            // progress event at 100 percent marked Succeeded. If none exists, no event is raised.
            DeviceSoftwareInfo deviceSoftware = _productSoftwareInfo.DeviceSoftware.FirstOrDefault(d => d.Name == DeviceTypeName);
            if (deviceSoftware == null)
            {
                //nothing to do
                return;
            }

            var info = new DeviceSoftwareInfo(deviceSoftware.Name, deviceSoftware.Id, deviceSoftware.Version,
                                              deviceSoftware.HardwareId, deviceSoftware.Date, deviceSoftware.FilePath);
            
            UpdateProgressChanged.Raise(this, new UpdateProgressEventArgs(100, SoftwareUpdateProgressStatus.Succeeded, info));

        }

        public bool IsSoftwareUpdateOptional
        {
            get { return false; }
        }

    }
}
