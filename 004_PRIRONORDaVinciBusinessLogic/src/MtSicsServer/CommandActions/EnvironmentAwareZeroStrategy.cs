using System;
using PRIRONOR.DaVinci.Base.Progress;
using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.DaVinci.BusinessLogic.Communication;
using PRIRONOR.DaVinci.BusinessLogic.EnvironmentAwareness;
using PRIRONOR.DaVinci.BusinessLogic.Methods;
using PRIRONOR.DaVinci.Devices.MtRpc.Adjustment;

namespace PRIRONOR.DaVinci.BusinessLogic.MtSicsServer.CommandActions
{
    /// <summary>
    /// A ZeroStrategy that can be used in Combic and SicsBridge. 
    /// It is using cell feature EnvironmentAwareness if it is supported.
    /// </summary>
    /// <remarks>
    /// All method which is an Override to ZeroStrategy, is can only called by Combic indirectly, 
    /// so that 'using (new LockScope(ServiceLock.Instance))' is only added for methods which can be called by SicsBridge.
    /// </remarks>
    public class EnvironmentAwareZeroStrategy : ZeroStrategy
    {
        /// <summary>
        /// The facade is not null-checked, and IsZeroPossible dereferences it.
        /// </summary>
        private readonly IWeighingTaskApplicationFacade _weighingTaskApplicationFacade;
        private readonly IRemoteWeighingService _weighingService;

        public EnvironmentAwareZeroStrategy(IWeighingTaskApplicationFacade weighingTaskApplicationFacade,
                                            IRemoteWeighingService weighingService)
            : base(weighingService)
        {
            _weighingTaskApplicationFacade = weighingTaskApplicationFacade;
            _weighingService = weighingService;
        }

        #region ZeroStrategy overrides
        
        /// <inheritdoc />
        /// <remarks>
        /// This method is only called by Combic, so 'using (new LockScope(ServiceLock.Instance))' is not needed.
        /// </remarks>
        public override void StartZero(Action<AdjustmentState> resultCallback)
        {
            // Maps the environment-aware outcome to a plain AdjustmentState for the callback.
            var processProgress = new WeighingProcessProgress<EnvironmentAwareAdjustmentState>(
                new ProcessProgress<EnvironmentAwareWeighingState, EnvironmentAwareAdjustmentState, WeighingProcessAbortReason>
                    .ProcessFinishedNotifier((progress, outcome) =>
                    {
                        var adjustmentState = GetAdjustmentState((IWeighingProcessProgress<EnvironmentAwareAdjustmentState>)progress, outcome);
                        resultCallback(adjustmentState);
                    }), true, true);
            _weighingService.StartZeroEnvironmentAware(processProgress);
        }

        private static AdjustmentState GetAdjustmentState(IWeighingProcessProgress<EnvironmentAwareAdjustmentState> progress, ProcessOutcome outcome)
        {
            AdjustmentState adjustmentState;
            // Every outcome that is not Successful is reported as AdjustmentErrorZero.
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
        public override void CancelZero()
        {
            _weighingService.CancelEnvironmentAwareWeighing();
        }

        /// <inheritdoc />
        public override bool IsZeroPossible
        {
            get
            {
                bool isZeroPossible;
                // Locked because this property can be called from SicsBridge.
                using (new LockScope(ServiceLock.Instance))
                {
                    // With no active item workflow, zero is allowed.
                    isZeroPossible = _weighingTaskApplicationFacade.CurrentItemWorkflow == null ||
                                     _weighingTaskApplicationFacade.CurrentItemWorkflow.IsZeroPossible;
                }
                return isZeroPossible;
            }
        }

        #endregion
    }
}
