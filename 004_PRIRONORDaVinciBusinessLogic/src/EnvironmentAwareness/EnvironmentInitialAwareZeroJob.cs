/*
 * Runs an initial zero as an environment-aware job. It calls IWeighingService.StartInitialZero
 * with the job's Initiator. When the AdjustmentState arrives, it is joined with the static
 * detection result current at that moment, stored under LockObject, and reported to the progress
 * in NotifySuccess. Cancelling calls IWeighingService.Clear, as the tare job does. If the start
 * call throws, or if the job was aborted before completion, onWeighingExecuted is still invoked.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using PRIRONOR.DaVinci.BusinessLogic.Loadcell;
using PRIRONOR.DaVinci.BusinessLogic.StaticDetect;
using PRIRONOR.DaVinci.Base.Progress;
using PRIRONOR.DaVinci.Base.ResourceManagement;
using PRIRONOR.DaVinci.Devices.Loadcell;
using PRIRONOR.DaVinci.Devices.MtRpc.Adjustment;
using PRIRONOR.Spectra.BaseFramework;

namespace PRIRONOR.DaVinci.BusinessLogic.EnvironmentAwareness
{
    internal class EnvironmentInitialAwareZeroJob : EnvironmentAwareWeighingJob
    {
        private readonly IWeighingService _weighingService;
        private readonly IWeighingProcessProgress<EnvironmentAwareAdjustmentState> _initialZeroProcessProgress;
        /// <summary>
        /// Null until a non-aborted completion stores it. It is read in NotifySuccess under the
        /// same LockObject used for the write.
        /// </summary>
        private EnvironmentAwareAdjustmentState _environmentAwareAdjustmentState;

        public EnvironmentInitialAwareZeroJob(Initiator initiator, IWeighingService weighingService, IResourceManager<IStaticDetectionService> staticDetectionServiceResourceManager, bool isStaticDetectionEnabled, IWeighingProcessProgress<EnvironmentAwareAdjustmentState> initialZeroProcessProgress) :
            base(initiator, staticDetectionServiceResourceManager, isStaticDetectionEnabled, EnvironmentAwareWeighingProcessProgressAdapter.Create(initialZeroProcessProgress))
        {
            _weighingService = weighingService.ThrowIfNull("weighingService");
            _initialZeroProcessProgress = initialZeroProcessProgress.ThrowIfNull("initialZeroProcessProgress");
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "All exceptions are handed over to process initiator, who is responsible of handling it.")]
        protected override void StartSpecificWeighingOperation(Action onWeighingExecuted)
        {
            try
            {
                // The initiator stored by the base job is forwarded to the service along with the
                // completion lambda.
                _weighingService.StartInitialZero(adjustmentState => OnInitialZeroFinished(adjustmentState, onWeighingExecuted), Initiator);
            }
            catch (Exception exception)
            {
                // A synchronous exception from StartInitialZero aborts the job and then calls the
                // continuation here directly.
                AbortJobWithException(exception);
                onWeighingExecuted();
            }
        }

        private void OnInitialZeroFinished(AdjustmentState adjustmentState, Action onWeighingExecuted)
        {
            // Once the job is aborted, the zeroing outcome is not kept, but onWeighingExecuted
            // below is still called.
            if (!IsJobAborted)
            {
                lock (LockObject)
                {
                    // The static detection state is sampled at completion time and stored before
                    // SetSuccessfulOutcome, so the result exists when success is flagged.
                    _environmentAwareAdjustmentState = new EnvironmentAwareAdjustmentState(adjustmentState, GetCurrentStaticDetectionResult());
                }

                SetSuccessfulOutcome();
            }

            onWeighingExecuted();
        }

        protected override void CancelSpecificWeighingOperation()
        {
            // Stopping the initial zero calls the service's Clear, the same call the tare job uses
            // for cancelling.
            _weighingService.Clear();
        }

        protected override void NotifySuccess()
        {
            EnvironmentAwareAdjustmentState environmentAwareAdjustmentState;
            lock (LockObject)
            {
                environmentAwareAdjustmentState = _environmentAwareAdjustmentState;
            }

            _initialZeroProcessProgress.ReportResult(environmentAwareAdjustmentState);
        }
    }
}
