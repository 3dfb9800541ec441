namespace PRIRONOR.DaVinci.BusinessLogic.QualityManagement
{
    using System.ComponentModel;

    using PRIRONOR.DaVinci.Devices.Loadcell.Generated;

    /// <summary>
    /// Abstraction of balance settings most relevant e.g. for routine test or user defined tolerances.
    /// Can be read and also modified for persistent profiles and calibrations.
    /// </summary>
    public interface IWeighingSettings : INotifyPropertyChanged
    {
        /// <summary>
        /// Gets the current environment mode.
        /// </summary>
        EnvironmentMode EnvironmentMode { get; }

        /// <summary>
        /// Gets the current weighing mode.
        /// </summary>
        WeighingMode WeighingMode { get; }

        /// <summary>
        /// Gets the current readability.
        /// </summary>
        Readability Readability { get; }

        /// <summary>
        /// Gets the current value release mode.
        /// </summary>
        ValueReleaseMode ValueReleaseMode { get; }

        /// <summary>
        /// Gets a value indicating whether the automatic zero drift compensation is enabled.
        /// </summary>
        bool AutomaticZeroDriftCompensation { get; }
    }
}
