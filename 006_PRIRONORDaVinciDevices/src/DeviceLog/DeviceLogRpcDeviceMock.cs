/*
 * Implements the device log device with fixed answers and no communication. It always reports
 * ModulusPowderDosing as its device type and Info as its log level. It ignores requested log level
 * changes and does nothing on start or shutdown.
 */
namespace PRIRONOR.DaVinci.Devices.DeviceLog
{
    using System.Diagnostics.CodeAnalysis;
    using PRIRONOR.DaVinci.Devices.MtRpc.DeviceLog;
    using PRIRONOR.DaVinci.Devices.SerialRpcDevice;

    [SuppressMessage("Microsoft.Design", "CA1063:ImplementIDisposableCorrectly")]
    public class DeviceLogRpcDeviceMock : RpcDeviceMockBase, IDeviceLogRpcDevice
    {
        #region IDeviceLogRpcDevice Members

        public DeviceType DeviceType
        {
            get
            {
                return DeviceType.ModulusPowderDosing;
            }
        }

        public void SetLogLevel(LogLevel logLevel)
        {
        }

        public LogLevel GetLogLevel()
        {
            return LogLevel.Info;
        }

        #endregion

        #region protected override

        protected override void OnStart()
        {
        }

        protected override void OnShutdown()
        {
        }

        #endregion
    }
}
