/*
 * Routes keyboard command execution to one of two inner command services: a standalone one created
 * on Start, and a LabX one created when the application is in, or enters, LabX operation state.
 * Execute posts work to the GUI worker, where the chosen delegate runs under a shared lock. The
 * LabX delegate is chosen only while the state is LabX and a registered LabX server connection
 * reports Connected. Start must run before Execute or CancelExecution, since until then both
 * delegates are null.
 */
using System;
using System.Collections.Generic;
using log4net;
using PRIRONOR.DaVinci.Base.Ioc;
using PRIRONOR.DaVinci.BusinessLogic.Application;
using PRIRONOR.DaVinci.BusinessLogic.CommandExecution;
using PRIRONOR.DaVinci.BusinessLogic.Peripherals;
using PRIRONOR.DaVinci.LabXContracts;
using ILabXServerConnection = PRIRONOR.DaVinci.BusinessLogic.MtRpc.LabX.ILabXServerConnection;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Threading;

namespace PRIRONOR.DaVinci.Gui.GuiServices.CommandExecution {
    public class CommandService : ICommandService {

        private static readonly ILog Logger = LogManager.GetLogger(typeof(CommandService));

        /// <summary>
        /// Created once in Start and kept for the service's lifetime.
        /// </summary>
        private ICommandService _standaloneDelegate;
        /// <summary>
        /// Created on first need and kept after LabX state is left; Delegate then ignores it
        /// through _isLabXState.
        /// </summary>
        private ICommandService _labXDelegate;

        private readonly IDaVinciApplication _daVinciApplication;
        private readonly IWorker _guiWorker;

        private volatile bool _isStarted;
        private volatile bool _disposed;
      
        /// <summary>
        /// Written only under _lock and read through Delegate.
        /// </summary>
        private bool _isLabXState;

        private readonly object _lock = new object();

        public CommandService(IDaVinciApplication daVinciApplication, IWorker guiWorker) {
            _daVinciApplication = daVinciApplication.ThrowIfNull("daVinciApplication");
            _guiWorker = guiWorker.ThrowIfNull("guiWorker");
        }

        public void Execute(Key key, RequestSource source) {
            Logger.DebugFormat("Execute key {0} from source {1}.", key, source);

            // Returns at once; the delegate runs later on the GUI worker.
            _guiWorker.DoTask(() => PerformExecution(key, source));
        }

        public void Start() {

            lock (_lock) {
                // A second Start, or a Start after Dispose, logs an error and changes nothing.
                if (_isStarted || _disposed) {
                    Logger.Error("It is not allowed to activate the CommandService service more than once.");
                    return;
                }
              
                _daVinciApplication.OperationStateChanged += DaVinciApplicationOnOperationStateChanged;
                _isLabXState = _daVinciApplication.OperationState.IsLabXState();
                if (_standaloneDelegate == null) {
                    _standaloneDelegate = new CommandServiceStandalone();
                    _standaloneDelegate.Start();
                }
                if (_isLabXState && _labXDelegate == null) {
                    _labXDelegate = new CommandServiceLabX();
                    _labXDelegate.Start();
                }
               

                _isStarted = true;
            }
        }

        /// <summary>
        /// Reads and writes go to whichever delegate is current at that moment, so a value set in
        /// one state is not carried over to the other delegate.
        /// </summary>
        public IEnumerable<Key> CancelExecution { get { return Delegate.CancelExecution; } set { Delegate.CancelExecution = value; } }

        private void DaVinciApplicationOnOperationStateChanged(object sender, OperationStateChangedEventArgs e) {

            lock (_lock) {
                _isLabXState = _daVinciApplication.OperationState.IsLabXState();
                // Every change into LabX state calls Start on the LabX delegate, including one
                // that already exists; leaving LabX only clears the flag.
                if (_isLabXState) {
                    if (_labXDelegate == null) {
                        _labXDelegate = new CommandServiceLabX();
                    }
                    _labXDelegate.Start();
                }
            }
        }

        private ICommandService Delegate {
            get {

                lock (_lock) {
                    return _isLabXState && IsLabXConnected ? _labXDelegate : _standaloneDelegate;
                }
            }
        }

        /// <summary>
        /// False when no connection is registered in the service locator or it is not Connected,
        /// e.g. LabX state with the server disconnected routes to the standalone delegate.
        /// </summary>
        private static bool IsLabXConnected { get { ILabXServerConnection serverConnection; return ServiceLocator.Default.TryGetInstance(out serverConnection) && serverConnection.ConnectionState == LabXConnectionState.Connected; } }

        private void PerformExecution(Key key, RequestSource source) {

            // The lock is held across the delegate call, so state changes and executions run one
            // at a time.
            lock (_lock) {
                Delegate.Execute(key, source);
            }
        }

        public void Dispose() {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Repeat calls return early; the event handler is removed only when Start attached it.
        /// </summary>
        protected virtual void Dispose(bool disposing) {

            lock (_lock) {
                if (_disposed) {
                    return;
                }

                _disposed = true;

                if (_isStarted) {
                    _daVinciApplication.OperationStateChanged -= DaVinciApplicationOnOperationStateChanged;
                }
            }

        }

    }
}
