using System;
using System.Diagnostics.CodeAnalysis;
using PRIRONOR.DaVinci.Devices.Mcp;
using PRIRONOR.DaVinci.Base.Threading;

namespace PRIRONOR.DaVinci.BusinessLogic.SystemIntegration
{
    /// <summary>
    /// Remote control of the container positioner.
    /// </summary>
    public interface IRemoteMcpService
    {
        /// <summary>
        /// Gets current container position and state from the <see cref="IRemoteMcpDevice"/>.
        /// </summary>
        /// <returns>
        /// <see cref="McpPositionAndState"/>
        /// </returns>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate")]
        McpPositionAndState GetContainerPosition();

        /// <summary>
        /// Moves the container to the specified <paramref name="position"/>.
        /// </summary>
        /// <param name="position">
        /// A <see cref="int"/> value that specifies the target container position (front door = 1, inner doors = 2..N, filter door = N + 1).
        /// </param>
        /// <param name="asyncCallback">
        /// An action that shall be called after finishing movement.
        /// </param>
        void MoveToContainerPosition(int position, AsyncCallback<McpMoveResult> asyncCallback);

        /// <summary>
        /// This methods cancels current <see cref="IRemoteMcpService"/> movement.
        /// The status request will return "McpTerminated" result after some time.
        /// </summary>
        /// <returns><c>true</c> if cancel command is sent, <c>false</c> if there is already no movement active.</returns>
        bool CancelMovement();
    }
}
