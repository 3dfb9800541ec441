/*
 * Takes the device logs as a dictionary keyed by DeviceType, so there is at most one log per
 * device type. It offers log level reads and writes per device type, lists the available types and
 * raises log received events.
 */
namespace PRIRONOR.DaVinci.Devices.DeviceLog
{
    using System.Collections.Generic;
    using PRIRONOR.DaVinci.Base;
    using PRIRONOR.DaVinci.Devices.SerialRpcDevice;

    public interface IDeviceLogService : IActivatableService
    {
        void SetDeviceLogs(IDictionary<DeviceType, IDeviceLog> deviceLogs);

        IEnumerable<DeviceType> AvailableDeviceTypes { get; }

        event System.EventHandler<DeviceLogReceivedEventArgs> DeviceLogReceived;

        void SetLogLevel(DeviceType deviceType, PRIRONOR.DaVinci.Devices.MtRpc.DeviceLog.LogLevel logLevel);

        PRIRONOR.DaVinci.Devices.MtRpc.DeviceLog.LogLevel GetLogLevel(DeviceType deviceType);
    }
}
