/*
 * Wraps a USB-connected sample changer as a peripheral. When the base class reports a connection,
 * it builds three RPC devices over the same serial RPC connection: sample changer, position
 * controller and device configurator. It tears them down on disconnect, update or dispose. Calls
 * for moving, cancelling and querying the changer, for absolute positioning and for reading or
 * writing configuration are forwarded to the matching RPC device under one shared lock, so they
 * cannot interleave with creating or releasing those devices. Status and move-finished events from
 * the sample changer device are re-raised with this peripheral as sender.
 */
using System;
using System.Collections.Generic;
using PRIRONOR.DaVinci.Base.Helpers;
using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.DaVinci.BusinessLogic.Peripherals.Engineering;
using PRIRONOR.DaVinci.Database;
using PRIRONOR.DaVinci.Devices;
using PRIRONOR.DaVinci.Devices.Engineering;
using PRIRONOR.DaVinci.Devices.SampleChanger;
using log4net;
using PRIRONOR.DaVinci.Devices.SerialRpcDevice;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Exceptions;

namespace PRIRONOR.DaVinci.BusinessLogic.Peripherals.SampleChanger
{
    /// <summary>
    /// Both IPositionController and IDeviceConfigurator declare IsAvailable, so each is implemented
    /// explicitly and reports on its own RPC device.
    /// </summary>
    public sealed class SampleChangerPeripheral : UsbRpcPeripheral, ISampleChangerPeripheral, ISampleChangerDevice, IPositionController, IUpdateableDevice, IDeviceConfigurator
    {
        #region Fields

        private static readonly ILog Logger = LogManager.GetLogger(typeof(SampleChangerPeripheral));
        private readonly IDeviceFactory _deviceFactory;
        /// <summary>
        /// Guards the three RPC device fields. Connect, disconnect, release and every forwarding
        /// member take it. C# lock is reentrant, so OnDisconnect can call
        /// ShutdownAndReleaseResources while already holding it.
        /// </summary>
        private readonly object _lock = new object();

        /// <summary>
        /// These three fields are set together in OnConnected and cleared together in
        /// ShutdownAndReleaseResources, which relies on that by testing only _sampleChangerDevice
        /// for null.
        /// </summary>
        private SampleChangerRpcDevice _sampleChangerDevice;
        private PositionControllerRpcDevice _positionControllerRpcDevice;
        private DeviceConfiguratorRpcDevice _deviceConfiguratorRpcDevice;

        public event EventHandler<SampleChangerStatusEventArgs> SampleChangerStatusUpdated;
        public event EventHandler<SampleChangerMoveEventArgs> SampleChangerMoveFinished;

        #endregion Fields

        #region Constructor

        public SampleChangerPeripheral(PeripheralEntity entity, IDeviceFactory deviceFactory)
            : base(entity, PRIRONOR.DaVinci.Devices.SerialRpcDevice.SoftwareUpdateStrategy.BlockBootloader)
        {
            // The factory is checked here but first used in OnConnected, where the RPC devices are
            // built from it.
            _deviceFactory = ParameterHelper.ThrowIfNull(deviceFactory, "deviceFactory");
            IsPersistentDevice = false;
        }

        public override string DeviceTypeName { get { return "ModulusSampleChanger"; } }

        public string DeviceVersion
        {
            // NodeInformation can be null, in which case the version is null rather than an
            // exception.
            get { return NodeInformation != null ? NodeInformation.SoftwareVersion : null; }
        }

        public bool IsSoftwareUpdateOptional { get { return false; } }

        #endregion Constructor

