namespace PRIRONOR.DaVinci.BusinessLogic.QualityManagement
{
    using System;
    using System.ComponentModel;

    using PRIRONOR.DaVinci.Devices.Loadcell.Generated;
    using PRIRONOR.DaVinci.Devices.MtRpc.Weighing;
    using PRIRONOR.DaVinci.Devices.QualityManagement;

    /// <summary>
    /// Interacts with a tolerance profile.
    /// </summary>
    public interface IToleranceProfile : INotifyPropertyChanged, IMinWeighConfiguration, IMinWeighLimits, IWeighingSettings
    {
        #region Public Properties

        /// <summary>
        /// Gets the profile id.
        /// </summary>
        long ProfileId { get; }

        /// <summary>
        /// Gets or sets the external id.
        /// </summary>
        Guid ExternalId { get; set; }

        /// <summary>
        /// Gets or sets the modification id.
        /// </summary>
        Guid ModificationId { get; set; }

        /// <summary>
        /// Gets a value indicating whether this instance is new.
        /// </summary>
        bool IsNew { get; }

        /// <summary>
        /// Gets a value indicating whether this instance has pending changes.
        /// </summary>
        bool HasChanged { get; }

        /// <summary>
        /// Resets this instance.
        /// </summary>
        /// <remarks> Do not reset <see cref="IToleranceProfile"/>.<see cref="IToleranceProfile.Name"/>.</remarks>
        void Reset();

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        string Name { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is default.
        /// </summary>
        bool IsDefault { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is outdated, i.e. has been modified in LIMS.
        /// </summary>
        bool IsExternalModified { get; set; }

        /// <summary>
        /// Sets the allowed loadcell units, which might be more than the profile allows itself.
        /// </summary>
        /// <param name="loadcellAllowedUnits">The loadcell allowed units.</param>
        void SetLoadcellAllowedUnits(System.Collections.Generic.IEnumerable<WeightUnit> loadcellAllowedUnits);

        /// <summary>
        /// Gets the set of allowed units for tolerances.
        /// </summary>
        System.Collections.Generic.IEnumerable<WeightUnit> AllowedUnits { get; set; }

        /// <summary>
        /// Gets a value indicating whether this instance has <see cref="WeightUnit.Custom"/> as an allowed unit.
        /// </summary>
        bool IsCustomUnitAllowed { get; }

        /// <summary>
        /// Gets the material responsibility configuration.
        /// </summary>
        IMinWeighConfiguration MinWeigh { get; }

        /// <summary>
        /// Gets or sets the calibration information.
        /// </summary>
        /// <value>
        /// The calibration information.
        /// </value>
        ICalibrationInformation Calibration { get; set; }

        /// <summary>
        /// Gets the weighing settings.
        /// </summary>
        IWeighingSettings WeighingSettings { get; }

        /// <summary>
        /// Gets the calibration id.
        /// </summary>
        long? CalibrationId { get; }

        /// <summary>
        /// Gets or sets the profile environment mode.
        /// </summary>
        EnvironmentMode ProfileEnvironmentMode { get; set; }

        /// <summary>
        /// Gets or sets the profile weighing mode.
        /// </summary>
        WeighingMode ProfileWeighingMode { get; set; }

        /// <summary>
        /// Gets or sets the profile value release mode.
        /// </summary>
        ValueReleaseMode ProfileValueReleaseMode { get; set; }

        /// <summary>
        /// Gets or sets the profile readability.
        /// </summary>
        Readability ProfileReadability { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the profile automatic zero drift compensation should be activated.
        /// </summary>
        bool ProfileAutomaticZeroDriftCompensation { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is GWP relevant.
        /// GWP relevant profiles are required to pass another test to be considered valid (compare DACCB-5818).
        /// </summary>
        bool IsGwpRelevant { get; set; }

        /// <summary>
        /// Gets a value indicating whether this instance is GWP locked.
        /// GWP compatibility can only be established by configuring allowed minimum weighing configuration
        /// and minimum weighing limit. Note that this is stronger than checking <see cref="IToleranceProfile.IsGwpCompatible"/>, as it
        /// is possible to add invalid entries through addition operators.
        /// </summary>
        bool IsGwpLocked { get; }

        /// <summary>
        /// Gets a value indicating whether this instance is GWP compatible.
        /// This is true even if settings are changed afterwards, e.g. by (un)check operations or by addition operators.
        /// </summary>
        bool IsGwpCompatible { get; }

        /// <summary>
        /// Gets or sets the color of the indicator.
        /// </summary>
        IndicatorColor IndicatorColor { get; set; }

        /// <summary>
        /// Gets or sets the indicator text.
        /// </summary>
        string IndicatorText { get; set; }

        #endregion

        #region Public Methods and Operators

        /// <summary>
        /// Excludes the min weigh settings.
        /// </summary>
        /// <returns>The <see cref="IToleranceProfile"/> without minimum weighing settings</returns>
        IToleranceProfile ExcludeMinWeighSettings();

        /// <summary>
        /// Gets a value indicating whether this instance has chanced <see cref="IToleranceProfile.IndicatorColor"/>.
        /// </summary>
        bool HasChangedReadOnlyProperties { get; }

        /// <summary>
        /// Gets a value indicating whether this instance has breaking changes.
        /// </summary>
        bool HasBreakingChanges { get; }

        #endregion
    }
}
