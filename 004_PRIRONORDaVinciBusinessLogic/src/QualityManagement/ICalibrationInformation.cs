namespace PRIRONOR.DaVinci.BusinessLogic.QualityManagement
{
    using System;
    using System.ComponentModel;

    using PRIRONOR.DaVinci.Database;
    using PRIRONOR.DaVinci.Devices.Loadcell.Generated;

    /// <summary>
    /// Contains calibration information used for balance adjustment.
    /// </summary>
    public interface ICalibrationInformation : INotifyPropertyChanged, IWeighingSettings
    {
        #region Public Properties

        /// <summary>
        /// Gets the calibration id.
        /// </summary>
        long CalibrationId { get; }

        /// <summary>
        /// Gets a value indicating whether this calibration information is new.
        /// </summary>
        bool IsNew { get; }

        /// <summary>
        /// Resets this instance.
        /// </summary>
        void Reset();

        /// <summary>
        /// Gets a value indicating whether this instance is calibrated.
        /// </summary>
        bool IsCalibrated { get; }

        /// <summary>
        /// Gets or sets the type of the calibration.
        /// </summary>
        CalibrationType CalibrationType { get; set; }

        /// <summary>
        /// Gets or sets the description.
        /// </summary>
        string Description { get; set; }

        /// <summary>
        /// Gets or sets the calibration date.
        /// </summary>
        DateTime? CalibrationDate { get; set; }

        /// <summary>
        /// Gets or sets the next task date.
        /// </summary>
        DateTime? NextCalibration { get; set; }

        /// <summary>
        /// Gets or sets the validity of the calibration information.
        /// </summary>
        CalibrationValidity? Validity { get; set; }

        /// <summary>
        /// Gets a value indicating whether this instance is invalid.
        /// </summary>
        bool IsInvalid { get; }

        /// <summary>
        /// Gets or sets the certificate id representing test weight.
        /// </summary>
        string CertificateId { get; set; }

        /// <summary>
        /// Gets or sets the offset coefficient.
        /// </summary>
        decimal? Offset
        {
            // Null means no offset coefficient is stored. Offset and Slope are separate nullables,
            // so either can be null while the other has a value. Check each one before using them
            // together.
            get;
            // Setting this changes the stored coefficient. The interface extends
            // INotifyPropertyChanged, so bound views expect a notification on change.
            set;
        }

        /// <summary>
        /// Gets or sets the slope coefficient.
        /// </summary>
        decimal? Slope
        {
            // Null means no slope coefficient is stored. It is independent of Offset, so a value
            // here does not imply an offset exists.
            get;
            // Setting this changes the stored coefficient. The interface extends
            // INotifyPropertyChanged, so bound views expect a notification on change.
            set;
        }

        /// <summary>
        /// Gets or sets the environment mode.
        /// </summary>
        new EnvironmentMode EnvironmentMode { get; set; }

        /// <summary>
        /// Gets or sets the weighing mode.
        /// </summary>
        new WeighingMode WeighingMode { get; set; }

        /// <summary>
        /// Gets or sets the value release mode.
        /// </summary>
        new ValueReleaseMode ValueReleaseMode { get; set; }

        /// <summary>
        /// Gets or sets the readability.
        /// </summary>
        new Readability Readability { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the automatic zero drift compensation is enabled.
        /// </summary>
        new bool AutomaticZeroDriftCompensation { get; set; }

        #endregion
    }
}
