/*
 * Carries the type and id of a digital input device with an event; both are set once by the
 * constructor and read-only afterwards.
 */
using System;

namespace PRIRONOR.DaVinci.Devices.DigitalIO
{
    public class DigitalInputDeviceEventArgs : EventArgs
    {
        public DigitalInputDeviceEventArgs(DigitalInputDeviceType deviceType, string deviceId)
        {
            DeviceType = deviceType;
            DeviceId = deviceId;
        }

        public DigitalInputDeviceType DeviceType { get; private set; }
        public string DeviceId { get; private set; }
    }
}
