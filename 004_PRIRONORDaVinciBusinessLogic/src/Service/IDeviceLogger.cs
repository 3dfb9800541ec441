namespace PRIRONOR.DaVinci.BusinessLogic.Service
{
    /// <summary>
    /// Defines a device logger service that has three log levels (none, minor and all), the minor log level includes all
    /// log messages but excludes the verbose messages.
    /// </summary>
    public interface IDeviceLogger : Base.IActivatableService
    {
        /// <summary>
        /// Updates the log levels for the logger sources depending on the current log configuration.
        /// </summary>
        void UpdateLogLevelsFromLogConfiguration();
    }
}
