using PRIRONOR.DaVinci.Base.Progress;
using PRIRONOR.DaVinci.BusinessLogic.EnvironmentAwareness;
using PRIRONOR.DaVinci.BusinessLogic.StaticDetect;
using PRIRONOR.DaVinci.Devices.MtRpc.Adjustment;
using PRIRONOR.DaVinci.WebServiceContracts.Responses;
using PRIRONOR.DaVinci.WebServiceContracts.Weighing;

namespace PRIRONOR.DaVinci.BusinessLogic.WebService.Weighing
{
    internal abstract partial class TareZeroBaseCommand<TRequest, TResponse>
    {
        /// <summary>
        /// A finished tare or zero: success when the load cell reports it done and no static charge was detected;
        /// an overload or underload abort is reported as such, a detected static charge as StaticDetectionFailed,
        /// anything else as Undefined.
        /// </summary>
        protected static TResponse CreateResponseFromAdjustmentAndDetectionState(AdjustmentState adjustmentState, DetectionStatus? detectionStatus)
        {
            if (detectionStatus == DetectionStatus.ThresholdExceeded || detectionStatus == DetectionStatus.Error)
            {
                return CreateErrorReponse(TareZeroError.StaticDetectionFailed);
            }

            switch (adjustmentState)
            {
                case AdjustmentState.Done:
                    return new TResponse { Outcome = Outcome.Success };
                case AdjustmentState.AbortedOverload:
                    return CreateErrorReponse(TareZeroError.Overload);
                case AdjustmentState.AbortedUnderload:
                    return CreateErrorReponse(TareZeroError.Underload);
                case AdjustmentState.Canceled:
                    return new TResponse { Outcome = Outcome.Canceled };
                default:
                    return CreateErrorReponse(TareZeroError.Undefined);
            }
        }

        /// <summary>
        /// A tare or zero process that did not succeed: canceled, or an error of undefined kind.
        /// </summary>
        protected static TResponse CreateFailedResponse(
            IWeighingProcessProgress<EnvironmentAwareAdjustmentState> weighingProcessProgress,
            ProcessOutcome processOutcome)
        {
            if (processOutcome == ProcessOutcome.Canceled)
            {
                return new TResponse { Outcome = Outcome.Canceled };
            }

            return CreateErrorReponse(TareZeroError.Undefined);
        }

        protected static TResponse CreateErrorReponse(TareZeroError error)
        {
            return new TResponse { Outcome = Outcome.Error, ErrorState = error };
        }
    }
}
