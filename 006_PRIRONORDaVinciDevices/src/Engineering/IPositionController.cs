using PRIRONOR.DaVinci.Base.Threading;

namespace PRIRONOR.DaVinci.Devices.Engineering
{
    /// <summary>
    /// Interface for communication with the PositionController.
    /// </summary>
    public interface IPositionController
    {
        /// <summary>
        /// Gets a value indicating whether the position controller is available.
        /// </summary>
        bool IsAvailable
        {
            // This is checked before commands are sent. Devices are addressed by a byte index
            // here, while the service layer uses the PositionControlDevice enum, and the two must
            // map consistently. The completion of a move arrives through asyncCallback, and a
            // failure or timeout is reported as MoveToAbsolutePositionStatus.Error rather than
            // thrown.
            get;
        }

        /// <summary>
        /// Sends asynchronous command to move to requested absolute position.
        /// The result is given asynchronously asyncCallback.
        /// Also a event is raised after result is ready.
        /// </summary>
        /// <param name="deviceIndex">position control device index</param>
        /// <param name="position">requested absolute position</param>
        /// <param name="asyncCallback">callback delegate</param>
        void MoveToAbsolutePosition(byte deviceIndex, decimal position, AsyncCallback<MoveToAbsolutePositionResult> asyncCallback);

        /// <summary>
        /// Cancels a given MoveToAbsolutePosition.
        /// </summary>
        /// <param name="deviceIndex">position control device index</param>
        /// <param name="asyncCallback">callback</param>
        void CancelMoveToAbsolutePosition(byte deviceIndex, AsyncCallback<bool> asyncCallback);

        /// <summary>
        /// Gets current position.
        /// </summary>
        /// <param name="deviceIndex">position control device index</param>
        /// <returns>Current position requested</returns>
        decimal GetCurrentPosition(byte deviceIndex);

        /// <summary>
        /// Gets the capabilities of a position control device.
        /// </summary>
        /// <param name="deviceIndex">position control device index</param>
        /// <returns>position control device capabilities</returns>
        PositionControlCapabilities GetPositionControlCapabilities(byte deviceIndex);
    }
}
