/*
 * Hosts the server end of an RPC link to a LabX client. At construction it builds a set of
 * notifiers and registers them in the IoC container, and it attaches them to the client's callback
 * proxies only while a connection context exists. Start, Stop and Reconnect run on the main worker
 * and move the server through Disconnected, WaitingForConnection and ReadyForConnection, gated by
 * the registered connection conditions. CreateNewContext accepts one client at a time and sets
 * Connected. ContextReleased detaches the proxies, waits up to 60 seconds for the cancel
 * controller on the business worker, then returns to ReadyForConnection or Disconnected.
 * Subclasses supply the transport through CreateHost and Port.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Threading;
using PRIRONOR.DaVinci.Base.FileSystem;
using PRIRONOR.DaVinci.Base.Helpers;
using PRIRONOR.DaVinci.Base.Ioc;
using PRIRONOR.DaVinci.Base.Messaging;
using PRIRONOR.DaVinci.Base.Security;
using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.DaVinci.BusinessLogic.Application;
using PRIRONOR.DaVinci.BusinessLogic.Inactivity;
using PRIRONOR.DaVinci.BusinessLogic.MtRpc.LabX.CommonService;
using PRIRONOR.DaVinci.BusinessLogic.MtRpc.LabX.DataService;
using PRIRONOR.DaVinci.BusinessLogic.MtRpc.LabX.DosingService;
using PRIRONOR.DaVinci.BusinessLogic.MtRpc.LabX.ManualOperationService;
using PRIRONOR.DaVinci.BusinessLogic.MtRpc.LabX.PeripheralService;
using PRIRONOR.DaVinci.BusinessLogic.MtRpc.LabX.WeighingService;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.QualityStates;
using PRIRONOR.DaVinci.LabXContracts;
using PRIRONOR.DaVinci.LabXContracts.Midl;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Ioc;
using PRIRONOR.Spectra.BaseFramework.Threading;
using PRIRONOR.Spectra.MtRpc;
using log4net;
using RpcDispatcher = PRIRONOR.Spectra.MineZo.RpcDispatcher;

namespace PRIRONOR.DaVinci.BusinessLogic.MtRpc.LabX
{
    /// <summary>
    /// CreateNewContext and ContextReleased assert with EnsureAccess that they run on the worker
    /// passed to the constructor, and the public lifecycle methods post themselves onto that
    /// worker.
    /// </summary>
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
    public abstract class LabXRpcServerBase : RpcContextManagerBase<LabXRpcServerContext>, ILabXServerConnection
    {
        protected const int HeartbeatTolerance = 20;
        /// <summary>
        /// Owns the server lifecycle: Start, Stop, Reconnect, condition changes, context creation
        /// and release all run on this worker.
        /// </summary>
        private readonly IWorker _worker;
        /// <summary>
        /// Resolved from the container by the name "BusinessWorker". It runs connection-state
        /// events, cancel-controller work, Disconnect and the operation-state handler.
        /// </summary>
        private readonly IWorker _businessWorker;
        private readonly IocContainer _iocContainer;
        private readonly ILabXEncryptionKeyManager _encryptionKeyManager;
        private readonly IDaVinciApplication _daVinciApplication;

        /// <summary>
        /// These objects live as long as the server. Only the proxies behind the notifiers change
        /// with each connection.
        /// </summary>
        private LabXCancelController _cancelController;
        private LabXCommonNotifier _commonNotifier;
        private LabXDataNotifier _dataNotifier;
        private LabXGuiNotifier _guiNotifier;
        private LabXWeightNotifier _weightNotifier;
        private LabXPeripheralNotifier _peripheralNotifier;
        private LabXDosingNotifier _dosingNotifier;
        private LabXManualOperationNotifier _manualOperationNotifier;
        private LabXRpcServerContext _serverContext;
        private LabXStatusLightProposer _statusLightProposer;

        /// <summary>
        /// Null until Start finds every condition passing. Stop disposes it and clears it, so each
        /// Start gets a fresh host from CreateHost.
        /// </summary>
        private RpcHost<LabXRpcServerContext> _host;
        /// <summary>
        /// Volatile because the cancel-controller callback in ContextReleased reads _isRunning on
        /// the business worker while Start and Stop write it on _worker.
        /// </summary>
        private volatile bool _isRunning;
        private volatile bool _disposed;

        /// <summary>
        /// Called by Start on _worker each time listening begins. Start then calls StartListening
        /// on the returned host.
        /// </summary>
        protected abstract RpcHost<LabXRpcServerContext> CreateHost(IWorker worker);

        [SuppressMessage("Microsoft.Globalization", "CA1305:SpecifyIFormatProvider", MessageId = "System.Int32.ToString")]
        public abstract string Port { get; }

        /// <summary>
        /// Starts as an empty string, so the Address setter's first Equals call has a non-null
        /// receiver.
        /// </summary>
        private string _address = string.Empty;

        [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
        protected LabXRpcServerBase(IocContainer instanceProvider, IWorker worker, IFileSystem fileSystem)
        {
            _worker = worker;
            _iocContainer = instanceProvider.ThrowIfNull("instanceProvider");
            // The container must already be assigned here, because the business worker and the
            // application are resolved from it.
            _businessWorker = _iocContainer.GetInstance<IWorker>("BusinessWorker");
            _daVinciApplication = _iocContainer.GetInstance<IDaVinciApplication>();
            _encryptionKeyManager = new LabXEncryptionKeyManager(fileSystem);
            _commonNotifier = new LabXCommonNotifier();
            _dataNotifier = new LabXDataNotifier();
            _guiNotifier = new LabXGuiNotifier(_encryptionKeyManager);
            _weightNotifier = new LabXWeightNotifier();
            _peripheralNotifier = new LabXPeripheralNotifier();
            _dosingNotifier = new LabXDosingNotifier();
            _manualOperationNotifier = new LabXManualOperationNotifier();
            // This service comes from the global ServiceLocator, not from the injected container.
            IQualityStateService qualityStateService = ServiceLocator.Default.GetInstance<IQualityStateService>();
            _statusLightProposer = new LabXStatusLightProposer(_dataNotifier, _businessWorker, qualityStateService);

            // Registering static instances makes every service resolved from the container share
            // these same notifier objects. Dispose unregisters each of them by type.
            _iocContainer.RegisterStaticInstance<ILabXCommonNotifier>(_commonNotifier);
            _iocContainer.RegisterStaticInstance<ILabXDataNotifier>(_dataNotifier);
            _iocContainer.RegisterStaticInstance<ILabXGuiNotifier>(_guiNotifier);
            _iocContainer.RegisterStaticInstance<ILabXWeightNotifier>(_weightNotifier);
            _iocContainer.RegisterStaticInstance<ILabXPeripheralNotifier>(_peripheralNotifier);
            _iocContainer.RegisterStaticInstance<ILabXDosingNotifier>(_dosingNotifier);
            _iocContainer.RegisterStaticInstance<ILabXManualOperationNotifier>(_manualOperationNotifier);
            _iocContainer.RegisterStaticInstance<ILabXStatusLightProposer>(_statusLightProposer);
            // No field keeps this cache. Dispose removes it by interface type only.
            _iocContainer.RegisterStaticInstance<IPluggedDeviceEventsCache>(new PluggedDeviceEventsCache());

            // The cancel controller runs its work on the business worker and reports through the
            // common notifier.
            _cancelController = new LabXCancelController(_businessWorker, _commonNotifier);
            _iocContainer.RegisterStaticInstance<ILabXCancelController>(_cancelController);

            // Starts empty, so All over the conditions returns true until AddConnectionCondition
            // adds one.
            _connectionConditions = new List<ILabXConnectionCondition>();
        }


        public string Address
        {
            get
            {
                return _address;
            }
            protected set
            {
                // AddressChanged is raised only on an actual change: setting "a" and then "a"
                // again fires it once.
                if (!_address.Equals(value))
                {
                    _address = value;
                    // Copying the delegate to a local means an unsubscribe between the null check
                    // and the call cannot leave a null handler.
                    EventHandler temphandler = AddressChanged;
                    if (temphandler != null)
                    {
                        // Handlers get null as the event args, not EventArgs.Empty.
                        temphandler(this, null);
                    }
                }
            }
        }

        public event EventHandler AddressChanged;

        [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
        protected override LabXRpcServerContext CreateNewContext(byte nodeId, IRpcChannel channel)
        {
            Log.InfoFormat("Starting RpcServer: nodeId={0}", nodeId);
            _worker.EnsureAccess();
            // Only ReadyForConnection accepts. For example, during ClosingConnection, while the
            // cancel controller is still running, a new connect is refused.
            if (ConnectionState != LabXConnectionState.ReadyForConnection)
            {
                String errorMessage = StringHelper.Format("Reconnecting to fast, server is not yet ready to accept new connections! Current ConnectionState is {0}", ConnectionState);
                Log.Warn(errorMessage);
                if (_serverContext != null)
                {
                    ReleaseContext(_serverContext);
                    _serverContext = null;
                }
                throw new InvalidOperationException(errorMessage);
            }

            AttributeBasedWorkerProvider attributeBasedWorkerProvider = new AttributeBasedWorkerProvider(_iocContainer);
            // The dispatcher is built before the context checks but is used only when a new
            // context is created.
            RpcDispatcher dispatcher = new RpcDispatcher(attributeBasedWorkerProvider, 10000);
            
            if (_serverContext == null)
            {
                // Standby is ended before the context is built, and only if the container holds an
                // IStandbyService.
                WakupFromStandby();

                var guiServiceFactory = _iocContainer.GetInstance<ILabXGuiServiceFactory>();
                var guiOperationService = _iocContainer.GetInstance<ILabXGuiOperationService>();
                // If the context constructor throws, the error is logged and rethrown. In that
                // case _serverContext stays null, the state stays ReadyForConnection and the
                // notifiers stay detached.
                try
                {
                    _serverContext = new LabXRpcServerContext(
                        nodeId,
                        channel,
                        dispatcher,
                        _worker,
                        guiServiceFactory,
                        guiOperationService,
                        _iocContainer,
                        _encryptionKeyManager,
                        _cancelController);
                }
                catch (Exception ex)
                {
                    Log.Error(StringHelper.Format("Could not establish connection with LabX: {0}", ex.Message), ex);
                    throw;
                }

                // From here on, calls on the notifiers reach the connected client through its
                // callback proxies.
                _commonNotifier.AttachProxy(_serverContext.GetProxy<ILabXCommonServiceCallbackProxy>());
                _dataNotifier.AttachProxy(_serverContext.GetProxy<ILabXDataServiceCallbackProxy>());
                _guiNotifier.AttachProxy(_serverContext.GetProxy<ILabXGuiServiceCallbackProxy>());
                _weightNotifier.AttachProxy(_serverContext.GetProxy<ILabXWeighingServiceCallbackProxy>());
                _peripheralNotifier.AttachProxy(_serverContext.GetProxy<ILabXPeripheralServiceCallbackProxy>());
                _dosingNotifier.AttachProxy(_serverContext.GetProxy<ILabXDosingServiceCallbackProxy>());
                _manualOperationNotifier.AttachProxy(_serverContext.GetProxy<ILabXManualOperationServiceCallbackProxy>());

                // Connected is set only after every proxy is attached, so state listeners never
                // see Connected with detached notifiers.
                ConnectionState = LabXConnectionState.Connected;

                Log.Debug("Context created");

                return _serverContext;
            }
            else
            {
                // A second connect while a context is active also tears down the existing context,
                // so neither client stays connected.
                String errorMessage = StringHelper.Format("Context is already active! Current ConnectionState is {0}", ConnectionState);
                Log.Warn(errorMessage);
                ReleaseContext(_serverContext);
                _serverContext = null;
                throw new InvalidOperationException(errorMessage);
            }
        }

        private void WakupFromStandby()
        {
            IStandbyService standbyService;
            if (_iocContainer.TryGetInstance(out standbyService))
            {
                standbyService.TriggerStandby(false);
            }
        }

        /// <summary>
        /// Runs on _worker. The check on _serverContext, which is cleared first, turns any repeated
        /// call into a no-op.
        /// </summary>
        protected override void ContextReleased(LabXRpcServerContext releasedContext)
        {
            _worker.EnsureAccess();

            if (_serverContext != null)
            {
                LabXRpcServerContext context = _serverContext;
                _serverContext = null;

                Log.Debug("Releasing context");

                // The base release runs before the notifiers drop their proxies.
                base.ContextReleased(releasedContext);

                _commonNotifier.DetachProxy();
                _dataNotifier.DetachProxy();
                _guiNotifier.DetachProxy();
                _weightNotifier.DetachProxy();
                _peripheralNotifier.DetachProxy();
                _dosingNotifier.DetachProxy();
                _manualOperationNotifier.DetachProxy();

                // ClosingConnection keeps CreateNewContext refusing until the cancel callback
                // picks the next state.
                ConnectionState = LabXConnectionState.ClosingConnection;
                AutoResetEvent waitHandle = new AutoResetEvent(false);
                // Cancellation runs on the business worker while this thread blocks on the handle.
                // The callback picks ReadyForConnection if the server is still running, or
                // Disconnected after a Stop.
                _businessWorker.DoTask(() =>
                {
                    _cancelController.CancelAllAndClear(() =>
                    {
                        Log.Debug("CancelController finished");
                        ConnectionState = _isRunning ? LabXConnectionState.ReadyForConnection : LabXConnectionState.Disconnected;
                        waitHandle.Set();
                    });
                });
                // Waits at most 60000 ms. On timeout the context is still disposed below, and the
                // state stays ClosingConnection until the callback eventually runs.
                bool cancelControllerFinished = waitHandle.WaitOne(60000);
                if (!cancelControllerFinished)
                {
                    Log.Warn("CancelController has not been finished within 60 seconds.");
                }

                // Uses the local copy, because the field was already cleared.
                context.Dispose();
                
                Log.InfoFormat("Stopped RpcServer: nodeId={0}", releasedContext.NodeId);
            }
        }

        public static Version Version
        {
            // Reads the version of the assembly that declares this base class, even when the
            // instance is a derived type.
            get { return typeof(LabXRpcServerBase).GetAssembly().GetName().Version; }
        }

        #region ILabXConnection Members

        /// <summary>
        /// The change event fires only when the value differs. NotifiyStatusLightProposer runs on
        /// every set, so setting Disconnected twice still stops the proposer.
        /// </summary>
        public LabXConnectionState ConnectionState
        {
            get { return _connectionState; }
            protected set
            {
                if (_connectionState != value)
                {
                    // The args are built before the assignment so they carry both the new and the
                    // old state.
                    LabXConnectionStateChangedEventArgs args = new LabXConnectionStateChangedEventArgs(value, _connectionState);
                    _connectionState = value;
                    Log.DebugFormat("Set ConnectionState to {0}", value);
                    NotifyConnectionStateChange(args);
                }
                NotifiyStatusLightProposer();
            }
        }

        private void NotifyConnectionStateChange(LabXConnectionStateChangedEventArgs args)
        {
            // The event is raised later on the business worker, so by then the property may
            // already hold a newer state. The args record the state at the time of the change.
            _businessWorker.DoTask(() =>
                {
                    EventHandler<LabXConnectionStateChangedEventArgs> temphandler = ConnectionStateChanged;
                    if (temphandler != null)
                    {
                        temphandler(this, args);
                    }
                });
        }

        /// <summary>
        /// Stops the status light notifications once the connection is disconnected.
        /// </summary>
        private void NotifiyStatusLightProposer()
        {
            if (_connectionState == LabXConnectionState.Disconnected)
            {
                _statusLightProposer.StopNotifying();
            }
        }

        /// <summary>
        /// True from a Start that began listening until Stop. A server held in WaitingForConnection
        /// by a failing condition reports false.
        /// </summary>
        public bool IsRunning
        {
            get { return _isRunning; }
        }

        public event EventHandler<LabXConnectionStateChangedEventArgs> ConnectionStateChanged;

        #endregion

        #region IServer Members

        /// <summary>
        /// When called off _worker, this queues itself and returns at once, so the caller cannot
        /// assume the server is running on return.
        /// </summary>
        public void Start()
        {
            if (!_worker.CheckAccess())
            {
                _worker.DoTask(() => Start());
                return;
            }

            // A server that is already running keeps its state; a repeated Start does not pass
            // through WaitingForConnection.
            if (_isRunning)
            {
                return;
            }

            // A Start on a stopped server passes through WaitingForConnection. If a condition fails it stays
            // there, and OnConnectionConditionChanged starts again once all conditions pass. With
            // no conditions registered, All returns true and listening starts at once.
            ConnectionState = LabXConnectionState.WaitingForConnection;
            bool isConnectionAllowed = _connectionConditions.All(condition => condition.Evaluate());
            
            if (!_isRunning)
            {
                if (isConnectionAllowed)
                {
                    // The host is created and listening before the state and _isRunning change. If
                    // CreateHost or StartListening throws, the state stays WaitingForConnection
                    // and _isRunning stays false.
                    _host = CreateHost(_worker);
                    _host.StartListening();

                    ConnectionState = LabXConnectionState.ReadyForConnection;
                    _isRunning = true;
                }
            }
        }

        /// <summary>
        /// When called off _worker, this queues itself and returns at once.
        /// </summary>
        public void Stop()
        {
            if (!_worker.CheckAccess())
            {
                _worker.DoTask(() => Stop());
                return;
            }

            if (_isRunning)
            {
                // Resetting the flag lets a later Disconnect call take effect again.
                _isDisconnecting = false;
                // Clearing _isRunning before anything else makes a cancel callback still pending
                // from ContextReleased choose Disconnected rather than ReadyForConnection.
                _isRunning = false;

                ConnectionState = LabXConnectionState.Disconnected;

                _host.Dispose();
                _host = null;
            }
            else
            {
                // A server waiting on conditions also leaves WaitingForConnection here, so
                // OnConnectionConditionChanged no longer restarts it.
                ConnectionState = LabXConnectionState.Disconnected;
            }
        }

        /// <summary>
        /// Stop and Start run in one task on _worker, and Start evaluates the conditions again.
        /// </summary>
        public void Reconnect()
        {
            if (!_worker.CheckAccess())
            {
                _worker.DoTask(() => Reconnect());
                return;
            }

            Stop();
            Start();

        }

        /// <summary>
        /// Runs on the business worker. After the first call, later calls do nothing until Stop
        /// clears _isDisconnecting.
        /// </summary>
        public void Disconnect(DisconnectAction action)
        {
            if(!_businessWorker.CheckAccess())
            {
                _businessWorker.DoTask(() => Disconnect(action));
                return;
            }

            if(_isDisconnecting) 
            {
                return;
            }

            _isDisconnecting = true;

            // For any action other than SimpleDisconnect, the action is stored and a one-shot
            // handler waits for the operation-state change that the next line causes.
            if(action != DisconnectAction.SimpleDisconnect)
            {
                _disconnectActionPending = action;
                _daVinciApplication.OperationStateChanged += OnOperationStateChanged;
            }
            _daVinciApplication.OperationState = OperationState.User;
        }

        /// <summary>
        /// This does no thread check. Adding the same condition twice lists it twice and subscribes
        /// the handler twice, so that handler runs twice per change.
        /// </summary>
        public void AddConnectionCondition(ILabXConnectionCondition condition)
        {
            _connectionConditions.Add(condition);
            condition.ConditionChanged += OnConnectionConditionChanged;
        }

        private void OnConnectionConditionChanged(object sender, EventArgs args)
        {
            if (!_worker.CheckAccess())
            {
                _worker.DoTask(() => OnConnectionConditionChanged(sender, args));
                return;
            }
            // Every condition is evaluated again, not just the sender.
            bool isConnectionAllowed = _connectionConditions.All(condition => condition.Evaluate());
            
            // The server restarts only from WaitingForConnection. A condition turning false while
            // the server is running does not stop it.
            if(isConnectionAllowed && ConnectionState == LabXConnectionState.WaitingForConnection)
            {
                Start();
            }
        }

        #endregion

        private readonly IList<ILabXConnectionCondition> _connectionConditions;

        private volatile bool _isDisconnecting;
        private DisconnectAction _disconnectActionPending;

        /// <summary>
        /// The handler unsubscribes on the first event whatever its content, so one Disconnect is
        /// matched to one transition.
        /// </summary>
        private void OnOperationStateChanged(object sender, OperationStateChangedEventArgs eventArgs)
        {
            _businessWorker.EnsureAccess();
            _daVinciApplication.OperationStateChanged -= OnOperationStateChanged;
            // The terminal restarts only on a LabX-to-User transition with DisconnectAndClose
            // pending. Any other transition simply drops the pending action.
            if(eventArgs.PreviousState == OperationState.LabX && eventArgs.CurrentState == OperationState.User)
            {
                if(_disconnectActionPending == DisconnectAction.DisconnectAndClose)
                {
                    _daVinciApplication.RestartTerminalOnly();
                }
            }
            _disconnectActionPending = DisconnectAction.SimpleDisconnect;
        }

        #region IDisposable Members

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        [SuppressMessage("Microsoft.Usage", "CA2213:DisposableFieldsShouldBeDisposed", MessageId = "_serverContext")]
        protected virtual void Dispose(bool disposing)
        {
            // The _disposed flag makes a second call a no-op. With disposing false, nothing is
            // done.
            if (disposing && !_disposed)
            {
                _disposed = true;

                // The notifiers are removed from the container and their fields are cleared. Of
                // the objects handled here, only the status light proposer is disposed.
                if (_commonNotifier != null)
                {
                    _iocContainer.UnregisterEntries<ILabXCommonNotifier>();
                    _commonNotifier = null;
                }

                if (_dataNotifier != null)
                {
                    _iocContainer.UnregisterEntries<ILabXDataNotifier>();
                    _dataNotifier = null;
                }

                if (_guiNotifier != null)
                {
                    _iocContainer.UnregisterEntries<ILabXGuiNotifier>();
                    _guiNotifier = null;
                }

                if (_weightNotifier != null)
                {
                    _iocContainer.UnregisterEntries<ILabXWeightNotifier>();
                    _weightNotifier = null;
                }

                if (_peripheralNotifier != null)
                {
                    _iocContainer.UnregisterEntries<ILabXPeripheralNotifier>();
                    _peripheralNotifier = null;
                }


                if (_dosingNotifier != null)
                {
                    _iocContainer.UnregisterEntries<ILabXDosingNotifier>();
                    _dosingNotifier = null;
                }

                if (_manualOperationNotifier != null)
                {
                    _iocContainer.UnregisterEntries<ILabXManualOperationNotifier>();
                    _manualOperationNotifier = null;
                }

                if (_cancelController != null)
                {
                    _iocContainer.UnregisterEntries<ILabXCancelController>();
                    _cancelController = null;
                }

                if (_statusLightProposer != null)
                {
                    _iocContainer.UnregisterEntries<ILabXStatusLightProposer>();
                    _statusLightProposer.Dispose();
                    _statusLightProposer = null;
                }

                _iocContainer.UnregisterEntries<IPluggedDeviceEventsCache>();
                


                // Every condition stops raising OnConnectionConditionChanged. The list itself is
                // kept.
                if (_connectionConditions != null)
                {
                    foreach (ILabXConnectionCondition condition in _connectionConditions)
                    {
                        condition.ConditionChanged -= OnConnectionConditionChanged;
                    }
                }
            }
        }

        #endregion

        private static readonly ILog Log = LogManager.GetLogger(typeof(LabXRpcServerBase));

        /// <summary>
        /// Holds the enum's default value until the first state change, usually from Start or Stop.
        /// </summary>
        private LabXConnectionState _connectionState;
    }
}
