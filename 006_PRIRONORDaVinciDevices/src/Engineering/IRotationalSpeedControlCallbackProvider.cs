using System;

namespace PRIRONOR.DaVinci.Devices.Engineering
{
    /// <summary>
    /// Callback provider for IRotationalSpeedControlService.
    /// </summary>
    public interface IRotationalSpeedControlCallbackProvider : IDisposable
    {
        /// <summary>
        /// Event is raised when a update is received from LPU.
        /// </summary>
        event EventHandler<RotationalSpeedUpdateReceivedEventArgs> RotationalSpeedUpdateReceived;

        /// <summary>
        /// Provides the necessary registration and preparation.
        /// Use the returned id to de-register with Deactivate.
        /// </summary>
        /// <returns>activation id of this callback.</returns>
        Guid Activate();

        /// <summary>
        /// De-registers this callback with the given activationId from Activate.
        /// </summary>
        /// <param name="activationId">activation id (obtained by call to Activate).</param>
        void Deactivate(Guid activationId);
    }
}
