/*
 * Puts the loadcell into a service weighing setup while active and keeps it in step with the
 * system service settings. Activate and Deactivate move themselves onto the worker thread.
 * Activation builds a tolerance profile from the service weighing settings, switches off automatic
 * zero and tare triggers if that service is registered, and reconciles the display unit. While
 * active, each service-settings change reapplies the profile on the worker. Selectable display
 * units are the loadcell's available units minus temperature scales. Dispose detaches from the
 * static settings event.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PRIRONOR.DaVinci.BusinessLogic.Loadcell;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement;
using PRIRONOR.DaVinci.BusinessLogic.Settings;
using PRIRONOR.DaVinci.Devices.Loadcell;
using PRIRONOR.DaVinci.Devices.MtRpc.Weighing;
using PRIRONOR.DaVinci.Base.Ioc;
using PRIRONOR.Spectra.BaseFramework.Ioc;
using PRIRONOR.Spectra.BaseFramework.Threading;

namespace PRIRONOR.DaVinci.BusinessLogic.Service
{
    /// <summary>
    /// Define the implementation of the (public) service interface.
    /// </summary>
    public class ServiceMethod : IServiceMethod, IDisposable
    {
        private readonly ILoadcellSettings _loadcellSettings;
        private readonly IDaVinciWeighingService _weighingService;
        private readonly ILoadcell _loadcell;
        /// <summary>
        /// Created once in the constructor; ApplyWeighingSettings reloads its values on every
        /// apply.
        /// </summary>
        private readonly ServiceWeighingSettings _weighingSettings;

        private WeightUnit _displayUnit;
        private readonly IWorker _worker;
        /// <summary>
        /// Read and written only inside worker tasks, so there is no race with the settings event
        /// handler.
        /// </summary>
        private bool _active;
        private bool _disposed;

        #region Constructor

        public ServiceMethod(IWorker worker)
        {
            _worker = worker;
            // Dependencies are resolved once, on whichever thread constructs the object; the
            // constructor is not marshalled to the worker.
            _loadcellSettings = ServiceLocator.Default.GetInstance<ILoadcellSettings>();
            _loadcell = ServiceLocator.Default.GetInstance<ILoadcell>();
            _weighingSettings = ServiceWeighingSettings.FromSettings();
            _weighingService = ServiceLocator.Default.GetInstance<IDaVinciWeighingService>();

            LoadAvailableDisplayUnits();

            // SystemSettings.Service is static, so this subscription keeps the object reachable
            // until Dispose removes it.
            SystemSettings.Service.PropertyChanged += ServiceOnPropertyChanged;
        }

        #endregion

        #region Apply Value

        private void Apply()
        {
            ApplyWeighingSettings();
            UpdateTareZeroService();
            UpdateLoadcellDisplayUnit();
        }

        #endregion

        #region IServiceMethod implementation

        public void Activate()
        {
            // Off the worker thread the call queues itself and returns at once, so activation
            // completes asynchronously.
            if (!_worker.CheckAccess())
            {
                _worker.DoTask(Activate);
                return;
            }

            // A second Activate does not reapply anything; settings are applied again only after a
            // Deactivate.
            if (_active) return;
            _active = true;
            Apply();
        }

        public void Deactivate()
        {
            if (!_worker.CheckAccess())
            {
                _worker.DoTask(Deactivate);
                return;
            }

            // Only clears the flag; the applied profile and the disabled zero and tare triggers
            // stay as they are.
            _active = false;
        }

        public IEnumerable<WeightUnit> AvailableDisplayUnits { get; private set; }

        public WeightUnit DisplayUnit
        {
            get { return _displayUnit; }
            set
            {
                // Units outside the filtered list are silently ignored.
                if (!AvailableDisplayUnits.Contains(value)) return;

                _displayUnit = value;
                // Written directly on the caller's thread, not through the worker.
                _loadcell.DisplayUnit = DisplayUnit;
            }
        }

        #endregion

        private void LoadAvailableDisplayUnits()
        {
            // Deferred query: each Contains or Min call enumerates the settings' unit list again.
            AvailableDisplayUnits = _loadcellSettings.AvailableDisplayUnits
                .Where(x => x != WeightUnit.Celsius)
                .Where(x => x != WeightUnit.Fahrenheit)
                .Where(x => x != WeightUnit.Kelvin)
                .Where(x => x != WeightUnit.Delisle);

            _displayUnit = AvailableDisplayUnits.Min();
        }

        /// <summary>
        /// Only the tolerance profile is reapplied here; triggers and the display unit are left
        /// alone.
        /// </summary>
        private void ServiceOnPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs args)
        {
            //Ignores any propertychange event as long as this object is not active and pushes all propertychanged events to our worker thread for processing
            _worker.DoTask(() =>
            {
                //If not active or if the data portion of the service is not available dont do anything.
                if (!_active || _weighingSettings == null) return;
                ApplyWeighingSettings();
            });
        }

        #region Update Loadcell Service Settings

        /// <summary>
        /// Deactivates zero and tare trigger, if service is present (otherwise does nothing)
        /// </summary>
        private static void UpdateTareZeroService()
        {
            IAutomaticWeighingService tareZero;
            // If no automatic weighing service is registered, the triggers are left untouched.
            if (!ServiceLocator.Default.TryGetInstance(out tareZero)) return;
            tareZero.DeactivateZeroTrigger();
            tareZero.DeactivateTareTrigger();
        }

        /// <summary>
        /// Update the current tolerance profile from service settings.
        /// </summary>
        private void ApplyWeighingSettings()
        {
            // Reloading first means the profile reflects the latest stored values rather than
            // those read at construction.
            _weighingSettings.LoadSettings();

            // A fresh profile replaces the current one entirely, with only these five fields taken
            // from settings.
            IToleranceProfile profile = ToleranceProfile.CreateNewProfile();
            profile.ProfileWeighingMode = _weighingSettings.WeighingMode;
            profile.ProfileReadability = _weighingSettings.Readability;
            profile.ProfileAutomaticZeroDriftCompensation = _weighingSettings.AutomaticZeroDriftCompensation;
            profile.ProfileEnvironmentMode = _weighingSettings.EnvironmentMode;
            profile.ProfileValueReleaseMode = _weighingSettings.ValueReleaseMode;
            _weighingService.CurrentToleranceProfile = profile;
            
        }

        #endregion
        

        #region Update Loadcell display unit

        private void UpdateLoadcellDisplayUnit()
        {
            // If the loadcell already shows an allowed unit, only the cached field is synced and
            // nothing is written back.
            if (AvailableDisplayUnits.Contains(_loadcell.DisplayUnit))
            {
                _displayUnit = _loadcell.DisplayUnit;
                return;
            }

            // For example, a loadcell showing Celsius falls back to the definition unit if
            // allowed, else the smallest unit; assigning through the property also pushes it to
            // the loadcell.
            DisplayUnit = AvailableDisplayUnits.Contains(_loadcellSettings.DefinitionUnit) ?
                _loadcellSettings.DefinitionUnit : AvailableDisplayUnits.Min();
        }

        #endregion

        #region IDisposable

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (_disposed)
                return;

            // Repeated Dispose calls are harmless; only the settings subscription is released
            // here.
            _disposed = true;
            SystemSettings.Service.PropertyChanged -= ServiceOnPropertyChanged;
        }

        #endregion
    }
}
