/*
 * Device contract for moving between container positions. Callers query the current position,
 * start a move whose outcome arrives later through a callback, or cancel the move.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.DaVinci.Devices.MtRpc.MultiChannelPipette;

namespace PRIRONOR.DaVinci.Devices.Mcp
{
    public interface IMcpDevice : IRpcDeviceService
    {
        event EventHandler StateChanged;

        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate")]
        McpContainerPositionAndStatus GetContainerPosition();

        void MoveToContainerPosition(int position, AsyncCallback<McpMoveResult> onMoveFinished);

        bool CancelMovement();

        /// <summary>
        /// Nullable, so callers must handle the case where no status is present.
        /// </summary>
        DeviceStatus? State { get; }
    }
}
