using System;

namespace PRIRONOR.DaVinci.Devices.Engineering
{
    /// <summary>
    /// Callback provider for IPositionControlService
    /// </summary>
    public interface IPositionControlCallbackProvider : IDisposable
    {
        /// <summary>
        /// The event is raised if a result is received for a move given by 
        /// IPositionControlService.MoveToAbsolutePosition.
        /// </summary>
        event EventHandler<MoveToAbsolutePositionResultReceivedEventArgs> MoveToAbsolutePositionResultReceived;

        /// <summary>
        /// Provides the necessary registration.
        /// Use the returned id to de-register with Deactivate .
        /// </summary>
        /// <returns>activation id of this callback.</returns>
        Guid Activate();

        /// <summary>
        /// De-registers this callback with the given activationId from Activate.
        /// </summary>
        /// <param name="activationId">activation id 
        /// (obtained by call to Activate).</param>
        void Deactivate(Guid activationId);
    }
}
