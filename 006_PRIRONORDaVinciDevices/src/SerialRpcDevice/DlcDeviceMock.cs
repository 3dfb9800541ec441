using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using PRIRONOR.Spectra.MtRpc;
using PRIRONOR.Spectra.MtSics.Core;

namespace PRIRONOR.DaVinci.Devices.SerialRpcDevice
{
    /// <summary>
    /// DLC Mock implementation.
    /// </summary>
    [SuppressMessage("Microsoft.Design", "CA1063:ImplementIDisposableCorrectly")]
    public class DlcDeviceMock : ISerialRpcDevice, IDisposable
    {
        /// <summary>
        /// Backing field for State. The constructor sets it before any handler can subscribe, so no
        /// handler sees that first assignment.
        /// </summary>
        private SerialRpcDeviceState _state;
        private readonly IRpcDevice _dlc;
        /// <summary>
        /// Owned by this instance and released in Dispose; it is not exposed to callers.
        /// </summary>
        private readonly NodeProxyMock _nodeProxy = new NodeProxyMock();

        /// <summary>
        /// Initializes a new instance of the <see cref="DlcDeviceMock"/> class.
        /// </summary>
        /// <param name="dlcDevice">The dlc device.</param>
        /// <param name="internalDevices">The Slc mock list.</param>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Infos")]
        public DlcDeviceMock(IRpcDevice dlcDevice, IEnumerable<IRpcDevice> internalDevices)
        {
            State = SerialRpcDeviceState.Initial;
            ErroneousState = SerialRpcDeviceState.Initial;
            // The sequence is copied once, so later changes to the caller's collection are not
            // seen. A null argument makes ToList throw ArgumentNullException.
            InternalDevices = internalDevices.ToList();
            _dlc = dlcDevice;
            SicsPort = new DlcSicsPortMock();
            RpcDispatcher = new NullRpcDispatcher();
        }
        #region ISerialRpcDevice Members

        /// <summary>
        /// Occurs when [software download progress].
        /// </summary>
        public event EventHandler<SoftwareDownloadProgressEventArgs> SoftwareDownloadProgress;

        /// <summary>
        /// Occurs when [state changed].
        /// </summary>
        public event EventHandler<StateChangedEventArgs<SerialRpcDeviceState>> StateChanged;

        /// <summary>
        /// Trigger state changed
        /// </summary>
        public void TriggerStateChanged(SerialRpcDeviceState state)
        {
            // Handlers run synchronously on the caller's thread. State is not changed here, so
            // subscribers can receive a state that State does not report.
            if (StateChanged != null)
            {
                StateChanged(this, new StateChangedEventArgs<SerialRpcDeviceState>(state));
            }
        }

        /// <summary>
        /// Gets the device.
        /// </summary>
        public IRpcDevice Device
        {
            get { return _dlc; }
        }

        /// <summary>
        /// Gets the infos.
        /// </summary>
        public IList<IRpcDevice> InternalDevices { get; private set; }

        /// <summary>
        /// Gets the state.
        /// </summary>
        public SerialRpcDeviceState State
        {
            get { return _state; }
            private set
            {
                // Only a real change raises StateChanged; assigning the current state again is
                // silent.
                if (_state != value)
                {
                    _state = value;
                    TriggerStateChanged(_state);
                }
            }
        }

        /// <summary>
        /// Gets the erroneous state.
        /// </summary>
        public SerialRpcDeviceState ErroneousState { get; private set; }

        /// <summary>
        /// Inits this instance.
        /// </summary>
        public void Init()
        {
            // The two assignments let subscribers see Connecting and then Running, like a real
            // connection. Both events fire even when the mock is already Running, because
            // Connecting differs from Running.
            State = SerialRpcDeviceState.Connecting;
            State = SerialRpcDeviceState.Running;
        }

        /// <summary>
        /// Resets the device.
        /// </summary>
        public void Reset()
        {
            // Same Connecting-then-Running sequence as Init.
            State = SerialRpcDeviceState.Connecting;
            State = SerialRpcDeviceState.Running;
        }

        /// <summary>
        /// Restarts the device.
        /// </summary>
        public void Restart()
        {
            // Same Connecting-then-Running sequence as Init.
            State = SerialRpcDeviceState.Connecting;
            State = SerialRpcDeviceState.Running;
        }

        /// <summary>
        /// Disconnects the node.
        /// </summary>
        public void Disconnect()
        {
            // Raises Disconnected only once; repeated calls are silent until another state is set.
            State = SerialRpcDeviceState.Disconnected;
        }

        /// <summary>
        /// Disables the heartbeat.
        /// </summary>
        public void DisableHeartbeat()
        {
        }

        /// <summary>
        /// Gets the SICS port.
        /// </summary>
        /// <value>The SICS port.</value>
        public ISicsPort SicsPort { get; private set; }

        /// <summary>
        /// Gets the RPC dispatcher.
        /// </summary>
        /// <value>The RPC dispatcher.</value>
        public IRpcDispatcher RpcDispatcher { get; private set; }

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="ISerialRpcDevice"/> is disabled.
        /// </summary>
        /// <value>
        /// <c>true</c> if disabled; otherwise, <c>false</c>.
        /// </value>
        public bool Disabled { get; set; }

        /// <summary>
        /// Gets the software status.
        /// </summary>
        /// <value>The software status.</value>
        public SoftwareStatus AllSoftwareStatus
        {
            // Fixed value, so consumers never see this mock as needing a software update.
            get { return SoftwareStatus.UpToDate; }
        }

        /// <summary>
        /// Gets a value indicating whether any sub device has an outdated software status.
        /// </summary>
        /// <value>Always <c>false</c>.</value>
        public bool HasSubDevicesWithOutdatedSoftwareStatus
        {
            // Constant, for the same reason as AllSoftwareStatus.
            get { return false; }
        }

        /// <summary>
        /// Gets or sets the download software strategy.
        /// </summary>
        /// <value>The download software strategy.</value>
        public SoftwareUpdateStrategy DownloadSoftware { get; set; }

        #endregion

        /// <summary>
        /// Sets the operating mode.
        /// </summary>
        /// <param name="mode">The mode.</param>
        public void SetOperatingMode(int mode)
        {
            (SicsPort as DlcSicsPortMock).SetOperatingMode(mode);
        }

        /// <summary>
        /// Only the owned node proxy is released here.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                _nodeProxy.Dispose();
            }
        }

        /// <summary>
        /// Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1063:ImplementIDisposableCorrectly")]
        [SuppressMessage("Microsoft.Usage", "CA1816:CallGCSuppressFinalizeCorrectly")]
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
