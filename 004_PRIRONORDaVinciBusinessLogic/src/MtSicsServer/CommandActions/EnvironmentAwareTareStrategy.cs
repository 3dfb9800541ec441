using System;
using PRIRONOR.DaVinci.Base.Progress;
using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.DaVinci.BusinessLogic.Communication;
using PRIRONOR.DaVinci.BusinessLogic.EnvironmentAwareness;
using PRIRONOR.DaVinci.BusinessLogic.Methods;
using PRIRONOR.DaVinci.Devices.Loadcell.Generated;
using PRIRONOR.DaVinci.Devices.MtRpc.Adjustment;

namespace PRIRONOR.DaVinci.BusinessLogic.MtSicsServer.CommandActions
{
    /// <summary>
    /// A TareStrategy that can be used in Combic and SicsBridge. 
    /// It is using cell feature EnvironmentAwareness if it is supported.
    /// </summary>
    /// <remarks>
    /// All method which is an Override to TareStrategy, is can only called by Combic indirectly, 
    /// so that 'using (new LockScope(ServiceLock.Instance))' is only added for methods which can be called by SicsBridge.
    /// </remarks>
    public class EnvironmentAwareTareStrategy : TareStrategy
    {
        /// <summary>
        /// A field is kept with the richer interface so the environment-aware calls can be reached.
        /// The base class keeps its own reference to the same service.
        /// </summary>
        private readonly IRemoteWeighingService _weighingService;
        private readonly IWeighingTaskApplicationFacade _weighingTaskApplicationFacade;

        /// <summary>
        /// The facade is not null-checked, and IsTarePossible dereferences it.
        /// </summary>
        public EnvironmentAwareTareStrategy(IWeighingTaskApplicationFacade weighingTaskApplicationFacade,
                           IRemoteWeighingService weighingService)
            : base(weighingService)
        {
            _weighingService = weighingService;
            _weighingTaskApplicationFacade = weighingTaskApplicationFacade;
        }

        #region TareStrategy overrides

        /// <inheritdoc />
        /// <remarks>
        /// This method is only called by Combic, so 'using (new LockScope(ServiceLock.Instance))' is not needed.
        /// </remarks>
        public override void StartTare(Action<AdjustmentState> resultCallback)
        {
            // The finish notifier maps the environment-aware outcome back to a plain
            // AdjustmentState, so callers of the base API are unchanged.
            var processProgress = new WeighingProcessProgress<EnvironmentAwareAdjustmentState>(
                new ProcessProgress<EnvironmentAwareWeighingState, EnvironmentAwareAdjustmentState, WeighingProcessAbortReason>
                    .ProcessFinishedNotifier((progress, outcome) =>
                    {
                        var adjustmentState = GetAdjustmentState((IWeighingProcessProgress<EnvironmentAwareAdjustmentState>)progress, outcome);
                        resultCallback(adjustmentState);
                    }), true, true);
            _weighingService.StartTareEnvironmentAware(processProgress);
        }

        private static AdjustmentState GetAdjustmentState(IWeighingProcessProgress<EnvironmentAwareAdjustmentState> progress, ProcessOutcome outcome)
        {
            AdjustmentState adjustmentState;
            // Any outcome other than Successful, including an abort, is reported as
            // AdjustmentErrorZero. This also holds for a tare.
            if (outcome == ProcessOutcome.Success)
            {
                adjustmentState = progress.ProcessResult.AdjustmentState;
            }
            else
            {
                adjustmentState = AdjustmentState.AdjustmentErrorZero;
            }
            return adjustmentState;
        }

        /// <inheritdoc />
        /// <remarks>
        /// This method is only called by Combic, so 'using (new LockScope(ServiceLock.Instance))' is not needed.
        /// </remarks>
        public override void CancelTare()
        {
            // Cancels the environment-aware process instead of clearing the service, as the base
            // class does.
            _weighingService.CancelEnvironmentAwareWeighing();
        }

        /// <inheritdoc />
        public override bool IsTarePossible
        {
            get
            {
                bool isTarePossible;
                // Reading the workflow is locked because this property can be called from
                // SicsBridge.
                using (new LockScope(ServiceLock.Instance))
                {
                    // With no active item workflow, tare is allowed.
                    isTarePossible = _weighingTaskApplicationFacade.CurrentItemWorkflow == null ||
                                     _weighingTaskApplicationFacade.CurrentItemWorkflow.IsTarePossible;
                }
                return isTarePossible;
            }
        }

        #endregion

    }
}
