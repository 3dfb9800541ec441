/*
 * Puts the load cell and weighing services into a fixed state for adjustment and routine test
 * runs, then puts back what was there before. Prepare is the only way to build an instance. It
 * records the current display unit and tolerance profile and suspends automatic tare, automatic
 * zero and net-weight triggers. It then switches to the load cell's definition unit and the
 * default tolerance profile without its min-weigh settings. Restore undoes all of this once; any
 * later call does nothing.
 */
using System;
using System.Globalization;
using PRIRONOR.DaVinci.BusinessLogic.Loadcell;
using PRIRONOR.DaVinci.Devices.Loadcell;
using PRIRONOR.DaVinci.Devices.MtRpc.Weighing;
using log4net;

namespace PRIRONOR.DaVinci.BusinessLogic.QualityManagement
{
    /// <summary>
    /// Preparar e recuperar entorno para rotinas de ajuste e teste da célula.
    /// </summary>
    
    public class AdjustmentAndRoutineTestEnvironment
    {
        private readonly ILoadcell _loadcell;

        private readonly IAutomaticWeighingService _automaticWeighingService;

        private readonly IDaVinciWeighingService _daVinciWeighingService;

        private readonly ILog _logger;

        private IToleranceProfile _originalToleranceProfile;

        private WeightUnit _originalLoadCellDisplayUnit;

        /// <summary>
        /// Set only after every step of Restore has finished, so a Restore that throws leaves it
        /// false and can be run again.
        /// </summary>
        private bool _restoredSettings;

        /// <summary>
        /// Each suspend id is the token a Suspend call returned, and Restore hands it back to the
        /// matching Resume call.
        /// </summary>
        private Guid _netWeightTriggerSuspendId;

        private Guid _zeroTriggerSuspendId;

        private Guid _tareTriggerSuspendId;

        /// <summary>
        /// Private so that callers must go through Prepare, which guarantees the settings are
        /// stored before Restore can run.
        /// </summary>
        private AdjustmentAndRoutineTestEnvironment(
            ILoadcell loadcell, 
            IAutomaticWeighingService automaticWeighingService, 
            IDaVinciWeighingService daVinciWeighingService,
            ILog logger)
        {
            _loadcell = loadcell;
            _automaticWeighingService = automaticWeighingService;
            _daVinciWeighingService = daVinciWeighingService;
            _logger = logger;
        }

        /// <summary>
        /// Restaurar configurações previas e recuperar estados.
        /// </summary>
        
        public void Restore()
        {
            // Returning early keeps the suspend ids from being resumed twice and the current
            // settings from being overwritten with stale values.
            if (_restoredSettings)
            {
                return;
            }

            if (_logger != null)
            {
                _logger.DebugFormat(CultureInfo.InvariantCulture, 
                    "Restoring weighing service tolerance profile and display unit... ({0},{1})", 
                    _originalToleranceProfile,
                    _originalLoadCellDisplayUnit);
            }
            _daVinciWeighingService.CurrentToleranceProfile = _originalToleranceProfile;
            _loadcell.DisplayUnit = _originalLoadCellDisplayUnit;
            // Triggers are resumed in the reverse order of suspension (net weight, zero, tare),
            // and only after the profile and unit are back.
            _automaticWeighingService.ResumeNetWeightTriggers(_netWeightTriggerSuspendId);
            _automaticWeighingService.ResumeAutomaticZero(_zeroTriggerSuspendId);
            _automaticWeighingService.ResumeAutomaticTare(_tareTriggerSuspendId);

            // Dropping the stored profile means the instance no longer holds a reference to it
            // after restoring.
            _originalToleranceProfile = null;
            _restoredSettings = true;
        }

        /// <summary>
        /// Preparar entorno para rotinas de ajuste/teste da célula.
        /// </summary>
        
        public static AdjustmentAndRoutineTestEnvironment Prepare(
            ILoadcell loadcell,
            ILoadcellSettings loadcellSettings,
            IAutomaticWeighingService automaticWeighingService,
            IDaVinciWeighingService daVinciWeighingService,
            IToleranceProfileService toleranceProfileService, 
            ILog logger)
        {
            var env = new AdjustmentAndRoutineTestEnvironment(
                loadcell,
                automaticWeighingService,
                daVinciWeighingService,
                logger);
            // Storing happens right after construction, so the returned environment always holds a
            // snapshot.
            env.StoreSettingsAndSetServicesToDefaults(
                loadcellSettings,
                toleranceProfileService);

            return env;
        }

        /// <summary>
        /// Guardar configurações atuais e desativar serviços de pesagem.
        /// </summary>
        
        private void StoreSettingsAndSetServicesToDefaults(
            ILoadcellSettings loadcellSettings,
            IToleranceProfileService toleranceProfileService)
        {
            // The snapshot is taken before anything is changed, so it records the values in effect
            // before preparation.
            _originalLoadCellDisplayUnit = _loadcell.DisplayUnit;
            _originalToleranceProfile = _daVinciWeighingService.CurrentToleranceProfile;

            if (_logger != null)
            {
                _logger.DebugFormat(CultureInfo.InvariantCulture, 
                    "Stored weighing service tolerance profile and display unit for later restore... ({0}, {1})", 
                    _originalToleranceProfile,
                    _originalLoadCellDisplayUnit);
            }
            // Suspension happens before the unit and profile change, so no automatic tare, zero or
            // net-weight trigger runs against the switched settings.
            _tareTriggerSuspendId = _automaticWeighingService.SuspendAutomaticTare();
            _zeroTriggerSuspendId = _automaticWeighingService.SuspendAutomaticZero();
            _netWeightTriggerSuspendId = _automaticWeighingService.SuspendNetWeightTriggers();

            _loadcell.DisplayUnit = loadcellSettings.DefinitionUnit;
            // The default profile is applied after ExcludeMinWeighSettings is called on it, rather
            // than as it stands.
            _daVinciWeighingService.CurrentToleranceProfile =
                toleranceProfileService.DefaultToleranceProfile.ExcludeMinWeighSettings();
        }
    }
}
