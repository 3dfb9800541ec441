using System;
using System.ComponentModel;
using PRIRONOR.DaVinci.Base;


namespace PRIRONOR.DaVinci.BusinessLogic.Settings
{
    /// <summary>
    /// Proxy class for Service Settings
    /// </summary>
    public interface IServiceSettings : IBaseSettings, INotifyPropertyChanged
    {
        /// <summary>
        /// Gets or sets the environment mode (uninitialized, not calibrated, calibrated)
        /// </summary>
        int EnvironmentMode { get; set; }

        /// <summary>
        /// Gets or sets the weighing mode (in Range, under/overload).
        /// </summary>
        int WeighingMode { get; set; }

        /// <summary>
        /// Gets or sets the value release mode.
        /// </summary>
        int ValueReleaseMode { get; set; }

        /// <summary>
        /// Gets or sets a flag if the automatic zero drift compensation is enabled.
        /// </summary>
        bool AutomaticZeroDriftCompensation { get; set; }

        /// <summary>
        /// Gets or sets a flag if the automatic zero drift compensation common value is used or a custom value.
        /// <remarks>Note: for the GUI this means that a flag for the custom if the received value from the PRIRONOR:SICS differ from the common value.</remarks>
        /// </summary>
        bool AutomaticZeroDriftCompensationUseDefault { get; set; }

        /// <summary>
        /// Gets or sets the actual satablitity of the balance.
        /// </summary>
        int Readability { get; set; }

        /// <summary>
        /// Gets or sets the service start time.
        /// </summary>
        DateTime? ServiceStartTime { get; set; }

        /// <summary>
        /// Gets or sets the service reminder enabled flag.
        /// </summary>
        bool ServiceReminderEnabled { get; set; }

        /// <summary>
        /// Gets or sets the service reminder leadtime.
        /// </summary>
        int ServiceReminderLeadTime { get; set; }
    }
}
