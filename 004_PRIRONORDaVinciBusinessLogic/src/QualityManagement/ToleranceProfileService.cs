using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

using PRIRONOR.DaVinci.Base.Ioc;
using PRIRONOR.DaVinci.BusinessLogic.Helpers;
using PRIRONOR.DaVinci.Database;
using PRIRONOR.DaVinci.Devices.MtRpc.Weighing;

namespace PRIRONOR.DaVinci.BusinessLogic.QualityManagement
{
    /// <summary>
    /// Holds the tolerance profiles and calibrations stored in the quality management tables. They are read on
    /// first use; every change is written at once and reported through PropertyChanged.
    /// </summary>
    public class ToleranceProfileService : IToleranceProfileService
    {
        private readonly object _lock = new object();
        private List<IToleranceProfile> _profiles;
        private List<ICalibrationInformation> _calibrations;

        public event PropertyChangedEventHandler PropertyChanged;

        public event EventHandler<ToleranceProfileDeletedEventArgs> ToleranceProfileDeleted;

        public IEnumerable<WeightUnit> AvailableNominalWeightUnits
        {
            get { return ToleranceProfile.PossibleUnits; }
        }

        public IEnumerable<WeightUnit> AvailableToleranceUnits
        {
            // Tolerances may also be given relative to the nominal weight.
            get { return ToleranceProfile.PossibleUnits.Concat(new[] { WeightUnit.Percent }).ToList(); }
        }

        public IEnumerable<IToleranceProfile> ToleranceProfiles
        {
            get
            {
                lock (_lock)
                {
                    EnsureLoaded();
                    return _profiles.ToList();
                }
            }
        }

        public IToleranceProfile DefaultToleranceProfile
        {
            get { return ToleranceProfiles.FirstOrDefault(p => p.IsDefault); }
        }

        public IEnumerable<ICalibrationInformation> Calibrations
        {
            get
            {
                lock (_lock)
                {
                    EnsureLoaded();
                    return _calibrations.ToList();
                }
            }
        }

        /// <summary>
        /// Creates and stores the default profile when there is none yet.
        /// </summary>
        public void EnsureDefaultData()
        {
            if (DefaultToleranceProfile == null)
            {
                AddOrUpdateToleranceProfile(ToleranceProfile.CreateDefaultProfile());
            }
        }

        public IToleranceProfile CreateToleranceProfile()
        {
            return ToleranceProfile.CreateNewProfile();
        }

        public IToleranceProfile CreateGwpRelevantToleranceProfile()
        {
            var profile = ToleranceProfile.CreateNewProfile();
            profile.IsGwpRelevant = true;
            return profile;
        }

        public void SaveToleranceProfiles(IEnumerable<IToleranceProfile> profiles)
        {
            foreach (var profile in profiles.ToList())
            {
                AddOrUpdateToleranceProfile(profile);
            }
        }

        public void AddOrUpdateToleranceProfile(IToleranceProfile profile)
        {
            AddOrUpdateToleranceProfile(profile, null);
        }

        public void AddOrUpdateToleranceProfile(IToleranceProfile profile, Guid? modificationId)
        {
            var persistentProfile = (IPersistentToleranceProfile)profile;
            // A stored profile with changes gets a new modification id unless the caller gives one.
            persistentProfile.Save(false, modificationId ?? (profile.IsNew || !profile.HasChanged ? profile.ModificationId : Guid.NewGuid()));

            var defaultChanged = false;
            lock (_lock)
            {
                EnsureLoaded();
                if (!_profiles.Contains(profile))
                {
                    _profiles.Add(profile);
                }
                if (profile.IsDefault)
                {
                    // Only one profile is the default.
                    foreach (var other in _profiles.Where(p => p != profile && p.IsDefault).Cast<IPersistentToleranceProfile>().ToList())
                    {
                        other.IsDefault = false;
                        other.Save();
                    }
                    defaultChanged = true;
                }
            }
            OnPropertyChanged(nameof(ToleranceProfiles));
            if (defaultChanged)
            {
                OnPropertyChanged(nameof(DefaultToleranceProfile));
            }
        }

        public void DeleteToleranceProfile(IToleranceProfile profile)
        {
            ((IPersistentToleranceProfile)profile).Delete();
            lock (_lock)
            {
                EnsureLoaded();
                _profiles.Remove(profile);
            }
            ToleranceProfileDeleted?.Invoke(this, new ToleranceProfileDeletedEventArgs(profile));
            OnPropertyChanged(nameof(ToleranceProfiles));
        }

        public ICalibrationInformation CreateCalibrationInformation()
        {
            return CalibrationInformation.CreateNewCalibrationInformation();
        }

        public void AddOrUpdateCalibration(ICalibrationInformation calibration)
        {
            var calibrationInformation = (CalibrationInformation)calibration;
            DatabaseObject<CalibrationInformation, CalibrationEntity>.SaveAll(new[] { calibrationInformation }, Dal.CalibrationRepository);
            lock (_lock)
            {
                EnsureLoaded();
                if (!_calibrations.Contains(calibration))
                {
                    _calibrations.Add(calibration);
                }
            }
            OnPropertyChanged(nameof(Calibrations));
        }

        public void DeleteCalibration(ICalibrationInformation calibration)
        {
            var calibrationInformation = (CalibrationInformation)calibration;
            calibrationInformation.IsDeleted = true;
            DatabaseObject<CalibrationInformation, CalibrationEntity>.SaveAll(new[] { calibrationInformation }, Dal.CalibrationRepository);
            lock (_lock)
            {
                EnsureLoaded();
                _calibrations.Remove(calibration);
            }
            OnPropertyChanged(nameof(Calibrations));
        }

        private static IQualityManagementDal Dal
        {
            get { return ServiceLocator.Default.GetInstance<IQualityManagementDal>(); }
        }

        private void EnsureLoaded()
        {
            if (_profiles != null)
            {
                return;
            }
            var dal = Dal;
            _calibrations = dal.CalibrationRepository.ToList().Select(e => (ICalibrationInformation)new CalibrationInformation(e)).ToList();
            _profiles = dal.ToleranceProfileRepository.ToList().Select(e => (IToleranceProfile)new ToleranceProfile(e, _calibrations)).ToList();
        }

        private void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        public void Dispose()
        {
            lock (_lock)
            {
                _profiles = null;
                _calibrations = null;
            }
        }
    }
}
