using System;
using PRIRONOR.Spectra.MtRpc;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Exceptions;
using PRIRONOR.DaVinci.Devices.Production.Generated;
using PRIRONOR.DaVinci.Devices.SerialRpcDevice;

namespace PRIRONOR.DaVinci.Devices.Production
{
    /// <summary>
    /// This class provides a device service implementation of the Production interface.
    /// </summary>
    public class Production : RpcDeviceServiceBase, IProduction, IProductionCallbackServer
    {
        #region Constants
		/// <summary>
		/// Default timeout used for remote procedure calls (in milliseconds).
		/// </summary>
		private const Int32 DefaultCallTimeout = 500;

		/// <summary>
		/// Interface id of the remote Production interface.
		/// </summary>
		private const Int16 ProductionInterfaceId = 71;

		/// <summary>
		/// Version of the remote Production interface.
		/// </summary>
		private const Byte ProductionInterfaceVersion = 0;
        #endregion

        #region Private Instance Variables
        /// <summary>
        /// Remote Production Proxy
        /// </summary>
        private ProductionProxy _proxy;

        /// <summary>
        /// Production Stub
        /// </summary>
        private ProductionCallbackStub _stub;

        /// <summary>
        /// Object used as mutual exclusive lock.
        /// </summary>
        private readonly Object _lock = new Object();

        /// <summary>
        /// The rpc dispatcher.
        /// </summary>
        private readonly IRpcDispatcher _rpcDispatcher;
        #endregion

        #region Construction

        /// <summary>
        /// Constructor
        /// </summary> 		
		public Production(IRpcDispatcher rpcDispatcher)
		{
			_rpcDispatcher = rpcDispatcher;
		}

        #endregion

        #region IProduction Implementation

        /// <summary>
        /// Returns the number of processes
        /// </summary>
        public Int16 GetNoOfProcesses()
        {
            // Copy the field once so a concurrent shutdown that sets _proxy to null between the
            // check and the call cannot cause a null dereference. The same pattern is used in the
            // other proxy calls.
            ProductionProxy proxy = _proxy;
            if (proxy == null)
            {
                throw new SpectraOperationFailedException("Not initialized.");
            }

            // Fails with the Not initialized error before OnStarting has run and after shutdown
            // has released the proxy.
            return proxy.GetNoOfProcesses(DefaultCallTimeout);
        }
        
        /// <summary>
        /// <see cref="IProduction.GetProcessState"/>
        /// </summary>
        public ProcessState GetProcessState(Int16 processIndex)
        {
            ProductionProxy proxy = _proxy;
            if (proxy == null)
            {
                throw new SpectraOperationFailedException("Not initialized.");
            }

            return proxy.GetProcessState(processIndex, DefaultCallTimeout);
        }

        /// <summary>
        /// <see cref="IProduction.SetProcessState"/>
        /// </summary>
        public void SetProcessState(ProcessState processState)
        {
            ProductionProxy proxy = _proxy;
            if (proxy == null)
            {
                throw new SpectraOperationFailedException("Not initialized.");
            }
            proxy.SetProcessState(processState, DefaultCallTimeout);
        }

        /// <summary>
        /// <see cref="IProduction.ProcessStateChanged"/>
        /// </summary>
        public event EventHandler ProcessStateChanged;

        private void FireProcessStateChanged()
        {
            // Copy the delegate so a handler removed on another thread between the null check and
            // the call does not leave a null invocation.
            var processStateChanged = ProcessStateChanged;
            if (processStateChanged != null)
            {
                // Subscribers get no event data and must call GetProcessState to read the new
                // state.
                processStateChanged(this, null);
            }
        }

        #endregion

        #region RpcDeviceServiceBase Implementation
        /// <summary>
        /// Releases any resources.
        /// </summary>
        protected override void ReleaseResources()
        {
            // Nulling each field after Dispose means a second call does nothing, and callers see
            // Not initialized instead of a disposed object.
            if (_proxy != null)
            {
                _proxy.Dispose();
                _proxy = null;
            }

            if (_stub != null)
            {
                _stub.Dispose();
                _stub = null;
            }
        }

        /// <summary>
        /// Method called when the device service is starting.
        /// </summary>
        /// <param name="rpcDeviceLookup">
        /// The device lookup instance used to find other devices.
        /// </param>
        /// <returns>
        /// A RpcDeviceServiceStartResult indicating if successful or reason for
        /// failure.
        /// </returns>
        protected override RpcDeviceServiceStartResult OnStarting(
            IRpcDeviceLookup rpcDeviceLookup)
        {
            #region Find remote device
            // Get node connected to remote device
            IRpcDevice remoteDevice = rpcDeviceLookup.LookupSingle(
                ProductionInterfaceId,
                ProductionInterfaceVersion);

            if (remoteDevice == null)
            {
                Logger.Error("No single device implementing WeighingDisplay interface, " +
                    "shutting down in error state");
			 
                // A second lookup without the version tells a version mismatch apart from a device
                // that is missing entirely.
                if (rpcDeviceLookup.LookupSingle(ProductionInterfaceId) != null)
                {
                    return RpcDeviceServiceStartResult.IncompatibleInterfaceVersion;
                }
                else
                {
                    return RpcDeviceServiceStartResult.MissingInterface;
                }
            }
            #endregion

            #region Setup proxy
			// Proxy and stub are created together under the same lock that shutdown takes, so a
			// stop cannot release only one of them.
			lock(_lock)
			{
                _proxy = new ProductionProxy(remoteDevice.NodeId, _rpcDispatcher);
                // The stub passes this instance as the callback target, so remote state updates
                // arrive in OnProcessStateUpdate.
                _stub = new ProductionCallbackStub(this, _rpcDispatcher);
			}
            #endregion

            return RpcDeviceServiceStartResult.Success;
        }

        /// <summary>
        /// This method is called by Start() after the base class has performed necessary
        /// state changes and logging.
        /// </summary>
        protected override void OnStarted()
        {
            base.OnStarted();

            // Fired once after start so subscribers read the initial state without waiting for the
            // first remote update.
            this.FireProcessStateChanged();
        }

        /// <summary>
        /// This method is called by Stop() before the service is shut down.
        /// </summary>
        protected override void OnShuttingDown()
        {
            lock(_lock)
            {
                // Release resources
                ReleaseResources();
			}
        }
        #endregion

        #region IProductionCallbackServer

        /// <summary>
        /// Runs for each remote update notification and only raises ProcessStateChanged.
        /// </summary>
        [RpcRequestHandler("BusinessWorker")]
        public void OnProcessStateUpdate()
        {
            this.FireProcessStateChanged();
        }
        #endregion
    }
}