        /// <summary>
        /// Runs under the lock so no forwarded call sees a partly built set of devices. Each RPC
        /// device gets its own RpcDeviceLookup holding only the connected serialRpcDevice.Device.
        /// </summary>
        protected override void OnConnected(ISerialRpcDevice serialRpcDevice)
        {
            lock (_lock)
            {
                _sampleChangerDevice = _deviceFactory.CreateSampleChangerDevice(serialRpcDevice.RpcDispatcher);
                // Handlers are attached before Start, so events the sample changer device raises
                // from Start onward reach this peripheral's subscribers.
                _sampleChangerDevice.SampleChangerStatusUpdated += OnSampleChangerDeviceSampleChangerInitializeUpdated;
                _sampleChangerDevice.SampleChangerMoveFinished += OnSampleChangerDeviceSampleChangerMoveResultUpdated;
                _sampleChangerDevice.Start(new RpcDeviceLookup(new[] { serialRpcDevice.Device }));

                _positionControllerRpcDevice = _deviceFactory.CreatePositionControllerDevice(serialRpcDevice);
                _positionControllerRpcDevice.Start(new RpcDeviceLookup(new[] { serialRpcDevice.Device }));

                _deviceConfiguratorRpcDevice = _deviceFactory.CreateDeviceConfigurator(serialRpcDevice);
                _deviceConfiguratorRpcDevice.Start(new RpcDeviceLookup(new[] { serialRpcDevice.Device }));
            }
        }

        protected override void OnRpcDeviceStateError(SerialRpcDeviceState erroneousState, SoftwareUpdateStrategy downloadSoftware)
        {
            // Only this exact pair is swallowed. A FourthHandshake error under any other update
            // strategy, or any other state, falls through to the base handling below.
            if (erroneousState == SerialRpcDeviceState.FourthHandshake && downloadSoftware == SoftwareUpdateStrategy.BlockBootloader)
            {
                // Do not disconnect the sample changer device. Device was not set to the bootloader on the first try and communication now in endless loop.
                Logger.Debug("Do not disconnect the sample changer device when error occurs while connecting. Bootloader is not installed.");
                return;
            }

            base.OnRpcDeviceStateError(erroneousState, downloadSoftware);
        }

        /// <summary>
        /// Derived from Model, so it always yields the QS3 model name.
        /// </summary>
        public override string ModelDesignation { get { return Helpers.ValueTranslator.DeclaredName(Model).ToString(); } }

        /// <summary>
        /// The RPC devices are released before base.OnDisconnect, both inside the lock, so no
        /// forwarded call can run against devices that are being released.
        /// </summary>
        protected override void OnDisconnect()
        {
            lock (_lock)
            {
                ShutdownAndReleaseResources();
                base.OnDisconnect();
            }
        }

        /// <summary>
        /// Re-raises with fresh args that carry only Result and with this peripheral as sender,
        /// hiding the inner RPC device from subscribers.
        /// </summary>
        private void OnSampleChangerDeviceSampleChangerInitializeUpdated(object sender, SampleChangerStatusEventArgs eventArgs)
        {
            SampleChangerStatusUpdated.Raise(this, new SampleChangerStatusEventArgs(eventArgs.Result));
        }

        private void OnSampleChangerDeviceSampleChangerMoveResultUpdated(object sender, SampleChangerMoveEventArgs eventArgs)
        {
            SampleChangerMoveFinished.Raise(this, new SampleChangerMoveEventArgs(eventArgs.Result));
        }

        #region Peripheral methods

        /// <summary>
        /// Usb vendor id for finding the usb device.
        /// </summary>
        public override int VendorId { get { return (Entity.UsbVendorId ?? int.MinValue); } }

        /// <summary>
        /// Usb product id for finding the usb device.
        /// </summary>
        public override int ProductId { get { return (Entity.UsbProductId ?? int.MinValue); } }

        /// <summary>
        /// Software version the device has to have (if device doesn't have this version an update should be performed.
        /// </summary>
        public DeviceSoftwareStatus SoftwareStatus
        {
            // Converts the base class's serial RPC SoftwareStatus into the peripheral-level
            // DeviceSoftwareStatus enum.
            get {
                // Only UpToDate and Outdated map to a known state; any other value is reported as
                // Unknown.
                switch (this.DeviceSoftwareStatus)
                {
                    case PRIRONOR.DaVinci.Devices.SerialRpcDevice.SoftwareStatus.UpToDate: return Peripherals.DeviceSoftwareStatus.UpToDate;
                    case PRIRONOR.DaVinci.Devices.SerialRpcDevice.SoftwareStatus.Outdated: return Peripherals.DeviceSoftwareStatus.Outdated;
                }
                return Peripherals.DeviceSoftwareStatus.Unknown;
            }
        }

