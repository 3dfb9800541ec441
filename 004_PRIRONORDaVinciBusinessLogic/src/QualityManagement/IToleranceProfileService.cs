namespace PRIRONOR.DaVinci.BusinessLogic.QualityManagement
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;

    using PRIRONOR.DaVinci.Devices.MtRpc.Weighing;

    /// <summary>
    /// Provides access to tolerance profiles in persistent storage.
    /// </summary>
    public interface IToleranceProfileService : INotifyPropertyChanged, IDisposable
    {
        #region Public Properties

        /// <summary>
        /// Gets the available tolerance units.
        /// </summary>
        System.Collections.Generic.IEnumerable<WeightUnit> AvailableToleranceUnits { get; }

        /// <summary>
        /// Gets the available nominal weight units.
        /// </summary>
        System.Collections.Generic.IEnumerable<WeightUnit> AvailableNominalWeightUnits { get; }

        #endregion

        #region Public Methods and Operators

        /// <summary>
        /// Raised when a tolerance profile was deleted.
        /// </summary>
        event EventHandler<ToleranceProfileDeletedEventArgs> ToleranceProfileDeleted;

        /// <summary>
        /// Gets a collection of all tolerance profiles, including the default one.
        /// </summary>
        System.Collections.Generic.IEnumerable<IToleranceProfile> ToleranceProfiles { get; }

        /// <summary>
        /// Gets the default tolerance profile.
        /// </summary>
        IToleranceProfile DefaultToleranceProfile { get; }

        /// <summary>
        /// Creates the tolerance profile.
        /// </summary>
        /// <returns>Returns a new tolerance profile. This profile is not associated with the one currently in the database. This needs to be called before adding a new profile with <see cref="AddOrUpdateToleranceProfile(IToleranceProfile)"/>.</returns>
        /// <seealso cref="AddOrUpdateToleranceProfile(IToleranceProfile)"/>
        IToleranceProfile CreateToleranceProfile();

        /// <summary>
        /// Creates the GWP relevant tolerance profile.
        /// </summary>
        /// <returns>Returns a new GWP relevant tolerance profile. This profile is not associated with the one currently in the database. This needs to be called before adding a new profile with <see cref="AddOrUpdateToleranceProfile(IToleranceProfile)"/>.</returns>
        /// <seealso cref="AddOrUpdateToleranceProfile(IToleranceProfile)"/>
        IToleranceProfile CreateGwpRelevantToleranceProfile();

        /// <summary>
        /// Saves the current state of each tolerance profile.
        /// </summary>
        void SaveToleranceProfiles(IEnumerable<IToleranceProfile> profiles);

        /// <summary>
        /// Adds or updates the tolerance profile.
        /// </summary>
        /// <param name="profile">The profile.</param>
        void AddOrUpdateToleranceProfile(IToleranceProfile profile);

        /// <summary>
        /// Adds or updates the tolerance profile.
        /// </summary>
        /// <param name="profile">The profile.</param>
        void AddOrUpdateToleranceProfile(IToleranceProfile profile, Guid? modificationId);

        /// <summary>
        /// Deletes the tolerance profile.
        /// </summary>
        void DeleteToleranceProfile(IToleranceProfile profile);

        /// <summary>
        /// Gets all <see cref="CalibrationInformation"/> object from the database.
        /// </summary>
        IEnumerable<ICalibrationInformation> Calibrations { get; }

        /// <summary>
        /// Creates a new unpersisted instance of <see cref="CalibrationInformation"/>.
        /// </summary>
        ICalibrationInformation CreateCalibrationInformation();

        /// <summary>
        /// Saves the changes in the <see cref="CalibrationInformation"/>.
        /// </summary>
        /// <param name="calibration"> The <see cref="CalibrationInformation"/> object which should be saved</param>
        void AddOrUpdateCalibration(ICalibrationInformation calibration);

        /// <summary>
        /// Deletes the <see cref="CalibrationInformation"/>.
        /// </summary>
        /// <param name="calibration"> The <see cref="CalibrationInformation"/> object which should be deleted</param>
        void DeleteCalibration(ICalibrationInformation calibration);

        #endregion
    }
}
