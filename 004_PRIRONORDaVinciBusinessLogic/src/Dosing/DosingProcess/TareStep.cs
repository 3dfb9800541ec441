/*
 * Tares or zeros the balance as one step of a dosing process and turns the adjustment result into
 * a process outcome. Execute stores the finish callback, starts the dosing stream if needed and
 * starts the asynchronous tare or zero. The weighing service calls back with an AdjustmentState;
 * any state other than success maps to cancel or to a specific abort reason. On success the tare
 * weight is read back and checked so that tare plus target weight stays below the balance
 * capacity. The last AdjustmentState is also exposed as the step result.
 */
using System;
using PRIRONOR.DaVinci.Base.Process;
using PRIRONOR.DaVinci.Base.Progress;
using PRIRONOR.DaVinci.BusinessLogic.Loadcell;
using PRIRONOR.DaVinci.BusinessLogic.Weighing;
using PRIRONOR.DaVinci.Devices.Loadcell;
using PRIRONOR.DaVinci.Devices.MtRpc.Adjustment;
using PRIRONOR.DaVinci.Devices.MtRpc.Weighing;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Exceptions;

namespace PRIRONOR.DaVinci.BusinessLogic.Dosing.DosingProcess
{
    public class TareStep : IStep<DosingProcessAbortReason>, IStepResult<AdjustmentState>
    {
        private readonly IWeighingService _weighingService;
        private readonly decimal _maxCapacityInG;
        private readonly decimal _targetWeightInG;
        private readonly bool _useZeroInsteadOfTare;
        /// <summary>
        /// Selects whether the weighing service is told the external system or the user started the
        /// adjustment.
        /// </summary>
        private readonly bool _initiatorIsExternalSystem;
        private readonly IDosingStreamHelper _dosingStreamHelper;
        private readonly object _lock = new object();

        private Action<ProcessOutcome> _onExecutionFinished;
        private bool _stepCanceled;
        private Exception _exception;
        private DosingProcessAbortReason? _abortReason;

        public TareStep(IWeighingService weighingService, decimal maxCapacityInG, decimal targetWeightInG,
            bool useZeroInsteadOfTare, bool initiatorIsExternalSystem, IDosingStreamHelper dosingStreamHelper)
        {
            _weighingService = ParameterHelper.ThrowIfNull(weighingService, "weighingService");
            _maxCapacityInG = maxCapacityInG;
            _targetWeightInG = targetWeightInG;
            _useZeroInsteadOfTare = useZeroInsteadOfTare;
            _initiatorIsExternalSystem = initiatorIsExternalSystem;
            _dosingStreamHelper = ParameterHelper.ThrowIfNull(dosingStreamHelper, "dosingStreamHelper");
        }

        public DosingProcessAbortReason? AbortReason
        {
            get
            {
                lock (_lock)
                {
                    return _abortReason;
                }
            }
            private set
            {
                lock (_lock)
                {
                    _abortReason = value;
                }
            }
        }

        public Exception Exception
        {
            get
            {
                lock (_lock)
                {
                    return _exception;
                }
            }
            private set
            {
                lock (_lock)
                {
                    _exception = value;
                }
            }
        }

        public void Execute(Action<ProcessOutcome> onExecutionFinished)
        {
            lock (_lock)
            {
                _onExecutionFinished = onExecutionFinished;
            }

            StartTare();
        }

        private void StartTare()
        {
            try
            {
                // Runs inside the try, so a SpectraException from starting the stream ends the
                // step the same way as a failed tare start.
                _dosingStreamHelper.StartDosingStreamIfNecessary();

                var initiator = _initiatorIsExternalSystem ? Initiator.ExternalSystem : Initiator.User;

                // Both calls report through the same callback, so the mapping below applies to
                // zero and to tare alike.
                if (_useZeroInsteadOfTare)
                {
                    _weighingService.StartZero(OnTareResultCallback, initiator);
                }
                else
                {
                    _weighingService.StartTare(OnTareResultCallback, initiator);
                }
            }
            catch (SpectraException exception)
            {
                Exception = exception;
                CallOnExecutionFinishedAction(ProcessOutcome.Exception);
            }
        }

