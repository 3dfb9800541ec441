using PRIRONOR.DaVinci.Base.Threading;
using System.Collections.Generic;

namespace PRIRONOR.DaVinci.Devices.Engineering
{
    /// <summary>
    /// Interface for communication with the PositionControlService.
    /// </summary>
    public interface IPositionControlService
    {
        /// <summary>
        /// Sends asynchronous command to move to requested absolute position.
        /// The result is given asynchronously asyncCallback.
        /// Also a event is raised after result is ready.
        /// </summary>
        /// <param name="device">position control device</param>
        /// <param name="position">requested absolute position</param>
        /// <param name="asyncCallback">callback delegate</param>
        void MoveToAbsolutePosition(PositionControlDevice device, decimal position, AsyncCallback<MoveToAbsolutePositionResult> asyncCallback);

        /// <summary>
        /// Cancels a given MoveToAbsolutePosition.
        /// </summary>
        /// <param name="device">position control device</param>
        /// <param name="asyncCallback">callback</param>
        void CancelMoveToAbsolutePosition(PositionControlDevice device, AsyncCallback<bool> asyncCallback);

        /// <summary>
        /// Gets current position.
        /// </summary>
        /// <param name="device">position control device</param>
        /// <returns>Current position requested</returns>
        decimal GetCurrentPosition(PositionControlDevice device);

        /// <summary>
        /// Gets available position control devices
        /// </summary>
        IEnumerable<PositionControlDevice> AvailableDevices
        {
            // Only these devices may be passed to the other members. PositionControlDevice values
            // start at 5 rather than 0, so the enum value does not work as a zero-based array
            // index.
            get;
        }

        /// <summary>
        /// Gets the capabilities of a position control device.
        /// </summary>
        /// <param name="device">position control device</param>
        /// <returns>Device capabilities</returns>
        PositionControlCapabilities GetPositionControlDeviceCapabilities(PositionControlDevice device);
    }
}
