namespace PRIRONOR.DaVinci.Devices.Mcp
{
	using System;
	using PRIRONOR.DaVinci.Base.Helpers;
	using PRIRONOR.DaVinci.Base.Threading;
	using PRIRONOR.DaVinci.Devices.MtRpc.MultiChannelPipette;
	using PRIRONOR.Spectra.BaseFramework;
	using PRIRONOR.Spectra.BaseFramework.Threading;

	/// <summary>
	/// MCP mock implementation.
	/// </summary>
	[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1063:ImplementIDisposableCorrectly")]
	public class McpDeviceMock : RpcDeviceMockBase, IMcpDevice
	{
		/// <summary>
		/// Runs the simulated move off the caller's thread, so the callback arrives asynchronously
		/// like on the real device.
		/// </summary>
		private readonly IWorker _worker;
		private DeviceStatus? _deviceState;
		/// <summary>
		/// Starts at 0. The value -1 marks no valid position; it is set when the status is unset or
		/// an error, and on shutdown.
		/// </summary>
		private int _currentContainerPosition;

		/// <summary>
		/// Initializes a new instance of the McpDeviceMock class.
		/// </summary>
		/// <param name="worker">The worker.</param>
		/// <exception cref="ArgumentNullException"><paramref name="worker"/> is null.</exception>
		public McpDeviceMock(IWorker worker)
		{
			this._worker = ParameterHelper.ThrowIfNull(worker, "worker");
		}

		/// <summary>
		/// Occurs when state has changed.
		/// </summary>
		public event EventHandler StateChanged;

		/// <summary>
		/// Event which occurs when position or status changed.
		/// </summary>
		public event EventHandler<EventArgs> PositionAndStatusChanged;

		/// <summary>
		/// Gets the current device state.
		/// </summary>
		public DeviceStatus? State
		{
			get
			{
				return this._deviceState;
			}
		}

		/// <summary>
		/// Retrieves the current position of the container holder.
		/// </summary>
		/// <returns>Position and container status.</returns>
		/// <exception cref="PRIRONOR.Spectra.BaseFramework.Exceptions.SpectraConnectionFailureException">
		///		Could not establish a connection to the device.
		///	</exception>
		/// <exception cref="PRIRONOR.Spectra.BaseFramework.Memory.SpectraOutOfMemoryException">
		///		Memory is insufficient to load data.
		///	</exception>
		/// <exception cref="PRIRONOR.Spectra.BaseFramework.Exceptions.SpectraDeviceFailureException">
		///		The corresponding device is not available.
		///	</exception>
		/// <exception cref="PRIRONOR.Spectra.BaseFramework.Threading.OperationTimeoutException">
		///		Timeout of the operation.
		///	</exception>
		public McpContainerPositionAndStatus GetContainerPosition()
		{
			var containerStatus = ContainerStatus.Positioned;
			// Any state other than Ready, including unset, reports Error while still returning the
			// last stored position.
			if (this._deviceState == null || this._deviceState != DeviceStatus.Ready)
			{
				containerStatus = ContainerStatus.Error;
			}

			return new McpContainerPositionAndStatus(this._currentContainerPosition, containerStatus);
		}

		/// <summary>
		/// Moves to the container position.
		/// </summary>
		/// <param name="position">The zero based container holder position.</param>
		/// <param name="onMoveFinished">The callback.</param>
		/// <exception cref="PRIRONOR.Spectra.BaseFramework.Exceptions.SpectraConnectionFailureException">
		///		Could not establish a connection to the device.
		///	</exception>
		/// <exception cref="PRIRONOR.Spectra.BaseFramework.Exceptions.SpectraOperationRefusedException">
		///		The device rejected the operation.
		///	</exception>
		/// <exception cref="PRIRONOR.Spectra.BaseFramework.Memory.SpectraOutOfMemoryException">
		///		Memory is insufficient.
		///	</exception>
		/// <exception cref="PRIRONOR.Spectra.BaseFramework.Exceptions.SpectraDeviceFailureException">
		///		The corresponding device is not available.
		///	</exception>
		/// <exception cref="PRIRONOR.Spectra.BaseFramework.Threading.OperationTimeoutException">
		///		Timeout of the operation.
		///	</exception>
		public void MoveToContainerPosition(int position, AsyncCallback<McpMoveResult> onMoveFinished)
		{
			this._worker.DoTask(() =>
			{
				// A move always succeeds in the mock; a device that is not Ready is first forced
				// to Ready, which restarts it and resets the position to 0.
				if (this._deviceState == null || this._deviceState != DeviceStatus.Ready)
				{
					this.SetSimulatedStatus(DeviceStatus.Ready);
				}

				// Fixed 2 s delay to simulate travel time before the position is updated and
				// Success is reported.
				System.Threading.Thread.Sleep(2000);
				this.SetPosition(position);
				AsyncResult<McpMoveResult>.NotifyCompleted(onMoveFinished, McpMoveResult.Success);
			});
		}

		/// <summary>
		/// Cancels the movement.
		/// </summary>
		/// <exception cref="PRIRONOR.Spectra.BaseFramework.Exceptions.SpectraConnectionFailureException">
		///		Could not establish a connection to the device.
		///	</exception>
		/// <exception cref="PRIRONOR.Spectra.BaseFramework.Exceptions.SpectraOperationRefusedException">
		///		The device rejected the operation.
		///	</exception>
		/// <exception cref="PRIRONOR.Spectra.BaseFramework.Memory.SpectraOutOfMemoryException">
		///		Memory is insufficient.
		///	</exception>
		/// <exception cref="PRIRONOR.Spectra.BaseFramework.Exceptions.SpectraDeviceFailureException">
		///		The corresponding device is not available.
		///	</exception>
		/// <exception cref="PRIRONOR.Spectra.BaseFramework.Threading.OperationTimeoutException">
		///		Timeout of the operation.
		///	</exception>
		public bool CancelMovement()
		{
			// Nothing is cancelled; a running simulated move still completes with Success.
			return true;
		}

		/// <summary>
		/// Sets the simulated device status.
		/// </summary>
		/// <param name="deviceState">The MCP device status.</param>
		public void SetSimulatedStatus(DeviceStatus? deviceState)
		{
			this._deviceState = deviceState;
			// StateChanged is raised on every call, even when the status does not change.
			this.StateChanged.Raise(this);
			switch (deviceState)
			{
				case null:
					this.ServiceStatus = ServiceStatus.NotInitialized;
					this.SetPosition(-1);
					break;
				case DeviceStatus.Ready:
					this.OnStart();
					break;
				case DeviceStatus.InitializationError:
				case DeviceStatus.TempOrOverCurrentError:
					this.SetPosition(-1);
					break;
				// Only unset, Ready and the two error values are simulated; anything else throws
				// after the state has already been stored and StateChanged raised.
				default:
					throw new ArgumentOutOfRangeException("deviceState");
			}
		}

		/// <summary>
		/// Sets the device status to error.
		/// </summary>
		public new void SimulateServiceError()
		{
			this.ServiceStatus = ServiceStatus.Error;
		}

		/// <summary>
		/// Called when MCP device is started.
		/// </summary>
		protected override void OnStart()
		{
			this.ServiceStatus = ServiceStatus.Started;
			this.SetPosition(0);
		}

		/// <summary>
		/// Called when MCP device is shut down.
		/// </summary>
		protected override void OnShutdown()
		{
			this.ServiceStatus = ServiceStatus.Stopped;
			this.SetPosition(-1);
		}

		private void SetPosition(int position)
		{
			// PositionAndStatusChanged is raised only when the value actually changes.
			if (this._currentContainerPosition != position)
			{
				this._currentContainerPosition = position;
				this.PositionAndStatusChanged.Raise(this, new EventArgs());
			}
		}
	}
}