        /// <summary>
        /// The cancel flag is checked first, so a result that arrives after Cancel is reported as
        /// Canceled, whatever state it carries.
        /// </summary>
        private void OnTareResultCallback(AdjustmentState state)
        {
            bool stepCanceled;

            lock (_lock)
            {
                stepCanceled = _stepCanceled;
            }

            if (stepCanceled)
            {
                CallOnExecutionFinishedAction(ProcessOutcome.Canceled);
                return;
            }

            // Stored before the switch, so GetResult returns the raw state even when the outcome
            // is an abort.
            Result = state;

            ProcessOutcome processOutcome;

            switch (state)
            {
                case AdjustmentState.Success:
                    // Only a successful adjustment reaches the capacity check; every other state
                    // ends without reading the tare back.
                    processOutcome = CheckIfTargetWeightPlusTareWeightIsBelowBalanceCapacity();
                    break;
                case AdjustmentState.Canceled:
                    processOutcome = ProcessOutcome.Canceled;
                    break;
                case AdjustmentState.MaximalAdjustmentWeightExceeded:
                case AdjustmentState.MaximalAutomaticAdjustmentWeightExceeded:
                    AbortReason = DosingProcessAbortReason.TareOverload;
                    processOutcome = ProcessOutcome.Abort;
                    break;
                case AdjustmentState.MinimalAdjustmentWeightNotAchieved:
                case AdjustmentState.MinimalAutomaticAdjustmentWeightNotAchieved:
                    AbortReason = DosingProcessAbortReason.TareUnderload;
                    processOutcome = ProcessOutcome.Abort;
                    break;
                case AdjustmentState.GrossWeightBelowZero:
                    AbortReason = DosingProcessAbortReason.TareNegativeGrossWeight;
                    processOutcome = ProcessOutcome.Abort;
                    break;
                // Any state not listed, including ones added later, maps to a generic tare abort.
                default:
                    AbortReason = DosingProcessAbortReason.TareAborted;
                    processOutcome = ProcessOutcome.Abort;
                    break;
            }

            CallOnExecutionFinishedAction(processOutcome);
        }

        private ProcessOutcome CheckIfTargetWeightPlusTareWeightIsBelowBalanceCapacity()
        {
            var tareWeightResult = _weighingService.GetTare();
            // The normalized tare value is converted to grams so that it can be compared with the
            // gram-based target and capacity.
            decimal? tareWeightNormalized = tareWeightResult.TareWeight.Value.GetWeightValueNormalized();
            decimal? tareWeightInG = tareWeightResult.TareWeight.Unit.ConvertTo(WeightUnit.Gram, tareWeightNormalized);

            // A failed conversion throws instead of skipping the capacity check.
            if (tareWeightInG == null)
            {
                throw new InvalidOperationException("Error converting tare weight to gram");
            }

            var weightInGExcludingZeroThreshold = tareWeightInG + _targetWeightInG;

            // The bound is inclusive: tare 150 g plus target 60 g gives 210 g, which aborts
            // against a 210 g capacity, while 209 g would pass.
            if (weightInGExcludingZeroThreshold >= _maxCapacityInG)
            {
                AbortReason = DosingProcessAbortReason.TargetWeightPlusTareWeightExceedBalanceCapacity;
                return ProcessOutcome.Abort;
            }

            return ProcessOutcome.Success;
        }

        public void Cancel()
        {
            lock (_lock)
            {
                _stepCanceled = true;
            }

            // Clearing the weighing service is meant to end the pending adjustment; the flag set
            // above makes its callback report Canceled.
            _weighingService.Clear();
        }

        /// <summary>
        /// The callback is taken and cleared under the lock, so at most one outcome is ever
        /// reported.
        /// </summary>
        private void CallOnExecutionFinishedAction(ProcessOutcome processOutcome)
        {
            Action<ProcessOutcome> onExecutionFinished;

            lock (_lock)
            {
                onExecutionFinished = _onExecutionFinished;
                _onExecutionFinished = null;
            }

            if (onExecutionFinished != null)
            {
                onExecutionFinished(processOutcome);
            }
        }

        /// <summary>
        /// Gives the AdjustmentState only when that type is requested; any other type yields null.
        /// </summary>
        public object GetResult(Type resultType)
        {
            if (resultType != typeof(AdjustmentState))
            {
                return null;
            }

            return Result;
        }

        public AdjustmentState Result { get; private set; }
    }
}
