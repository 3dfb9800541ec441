using PRIRONOR.DaVinci.Base.Threading;

namespace PRIRONOR.DaVinci.Devices.Engineering
{
    /// <summary>
    /// Interface for communication with the RotationalSpeedController.
    /// </summary>
    public interface IRotationalSpeedController
    {
        /// <summary>
        /// Gets a value indicating whether the controller is available.
        /// </summary>
        bool IsAvailable
        {
            // This is checked before SetRotationalSpeed is called. The byte deviceIndex
            // corresponds to the RotationalSpeedControlDevice enum value, so DosingModuleRotation
            // is index 0. Callers should expect several updates per command, one through the
            // callback and others through the provider event.
            get;
        }

        /// <summary>
        /// Sends asynchronous command to reach given rotational speed.
        /// Used for a loop command.
        /// IRotationalSpeedControlCallbackProvider.RotationalSpeedUpdateReceived event will be called and contains
        /// event args of type RotationalSpeedAndStatus.
        /// Also the result is given with asyncCallback.
        /// </summary>
        /// <param name="deviceIndex">rotational speed control device index</param>
        /// <param name="rotationalSpeed">rotational speed to reach</param>
        /// <param name="asyncCallback">callback delegate</param>
        void SetRotationalSpeed(
            byte deviceIndex,
            decimal rotationalSpeed,
            AsyncCallback<RotationalSpeedAndStatus> asyncCallback);

        /// <summary>
        /// Gets current rotational speed.
        /// </summary>
        /// <param name="deviceIndex">rotational speed control device index</param>
        /// <returns>Current rotational speed and status</returns>
        RotationalSpeedAndStatus GetCurrentRotationalSpeed(byte deviceIndex);

        /// <summary>
        /// Gets the capabilities of a rotational speed control device.
        /// </summary>
        /// <param name="deviceIndex">rotational speed control device index</param>
        /// <returns>rotational speed control device capabilities</returns>
        RotationalSpeedControlCapabilities GetRotationalSpeedControlCapabilities(byte deviceIndex);
    }
}
