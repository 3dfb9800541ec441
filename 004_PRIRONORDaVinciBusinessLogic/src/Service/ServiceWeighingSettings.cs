/*
 * Holds the service-level weighing configuration (environment, weighing and value-release modes,
 * readability and automatic zero-drift compensation) as observable properties backed by
 * SystemSettings.Service. FromSettings creates an instance and fills it through LoadSettings,
 * which takes loadcell model defaults where stored values are negative or the model fixes them.
 * AdjustSettings then replaces any value the current loadcell model does not offer, and Save or
 * SaveWithoutPermissionCheck writes the values back inside a transaction scope. Each setter raises
 * PropertyChanged only on a real change, so loading and adjusting notify listeners only of values
 * that differ.
 */
using System;
using System.ComponentModel;
using System.Linq;
using PRIRONOR.DaVinci.BusinessLogic.Settings;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement;
using PRIRONOR.DaVinci.BusinessLogic.UserManagement;
using Ioc = PRIRONOR.DaVinci.Base.Ioc;
using PRIRONOR.Spectra.BaseFramework.Transactions;
using PRIRONOR.DaVinci.Devices.Loadcell;
using PRIRONOR.DaVinci.Devices.Loadcell.Generated;

namespace PRIRONOR.DaVinci.BusinessLogic.Service
{
    public class ServiceWeighingSettings : IWeighingSettings, INotifyPropertyChanged
    {
        #region PropertyNames, fields
        /// <summary>
        /// These strings equal the property names and are what OnPropertyChanged puts into
        /// PropertyChangedEventArgs.PropertyName, so listeners can compare against either.
        /// </summary>
        public const string EnvironmentModePropertyName = "EnvironmentMode";
        public const string WeighingModePropertyName = "WeighingMode";
        public const string ValueReleaseModePropertyName = "ValueReleaseMode";
        public const string ReadabilityPropertyName = "Readability";
        public const string AutomaticZeroDriftCompensationPropertyName = "AutomaticZeroDriftCompensation";

        private EnvironmentMode _environmentMode;
        private WeighingMode _weighingMode;
        private ValueReleaseMode _valueReleaseMode;
        private Readability _readability;
        private bool _automaticZeroDriftCompensation;
        #endregion

        /// <summary>
        /// The constructor is private, so outside code gets instances only through here, and each
        /// one is already loaded from the stored settings.
        /// </summary>
        public static ServiceWeighingSettings FromSettings()
        {
            var weighingSettings = new ServiceWeighingSettings();
            weighingSettings.LoadSettings();
            return weighingSettings;
        }

        private ServiceWeighingSettings()
        {
        }

        public void Save()
        {
            // A user without the ExecuteService permission gets an InvalidOperationException and
            // nothing is written.
            if (!Ioc.ServiceLocator.Default.GetInstance<IPermissionService>().IsPermitted(Operation.ExecuteService))
            {
                throw new InvalidOperationException("User has no permission to configure service weighing settings!");
            }
            SaveWithoutPermissionCheck();
        }

        /// <summary>
        /// Skips the permission check entirely, so callers must decide themselves whether writing
        /// is allowed.
        /// </summary>
        public void SaveWithoutPermissionCheck()
        {
            // Complete is reached only after all six assignments, so an exception partway through
            // leaves the scope without it.
            using (var scope = new TransactionScope())
            {
                var settings = SystemSettings.Service;
                // Enums are stored as their int values; LoadSettings reads them back with a
                // checked ushort cast.
                settings.EnvironmentMode = (int)EnvironmentMode;
                settings.WeighingMode = (int)WeighingMode;
                settings.ValueReleaseMode = (int)ValueReleaseMode;
                settings.AutomaticZeroDriftCompensation = AutomaticZeroDriftCompensation;
                // Clearing the flag makes the next LoadSettings use the stored value instead of
                // the model default, as long as the model allows switching.
                settings.AutomaticZeroDriftCompensationUseDefault = false;
                settings.Readability = (int)Readability;
                scope.Complete();
            }
        }

