using System;

namespace PRIRONOR.DaVinci.BusinessLogic.MtRpc.LabX.PeripheralService
{
    /// <summary>
    /// Event args of DeviceInfoEvent.
    /// </summary>
    public class DeviceInfoEventArgs : EventArgs
    {
        /// <summary>
        /// Gets plugged DeviceId.
        /// </summary>
        public string DeviceId { get; private set; }

        /// <summary>
        /// Gets value indicating whether device is plugged or not.
        /// </summary>
        public bool IsPlugged { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="DeviceInfoEventArgs"/> class.
        /// </summary>
        /// <param name="deviceId">Plugged DeviceId.</param>
        /// <param name="isPlugged">If true, device gets plugged; else, unplugged.</param>
        public DeviceInfoEventArgs(string deviceId, bool isPlugged)
        {
            // deviceId is stored as given, with no null or format check.
            DeviceId = deviceId;
            // Both values are fixed at construction. The private setters keep the event data from
            // changing after it has been raised.
            IsPlugged = isPlugged;
        }
    }
}
