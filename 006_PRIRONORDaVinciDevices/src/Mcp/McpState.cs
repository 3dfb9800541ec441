namespace PRIRONOR.DaVinci.Devices.Mcp
{
	using System;
	using log4net;
	using PRIRONOR.DaVinci.Devices.MtRpc.MultiChannelPipette;

	/// <summary>
	/// MCP state container.
	/// </summary>
	public class McpState
	{
		private static readonly ILog Log = LogManager.GetLogger(typeof(McpState));

		/// <summary>
		/// Creates a new instance of the McpState class.
		/// </summary>
		/// <param name="serviceState">The device service state.</param>
		/// <param name="deviceState">The device state.</param>
		/// <returns>Return new instance of he McpState class.</returns>
		public static McpState CreateMcpState(ServiceStatus serviceState, DeviceStatus? deviceState)
		{
			Log.DebugFormat("CreateMcpState: {0}/{1}", serviceState, deviceState);
			var state = EvaluateMcpDeviceState(serviceState, deviceState);
			return new McpState(state);
		}

		/// <summary>
		/// Initializes a new instance of the McpState class.
		/// </summary>
		/// <param name="mcpDeviceState">The MCP device state.</param>
		private McpState(McpDeviceState mcpDeviceState)
		{
			this.State = mcpDeviceState;
		}

		/// <summary>
		/// Gets a value indicating whether the MCP is available or not.
		/// </summary>
		public bool IsAvailable
		{
			get { return this.State != McpDeviceState.NotAvailable; }
		}

		/// <summary>
		/// Gets the MCP state.
		/// </summary>
		public McpDeviceState State { get; private set; }

		private static McpDeviceState EvaluateMcpDeviceState(ServiceStatus serviceState, DeviceStatus? deviceState)
		{
			// Service status takes precedence: device status is only considered while the service
			// is Started.
			switch (serviceState)
			{
				case ServiceStatus.Deactivated:
				case ServiceStatus.NotInitialized:
				case ServiceStatus.Stopped:
					return McpDeviceState.NotAvailable;
				case ServiceStatus.Started:
					switch (deviceState)
					{
						case DeviceStatus.InitializationError:
							return McpDeviceState.InitializationError;
						case DeviceStatus.TempOrOverCurrentError:
							return McpDeviceState.TempOrOverCurrentError;
						// Started with no device status yet is treated as not available.
						case null:
							return McpDeviceState.NotAvailable;
						case DeviceStatus.Ready:
							return McpDeviceState.Ready;
						default:
							throw new ArgumentOutOfRangeException("deviceState");
					}
				case ServiceStatus.Error:
					// A service error is reported as a connection error whatever the device
					// status.
					return McpDeviceState.ConnectionError;
				default:
					throw new ArgumentOutOfRangeException("serviceState");
			}
		}
	}
}