        /// <summary>
        /// The RPC devices are shut down and released before UpdateRpcDevice starts. After the
        /// update they exist again only once OnConnected runs for a new connection.
        /// </summary>
        public void Update()
        {
            ShutdownAndReleaseResources();
            UpdateRpcDevice();
        }

        /// <summary>
        /// Subscriptions are stored on the base OverallDeviceUpdateProgressChanged event. Removing
        /// a handler therefore needs the same delegate that was added.
        /// </summary>
        public event EventHandler<UpdateProgressEventArgs> UpdateProgressChanged
        {
            add { OverallDeviceUpdateProgressChanged += value; }
            remove { OverallDeviceUpdateProgressChanged -= value; }
        }

        public override string SerialNumber
        {
            // The value comes from the stored entity, not from the device. GetSerialNumber further
            // down reads it from the device through the configurator.
            get
            {
                // Sacrifice the flexibility to use another usb echo for getting the serial number
                // of the device for the optimized serial number processing in the usb device search.
                return Entity.UsbSerialNumber;
            }
        }

        #endregion Peripheral methods

        #region SampleChanger methods

        /// <summary>
        /// Like the other sample changer members, this needs a live connection:
        /// _sampleChangerDevice is only set between OnConnected and ShutdownAndReleaseResources.
        /// The value is read under the lock and returned after it is released.
        /// </summary>
        public int GetLightBarrierHomePosDistance()
        {
            int distance;
            lock (_lock)
            {
                distance = _sampleChangerDevice.GetLightBarrierHomePosDistance();
            }
            return distance;
        }

        public void SetLightBarrierHomePosDistance(int distanceInSteps)
        {
            lock (_lock)
            {
                _sampleChangerDevice.SetLightBarrierHomePosDistance(distanceInSteps);
            }
        }

        /// <summary>
        /// The lock covers only the call into the RPC device. onInitializeFinished is handed on
        /// unchanged.
        /// </summary>
        public void Initialize(AsyncCallback<SampleChangerInitializeResult> onInitializeFinished)
        {
            lock (_lock)
            {
                _sampleChangerDevice.Initialize(onInitializeFinished);
            }
        }

        /// <summary>
        /// position is passed on unchanged, with no range check here.
        /// </summary>
        public void MoveToVialPosition(int position, AsyncCallback<SampleChangerMoveResult> onMoveToVialFinished)
        {
            lock (_lock)
            {
                _sampleChangerDevice.MoveToVialPosition(position, onMoveToVialFinished);
            }
        }

        /// <summary>
        /// numberOfPositions goes unchanged to the RPC device, as does the count in MoveClockwise.
        /// </summary>
        public void MoveCounterclockwise(int numberOfPositions, AsyncCallback<SampleChangerMoveResult> onMoveFinished)
        {
            lock (_lock)
            {
                _sampleChangerDevice.MoveCounterclockwise(numberOfPositions, onMoveFinished);
            }
        }

        public void MoveClockwise(int numberOfPositions, AsyncCallback<SampleChangerMoveResult> onMoveFinished)
        {
            lock (_lock)
            {
                _sampleChangerDevice.MoveClockwise(numberOfPositions, onMoveFinished);
            }
        }

        /// <summary>
        /// CancelAndStay and CancelAndPosition are two distinct cancel commands, each forwarded as
        /// is.
        /// </summary>
        public void CancelAndStay()
        {
            lock (_lock)
            {
                _sampleChangerDevice.CancelAndStay();
            }
        }

        public void CancelAndPosition()
        {
            lock (_lock)
            {
                _sampleChangerDevice.CancelAndPosition();
            }
        }

        /// <summary>
        /// The parameterless overload queries the sample changer device. GetCurrentPosition(byte)
        /// below queries the position controller instead.
        /// </summary>
        public SampleChangerPositionAndStatus GetCurrentPosition()
        {
            SampleChangerPositionAndStatus positionAndStatus;
            lock (_lock)
            {
                positionAndStatus = _sampleChangerDevice.GetCurrentPosition();
            }
            return positionAndStatus;
        }

