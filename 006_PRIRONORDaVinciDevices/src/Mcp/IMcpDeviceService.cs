/*
 * Service counterpart of the device contract, with the same query, move and cancel calls. State
 * changes carry McpStateEventArgs, and callers must dispose the service because it is IDisposable.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using PRIRONOR.DaVinci.Base.Threading;

namespace PRIRONOR.DaVinci.Devices.Mcp
{
    public interface IMcpDeviceService : IDisposable
    {
        event EventHandler<McpStateEventArgs> StateChanged;
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate")]
        McpPositionAndState GetContainerPosition();

        void MoveToContainerPosition(int position, AsyncCallback<McpMoveResult> asyncCallback);
        bool CancelMovement();

        McpState State { get; }
    }
}
