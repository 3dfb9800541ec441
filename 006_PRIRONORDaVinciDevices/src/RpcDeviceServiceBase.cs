namespace PRIRONOR.DaVinci.Devices
{
    using System;
    using System.ComponentModel;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.IO;
    using System.Runtime.CompilerServices;

    using log4net;

    using PRIRONOR.DaVinci.Base.Threading;
    using PRIRONOR.DaVinci.Devices.RpcDevice;
    using PRIRONOR.Spectra.BaseFramework;
    using PRIRONOR.Spectra.BaseFramework.Exceptions;
    using PRIRONOR.Spectra.MtRpc;

    /// <summary>
    /// Base class for RPC device services. <br />
    /// Devices are only usable when Acquired from the <see cref="DeviceLocator"/>.
    /// </summary>
    /// <remarks>
    /// If the base RPC device class is created and used outside the DeviceLocator service it won't work properly (Dispose not called and other issues).
    /// </remarks>
    public abstract class RpcDeviceServiceBase : IRpcDeviceService, IDisposable
    {
        private readonly object _lock = new object();
        private readonly ILog _logger;
        private volatile ServiceStatus _serviceStatus;
        private volatile bool _disposed;

        /// <summary>
        /// Creates the base RPC device.
        /// </summary>
        protected RpcDeviceServiceBase()
        {
            // GetType gives the concrete subclass, so log entries carry the derived device's name
            // rather than the base class.
            _logger = LogManager.GetLogger(GetType());
        }

        #region Properties

        /// <summary>
        /// Gets a value indicating whether this instance has been disposed.
        /// </summary>
        protected bool Disposed
        {
            get
            {
                return _disposed;
            }
        }

        /// <summary>
        /// Gets the logger.
        /// </summary>
        /// <value>
        /// The logger.
        /// </value>
        protected ILog Logger
        {
            get
            {
                return _logger;
            }
        }

        #endregion

        #region Events

        /// <summary>
        /// Occurs when a device specific value has changed.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Occurs when RPC device service status changes.
        /// </summary>
        public event EventHandler<RpcServiceStatusChangedEventArgs> ServiceStatusChanged;

        /// <summary>
        /// Fires the PropertyChanged event.
        /// </summary>
        /// <param name="propertyName">Name of the changed property.</param>
        [Obsolete("Don't implement on new RpcDevices.. use explicit events instead. See ServiceStatusChanged.")]
        [SuppressMessage("Microsoft.Design", "CA1030:UseEventsWhereAppropriate")]
        protected virtual void FirePropertyChanged(string propertyName)
        {
            var handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        private void RaiseStatusChanged(ServiceStatus status)
        {
            var handler = ServiceStatusChanged;
            if (handler != null)
            {
                handler.Invoke(this, new RpcServiceStatusChangedEventArgs(status));
            }
        }

        #endregion

        /// <summary>
        /// Gets the service status.
        /// </summary>
        public ServiceStatus ServiceStatus
        {
            get
            {
                CheckDisposed();
                return _serviceStatus;
            }
        }

        /// <summary>
        /// Invokes the action if started.
        /// </summary>
        /// <param name="action">The action.</param>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures")]
        protected void IfStarted(Action action)
        {
            // Checked before taking the lock so a null action fails without touching the status.
            ParameterHelper.ThrowIfNull(action, "action");
            lock (_lock)
            {
                // The action runs while holding _lock, so status cannot change underneath it. It
                // must not wait on another thread that calls Start, Shutdown or Dispose on this
                // instance.
                if (_serviceStatus == ServiceStatus.Started)
                {
                    action();
                }
            }
        }

        /// <summary>
        /// Deactivates the instance.
        /// </summary>
        public void Deactivate()
        {
            _logger.Info("Deactivating");
            lock (_lock)
            {
                CheckDisposed();
                // Stopped is excluded because OnShuttingDown already ran when the service was
                // stopped. Deactivated is terminal: Start returns Unavailable from then on.
                if (IsAvailable && _serviceStatus != ServiceStatus.Stopped)
                {
                    OnShuttingDown();
                }

                // Deactivated is set even when OnShuttingDown was skipped, so Deactivate always
                // ends in the terminal state.
                _serviceStatus = ServiceStatus.Deactivated;
            }

            FirePropertyChanged(null);

            RaiseStatusChanged(ServiceStatus.Deactivated);
        }

        /// <summary>
        /// Gets a value indicating whether this instance is available.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is available; otherwise, <c>false</c>.
        /// </value>
        public bool IsAvailable
        {
            get
            {
                // Goes through the ServiceStatus property rather than the field, so this throws
                // ObjectDisposedException after disposal instead of reporting false.
                var status = ServiceStatus;
                return status == ServiceStatus.Started
                       || status == ServiceStatus.Error
                       || status == ServiceStatus.Stopped;
            }
        }

        /// <summary>
        /// Starts the device.
        /// </summary>
        /// <param name="rpcDeviceLookup">The rpc device lookup.</param>
        public RpcDeviceServiceStartResult Start(IRpcDeviceLookup rpcDeviceLookup)
        {
            _logger.Info("Starting");

            ServiceStatus newStatus;
            RpcDeviceServiceStartResult result;

            lock (_lock)
            {
                CheckDisposed();
                if (_serviceStatus == ServiceStatus.Deactivated)
                {
                    return RpcDeviceServiceStartResult.Unavailable;
                }

                // Error counts as already started: a failed device is not restarted by Start. It
                // must go through Shutdown to Stopped before Start will call OnStarting again.
                if (_serviceStatus == ServiceStatus.Started
                    || _serviceStatus == ServiceStatus.Error)
                {
                    return RpcDeviceServiceStartResult.Success;
                }

                // OnStarting runs inside the lock, so subclasses must not block on other threads
                // that need this instance's lock. Any result other than Success or Unavailable is
                // treated as a start failure and leaves the service in Error.
                result = OnStarting(rpcDeviceLookup);
                if (result == RpcDeviceServiceStartResult.Unavailable)
                {
                    _logger.Warn("Rpc device is unavailable. Shutting down.");
                    newStatus = ServiceStatus.Deactivated;
                    // Forced so OnShuttingDown runs even though the service never reached Started,
                    // letting the subclass release whatever OnStarting opened. An Unavailable
                    // start ends in Deactivated, which later Start calls also report as
                    // Unavailable.
                    Shutdown(newStatus, true);
                }
                else if (result != RpcDeviceServiceStartResult.Success)
                {
                    _logger.Error("Starting rpc device failed. Shutting down.");
                    newStatus = ServiceStatus.Error;
                    Shutdown(newStatus, true);
                }
                else
                {
                    _logger.Info("Started");
                    newStatus = ServiceStatus.Started;
                    _serviceStatus = newStatus;
                }
            }

            // Events and OnStarted run after the lock is released. OnStarted follows the status
            // events and only on success, so post-start work sees Started and may call back into
            // the service.
            this.FirePropertyChanged(null);
            RaiseStatusChanged(newStatus);
            if (newStatus == ServiceStatus.Started)
            {
                OnStarted();
            }

            return result;
        }

        /// <summary>
        /// Used for sequencing post start up sequence.
        /// </summary>
        protected virtual void OnStarted()
        {
        }

        /// <summary>
        /// Shutdowns this device.
        /// </summary>
        public void Shutdown()
        {
            lock (_lock)
            {
                CheckDisposed();
                _logger.Info("Shutting down");
                Shutdown(ServiceStatus.Stopped, false);
            }

            FirePropertyChanged(null);
            RaiseStatusChanged(ServiceStatus.Stopped);
        }

        /// <summary>
        /// Triggers the error.
        /// </summary>
        /// <param name="actionInError">The description of actionInError that failed.</param>
        /// <param name="exception">The thrown exception.</param>
        protected void TriggerError(string actionInError, Exception exception)
        {
            _logger.Error("Exception on " + actionInError, exception);
            TriggerError();
        }

        /// <summary>
        /// Triggers the error.
        /// </summary>
        /// <param name="errorLog">The description of actionInError that failed.</param>
        protected void TriggerError(string errorLog)
        {
            _logger.Error(errorLog);
            TriggerError();
        }

        /// <summary>
        /// Triggers the error.
        /// </summary>
        protected virtual void TriggerError()
        {
            // The disposed flag is read under the lock so that a concurrent Dispose cannot slip in
            // between the check and the shutdown. Once disposed, an error is logged by the callers
            // but no status change or event follows, and nothing throws.
            var disposed = false;
            lock (this._lock)
            {
                disposed = this._disposed;
                if (!disposed)
                {
                    Shutdown(ServiceStatus.Error, false);
                }
            }

            // Notifications are raised outside the lock so that handlers calling back into this
            // instance (for example reading ServiceStatus or calling Start) cannot deadlock with
            // another thread holding _lock.
            if (!disposed)
            {

                this.FirePropertyChanged(null);
                RaiseStatusChanged(ServiceStatus.Error);
            }
        }

        /// <summary>
        /// Does the state change and the OnShuttingDown call only when forced or when the device is
        /// still connected (Started or Error). Otherwise the status stays as it is. So a second
        /// Shutdown, or an error raised while Stopped or Deactivated, is a no-op here, while a
        /// failed start (force = true) always records the new status and lets the subclass clean
        /// up. Callers must hold _lock.
        /// </summary>
        private void Shutdown(ServiceStatus status, bool force)
        {
            // IsAvailable reads ServiceStatus, which calls CheckDisposed, so this throws
            // ObjectDisposedException once Dispose has run, even with force set.
            var disconnect = IsAvailable
                             && _serviceStatus != ServiceStatus.Stopped;

            if (force || disconnect)
            {
                _serviceStatus = status;
                OnShuttingDown();
            }
        }

        /// <summary>
        /// Checks whether the current instance has been disposed.
        /// </summary>
        /// <exception cref="ObjectDisposedException">If the device has been disposed.</exception>
        protected void CheckDisposed()
        {
            if (_disposed)
            {
                var name = GetType().Name;
                var message = string.Format(
                    CultureInfo.InvariantCulture,
                    "{0} device has already been disposed.",
                    name);
                throw new ObjectDisposedException(name, message);
            }
        }

        /// <summary>
        /// Executes single RPC device action without exception to facility response mapping but with error trigger.
        /// Targeted for omigrated Rpc calls.
        /// </summary>
        /// <typeparam name="TProxy">The type of the proxy.</typeparam>
        /// <param name="proxy">The proxy reference.</param>
        /// <param name="action">The operation.</param>
        /// <param name="description">The description used in logging.</param>
        /// <returns>bool True if success, False if not</returns>
        protected bool ExecuteLegacy<TProxy>(ThreadSafeReference<TProxy> proxy, Action<TProxy> action, string description)
            where TProxy : class
        {
            Logger.Debug(description);

            try
            {
                // Returns false when the proxy could not run the action, without raising an error.
                // Only a thrown SpectraException triggers the error path, and it is swallowed into
                // a false return. IOException still propagates, wrapped.
                return proxy.Execute(action);
            }
            catch (SpectraException exc)
            {
                TriggerError(description + " Error: " + exc.GetFullMessage());
                return false;
            }
            catch (IOException e)
            {
                TriggerError(description + " Error: " + e.GetFullMessage());
                throw new SpectraOperationFailedException("IO failure on: " + description, e);
            }
        }

        /// <summary>
        /// Executes single RPC device action with exception to facility response mapping. Targeted for new RPC calls. 
        /// </summary>
        /// <typeparam name="TProxy">The type of the t proxy.</typeparam>
        /// <param name="proxy">The proxy.</param>
        /// <param name="action">The action.</param>
        /// <param name="description">The description.</param>
        /// <param name="exceptionMapper"></param>
        protected void Execute<TProxy>(
            ThreadSafeReference<TProxy> proxy,
            Action<TProxy> action,
            String description,
            MapRpcRequestException exceptionMapper)
            where TProxy : class
        {
            Logger.Debug(description);

            try
            {
                var success = proxy.Execute(action);
                if (!success)
                {
                    throw new SpectraCommunicationException(
                        "Service not initialized, unable to execute action: " + description +
                        ". Make sure that the RPC service is started.");
                }
            }
            catch (RpcException rpcEx)
            {
                // A null mapper or a null mapping rethrows the original RpcException unchanged,
                // without triggering an error. Only mappings marked TriggerError move the service
                // to Error before the mapped exception is thrown.
                var mapping = exceptionMapper == null ? null : exceptionMapper(rpcEx);
                if (mapping == null)
                {
                    // if exceptionMapper is null or it didn't mapped the exception then just rethrow.
                    throw;
                }

                if (mapping.ExceptionType == RpcCallExceptionType.DeviceError)
                {
                    TriggerError(description + " Error: " + rpcEx.GetFullMessage());
                }

                // Throwing the mapped exception replaces the RpcException, so the original stack
                // trace survives only if the mapper wrapped it as an inner exception.
                throw mapping.Exception;
            }
            catch (SpectraException exc)
            {
                TriggerError(description + " Error: " + exc.GetFullMessage());
                throw;
            }
            catch (TimeoutException e)
            {
                // The wrapper is built first so the logged message is the same full message the
                // caller receives.
                var ste = new SpectraTimeoutException("RPC call timeout on: " + description, e);
                TriggerError(description + " Error: " + ste.GetFullMessage());
                throw ste;
            }
            catch (IOException e)
            {
                TriggerError(description + " Error: " + e.GetFullMessage());
                throw new SpectraOperationFailedException("IO failure on: " + description, e);
            }
        }

        /// <summary>
        /// Executes single RPC device action with exception to facility response mapping. Targeted for new RPC calls. 
        /// </summary>
        /// <typeparam name="TProxy">The type of the t proxy.</typeparam>
        /// <param name="proxy">The proxy.</param>
        /// <param name="action">The action.</param>
        /// <param name="description">The description.</param>
        protected void Execute<TProxy>(
            ThreadSafeReference<TProxy> proxy,
            Action<TProxy> action,
            String description) where TProxy : class
        {
            Execute(proxy, action, description, null);
        }

        /// <summary>
        /// As <see cref="Execute{TProxy}(ThreadSafeReference{TProxy},Action{TProxy},String,MapRpcRequestException)"/>,
        /// described by the name of the calling member.
        /// </summary>
        protected void Execute<TProxy>(
            ThreadSafeReference<TProxy> proxy,
            Action<TProxy> action,
            MapRpcRequestException mapRpcRequestException = null,
            [CallerMemberName] String description = null) where TProxy : class
        {
            Execute(proxy, action, description, mapRpcRequestException);
        }

        /// <summary>
        /// As <see cref="Execute{TProxy,TResult}(ThreadSafeReference{TProxy},Func{TProxy,TResult},String,MapRpcRequestException)"/>,
        /// described by the name of the calling member.
        /// </summary>
        protected TResult Execute<TProxy, TResult>(
            ThreadSafeReference<TProxy> proxy,
            Func<TProxy, TResult> function,
            MapRpcRequestException mapRpcRequestException = null,
            [CallerMemberName] String description = null) where TProxy : class
        {
            return Execute(proxy, function, description, mapRpcRequestException);
        }



        /// <summary>
        /// Executes single RPC device action without exception to facility response mapping but with error trigger.
        /// Targeted for unmigrated Rpc calls.
        /// </summary>
        /// <typeparam name="TProxy">The type of the proxy.</typeparam>
        /// <param name="proxy">The proxy reference.</param>
        /// <param name="action">The operation.</param>
        /// <param name="description">The description used in logging.</param>
        /// <returns>bool True if success, False if not</returns>
        [SuppressMessage("Microsoft.Design", "CA1021:AvoidOutParameters", MessageId = "3#")]
        protected bool ExecuteLegacy<TProxy, TResult>(ThreadSafeReference<TProxy> proxy, Func<TProxy, TResult> function, String description, out TResult result)
            where TProxy : class
        {
            Logger.Debug(description);

            try
            {
                return proxy.Execute(function, out result);
            }
            catch (SpectraException exc)
            {
                TriggerError(description + " Error: " + exc.GetFullMessage());
                // The out parameter must be assigned on every path that returns normally, so
                // default(TResult) is returned alongside false.
                result = default(TResult);
                return false;
            }
            catch (IOException e)
            {
                TriggerError(description + " Error: " + e.GetFullMessage());
                throw new SpectraOperationFailedException("IO failure on: " + description, e);
            }
        }

        /// <summary>
        /// Executes single RPC device function with error trigger.
        /// </summary>
        /// <typeparam name="TProxy">The type of the proxy.</typeparam>
        /// <param name="proxy">The proxy reference.</param>
        /// <param name="action">The operation.</param>
        /// <param name="description">The description used in logging.</param>
        /// <returns>The result of the function.</returns>
        protected TResult Execute<TProxy, TResult>(ThreadSafeReference<TProxy> proxy, Func<TProxy, TResult> function, String description)
            where TProxy : class
        {
            Logger.Debug(description);

            TResult result;

            try
            {
                var success = proxy.Execute(function, out result);
                if (!success)
                {
                    throw new SpectraCommunicationException(
                        "Service not initialized, unable to execute action: " + description +
                        ". Make sure that the RPC service is started.");
                }

                return result;
            }
            catch (SpectraException exc)
            {
                TriggerError(description + " Error: " + exc.GetFullMessage());
                throw;
            }
            catch (TimeoutException e)
            {
                TriggerError(description + " Error: Timeout - " + e.GetFullMessage());
                throw new SpectraTimeoutException("RPC call timeout on: " + description, e);
            }
            catch (IOException e)
            {
                TriggerError(description + " Error: " + e.GetFullMessage());
                throw new SpectraOperationFailedException("IO failure on: " + description, e);
            }
        }

        /// <summary>
        /// Executes single RPC device function with exception to facility response mapping. Targeted for new RPC calls.
        /// </summary>
        /// <typeparam name="TProxy">The type of the proxy.</typeparam>
        /// <param name="proxy">The proxy reference.</param>
        /// <param name="action">The operation.</param>
        /// <param name="description">The description used in logging.</param>
        /// <returns>The result of the function.</returns>
        protected TResult Execute<TProxy, TResult>(ThreadSafeReference<TProxy> proxy, Func<TProxy, TResult> function, String description,
            MapRpcRequestException exceptionMapper)
            where TProxy : class
        {
            Logger.Debug(description);

            try
            {
                TResult result;
                var success = proxy.Execute(function, out result);
                if (!success)
                {
                    throw new SpectraCommunicationException(
                        "Service not initialized, unable to execute action: " + description +
                        ". Make sure that the RPC service is started.");
                }

                return result;
            }
            catch (RpcException rpcEx)
            {
                var mapping = exceptionMapper == null ? null : exceptionMapper(rpcEx);
                if (mapping == null)
                {
                    // if exceptionMapper is null or it didn't mapped the exception then just rethrow.
                    throw;
                }

                if (mapping.ExceptionType == RpcCallExceptionType.DeviceError)
                {
                    TriggerError(description + " Error: " + rpcEx.GetFullMessage());
                }

                throw mapping.Exception;
            }
            catch (SpectraException exc)
            {
                TriggerError(description + " Error: " + exc.GetFullMessage());
                throw;
            }
            catch (TimeoutException e)
            {
                var ste = new SpectraTimeoutException("RPC call timeout on: " + description, e);
                TriggerError(description + " Error: " + ste.GetFullMessage());
                throw ste;
            }
            catch (IOException e)
            {
                TriggerError(description + " Error: " + e.GetFullMessage());
                throw new SpectraOperationFailedException("IO failure on: " + description, e);
            }
        }

        /// <summary>
        /// Executes single RPC device action without exception to facility response mapping and 
        /// without error trigger. Targeted for omigrated Rpc calls.
        /// </summary>
        /// <typeparam name="TProxy">The type of the proxy.</typeparam>
        /// <param name="proxy">The proxy reference.</param>
        /// <param name="action">The operation.</param>
        /// <param name="description">The description.</param>
        protected void ExecuteWithoutErrorTrigger<TProxy>(ThreadSafeReference<TProxy> proxy, Action<TProxy> action, string description)
            where TProxy : class
        {
            Logger.Debug(description);

            try
            {
                // No error is triggered here, so the service status never changes on failure.
                // RpcException and SpectraException propagate unwrapped. Only timeouts and I/O
                // failures are converted.
                var success = proxy.Execute(action);
                if (!success)
                {
                    throw new SpectraCommunicationException(
                        "Service not initialized, unable to execute action: " + description +
                        ". Make sure that the RPC service is started.");
                }
            }
            catch (TimeoutException e)
            {
                throw new SpectraTimeoutException("Timeout on: " + description, e);
            }
            catch (IOException e)
            {
                throw new SpectraOperationFailedException("IO failure on: " + description, e);
            }
        }

        /// <summary>
        /// Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
        /// </summary>
        [SuppressMessage(
            "Microsoft.Design",
            "CA1063:ImplementIDisposableCorrectly",
            Justification = "Dispose is called in lock to facilitate service lifecycle in object hierarchy.")]
        public void Dispose()
        {
            // Thread-safe disposing is needed..
            lock (_lock)
            {
                // Makes Dispose idempotent. The flag is set before OnDisposing so reentrant calls
                // from the subclass see the instance as disposed, and every later public lifecycle
                // call throws.
                if (!_disposed)
                {
                    _disposed = true;
                    OnDisposing();
                }
            }

            // Called outside the lock and on every call. It is harmless when no finalizer exists
            // and keeps derived types with finalizers from running them after Dispose.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Called when disposing the specific Rpc device - here it can be released also RPC resources.
        /// </summary>
        protected virtual void OnDisposing()
        {
            // NotInitialized is set without raising ServiceStatusChanged, so subscribers get no
            // notification of disposal.
            _serviceStatus = ServiceStatus.NotInitialized;
            ReleaseResources();
        }

        #region Abstract specific methods here.

        /// <summary>
        /// Called when RPC devices is starting.
        /// The implementing devices should apply their configuration here.
        /// </summary>
        protected abstract RpcDeviceServiceStartResult OnStarting(IRpcDeviceLookup rpcDeviceLookup);

        /// <summary>
        /// Called when the RPC device is shutting down.
        /// </summary>
        protected abstract void OnShuttingDown();

        /// <summary>
        /// Releases RPC resources
        /// Called when service is being disposed.
        /// </summary>
        protected abstract void ReleaseResources();
        #endregion

        /// <summary>
        /// Provides execution of RPC proxy call (to be used in Async RPC proxy operations where the inner call is the synchronous one).
        /// </summary>
        /// <typeparam name="TProxy"></typeparam>
        protected class RpcCallExecutor<TProxy> : IRpcCallExecutor<TProxy> where TProxy : class, IProxy
        {
            private readonly RpcDeviceServiceBase _rpcDeviceServiceBase;
            private readonly ThreadSafeReference<TProxy> _proxyReference;

            /// <summary>
            /// Holds the owning service so async proxy wrappers reuse its error handling and status
            /// transitions instead of their own.
            /// </summary>
            public RpcCallExecutor(RpcDeviceServiceBase rpcDeviceServiceBase, ThreadSafeReference<TProxy> proxyReference)
            {
                _rpcDeviceServiceBase = rpcDeviceServiceBase;
                _proxyReference = proxyReference;
            }

            public void ExecuteWithoutErrorTrigger(Action<TProxy> action, String description)
            {
                _rpcDeviceServiceBase.ExecuteWithoutErrorTrigger(_proxyReference, action, description);
            }

            public void TriggerError(String actionDescription, Exception exception)
            {
                _rpcDeviceServiceBase.TriggerError(actionDescription, exception);
            }

            public void TriggerError(string actionDescription)
            {
                _rpcDeviceServiceBase.TriggerError(actionDescription);
            }
        }
    }
}