        public SampleChangerStatus Status
        {
            get
            {
                SampleChangerStatus status;
                lock (_lock)
                {
                    status = _sampleChangerDevice.Status;
                }
                return status;
            }
        }

        #endregion SampleChanger methods

        #region Dispose

        protected override void Dispose(bool disposing)
        {
            // Only an explicit Dispose releases the RPC devices. With disposing false, only the
            // base class runs.
            if (disposing)
            {
                ShutdownAndReleaseResources();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Repeated calls are harmless: after the first call, _sampleChangerDevice is null and the
        /// block is skipped. OnDisconnect, Update and Dispose can therefore all reach it.
        /// </summary>
        private void ShutdownAndReleaseResources()
        {
            lock (_lock)
            {
                if (_sampleChangerDevice != null)
                {
                    // Handlers are detached before Shutdown, so events raised while the device
                    // shuts down are not re-raised by this peripheral.
                    _sampleChangerDevice.SampleChangerStatusUpdated -= OnSampleChangerDeviceSampleChangerInitializeUpdated;
                    _sampleChangerDevice.SampleChangerMoveFinished -= OnSampleChangerDeviceSampleChangerMoveResultUpdated;
                    _sampleChangerDevice.Shutdown();
                    _sampleChangerDevice.Dispose();
                    _sampleChangerDevice = null;

                    _positionControllerRpcDevice.Shutdown();
                    _positionControllerRpcDevice.Dispose();
                    _positionControllerRpcDevice = null;

                    _deviceConfiguratorRpcDevice.Shutdown();
                    _deviceConfiguratorRpcDevice.Dispose();
                    _deviceConfiguratorRpcDevice = null;
                }
            }
        }

        #endregion Dispose

        #region IPositionController

        public void MoveToAbsolutePosition(byte deviceIndex, decimal position, AsyncCallback<MoveToAbsolutePositionResult> asyncCallback)
        {
            lock (_lock)
            {
                // The check and the call share one lock, so the controller cannot be released
                // between them.
                ThrowSpectraExceptionIfControllerNotInitialized();
                // deviceIndex and position go to the controller unchanged. The result arrives
                // through asyncCallback.
                _positionControllerRpcDevice.MoveToAbsolutePosition(deviceIndex, position, asyncCallback);
            }
        }

        public void CancelMoveToAbsolutePosition(byte deviceIndex, AsyncCallback<bool> asyncCallback)
        {
            lock (_lock)
            {
                ThrowSpectraExceptionIfControllerNotInitialized();
                _positionControllerRpcDevice.CancelMoveToAbsolutePosition(deviceIndex, asyncCallback);
            }
        }

        /// <summary>
        /// Throws SpectraException when disconnected, since the controller field is then null.
        /// </summary>
        public decimal GetCurrentPosition(byte deviceIndex)
        {
            decimal position;
            lock (_lock)
            {
                ThrowSpectraExceptionIfControllerNotInitialized();
                position = _positionControllerRpcDevice.GetCurrentPosition(deviceIndex);
            }
            return position;
        }

        /// <summary>
        /// The same guard applies: with no connection, a SpectraException is thrown before the
        /// controller is asked for capabilities.
        /// </summary>
        public PositionControlCapabilities GetPositionControlCapabilities(byte deviceIndex)
        {
            PositionControlCapabilities capabilities;
            lock (_lock)
            {
                ThrowSpectraExceptionIfControllerNotInitialized();
                capabilities = _positionControllerRpcDevice.GetPositionControlCapabilities(deviceIndex);
            }
            return capabilities;
        }

        bool IPositionController.IsAvailable
        {
            get
            {
                bool isAvailable;
                lock (_lock)
                {
                    // Reports false while disconnected instead of throwing, unlike the other
                    // position controller members.
                    isAvailable = _positionControllerRpcDevice!=null && _positionControllerRpcDevice.IsAvailable;
                }
                return isAvailable;
            }
        }

        /// <summary>
        /// Reads the field without locking, so callers must already hold _lock, as each of them
        /// does.
        /// </summary>
        private void ThrowSpectraExceptionIfControllerNotInitialized()
        {
            if (_positionControllerRpcDevice == null)
            {
                throw new SpectraException("Service not initialized because the device is not connected.");
            }
        }

        #endregion IPositionController

        #region IDeviceconfigurator

        /// <summary>
        /// propertyIds is forwarded as given. The result comes straight from the configurator RPC
        /// device.
        /// </summary>
        public IEnumerable<DeviceConfigurationData> GetConfiguration(IEnumerable<ushort> propertyIds)
        {
            IEnumerable<DeviceConfigurationData> configurationDatas;
            lock (_lock)
            {
                ThrowSpectraExceptionIfDeviceConfiguratorNotInitialized();
                configurationDatas = _deviceConfiguratorRpcDevice.GetConfiguration(propertyIds);
            }

            return configurationDatas;
        }

        /// <summary>
        /// Guarded like the other configurator calls: a SpectraException is thrown when the
        /// configurator has not been created.
        /// </summary>
        public void SetConfiguration(DeviceConfigurationData configurationData)
        {
            lock (_lock)
            {
                ThrowSpectraExceptionIfDeviceConfiguratorNotInitialized();
                _deviceConfiguratorRpcDevice.SetConfiguration(configurationData);
            }
        }

        /// <summary>
        /// Returns whatever the configurator reports as supported property ids.
        /// </summary>
        public ushort[] GetSupportedConfiguration()
        {
            ushort[] configurationIds;
            lock (_lock)
            {
                ThrowSpectraExceptionIfDeviceConfiguratorNotInitialized();
                configurationIds = _deviceConfiguratorRpcDevice.GetSupportedConfiguration();
            }
            return configurationIds;
        }

        /// <summary>
        /// propertyId is forwarded unchanged to the configurator RPC device.
        /// </summary>
        public string GetInformation(ushort propertyId)
        {
            string information;
            lock (_lock)
            {
                ThrowSpectraExceptionIfDeviceConfiguratorNotInitialized();
                information = _deviceConfiguratorRpcDevice.GetInformation(propertyId);
            }
            return information;
        }

        /// <summary>
        /// Reads the serial number from the device itself, unlike the SerialNumber property, which
        /// returns the entity's stored USB serial number.
        /// </summary>
        public string GetSerialNumber()
        {
            string serialNumber;
            lock (_lock)
            {
                ThrowSpectraExceptionIfDeviceConfiguratorNotInitialized();
                serialNumber = _deviceConfiguratorRpcDevice.GetSerialNumber();
            }
            return serialNumber;
        }

        /// <summary>
        /// Writes to the device through the configurator. The entity's UsbSerialNumber, which
        /// SerialNumber returns, is not changed here.
        /// </summary>
        public void SetSerialNumber(string serialNumber)
        {
            lock (_lock)
            {
                ThrowSpectraExceptionIfDeviceConfiguratorNotInitialized();
                _deviceConfiguratorRpcDevice.SetSerialNumber(serialNumber);
            }
        }

        bool IDeviceConfigurator.IsAvailable
        {
            get
            {
                bool isAvailable;
                lock (_lock)
                {
                    // Reports false while disconnected instead of throwing, unlike the other
                    // configurator members.
                    isAvailable = _deviceConfiguratorRpcDevice != null && _deviceConfiguratorRpcDevice.IsAvailable;
                }
                return isAvailable;
            }
        }

        /// <summary>
        /// Like the position controller guard, this reads the field unlocked and is only called
        /// with _lock held.
        /// </summary>
        private void ThrowSpectraExceptionIfDeviceConfiguratorNotInitialized()
        {
            if (_deviceConfiguratorRpcDevice == null)
            {
                throw new SpectraException("Device configurator not initialized because the device is not connected.");
            }
        }

        #endregion IDeviceconfigurator

        /// <summary>
        /// A fixed value that is not read from the device. ModelDesignation is computed from it
        /// through ValueTranslator.DeclaredName.
        /// </summary>
        public SampleChangerModel Model { get { return SampleChangerModel.Davinci; } }
    }
}
