/*
 * Runs a tare as an environment-aware job. It starts IWeighingService.StartTare with the job's
 * Initiator. The AdjustmentState returned by the service is paired with the static detection state
 * current at callback time, kept under LockObject, and reported through the progress in
 * NotifySuccess. Cancelling calls IWeighingService.Clear. A synchronous throw or an aborted job
 * still ends with onWeighingExecuted being invoked.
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
    internal class EnvironmentAwareTareJob : EnvironmentAwareWeighingJob
    {
        private readonly IWeighingService _weighingService;
        private readonly IWeighingProcessProgress<EnvironmentAwareAdjustmentState> _tareProcessProgress;
        /// <summary>
        /// Written by OnTareFinished and read by NotifySuccess, both under LockObject.
        /// </summary>
        private EnvironmentAwareAdjustmentState _environmentAwareAdjustmentState;

        public EnvironmentAwareTareJob(Initiator initiator, IWeighingService weighingService, IResourceManager<IStaticDetectionService> staticDetectionServiceResourceManager, bool isStaticDetectionEnabled, IWeighingProcessProgress<EnvironmentAwareAdjustmentState> tareProcessProgress) :
            base(initiator, staticDetectionServiceResourceManager, isStaticDetectionEnabled, EnvironmentAwareWeighingProcessProgressAdapter.Create(tareProcessProgress))
        {
            _weighingService = weighingService.ThrowIfNull("weighingService");
            _tareProcessProgress = tareProcessProgress.ThrowIfNull("tareProcessProgress");
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "All exceptions are handed over to process initiator, who is responsible of handling it.")]
        protected override void StartSpecificWeighingOperation(Action onWeighingExecuted)
        {
            try
            {
                // The job's Initiator is forwarded so the service receives the same initiator that
                // the base job was created with.
                _weighingService.StartTare(adjustmentState => OnTareFinished(adjustmentState, onWeighingExecuted), Initiator);
            }
            catch (Exception exception)
            {
                // If StartTare throws, the job is aborted with that exception and the continuation
                // runs immediately.
                AbortJobWithException(exception);
                onWeighingExecuted();
            }
        }

        private void OnTareFinished(AdjustmentState adjustmentState, Action onWeighingExecuted)
        {
            // An abort that happens while the tare is running makes the adjustment state be
            // discarded, but the continuation still runs.
            if (!IsJobAborted)
            {
                lock (LockObject)
                {
                    // Static detection is read at tare completion, and the result is stored before
                    // the success flag is set.
                    _environmentAwareAdjustmentState = new EnvironmentAwareAdjustmentState(adjustmentState, GetCurrentStaticDetectionResult());
                }

                SetSuccessfulOutcome();
            }

            onWeighingExecuted();
        }

        protected override void CancelSpecificWeighingOperation()
        {
            // Cancelling a tare has no tare-specific call here; the service's Clear is used
            // instead.
            _weighingService.Clear();
        }

        protected override void NotifySuccess()
        {
            EnvironmentAwareAdjustmentState environmentAwareAdjustmentState;
            lock (LockObject)
            {
                environmentAwareAdjustmentState = _environmentAwareAdjustmentState;
            }

            _tareProcessProgress.ReportResult(environmentAwareAdjustmentState);
        }
    }
}
