/*
 * Runs an internal load cell adjustment with optional as-found and as-left tolerance checks, and
 * acts as a door automation trigger while it runs. Start registers with the door service and
 * copies the limits, method and reference weight into ResultData. It then asks the load cell to
 * run, passing -1 for each disabled check and CompleteAsync as the callback. UpdateState detects
 * the switch from the as-found phase to the as-left phase. UpdateResult fills in the as-found and
 * as-left outcomes and can downgrade a passed overall result. Changes to ExecutionState raise the
 * door start and end events.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using log4net;
using PRIRONOR.DaVinci.Base;
using PRIRONOR.DaVinci.Base.Helpers;
using PRIRONOR.DaVinci.Base.Ioc;
using PRIRONOR.DaVinci.BusinessLogic.Door;
using PRIRONOR.DaVinci.Database;
using PRIRONOR.DaVinci.Devices;
using PRIRONOR.DaVinci.Devices.Loadcell;
using PRIRONOR.DaVinci.Devices.Loadcell.Generated;
using PRIRONOR.DaVinci.Devices.MtRpc.Adjustment;
using PRIRONOR.DaVinci.Devices.MtRpc.Weighing;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Ioc;

namespace PRIRONOR.DaVinci.BusinessLogic.QualityManagement.Adjustment
{
    /// <summary>
    ///     Internal Adjustment (call to 'LoadcellInternalAdjustment')
    /// </summary>
    public class InternalAdjustment : BaseAdjustment, IDoorAutomationTrigger
    {
        /// <summary>
        /// Sent to the load cell in place of a limit to switch off the as-found or as-left check.
        /// </summary>
        private const int Inactive = -1;
        private static readonly ILog Logger = LogManager.GetLogger(typeof (InternalAdjustment));
        private readonly InternalAdjustmentConfiguration _internalAdjustmentConfiguration;

        /// <summary>
        /// Set in Start when as-left is configured and cleared by UpdateState at the first Normal
        /// state, so the phase switch is handled only once per run.
        /// </summary>
        private bool _startAsLeft;
        /// <summary>
        /// Becomes true once the as-left phase has begun; Cancel and UpdateAsLeftResult read it to
        /// tell whether the as-left result was ever reached.
        /// </summary>
        private bool _asLeftStarted;

        private readonly IDoorAutomationService _doorAutomationService;

        /// <summary>
        ///     Initializes a new instance of the <see cref="InternalAdjustment" /> class.
        /// </summary>
        /// <param name="configuration">The configuration.</param>
        /// <param name="doorAutomationService">The door automation service.</param>
        public InternalAdjustment(InternalAdjustmentConfiguration configuration, IDoorAutomationService doorAutomationService)
            : base(configuration)
        {
            _internalAdjustmentConfiguration = configuration;
            _doorAutomationService = ParameterHelper.ThrowIfNull(doorAutomationService, "doorAutomationService");
        }

        /// <summary>
        ///     Gets a value indicating whether the adjustment type is allowed, based on the C1 user's rights and settings.
        /// </summary>
        /// <value>
        ///     <c>true</c> if this instance is allowed; otherwise, <c>false</c>.
        /// </value>
        public override bool IsAllowed
        {
            get
            {
                return _internalAdjustmentConfiguration.IsAllowed;
            }
        }

        /// <summary>
        ///     Starts the adjustment.
        /// </summary>
        /// <returns>
        ///     <c>true</c> if adjustment was started, <c>false</c> if adjustment was not started.
        /// </returns>
        internal override bool Start(AdjustmentTrigger trigger, bool enforceAdjustment)
        {
            // The trigger is added before base.Start is called, so it is registered even when
            // base.Start returns false; it is removed in OnPropertyChanged when ExecutionState
            // changes to anything other than Executing.
            _doorAutomationService.AddTrigger(this);

            if (base.Start(trigger, enforceAdjustment))
            {
                _startAsLeft = _internalAdjustmentConfiguration.AsLeftActive;

                ResultData.WarningToleranceValue = _internalAdjustmentConfiguration.WarnLimit;
                ResultData.WarningToleranceUnit = _internalAdjustmentConfiguration.WarnLimitUnit;
                ResultData.ErrorToleranceValue = _internalAdjustmentConfiguration.ErrorLimit;
                ResultData.ErrorToleranceUnit = _internalAdjustmentConfiguration.ErrorLimitUnit;

                var settings = ServiceLocator.Default.GetInstance<ILoadcellSettings>();
                ResultData.Method = settings.InternalAdjustmentMethod;

                var weightValue = settings.GetInternalWeightsValue();
                // The internal weight is converted through double to decimal for storage in the
                // result.
                ResultData.ReferenceWeight = (decimal)(double)weightValue.Weight;
                ResultData.ReferenceWeightUnit = weightValue.Unit;

                var loadcell = ServiceLocator.Default.GetInstance<ILoadcell>();

                // Both checks are sent the error limit only, since the warn limit is applied
                // locally in AssessValue. An enforced adjustment disables the as-found check: with
                // AsFoundActive true and enforceAdjustment true, as_found_limit is -1.
                var as_found_limit = _internalAdjustmentConfiguration.AsFoundActive && !enforceAdjustment ? _internalAdjustmentConfiguration.ErrorLimit : Inactive;
                var as_left_limit = _internalAdjustmentConfiguration.AsLeftActive ? _internalAdjustmentConfiguration.ErrorLimit : Inactive;

                Logger.InfoFormat("Starting adjustment ({0}, {1})...", as_found_limit, as_left_limit);
                // The call returns at once, and the load cell reports completion through
                // CompleteAsync, so Start returns true before any result exists.
                loadcell.StartInternalAdjustment(as_found_limit, as_left_limit, CompleteAsync);
                return true;
            } 
            return false;
        }

        /// <summary>
        ///     Cancels the adjustment.
        /// </summary>
        public override void Cancel()
        {
            // Only a run that reached the as-left phase gets an Aborted as-left outcome; before
            // that phase, only base.Cancel applies.
            if(_asLeftStarted)
                ResultData.AsLeftResult = AdjustmentOutcome.Aborted;

            base.Cancel();
        }

        /// <summary>
        /// Compares the magnitude against each limit, and a value equal to a limit still passes it.
        /// Example: -0.3 with warn 0.2 and error 0.5 becomes 0.3, which is above 0.2 but not above
        /// 0.5, giving PassedWithWarning.
        /// </summary>
        private static AdjustmentOutcome AssessValue(decimal value, decimal warnLimit, decimal errorLimit)
        {
            value = Math.Abs(value);
            if (value > errorLimit)
                return AdjustmentOutcome.Failed;
            if (value > warnLimit)
                return AdjustmentOutcome.PassedWithWarning;
            return AdjustmentOutcome.Passed;
        }

        /// <summary>
        ///     Updates the (GUI) state from the LoadCell.
        /// </summary>
        /// <param name="operatingState">State of the operating.</param>
        /// <param name="adjustmentState">State of the adjustment.</param>
        protected override void UpdateState(OperatingState operatingState, AdjustmentState adjustmentState)
        {
            if (operatingState == OperatingState.Running)
            {
                UpdateIsSecondZeroOutcomeWhenOutOfTolerance(adjustmentState);

                // The first Normal state while running with as-left pending means the as-found
                // phase ended without failing. As-found is therefore recorded as Passed, the
                // timestamp is set, and the state is shown as the as-left main zero;
                // base.UpdateState is skipped for this update.
                if (adjustmentState == AdjustmentState.Normal && _startAsLeft)
                {
                    AdjustmentState = AdjustmentState.AdjustmentMainZero;
                    if (_internalAdjustmentConfiguration.AsFoundActive)
                        ResultData.AsFoundResult = AdjustmentOutcome.Passed;
                    ResultData.AdjustmentTimestamp = DateTime.Now;

                    _asLeftStarted = true;

                    _startAsLeft = false;
                    return;
                }
            }
            base.UpdateState(operatingState, adjustmentState);
        }

        /// <summary>
        /// Keeps a sticky flag: ErrorAdjustmentOffsetZero sets it, the three zeroing states leave
        /// it unchanged, and every other state clears it.
        /// </summary>
        private void UpdateIsSecondZeroOutcomeWhenOutOfTolerance(AdjustmentState adjustmentState)
        {
            switch (adjustmentState)
            {
                case AdjustmentState.ErrorAdjustmentOffsetZero:
                    IsSecondZeroDriftOutcomeWhenOutOfTolerance = true;
                    break;
                case AdjustmentState.AdjustmentMainZero:
                case AdjustmentState.AdjustmentOffsetZero:
                case AdjustmentState.AdjustmentSecondZero:
                    break;
                default:
                    IsSecondZeroDriftOutcomeWhenOutOfTolerance = false;
                    break;
            }
        }

        /// <summary>
        ///     Updates the result from the load cell.
        /// </summary>
        /// <param name="result">The result.</param>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
        protected override void UpdateResult(AdjustmentResult result)
        {
            // The base call runs first because the as-found and as-left steps below read the
            // ResultData.Result it sets.
            base.UpdateResult(result);

            UpdateAsFoundResult(result);
            UpdateAsLeftResult(result);
            UpdateResultWithTestResults();
        }

        private void UpdateResultWithTestResults()
        {
            // Only a Passed overall result is downgraded; any other outcome is left as the base
            // produced it.
            if (ResultData.Result != AdjustmentOutcome.Passed)
                return;

            if (ResultData.AsFoundResult.HasValue)
            {
                switch (ResultData.AsFoundResult.Value)
                {
                    case AdjustmentOutcome.PassedWithWarning:
                        ResultData.Result = AdjustmentOutcome.PassedWithWarning;
                        break;
                    // Returning here keeps a later as-left warning from replacing
                    // FailedOutOfTolerance with PassedWithWarning.
                    case AdjustmentOutcome.Failed:
                        ResultData.Result = AdjustmentOutcome.FailedOutOfTolerance;
                        return;
                }
            }

            // The as-left outcome can still worsen a warning: an as-found warning followed by an
            // as-left failure ends as FailedOutOfTolerance.
            if (ResultData.AsLeftResult.HasValue)
            {
                switch (ResultData.AsLeftResult.Value)
                {
                    case AdjustmentOutcome.PassedWithWarning:
                        ResultData.Result = AdjustmentOutcome.PassedWithWarning;
                        break;
                    case AdjustmentOutcome.Failed:
                        ResultData.Result = AdjustmentOutcome.FailedOutOfTolerance;
                        break;
                }
            }
        }

        private void UpdateAsFoundResult(AdjustmentResult result)
        {
            AdjustmentData data = ResultData;

            if (!_internalAdjustmentConfiguration.AsFoundActive)
                return;

            // Enforced runs sent -1 for the as-found limit in Start, so no as-found value exists
            // and the outcome is Canceled.
            if (EnforceAdjustment)
            {
                data.AsFoundResult = AdjustmentOutcome.Canceled;
                return;
            }
            // The device value is converted through float to decimal before rounding and
            // comparison.
            var deviation = (decimal)(float)result.AsFoundDeviation;
            // A zero deviation may mean nothing was measured. A zero-tolerance cancel gives
            // Failed, and a run that did not pass and was not cancelled by the adjustment
            // tolerance gives Canceled. Otherwise zero falls through and is assessed as Passed.
            if (deviation == 0.0m)
            {
                if (result.State == AdjustmentState.CancelledZeroTolerance)
                {
                    data.AsFoundResult = AdjustmentOutcome.Failed;
                    return;
                }
                if (data.Result != AdjustmentOutcome.Passed && result.State != AdjustmentState.CancelledAdjustmentTolerance)
                {
                    data.AsFoundResult = AdjustmentOutcome.Canceled;
                    return;
                }
            }

            // A missing warn or error limit becomes decimal.MaxValue, so that check can never
            // fail.
            decimal roundedDeviation = NumberHelper.RoundAndAddUnwantedTrailingZeros(deviation, GetAdjustmentCorrectionPrecision(deviation));
            data.AsFoundResult = result.State == AdjustmentState.CancelledZeroTolerance
                                     ? AdjustmentOutcome.Failed
                                     : AssessValue(roundedDeviation, data.WarningToleranceValue ?? decimal.MaxValue, data.ErrorToleranceValue ?? decimal.MaxValue);
            data.AsFoundDeviation = roundedDeviation;
            data.AsFoundDeviationUnit = WeightUnit.Gram;
        }

        private void UpdateAsLeftResult(AdjustmentResult result)
        {
            AdjustmentData data = ResultData;
            if (!_internalAdjustmentConfiguration.AsLeftActive)
                return;

            // As-left is configured but UpdateState never reached the as-left phase, so no as-left
            // value was measured.
            if (!_asLeftStarted)
            {
                data.AsLeftResult = AdjustmentOutcome.Canceled;
                return;
            }

            var deviation = (decimal)(float)result.AsLeftDeviation;
            // The zero-deviation case mirrors as-found: for a run that did not pass, an
            // adjustment-tolerance cancel counts as Failed and any other stop as Canceled.
            if (deviation == 0.0m && data.Result != AdjustmentOutcome.Passed)
            {
                data.AsLeftResult = result.State == AdjustmentState.CancelledAdjustmentTolerance ? AdjustmentOutcome.Failed : AdjustmentOutcome.Canceled;
                return;
            }

            decimal roundedDeviation = NumberHelper.RoundAndAddUnwantedTrailingZeros(deviation, GetAdjustmentCorrectionPrecision(deviation));
            // A CancelledAdjustmentTolerance state forces Failed whatever the measured deviation,
            // just as CancelledZeroTolerance does for as-found.
            data.AsLeftResult  = result.State == AdjustmentState.CancelledAdjustmentTolerance
                                     ? AdjustmentOutcome.Failed
                                     : AssessValue(roundedDeviation, data.WarningToleranceValue ?? decimal.MaxValue, data.ErrorToleranceValue ?? decimal.MaxValue);
            data.AsLeftDeviation = roundedDeviation;
            data.AsLeftDeviationUnit = WeightUnit.Gram;
        }

        /// <summary>
        ///     Called when [property changed].
        /// </summary>
        /// <param name="propertyName">Name of the property.</param>
        protected override void OnPropertyChanged(string propertyName)
        {
            base.OnPropertyChanged(propertyName);
            // Executing raises StartAdjustment. Every other ExecutionState value removes the
            // trigger and raises EndAdjustment, so EndAdjustment can fire more than once if the
            // state changes several times after execution.
            if (propertyName == "ExecutionState")
            {
                // Copying the delegate to a local means a handler removed between the null check
                // and the call cannot cause a null invocation.
                EventHandler<DoorAutomationTriggerEventArgs> handlers = DoorAutomationRequested;

                if (ExecutionState == AdjustmentExecutionState.Executing)
                {
                    if (handlers != null)
                        handlers(this, new DoorAutomationTriggerEventArgs(DoorTrigger.StartAdjustment));
                    return;
                }

                _doorAutomationService.RemoveTrigger(this);

                if (handlers != null)
                    handlers(this, new DoorAutomationTriggerEventArgs(DoorTrigger.EndAdjustment));
            }
        }

        /// <summary>
        /// Raised only from OnPropertyChanged when ExecutionState changes, carrying StartAdjustment
        /// or EndAdjustment.
        /// </summary>
        public event EventHandler<DoorAutomationTriggerEventArgs> DoorAutomationRequested;
    }
}