        public void LoadSettings()
        {
            var modelSettings = Ioc.ServiceLocator.Default.GetInstance<ILoadcellSettings>();
            var serviceSettings = SystemSettings.Service;
            // A negative stored value means "use the model default". Otherwise the checked cast
            // throws OverflowException above 65535. Example: -1 gives DefaultEnvironmentMode, 3
            // gives (EnvironmentMode)3, and 70000 throws.
            EnvironmentMode = serviceSettings.EnvironmentMode < 0 ? modelSettings.DefaultEnvironmentMode : (EnvironmentMode)(checked((ushort)serviceSettings.EnvironmentMode));
            WeighingMode = serviceSettings.WeighingMode < 0 ? modelSettings.DefaultWeighingMode : (WeighingMode)(checked((ushort)serviceSettings.WeighingMode));
            ValueReleaseMode = serviceSettings.ValueReleaseMode < 0 ? modelSettings.DefaultValueReleaseMode : (ValueReleaseMode)(checked((ushort)serviceSettings.ValueReleaseMode));
            // If the model cannot switch zero drift, its fixed value wins over anything stored.
            if (modelSettings.IsAutomaticZeroDriftSwitchable)
            {
                AutomaticZeroDriftCompensation = serviceSettings.AutomaticZeroDriftCompensationUseDefault
                                                     ? modelSettings.AutomaticZeroDriftDefault
                                                     : serviceSettings.AutomaticZeroDriftCompensation;
            }
            else
            {
                AutomaticZeroDriftCompensation = modelSettings.AutomaticZeroDrift;
            }
            // Unlike the modes, a negative readability becomes 0 instead of a model default.
            // AdjustSettings replaces that value later if the model does not offer it.
            Readability = (Readability)(serviceSettings.Readability < 0 ? 0 : checked((ushort)serviceSettings.Readability));
        }

        /// <summary>
        /// Returns true if any value was replaced. Readability falls back to the first available
        /// entry, and First throws if that list is empty. Zero drift is only forced when the model
        /// cannot switch it.
        /// </summary>
        internal bool AdjustSettings()
        {
            var changed = false;
            var modelSettings = Ioc.ServiceLocator.Default.GetInstance<ILoadcellSettings>();
            if (!modelSettings.AvailableEnvironmentModes.Contains(EnvironmentMode))
            {
                changed = true;
                EnvironmentMode = modelSettings.DefaultEnvironmentMode;
            }
            if (!modelSettings.AvailableWeighingModes.Contains(WeighingMode))
            {
                changed = true;
                WeighingMode = modelSettings.DefaultWeighingMode;
            }
            if (!modelSettings.AvailableValueReleaseModes.Contains(ValueReleaseMode))
            {
                changed = true;
                ValueReleaseMode = modelSettings.DefaultValueReleaseMode;
            }
            if (!modelSettings.AvailableReadabilities.Contains(Readability))
            {
                changed = true;
                Readability = modelSettings.AvailableReadabilities.First();
            }
            if (!modelSettings.IsAutomaticZeroDriftSwitchable
                && modelSettings.AutomaticZeroDrift != AutomaticZeroDriftCompensation)
            {
                changed = true;
                AutomaticZeroDriftCompensation = modelSettings.AutomaticZeroDrift;
            }
            return changed;
        }

        public EnvironmentMode EnvironmentMode
        {
            get { return _environmentMode; }
            set
            {
                // Returning early on equal values keeps repeated assignments from LoadSettings or
                // AdjustSettings from raising PropertyChanged.
                if (_environmentMode == value)
                {
                    return;
                }
                _environmentMode = value;
                OnPropertyChanged(EnvironmentModePropertyName);
            }
        }

        public WeighingMode WeighingMode
        {
            get { return _weighingMode; }
            set
            {
                if (_weighingMode == value)
                {
                    return;
                }
                _weighingMode = value;
                OnPropertyChanged(WeighingModePropertyName);
            }
        }

        public ValueReleaseMode ValueReleaseMode
        {
            get { return _valueReleaseMode; }
            set
            {
                if (_valueReleaseMode == value)
                {
                    return;
                }
                _valueReleaseMode = value;
                OnPropertyChanged(ValueReleaseModePropertyName);
            }
        }

        public Readability Readability
        {
            get { return _readability; }
            set
            {
                if (_readability == value)
                {
                    return;
                }
                _readability = value;
                OnPropertyChanged(ReadabilityPropertyName);
            }
        }

        public bool AutomaticZeroDriftCompensation
        {
            get { return _automaticZeroDriftCompensation; }
            set
            {
                if (_automaticZeroDriftCompensation == value)
                {
                    return;
                }
                _automaticZeroDriftCompensation = value;
                OnPropertyChanged(AutomaticZeroDriftCompensationPropertyName);
            }
        }

        #region INotifyPropertyChanged implementation
        public event PropertyChangedEventHandler PropertyChanged;

        private void OnPropertyChanged(string propertyName)
        {
            // Copying the delegate to a local first means a subscriber that unsubscribes between
            // the null check and the call cannot cause a NullReferenceException.
            var handler = PropertyChanged;
            if (handler != null) handler(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion
    }
}
