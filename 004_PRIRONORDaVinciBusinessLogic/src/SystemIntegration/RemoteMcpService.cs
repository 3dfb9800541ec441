/*
 * Exposes the MCP container-position operations through IRemoteMcpService by passing each call
 * straight to the injected IMcpDeviceService. The class keeps no state beyond that reference, so
 * return values and completion reporting come unchanged from the device service.
 */
using PRIRONOR.DaVinci.BusinessLogic.Hardware.Mcp;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.DaVinci.Devices.Mcp;
using PRIRONOR.DaVinci.Base.Threading;

namespace PRIRONOR.DaVinci.BusinessLogic.SystemIntegration
{
    public class RemoteMcpService : IRemoteMcpService
    {
        #region Fields

        private readonly IMcpDeviceService _mcpDeviceService;

        #endregion

        #region Constructor

        public RemoteMcpService(IMcpDeviceService mcpDeviceService)
        {
            _mcpDeviceService = mcpDeviceService.ThrowIfNull(nameof(mcpDeviceService));
        }

        #endregion

        #region IRemoteMcpService Members

        public McpPositionAndState GetContainerPosition()
        {
            return _mcpDeviceService.GetContainerPosition();
        }

        public void MoveToContainerPosition(int position, AsyncCallback<McpMoveResult> asyncCallback)
        {
            // The callback is handed through as is, so the outcome of the move is reported by the
            // device service, not by this class.
            _mcpDeviceService.MoveToContainerPosition(position, asyncCallback);
        }

        public bool CancelMovement()
        {
            return _mcpDeviceService.CancelMovement();
        }

        #endregion
    }
}
