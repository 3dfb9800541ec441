namespace PRIRONOR.DaVinci.Devices.Mcp
{
	using System;
	using PRIRONOR.DaVinci.Base.Helpers;
	using PRIRONOR.DaVinci.Base.Threading;
	using PRIRONOR.DaVinci.Devices.MtRpc.MultiChannelPipette;
	using PRIRONOR.DaVinci.Devices.RpcDevice;
	using PRIRONOR.DaVinci.Devices.SerialRpcDevice;
	using PRIRONOR.Spectra.BaseFramework;
	using PRIRONOR.Spectra.BaseFramework.Exceptions;
	using PRIRONOR.Spectra.BaseFramework.Threading;
	using PRIRONOR.Spectra.MtRpc;

	/// <summary>
	/// Provides all features of MCP device through a serial line.
	/// </summary>
	public class McpDevice : RpcDeviceServiceBase, PRIRONOR.Spectra.MtRpc.IServer, PRIRONOR.DaVinci.Devices.MtRpc.MultiChannelPipette.IMcpCallbackServer,
		PRIRONOR.DaVinci.Devices.Mcp.IMcpDevice
	{
		/// <summary>
		/// Timeout in milliseconds for single synchronous RPC calls such as the move request,
		/// cancel and the status query at start-up.
		/// </summary>
		private const int DefaultCallTimeout = 2500; // [ms]
		/// <summary>
		/// How long the executor waits for the asynchronous move result callback after the move
		/// request was accepted.
		/// </summary>
		private const int AsyncRpcCallbackTimeoutInMs = 30 * 1000; // [ms]
		/// <summary>
		/// Device id used to find the MCP node on the serial RPC bus; start-up looks for exactly
		/// one node with this id.
		/// </summary>
		private const short McpDeviceId = 87;
		/// <summary>
		/// Only a node whose interface major version matches this value is accepted; a single node
		/// with another version ends start-up with IncompatibleInterfaceVersion.
		/// </summary>
		private const byte McpInterfaceVersionMajor = 0;

		private readonly ProxyFactory<IMcpProxy> _mcpProxyFactory;
		private readonly StubFactory<IMcpCallbackServer, IMcpCallbackStub> _mcpCallbackStubFactory;
		private readonly IRpcDispatcher _dispatcher;

		private readonly ThreadSafeReference<IMcpProxy> _mcpProxyReference = new ThreadSafeReference<IMcpProxy>();
		private readonly IAsyncRpcRequestExecutor<byte, McpMoveResult> _moveToContainerRequestExecutor;

		private readonly object _lockObject = new object();

		private IMcpCallbackStub _mcpCallbackStub;

		private DeviceStatus? _deviceState;

		/// <summary>
		/// Initializes a new instance of the McpDevice class.
		/// </summary>
		/// <param name="timerFactory">The timer factory.</param>
		/// <param name="backgroundWorker">The background worker.</param>
		/// <param name="mcpProxyFactory">The MCP proxy factory.</param>
		/// <param name="mcpCallbackStubFactory">The MCP callback stub factory.</param>
		/// <param name="dispatcher">The RPC dispatcher.</param>
		/// <exception cref="ArgumentNullException">
		///		<paramref name="backgroundWorker"/> is null.
		///		<para>- or -</para>
		///		<paramref name="dispatcher"/> is null.
		///		<para>- or -</para>
		///		<paramref name="mcpCallbackStubFactory"/> is null.
		///		<para>- or -</para>
		///		<paramref name="mcpProxyFactory"/> is null.
		///		<para>- or -</para>
		///		<paramref name="timerFactory"/> is null.
		///	</exception>
		public McpDevice(
			ProxyFactory<IMcpProxy> mcpProxyFactory,
			StubFactory<IMcpCallbackServer, IMcpCallbackStub> mcpCallbackStubFactory,
			IRpcDispatcher dispatcher,
			ITimerFactory timerFactory,
			IWorker backgroundWorker)
		{
			this._mcpProxyFactory = ParameterHelper.ThrowIfNull(mcpProxyFactory, "mcpProxyFactory");
			this._mcpCallbackStubFactory = ParameterHelper.ThrowIfNull(
				mcpCallbackStubFactory,
				"mcpCallbackStubFactory");
			this._dispatcher = ParameterHelper.ThrowIfNull(dispatcher, "dispatcher");
			ParameterHelper.ThrowIfNull(timerFactory, "timerFactory");
			ParameterHelper.ThrowIfNull(backgroundWorker, "backgroundWorker");

			// The move request is sent with the short call timeout, while its result arrives later
			// through OnMoveToContainerResult. The cancel delegate lets the executor stop the
			// device movement, and the mapper turns a device refusal into
			// SpectraOperationRefusedException.
			var moveToContainerRequestDefinition =
				new DelegatingAsyncRequestDefinition<IMcpProxy, byte>(
					"MoveToContainer",
					(proxy, position) => proxy.MoveToContainer(position, DefaultCallTimeout),
					MapRpcRequestMoveExceptionDelegate,
					proxy => proxy.CancelMovement());
			this._moveToContainerRequestExecutor = new AsyncRpcRequestExecutor<IMcpProxy, byte, McpMoveResult>(
				this.Logger,
				new RpcCallExecutor<IMcpProxy>(this, this._mcpProxyReference),
				timerFactory,
				backgroundWorker,
				moveToContainerRequestDefinition);
		}

		/// <summary>
		/// Occurs when the device state has changed.
		/// </summary>
		public event EventHandler StateChanged;

		/// <summary>
		/// Gets the current device state.
		/// </summary>
		public DeviceStatus? State
		{
			get
			{
				return this._deviceState;
			}

			private set
			{
				// The flag is set inside the lock but the event is raised after the lock is
				// released, so handlers never run while the lock is held. Setting the same value
				// again raises nothing.
				var isStateChanged = false;
				lock (this._lockObject)
				{
					if (this._deviceState != value)
					{
						this._deviceState = value;
						isStateChanged = true;
					}
				}

				if (isStateChanged)
				{
					this.StateChanged.Raise(this);
				}
			}
		}

		/// <summary>
		/// Retrieves the current position and status of the container holder.
		/// </summary>
		/// <returns>Container position and status.</returns>
		/// <exception cref="OperationCanceledException">
		///		Operation was cancelled. The contained information may vary the given situation.
		///	</exception>
		/// <exception cref="SpectraOperationRefusedException">
		///		The communication channel was established but could not be used, e.g. because the operation
		///		was rejected from the Serial device. Retering the operation likely will not succeed.
		///	</exception>
		/// <exception cref="SpectraDeviceFailureException">
		///		Operation timed out because the device did not respond. Check if the device is still connected.
		///		Retrying the operation probably will not succeed.
		///	</exception>
		public McpContainerPositionAndStatus GetContainerPosition()
		{
			this.Logger.Info("GetContainerPosition started.");
			var containerAndStatus = this.Execute(
				this._mcpProxyReference,
				proxy => proxy.GetCurrentContainer(),
				"GetCurrentContainer");
			return new McpContainerPositionAndStatus(
				containerAndStatus.Container,
				containerAndStatus.ContainerStatus);
		}

		/// <summary>
		/// Moves to the holder position.
		/// </summary>
		/// <param name="position">The 0-based holder position.</param>
		/// <param name="onMoveFinished">The callback.</param>
		/// <exception cref="OperationCanceledException">
		///		Operation was cancelled. The contained information may vary the given situation.
		///	</exception>
		/// <exception cref="SpectraOperationRefusedException">
		///		The communication channel was established but could not be used, e.g. because the operation
		///		was rejected from the Serial device. Retering the operation likely will not succeed.
		///	</exception>
		/// <exception cref="SpectraDeviceFailureException">
		///		Operation timed out because the device did not respond. Check if the device is still connected.
		///		Retrying the operation probably will not succeed.
		///	</exception>
		public void MoveToContainerPosition(int position, AsyncCallback<McpMoveResult> onMoveFinished)
		{
			this.Logger.Info("MoveToContainerPosition started.");

			this._moveToContainerRequestExecutor.Execute(
				checked((byte)position),
				result => HandleMoveResult(result, onMoveFinished),
				AsyncRpcCallbackTimeoutInMs);
		}

		/// <summary>
		/// Cancels the movement to the holder position if a movement is in progress.
		/// </summary>
		/// <returns>True if the movement is canceled successfully; otherwise - false.</returns>
		/// <exception cref="OperationCanceledException">Operation was cancelled.</exception>
		/// <exception cref="SpectraServiceFailureException">
		///     There is a problem with the internal logic implementation. <para>- or -</para>
		///		The communication channel was established but could not be used, e.g. because the operation
		///		was rejected from the Serial device. Retering the operation likely will not succeed.
		///	</exception>
		/// <exception cref="SpectraDeviceFailureException">
		///		Operation timed out because the device did not respond. Check if the device is still connected.
		///		Retrying the operation probably will not succeed.
		///	</exception>
		public bool CancelMovement()
		{
			this.Logger.Info("CancelMovement started.");
			var cancelCallResult = ((IAsyncRpcRequestExecutor)this._moveToContainerRequestExecutor).Cancel(
				DefaultCallTimeout);
			this.Logger.DebugFormat("The CancelMovement resulted with {0}", cancelCallResult);

			// Any cancel result other than CancelExecuted, such as no ongoing movement, is
			// reported as false.
			return cancelCallResult == RpcRequestCancelResult.CancelExecuted;
		}

		/// <summary>
		/// Starts the device service.
		/// </summary>
		/// <param name='rpcDeviceLookup'>
		/// Lookup for RPC devices.
		/// </param>
		/// <returns>
		/// The result of the service startup.
		/// </returns>
		protected override RpcDeviceServiceStartResult OnStarting(IRpcDeviceLookup rpcDeviceLookup)
		{
			var result = this.Initialize(rpcDeviceLookup);

			return result;
		}

		#region initialization
		private RpcDeviceServiceStartResult Initialize(IRpcDeviceLookup rpcDeviceLookup)
		{
			IRpcDevice device;
			try
			{
				device = rpcDeviceLookup.LookupSingle(McpDeviceId, McpInterfaceVersionMajor);
				// LookupSingle returning null means no node with a matching version exists. The
				// second lookup, which ignores the version, tells apart an absent device, several
				// devices, and a single device with a wrong version.
				if (device == null)
				{
					var devicesFound = rpcDeviceLookup.Lookup(McpDeviceId).Count;
					if (devicesFound == 0)
					{
						return RpcDeviceServiceStartResult.Unavailable;
					}

					if (devicesFound > 1)
					{
						this.Logger.Error(
							"Multiple MCP devices found. Only one MCP device is supported, shutting down in error " +
							"state.");
						return RpcDeviceServiceStartResult.InitializationError;
					}

					this.Logger.Error("Incompatible interface version of MCP device, shutting down in error state.");
					return RpcDeviceServiceStartResult.IncompatibleInterfaceVersion;
				}
			}
			catch (TimeoutException exception)
			{
				this.LogExceptionDuringStartup(exception);
				return RpcDeviceServiceStartResult.InitializationError;
			}
			catch (System.IO.IOException exception)
			{
				this.LogExceptionDuringStartup(exception);
				return RpcDeviceServiceStartResult.InitializationError;
			}
			catch (ObjectDisposedException exception)
			{
				this.LogExceptionDuringStartup(exception);
				return RpcDeviceServiceStartResult.InitializationError;
			}
			catch (SpectraException exception)
			{
				this.LogExceptionDuringStartup(exception);
				return RpcDeviceServiceStartResult.InitializationError;
			}

			// The proxy must be published before the status query below, which runs through the
			// same reference.
			var mcpProxy = this._mcpProxyFactory(device.NodeId, this._dispatcher);
			this._mcpProxyReference.Set(mcpProxy);

			var mcpCallbackStub = this._mcpCallbackStubFactory(this, this._dispatcher);
			this._mcpCallbackStub = mcpCallbackStub;

			DeviceStatus deviceState;
			// A failed status query leaves the proxy and stub in place but reports
			// InitializationError, and State keeps its previous value.
			if (!this._mcpProxyReference.Execute(proxy => proxy.GetDeviceStatus(DefaultCallTimeout), out deviceState))
			{
				return RpcDeviceServiceStartResult.InitializationError;
			}

			this.State = deviceState;

			return RpcDeviceServiceStartResult.Success;
		}
		#endregion

		/// <summary>
		/// Performs actions needed for the service shutdown.
		/// </summary>
		protected override void OnShuttingDown()
		{
			// The stub and proxy are released first, then any pending move is failed, so its
			// callback receives a failure instead of waiting for the 30 s timeout.
			this.ReleaseResources();
			this._moveToContainerRequestExecutor.Fail("MCP-device shutdown.");
		}

		/// <summary>
		/// Actions to be performed when disposing is in progress.
		/// </summary>
		protected override void OnDisposing()
		{
			base.OnDisposing();
			this._moveToContainerRequestExecutor.Fail("MCP-device Disposal");
			this._moveToContainerRequestExecutor.Dispose();
		}

		/// <summary>
		/// Releases acquired resources.
		/// </summary>
		protected override void ReleaseResources()
		{
			var disposableCallbackStub = this._mcpCallbackStub as IDisposable;
			if (disposableCallbackStub != null)
			{
				disposableCallbackStub.Dispose();
			}

			this._mcpProxyReference.Release();
		}

		/// <summary>
		/// Gets called when the device has sent a status update.
		/// </summary>
		/// <param name="deviceStatus">The new device status.</param>
		[RpcRequestHandler("BusinessWorker")]
		public void OnDeviceStatusUpdate(DeviceStatus deviceStatus)
		{
			this.Logger.InfoFormat("DeviceStatus: {0}", deviceStatus);
			this.State = deviceStatus;
		}

		/// <summary>
		/// Gets called when the device has sent a move to container result.
		/// </summary>
		/// <param name="moveToContainerResult">The asynchronous move result.</param>
		[RpcRequestHandler("BusinessWorker")]
		public void OnMoveToContainerResult(MoveToContainerResult moveToContainerResult)
		{
			this.Logger.InfoFormat("MoveToContainerResult: {0}", moveToContainerResult);
			var mcpMoveResult = ToMcpMoveResult(moveToContainerResult);

			// A result that arrives after a timeout, cancel or failure finds no ongoing request
			// and is only logged, so a stale callback never completes a later move.
			if (this._moveToContainerRequestExecutor.IsRequestOngoing)
			{
				this._moveToContainerRequestExecutor.HandleResult(mcpMoveResult);
				// StateChanged is raised even though State is unchanged, so listeners also learn
				// that the move has finished.
				this.StateChanged.Raise(this);
			}
			else
			{
				this.Logger.WarnFormat("No ongoing call. Ignoring result: {0}", mcpMoveResult);
			}
		}

		private void LogExceptionDuringStartup(Exception exception)
		{
			this.Logger.Warn("OnStarting has failed when trying to access the MCP-device.", exception);
		}

		private static RpcExceptionMapping MapRpcRequestMoveExceptionDelegate(RpcException exception)
		{
			if (exception is McpOperationRefusedException)
			{
				return new RpcExceptionMapping(
					RpcCallExceptionType.CallError,
					new Base.Exceptions.SpectraOperationRefusedException());
			}

			// Returning null leaves every other RpcException to the executor's default mapping.
			return null;
		}

		private static void HandleMoveResult(
			AsyncResult<McpMoveResult> moveResult,
			AsyncCallback<McpMoveResult> onMoveFinished)
		{
			// A device refusal reaches the caller as a normal DeviceInUse result rather than a
			// fault; other Spectra exceptions are passed on as faults.
			moveResult.HandleWithNotCompleted(
				completedResult => AsyncResult<McpMoveResult>.NotifyCompleted(
					onMoveFinished,
					completedResult.Result),
				failedResult =>
				{
					try
					{
						failedResult.RethrowException();
					}
					catch (Base.Exceptions.SpectraOperationRefusedException)
					{
						AsyncResult<McpMoveResult>.NotifyCompleted(onMoveFinished, McpMoveResult.DeviceInUse);
					}
					catch (Spectra.BaseFramework.Exceptions.SpectraException exception)
					{
						AsyncResult<McpMoveResult>.NotifyFaulted(onMoveFinished, exception);
					}
				});
		}

		private static McpMoveResult ToMcpMoveResult(MoveToContainerResult result)
		{
			switch (result)
			{
				case MoveToContainerResult.Cancelled:
					return McpMoveResult.MovementCancelled;
				case MoveToContainerResult.NotReached:
					return McpMoveResult.PositionNotReached;
				case MoveToContainerResult.Positioned:
					return McpMoveResult.Success;
				// Any new device result value must be added here, otherwise the callback handler
				// throws NotSupportedException.
				default:
					throw new NotSupportedException(StringHelper.Format(
						"Value {0} of {1} is not yet supported.",
						result,
						typeof(McpMoveResult)));
			}
		}
	}
}
