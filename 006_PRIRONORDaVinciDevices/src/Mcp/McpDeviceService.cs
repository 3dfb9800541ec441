using System;
using PRIRONOR.DaVinci.Base.Helpers;
using PRIRONOR.DaVinci.Devices.MtRpc.MultiChannelPipette;
using PRIRONOR.Spectra.BaseFramework;

namespace PRIRONOR.DaVinci.Devices.Mcp
{
    /// <summary>
    /// Provides a service for handling the MCP-device.
    /// </summary>
    public class McpDeviceService : IMcpDeviceService, IDisposable
    {
        #region Fields

        private IMcpDevice _mcpDevice;

        /// <summary>
        /// _mcpState
        /// </summary>
        /// <remarks>
        /// should be volatile, access is used in UI and in device driver thread
        /// </remarks>
        private volatile McpState _mcpState;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="McpDeviceService"/> class.
        /// </summary>
        /// <param name="mcpDevice">The MCP.</param>
        public McpDeviceService(IMcpDevice mcpDevice)
        {
            _mcpDevice = ParameterHelper.ThrowIfNull(mcpDevice, nameof(mcpDevice));
            // The state is set before the device events are hooked up, so EnsureDeviceAvailable
            // already has a value to check. No one can be subscribed to StateChanged yet, so this
            // first raise reaches no handler.
            UpdateState();
            RegisterDeviceEvents();
        }

        #endregion

        #region IMcpInterface Members

        /// <summary>
        /// Gets the MCP device.
        /// </summary>
        /// <value>The MCP device.</value>
        public IMcpDevice McpDevice => _mcpDevice;

        /// <summary>
        /// Occurs when [state changed].
        /// </summary>
        public event EventHandler<McpStateEventArgs> StateChanged;

        /// <summary>
        /// Gets the state.
        /// </summary>
        /// <value>The state.</value>
        public McpState State => _mcpState;

        /// <summary>
        /// Gets the container position.
        /// </summary>
        /// <returns></returns>
        /// <exception cref="InvalidOperationException">MCP-device not available!</exception>
        public McpPositionAndState GetContainerPosition()
        {
            EnsureDeviceAvailable();

            var containerPositionAndStatus = _mcpDevice.GetContainerPosition();
            // The position is passed through as the device reports it. Only the status is
            // translated.
            return new McpPositionAndState(containerPositionAndStatus.Position, GetMcpPositionState(containerPositionAndStatus.Status));
        }

        /// <summary>
        /// Moves to container position.
        /// </summary>
        /// <param name="position">The position.</param>
        /// <param name="asyncCallback">The async callback.</param>
        /// <exception cref="InvalidOperationException">MCP-device not available!</exception>
        public void MoveToContainerPosition(int position, PRIRONOR.DaVinci.Base.Threading.AsyncCallback<McpMoveResult> asyncCallback)
        {
            EnsureDeviceAvailable();

            try
            {
                _mcpDevice.MoveToContainerPosition(position, asyncCallback);
            }
            catch (MtRpc.MultiChannelPipette.McpInvalidParamException ex)
            {
                // Only the driver's invalid-parameter error is turned into an
                // ArgumentOutOfRangeException naming position. All other exceptions reach the
                // caller unchanged.
                throw new ArgumentOutOfRangeException(nameof(position), ex.Message);
            }
        }

        /// <summary>
        /// Cancels the movement.
        /// </summary>
        /// <returns>flag whether movement could be cancelled</returns>
        /// <exception cref="InvalidOperationException">MCP-device not available!</exception>
        public bool CancelMovement()
        {
            EnsureDeviceAvailable();
            return _mcpDevice.CancelMovement();
        }

        #endregion

        #region Methods

        private void EnsureDeviceAvailable()
        {
            if (!State.IsAvailable)
            {
                throw new InvalidOperationException("MCP-device not available!");
            }
        }

        /// <summary>
        /// Both device events share this handler. It rebuilds the whole state from ServiceStatus
        /// and State, so it does not matter which event fired.
        /// </summary>
        private void McpServiceStateChanged(object sender, EventArgs eventArgs)
        {
            UpdateState();
        }

        private void RegisterDeviceEvents()
        {
            _mcpDevice.StateChanged += McpServiceStateChanged;
            _mcpDevice.ServiceStatusChanged += McpServiceStateChanged;
        }

        private void UnregisterDeviceEvents()
        {
            _mcpDevice.StateChanged -= McpServiceStateChanged;
            _mcpDevice.ServiceStatusChanged -= McpServiceStateChanged;
        }

        private void UpdateState()
        {
            _mcpState = McpState.CreateMcpState(_mcpDevice.ServiceStatus, _mcpDevice.State);
            // Raised only after _mcpState is assigned, so handlers reading State see the new
            // value. This runs on whatever thread raised the device event.
            EventExtensions.Raise(StateChanged, this, new McpStateEventArgs(_mcpState));
        }

        /// <summary>
        /// maps a ContainerStatus to a McpPositionState
        /// </summary>
        /// <param name="containerStatus">container status provided by RPC DLL</param>
        /// <returns>MCP position state to be used in the UI</returns>
        private static McpPositionState GetMcpPositionState(MtRpc.MultiChannelPipette.ContainerStatus containerStatus)
        {
            switch (containerStatus)
            {
                case ContainerStatus.Positioned:
                    return McpPositionState.Positioned;
                case ContainerStatus.Intermediate:
                    return McpPositionState.IntermediatePosition;
                case ContainerStatus.Error:
                    return McpPositionState.Error;
                default:
                    // An unmapped status makes GetContainerPosition throw, even though the device
                    // call itself succeeded.
                    throw new ArgumentOutOfRangeException(nameof(containerStatus));
            }
        }

        #endregion

        #region Implementation of IDisposable

        /// <summary>
        /// Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Protected implementation of Dispose pattern.
        /// </summary>
        /// <param name="disposing">true: safe to free managed resources</param>
        private void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The handlers are removed before the device reference is cleared, because
                // removing them needs that reference.
                UnregisterDeviceEvents();

                _mcpDevice = null;
            }
        }

        #endregion
    }
}
