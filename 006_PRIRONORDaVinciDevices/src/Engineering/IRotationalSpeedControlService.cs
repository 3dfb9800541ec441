using PRIRONOR.DaVinci.Base.Threading;
using System.Collections.Generic;

namespace PRIRONOR.DaVinci.Devices.Engineering
{
    /// <summary>
    /// Interface for communication with the RotationalSpeedControlService.
    /// </summary>
    public interface IRotationalSpeedControlService
    {
        /// <summary>
        /// Sends asynchronous command to reach given rotational speed.
        /// Used for a loop command.
        /// IRotationalSpeedControlCallbackProvider.RotationalSpeedUpdateReceived event will be called and contains
        /// event args of type RotationalSpeedAndStatus.
        /// Also the result is given with asyncCallback.
        /// </summary>
        /// <param name="device">rotational speed control device</param>
        /// <param name="rotationalSpeed">rotational speed to reach</param>
        /// <param name="asyncCallback">callback delegate</param>
        void SetRotationalSpeed(
            RotationalSpeedControlDevice device,
            decimal rotationalSpeed,
            AsyncCallback<RotationalSpeedAndStatus> asyncCallback);

        /// <summary>
        /// Gets current rotational speed.
        /// </summary>
        /// <param name="device">rotational speed control device</param>
        /// <returns>Current rotational speed and status</returns>
        RotationalSpeedAndStatus GetCurrentRotationalSpeed(RotationalSpeedControlDevice device);

        /// <summary>
        /// Gets available rotational speed control devices
        /// </summary>
        IEnumerable<RotationalSpeedControlDevice> AvailableDevices
        {
            // Only these devices may be passed to the other members. SetRotationalSpeed reports
            // intermediate progress through the RotationalSpeedUpdateReceived event and the final
            // status through asyncCallback, so a caller may see several Intermediate updates
            // before Rotating or SpeedNotReached.
            get;
        }

        /// <summary>
        /// Gets the capabilities of rotational speed control device.
        /// </summary>
        /// <param name="device">rotational speed control device</param>
        /// <returns>Device capabilities</returns>
        RotationalSpeedControlCapabilities GetRotationalSpeedControlCapabilities(RotationalSpeedControlDevice device);
    }
}
