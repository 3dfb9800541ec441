/*
 * Runs an adjustment through the BaseAdjustment lifecycle using the loadcell. Its configuration
 * object supplies whether the adjustment is allowed, the nominal load, an optional result callback
 * and whether to start as an internal adjustment. Start asks the loadcell to begin, passing
 * CompleteAsync as the completion callback, and records the reference weight. Complete and Cancel
 * forward results to the callback before delegating to the base. A failed or inconclusive-limits
 * outcome sets the validity of every calibrated tolerance-profile calibration to Procedure, except
 * on a production terminal.
 */
using System.Linq;
using PRIRONOR.DaVinci.Base;
using PRIRONOR.DaVinci.Base.Ioc;
using PRIRONOR.DaVinci.BusinessLogic.Settings;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.Adjustment;
using PRIRONOR.DaVinci.Database;
using PRIRONOR.DaVinci.Devices.Loadcell;
using PRIRONOR.DaVinci.Devices.Loadcell.Generated;
using PRIRONOR.DaVinci.Devices.MtRpc.Adjustment;
using PRIRONOR.DaVinci.Devices.MtRpc.Weighing;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.Communication;

namespace PRIRONOR.DaVinci.BusinessLogic.Service
{
    public class ServiceAdjustment : BaseAdjustment
    {
        private readonly ServiceAdjustmentConfiguration _serviceAdjustmentConfiguration;

        public ServiceAdjustment(ServiceAdjustmentConfiguration serviceAdjustmentConfiguration)
            : base(serviceAdjustmentConfiguration)
        {
            _serviceAdjustmentConfiguration = ParameterHelper.ThrowIfNull(serviceAdjustmentConfiguration, "serviceAdjustmentConfiguration");
        }

        public override bool IsAllowed
        {
            get { return _serviceAdjustmentConfiguration.IsAllowed; }
        }

        public override void Cancel()
        {
            // The Aborted result is reported only while executing, and the check runs before
            // base.Cancel, so cancelling an adjustment that is not executing reports nothing to
            // the callback.
            if (ExecutionState == AdjustmentExecutionState.Executing)
            {
                if (_serviceAdjustmentConfiguration.ResultCallback != null)
                    _serviceAdjustmentConfiguration.ResultCallback(new AdjustmentResult { State = Devices.MtRpc.Adjustment.AdjustmentState.Aborted });
            }

            base.Cancel();
        }

        protected override void Complete(AdjustmentResult result)
        {
            // The callback receives the raw result before base.Complete runs; the outcome checked
            // below is read from ResultData after base.Complete.
            if (_serviceAdjustmentConfiguration.ResultCallback != null)
                _serviceAdjustmentConfiguration.ResultCallback(result);

            base.Complete(result);

            if (ResultData.Result == AdjustmentOutcome.Failed || ResultData.Result == AdjustmentOutcome.InconclusiveLimits)
            {
                InvalidateCalibrations();
            }
        }

        private static void InvalidateCalibrations()
        {
            if (SystemSettings.General.ProductionTerminalEnabled)
                return;

            var profileService = ServiceLocator.Default.GetInstance<IToleranceProfileService>();
            using (var scope = ServiceLocator.Default.GetInstance<ILockTransactionScopeFactory>().CreateLockTransactionScope())
            {
                // ToList takes a snapshot of the calibrated entries before any is updated, so the
                // loop walks a fixed list even while AddOrUpdateCalibration writes back to the
                // service.
                var validatedCalibrations = profileService.Calibrations.Where(c => c.IsCalibrated).ToList();
                foreach (var calibration in validatedCalibrations)
                {
                    calibration.Validity = CalibrationValidity.Procedure;
                    profileService.AddOrUpdateCalibration(calibration);
                }
                // Reached only if every update succeeded; an exception leaves the loop before
                // Complete, and the scope is disposed without it.
                scope.Complete();
            }
        }

        public WeightValue NominalLoad
        {
            get { return _serviceAdjustmentConfiguration.NominalLoad; }
        }

        internal override bool Start(AdjustmentTrigger trigger, bool enforceAdjustment)
        {
            if (!base.Start(trigger, enforceAdjustment))
                return false;
            
            ResultData.Method = Method;
            ILoadcell loadcell = ServiceLocator.Default.GetInstance<ILoadcell>();

            if (_serviceAdjustmentConfiguration.StartAsInternalAdjustment)
            {
                // This path returns before UpdateNominalLoad, so this method leaves the nominal
                // load and the reference weight fields untouched here; only ResultData.Method has
                // been set.
                loadcell.StartInternalAdjustment(-1, -1, CompleteAsync);
                return true;
            }

            // The loadcell receives the configured nominal load, which may still be null, and
            // returns a load that UpdateNominalLoad uses as a fallback.
            WeightValue actualLoad = loadcell.StartServiceAdjustment(Method, NominalLoad, CompleteAsync);

            UpdateNominalLoad(actualLoad);
            ResultData.ReferenceWeight = (decimal)NominalLoad.Weight;
            ResultData.ReferenceWeightUnit = NominalLoad.Unit;
            return true;
        }

        /// <summary>
        /// Adds no start conditions beyond those checked by base.Start.
        /// </summary>
        internal override bool IsStartConditionOk
        {
            get { return true; }
        }

        private void UpdateNominalLoad(WeightValue defaultNominalLoad)
        {
            // Internal-weight and single-cell methods always take the nominal load from the
            // internal weights setting, overwriting any configured value. Other methods keep a
            // configured value and use the loadcell's returned load only when none was set.
            if (IsInternalAdjustmentMethod())
            {
                _serviceAdjustmentConfiguration.NominalLoad = ServiceLocator.Default.GetInstance<ILoadcellSettings>().GetInternalWeightsValue();
            }
            else
            {
                if (_serviceAdjustmentConfiguration.NominalLoad == null)
                    _serviceAdjustmentConfiguration.NominalLoad = defaultNominalLoad;
            }
        }

        private bool IsInternalAdjustmentMethod()
        {
            switch (Method)
            {
                case AdjustmentMethod.InternalWeightsZeroAdjustment:
                case AdjustmentMethod.InternalWeightsSpanAdjustment:
                case AdjustmentMethod.ServiceInternalWeightsZeroAdjustment:
                case AdjustmentMethod.ServiceInternalWeightsSpanAdjustment:
                case AdjustmentMethod.ServiceInternalWeightsSimultaneousAdjustment:
                case AdjustmentMethod.SingleCellZeroAdjustment:
                case AdjustmentMethod.SingleCellGainAdjustment:
                case AdjustmentMethod.SingleCellSimultaneousAdjustment:
                    return true;

                default:
                    return false;
            }
        }

        protected override void UpdateResult(AdjustmentResult result)
        {
            base.UpdateResult(result);
            // After the base fills the result, these five methods have AdjustedValue cleared.
            // SingleCellGainAdjustment and SingleCellSimultaneousAdjustment also count as internal
            // methods above, so they get both treatments.
            switch (Method)
            {
                case AdjustmentMethod.CalibrationZeroAdjustment:
                case AdjustmentMethod.CalibrationSpanAdjustment:
                case AdjustmentMethod.SingleCellGainAdjustment:
                case AdjustmentMethod.SingleCellSimultaneousAdjustment:
                case AdjustmentMethod.BiasAdjustment:
                    ResultData.AdjustedValue = null;
                    break;
            }
        }
    }
}
