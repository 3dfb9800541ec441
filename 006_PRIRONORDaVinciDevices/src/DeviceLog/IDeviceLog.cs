/*
 * Lets callers set and read the log level of one device's log, identified by its DeviceType, and
 * check whether that log is available.
 */
namespace PRIRONOR.DaVinci.Devices.DeviceLog
{
    using System.Diagnostics.CodeAnalysis;
    using PRIRONOR.DaVinci.Devices.MtRpc.DeviceLog;
    using PRIRONOR.DaVinci.Devices.SerialRpcDevice;

    public interface IDeviceLog
    {
        bool IsAvailable { get; }

        DeviceType DeviceType { get; }

        void SetLogLevel(LogLevel logLevel);

        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate")]
        LogLevel GetLogLevel();
    }
}
