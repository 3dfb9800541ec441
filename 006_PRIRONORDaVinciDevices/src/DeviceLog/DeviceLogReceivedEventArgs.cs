/*
 * Carries a device type and the log information received from it to the handlers of a device log
 * event; both values are set once, at construction.
 */
namespace PRIRONOR.DaVinci.Devices.DeviceLog
{
    using System;
    using PRIRONOR.DaVinci.Devices.MtRpc.DeviceLog;
    using PRIRONOR.DaVinci.Devices.SerialRpcDevice;

    public class DeviceLogReceivedEventArgs : EventArgs
    {
        public DeviceLogReceivedEventArgs(DeviceType deviceType, DeviceLogInfo logInfo)
        {
            DeviceType = deviceType;
            LogInfo = logInfo;
        }

        public DeviceType DeviceType { get; private set; }

        public DeviceLogInfo LogInfo { get; private set; }
    }
}
