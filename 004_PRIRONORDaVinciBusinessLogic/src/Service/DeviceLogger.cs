using System.Globalization;
using log4net;
using PRIRONOR.DaVinci.Devices.SerialRpcDevice;
using PRIRONOR.DaVinci.Devices.DeviceLog;
using PRIRONOR.Spectra.BaseFramework;
using DeviceLogLevel = PRIRONOR.DaVinci.Devices.MtRpc.DeviceLog.LogLevel;

namespace PRIRONOR.DaVinci.BusinessLogic.Service
{
    /// <summary>
    /// Writes the log messages of the devices to the logger "DeviceLog.&lt;device type&gt;" and sets each
    /// device's log level from that logger's level in the log configuration: all messages when the
    /// logger logs debug, all but the verbose ones (info) when it logs at least errors, none otherwise.
    /// </summary>
    public class DeviceLogger : IDeviceLogger
    {
        private const string LoggerNamePrefix = "DeviceLog.";

        private readonly IDeviceLogService _deviceLogService;
        private bool _isActive;

        public DeviceLogger(IDeviceLogService deviceLogService)
        {
            _deviceLogService = deviceLogService.ThrowIfNull("deviceLogService");
        }

        public void Activate()
        {
            if (_isActive)
            {
                return;
            }

            _isActive = true;
            _deviceLogService.DeviceLogReceived += OnDeviceLogReceived;
            UpdateLogLevelsFromLogConfiguration();
        }

        public void Deactivate()
        {
            if (!_isActive)
            {
                return;
            }

            _isActive = false;
            _deviceLogService.DeviceLogReceived -= OnDeviceLogReceived;
        }

        public void UpdateLogLevelsFromLogConfiguration()
        {
            foreach (var deviceType in _deviceLogService.AvailableDeviceTypes)
            {
                var logger = GetLogger(deviceType);
                DeviceLogLevel level;
                if (logger.IsDebugEnabled)
                {
                    level = DeviceLogLevel.Debug;
                }
                else if (logger.IsErrorEnabled)
                {
                    level = DeviceLogLevel.Info;
                }
                else
                {
                    level = DeviceLogLevel.Off;
                }

                _deviceLogService.SetLogLevel(deviceType, level);
            }
        }

        private static ILog GetLogger(DeviceType deviceType)
        {
            return LogManager.GetLogger(LoggerNamePrefix + deviceType);
        }

        private static void OnDeviceLogReceived(object sender, DeviceLogReceivedEventArgs e)
        {
            var logger = GetLogger(e.DeviceType);
            var message = string.Format(CultureInfo.InvariantCulture, "[{0}] {1}", e.LogInfo.LoggerId, e.LogInfo.LogMessage);
            switch (e.LogInfo.Level)
            {
                case DeviceLogLevel.Error:
                    logger.Error(message);
                    break;
                case DeviceLogLevel.Warn:
                    logger.Warn(message);
                    break;
                case DeviceLogLevel.Info:
                    logger.Info(message);
                    break;
                case DeviceLogLevel.Debug:
                    logger.Debug(message);
                    break;
            }
        }
    }
}
