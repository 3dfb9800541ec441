/*
 * Runs the weighing display as an RPC device service. OnStarting finds the one node that offers
 * interface 21 at version 0. It builds a proxy to that node and a callback stub that routes device
 * requests back to this object, then pushes the custom unit, SmartTrac properties, GWP icon and
 * message icon in that order. Each property keeps a desired value and a last-sent value under one
 * lock, and its Update method sends only when the two differ or when initializing. Button
 * callbacks arrive through OnButton and are raised as an event. Shutdown disposes the proxy and
 * stub and forgets what was sent.
 */
namespace PRIRONOR.DaVinci.Devices.WeighingDisplay
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using Helpers;
    using PRIRONOR.DaVinci.Devices.WeighingDisplay.Generated;
    using PRIRONOR.Spectra.BaseFramework;
    using PRIRONOR.Spectra.BaseFramework.Exceptions;
    using PRIRONOR.Spectra.MtRpc;
    using SerialRpcDevice;
    using Weighing;

    /// <summary>
    /// Callback used for ButtonEventArgs
    /// </summary>
    public class WeighingDisplayButtonPressedEventArgs : EventArgs
    {
        /// <summary>
        /// Create with data
        /// </summary>
        public WeighingDisplayButtonPressedEventArgs(WeighingDisplayButton weighingDisplayButton)
        {
            this.WeighingDisplayButton = weighingDisplayButton;
        }

        /// <summary>
        /// Pressed button
        /// </summary>
        public WeighingDisplayButton WeighingDisplayButton { get; private set; }
    }

    /// <summary>
    /// WeighingDisplay object
    /// </summary>
    [SuppressMessage("Microsoft.Naming", "CA1724:TypeNamesShouldNotMatchNamespaces")]
    public class WeighingDisplay : RpcDeviceServiceBase, IWeighingDisplay, IWeighingDisplayCallbackServer
    {
        /// <summary>
        /// Timeout passed to every proxy call in this class; the trailing comment reads it as one
        /// second.
        /// </summary>
        private const int DefaultTimeout = 1 * 1000; // 1 seconds

        /// <summary>
        /// Looked up together with the version in OnStarting; a node that has this id but not the
        /// version makes the start fail as IncompatibleInterfaceVersion instead of
        /// MissingInterface.
        /// </summary>
        private const short WeighingDisplayInterfaceId = 21;
        private const byte WeighingDisplayInterfaceVersion = 0;

        /// <summary>
        /// Guards the proxy, the stub and every desired/last-sent pair; proxy calls are made while
        /// holding it, so a slow device call also delays the property getters.
        /// </summary>
        private readonly object _lock = new object();

        /// <summary>
        /// Replaceable through the public properties; OnStarting calls them with the found node id
        /// and the dispatcher, so a replacement must be set before the service starts.
        /// </summary>
        private volatile ProxyFactory<IWeighingDisplayProxy> _weighingDisplayProxyFactory = new ProxyFactory<IWeighingDisplayProxy>((nodeId, e) => new WeighingDisplayProxy(nodeId, e));
        private volatile StubFactory<IWeighingDisplayCallbackServer, IWeighingDisplayCallbackStub> _weighingDisplayCallbackStubFactory = new StubFactory<IWeighingDisplayCallbackServer, IWeighingDisplayCallbackStub>((server, i) => new WeighingDisplayCallbackStub(server, i));

        /// <summary>
        /// Null before start and after ReleaseResources; the Update methods treat a null proxy as
        /// nothing to send unless initializing.
        /// </summary>
        private IWeighingDisplayProxy _proxy;
        private SmartTracProperties _smartTracProperties;
        /// <summary>
        /// Last value sent successfully; compared with the desired field above so that an unchanged
        /// value is not resent.
        /// </summary>
        private SmartTracProperties _currentSmartTracProperties;
        private CustomUnitDefinition _customUnit;
        private CustomUnitDefinition _currentCustomUnit;
        private GwpIcon _gwpIcon;
        /// <summary>
        /// Nullable so that null means nothing sent yet, which never equals a real icon value and
        /// therefore forces a send.
        /// </summary>
        private GwpIcon? _currentGwpIcon;
        private MessageIcon _messageIcon;
        private MessageIcon? _currentMessageIcon;
        private IWeighingDisplayCallbackStub _stub;
        /// <summary>
        /// Shared by the proxy and the stub created in OnStarting.
        /// </summary>
        private readonly IRpcDispatcher _dispatcher;

        /// <summary>
        /// CTOR
        /// </summary>
        /// <param name="dispatcher"></param>
        public WeighingDisplay(IRpcDispatcher dispatcher)
        {
            _dispatcher = dispatcher.ThrowIfNull("dispatcher");
        }

        /// <summary>
        /// Getter/Setter for ProxyFactory property
        /// </summary>
        public ProxyFactory<IWeighingDisplayProxy> WeighingDisplayProxyFactory
        {
            get { return _weighingDisplayProxyFactory; }
            set { _weighingDisplayProxyFactory = value; }
        }

        /// <summary>
        /// Getter/Setter for StubFactory property
        /// </summary>
        public StubFactory<IWeighingDisplayCallbackServer, IWeighingDisplayCallbackStub> WeighingDisplayCallbackStubFactory
        {
            get { return _weighingDisplayCallbackStubFactory; }
            set { _weighingDisplayCallbackStubFactory = value; }
        }

        /// <summary>
        /// See base class.
        /// </summary>
        protected override RpcDeviceServiceStartResult OnStarting(IRpcDeviceLookup rpcDeviceLookup)
        {
            // A null result is treated as no usable match; the second lookup without a version
            // only chooses which failure to report.
            var deviceInfo = rpcDeviceLookup.LookupSingle(WeighingDisplayInterfaceId, WeighingDisplayInterfaceVersion);
            if (deviceInfo == null)
            {
                Logger.Error("No single device implementing WeighingDisplay interface, shutting down in error state");

                if (rpcDeviceLookup.LookupSingle(WeighingDisplayInterfaceId) != null)
                {
                    return RpcDeviceServiceStartResult.IncompatibleInterfaceVersion;
                }

                return RpcDeviceServiceStartResult.MissingInterface;
            }

            lock (_lock)
            {
                // Both are created under the lock so that no Update method sees a proxy without
                // its stub; the stub gets this object as its callback server.
                _proxy = WeighingDisplayProxyFactory(deviceInfo.NodeId, _dispatcher);
                _stub = WeighingDisplayCallbackStubFactory(this, _dispatcher);
            }

            // initialize default values on the peripheral
            var initSucceed = UpdateCustomUnit(true);
            // The && operators short-circuit, so after the first failure the remaining values are
            // not sent. With initializing true, each step sends even if the value matches the
            // last-sent one, and UpdateCustomUnit does not chain into UpdateSmartTrac.
            initSucceed = initSucceed && UpdateSmartTrac(true);
            initSucceed = initSucceed && UpdateGwpIcon(true);
            initSucceed = initSucceed && UpdateMessageIcon(true);

            if (!initSucceed)
            {
                return RpcDeviceServiceStartResult.InitializationError;
            }

            return RpcDeviceServiceStartResult.Success;
        }

        /// <summary>
        /// See base class.
        /// </summary>
        protected override void OnShuttingDown()
        {
            // Release all the resources used
            lock (_lock)
            {
                ReleaseResources();
                // Clearing the last-sent values leaves no record of what the disconnected device
                // was showing.
                _currentGwpIcon = null;
                _currentMessageIcon = null;
                _currentSmartTracProperties = null;
                _currentCustomUnit = null;
            }
        }

        /// <summary>
        /// Custom unit setting
        /// </summary>
        public CustomUnitDefinition CustomUnit
        {
            get
            {
                lock (_lock)
                {
                    CheckDisposed();
                    return _customUnit;
                }
            }
            set
            {
                lock (_lock)
                {
                    CheckDisposed();

                    // Assigning an equal value returns here with no event and no device call.
                    if (Equals(_customUnit, value))
                    {
                        return;
                    }

                    _customUnit = value;
                }

                // The event and the device update run outside the lock; the event has already
                // fired if the update then fails, and the stored value is kept either way.
                FireObsoletePropertyChanged("CustomUnit");

                if (!UpdateCustomUnit(false))
                {
                    TriggerError();
                }
            }
        }

        private void FireObsoletePropertyChanged(string propertyName)
        {
            FirePropertyChanged(propertyName);
        }

        private bool UpdateCustomUnit(bool initializing)
        {
            try
            {
                lock (_lock)
                {
                    // Outside initialization, a missing proxy or an unchanged value counts as
                    // success; the desired value stays stored and is sent at the next start.
                    if (!initializing && (_proxy == null || Equals(_currentCustomUnit, _customUnit)))
                    {
                        return true;
                    }

                    // Only the name reaches the device and the unit slot is always Custom1; for
                    // example, a null custom unit sends Name "" with Unit Custom1.
                    var customUnit = new CustomUnitProperties
                                         {
                                             Name = _customUnit != null ? _customUnit.Name : string.Empty,
                                             Unit = PRIRONOR.DaVinci.Devices.MtRpc.Weighing.WeightUnit.Custom1
                                         };
                    _proxy.SetCustomUnit(customUnit, DefaultTimeout);
                    // Recorded only after the call returns, so a failed call leaves the values
                    // different and the next update tries again.
                    _currentCustomUnit = _customUnit;
                }
            }
            catch (SpectraException e)
            {
                Logger.Error("WeighingDisplay - error updating custom unit data", e);
                return false;
            }

            // A runtime change also sends any SmartTrac change still pending; during
            // initialization OnStarting sends SmartTrac itself. The early return above skips this
            // chaining.
            return initializing || UpdateSmartTrac(false);
        }

        /// <summary>
        /// GWP icon setting
        /// </summary>
        public GwpIcon GwpIcon
        {
            get
            {
                lock (_lock)
                {
                    CheckDisposed();
                    return _gwpIcon;
                }
            }
            set
            {
                lock (_lock)
                {
                    CheckDisposed();
                    // Plain enum comparison; an equal value ends the setter before the event or
                    // device update.
                    if (_gwpIcon == value)
                    {
                        return;
                    }

                    _gwpIcon = value;
                }

                FireObsoletePropertyChanged("GwpIcon");

                if (!UpdateGwpIcon(false))
                {
                    TriggerError();
                }
            }
        }

        private bool UpdateGwpIcon(bool initializing)
        {
            try
            {
                lock (_lock)
                {
                    // After shutdown _currentGwpIcon is null, so any icon compares unequal here.
                    if (!initializing && (_proxy == null || _currentGwpIcon == _gwpIcon))
                    {
                        return true;
                    }

                    _proxy.SetGwpIcon(_gwpIcon, DefaultTimeout);
                    _currentGwpIcon = _gwpIcon;
                    return true;
                }
            }
            catch (SpectraException e)
            {
                Logger.Error("Error updating gwp icon", e);
                return false;
            }
        }

        /// <summary>
        /// Message icon setting
        /// </summary>
        public MessageIcon MessageIcon
        {
            get
            {
                lock (_lock)
                {
                    CheckDisposed();
                    return _messageIcon;
                }
            }
            set
            {
                lock (_lock)
                {
                    CheckDisposed();
                    if (_messageIcon == value)
                    {
                        return;
                    }

                    _messageIcon = value;
                }

                FireObsoletePropertyChanged("MessageIcon");

                if (!UpdateMessageIcon(false))
                {
                    TriggerError();
                }
            }
        }

        /// <summary>
        /// Smart Trac configuration
        /// </summary>
        public SmartTracProperties SmartTracProperties
        {
            get
            {
                lock (_lock)
                {
                    CheckDisposed();
                    return _smartTracProperties;
                }
            }
            set
            {
                lock (_lock)
                {
                    CheckDisposed();
                    if (Equals(_smartTracProperties, value))
                    {
                        return;
                    }

                    _smartTracProperties = value;
                }

                FireObsoletePropertyChanged("SmartTracProperties");

                if (!UpdateSmartTrac(false))
                {
                    TriggerError();
                }
            }
        }

        private bool UpdateMessageIcon(bool initializing)
        {
            try
            {
                lock (_lock)
                {
                    // Same rule as the GWP icon: no proxy or an unchanged icon needs no call
                    // outside initialization.
                    if (!initializing && (_proxy == null || _currentMessageIcon == _messageIcon))
                    {
                        return true;
                    }

                    _proxy.SetMessageIcon(_messageIcon, DefaultTimeout);
                    _currentMessageIcon = _messageIcon;
                    return true;
                }
            }
            catch (SpectraException e)
            {
                Logger.Error("Error updating message icon", e);
                return false;
            }
        }

        /// <summary>
        /// Activates or deactivates test mode on the weighing display.
        /// </summary>
        /// <param name="enabled"><b>TRUE</b> to activate test mode, <b>FALSE</b> to deactivate test mode.</param>
        /// <returns><b>TRUE</b> on success, <b>FALSE</b> otherwise.</returns>
        public bool SetTestMode(bool enabled)
        {
            // Nothing is stored or compared here; every call goes to the device, and false means
            // either no proxy or a failed call.
            try
            {
                lock (_lock)
                {
                    CheckDisposed();
                    if (_proxy == null)
                    {
                        return false;
                    }

                    _proxy.SetTestMode(enabled, DefaultTimeout);
                    return true;
                }
            }
            catch (SpectraException e)
            {
                Logger.Error("Error setting test mode.", e);
                return false;
            }
        }

        /// <summary>
        /// Button pressed event
        /// </summary>
        public event EventHandler<WeighingDisplayButtonPressedEventArgs> WeighingDisplayButtonPressed;

        private bool UpdateSmartTrac(bool initializing)
        {
            try
            {
                lock (_lock)
                {
                    // A null value, whether never set or assigned null, becomes a fresh object
                    // with Mode None. This happens even without a proxy, so the getter can return
                    // this default afterwards.
                    if (_smartTracProperties == null)
                    {
                        _smartTracProperties = new SmartTracProperties { Mode = ToleranceMode.None };
                    }

                    // Equals compares every field of the generated class, so only a real
                    // difference is sent.
                    if (!initializing && (_proxy == null || Equals(_currentSmartTracProperties, _smartTracProperties)))
                    {
                        return true;
                    }

                    _proxy.SetSmartTracProperties(_smartTracProperties, DefaultTimeout);
                    // The same reference is kept as the last-sent value, so a later in-place
                    // change to that instance compares equal above and is not resent.
                    _currentSmartTracProperties = _smartTracProperties;
                }
            }
            catch (SpectraException e)
            {
                Logger.Error("Error updating custom unit data", e);
                return false;
            }

            return true;
        }

        /// <summary>
        /// See base.
        /// </summary>
        protected override void ReleaseResources()
        {
            if (_proxy != null)
            {
                // Both objects are released through IDisposable. A proxy or stub that does not
                // implement it throws, which leaves the field unchanged.
                var disposable = _proxy as IDisposable;
                if (disposable != null)
                {
                    disposable.Dispose();
                }
                else
                {
                    throw new NotImplementedException("The INodeProxy implementation should derive from ProxyBase!");
                }

                // Nulling the field makes a repeated call a no-op and makes the Update methods
                // skip sending.
                _proxy = null;
            }

            if (_stub != null)
            {
                var disposable = _stub as IDisposable;
                if (disposable != null)
                {
                    disposable.Dispose();
                }
                else
                {
                    throw new NotImplementedException("The IStub implementation should derive from StubBase!");
                }

                _stub = null;
            }
        }

        [RpcRequestHandler("BusinessWorker")]
        public void OnButton(byte buttonId)
        {
            WeighingDisplayButton weighingDisplayButton;
            // Maps device ids to positions: 0 TopRight, 1 BottomRight, 2 TopLeft, 3 BottomLeft.
            // Any other id throws, and no event is raised.
            switch (buttonId)
            {
                case 0:
                    weighingDisplayButton = WeighingDisplayButton.TopRight;
                    break;

                case 2:
                    weighingDisplayButton = WeighingDisplayButton.TopLeft;
                    break;

                case 3:
                    weighingDisplayButton = WeighingDisplayButton.BottomLeft;
                    break;

                case 1:
                    weighingDisplayButton = WeighingDisplayButton.BottomRight;
                    break;

                default:
                    throw new InvalidOperationException("Unexpected buttonId: " + buttonId);
            }
                    
            // Copying the delegate first keeps an unsubscribe between the null check and the call
            // from causing a null call. The event is raised without holding _lock.
            var handler = WeighingDisplayButtonPressed;
            if (handler != null)
            {
                handler(this, new WeighingDisplayButtonPressedEventArgs(weighingDisplayButton));
            }
        }
    }
}
