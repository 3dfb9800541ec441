/*
 * Runs one main-result weighing as an environment-aware job. It calls
 * IWeighingService.CreateMainResult with the stored timeout, capture delay and alibi-id flag, and
 * when the service calls back it pairs the MainResult with the current static detection result.
 * That pair is held under LockObject and passed to the progress in NotifySuccess. Cancel, abort
 * and exception notices reach the same progress through the adapter given to the base constructor.
 * The onWeighingExecuted continuation runs on both paths: from the service callback, or from the
 * catch block when the call throws.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using PRIRONOR.DaVinci.BusinessLogic.Loadcell;
using PRIRONOR.DaVinci.BusinessLogic.StaticDetect;
using PRIRONOR.DaVinci.Base.Progress;
using PRIRONOR.DaVinci.Base.ResourceManagement;
using PRIRONOR.DaVinci.Devices.Loadcell;
using PRIRONOR.DaVinci.Devices.Loadcell.Generated;
using PRIRONOR.Spectra.BaseFramework;

namespace PRIRONOR.DaVinci.BusinessLogic.EnvironmentAwareness
{
    internal class EnvironmentAwareCreateMainResultJob : EnvironmentAwareWeighingJob
    {
        private readonly IWeighingService _weighingService;
        private readonly ushort _timeout;
        private readonly int _captureDelay;
        private readonly bool _suppressAlibiId;
        private readonly IWeighingProcessProgress<EnvironmentAwareMainResult> _createMainResultProcessProgress;
        /// <summary>
        /// Written in the service callback and read in NotifySuccess, and both accesses hold
        /// LockObject, so the reader sees the reference exactly as the callback stored it.
        /// </summary>
        private EnvironmentAwareMainResult _environmentAwareMainResult;

        public EnvironmentAwareCreateMainResultJob(Initiator initiator, IWeighingService weighingService, IResourceManager<IStaticDetectionService> staticDetectionServiceResourceManager, bool isStaticDetectionEnabled, ushort timeout, int captureDelay, bool suppressAlibiId, IWeighingProcessProgress<EnvironmentAwareMainResult> createMainResultProcessProgress) :
            base(initiator, staticDetectionServiceResourceManager, isStaticDetectionEnabled, EnvironmentAwareWeighingProcessProgressAdapter.Create(createMainResultProcessProgress))
        {
            _weighingService = weighingService.ThrowIfNull("weighingService");
            _timeout = timeout;
            _captureDelay = captureDelay;
            _suppressAlibiId = suppressAlibiId;
            _createMainResultProcessProgress = createMainResultProcessProgress.ThrowIfNull("createMainResultProcessProgress");
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "All exceptions are handed over to process initiator, who is responsible of handling it.")]
        protected override void StartSpecificWeighingOperation(Action onWeighingExecuted)
        {
            try
            {
                // The lambda carries onWeighingExecuted into the completion handler, so the
                // continuation is run by whichever path finishes the job.
                _weighingService.CreateMainResult(_timeout, _captureDelay, _suppressAlibiId, mainResult => OnCreateMainResultFinished(onWeighingExecuted, mainResult));
            }
            catch (Exception exception)
            {
                // If the service call itself throws, the job is aborted with that exception and
                // the continuation is run here, because the completion lambda is then not the path
                // that finishes the job.
                AbortJobWithException(exception);
                onWeighingExecuted();
            }
        }

        private void OnCreateMainResultFinished(Action onWeighingExecuted, MainResult mainResult)
        {
            // An aborted job discards the late MainResult but still falls through to the
            // continuation below.
            if (!IsJobAborted)
            {
                lock (LockObject)
                {
                    // Static detection state is sampled when this callback runs, not when the
                    // weighing started. The result is stored before SetSuccessfulOutcome, so it is
                    // already in place when success is flagged.
                    _environmentAwareMainResult = new EnvironmentAwareMainResult(mainResult, GetCurrentStaticDetectionResult());
                }

                SetSuccessfulOutcome();
            }

            onWeighingExecuted();
        }

        protected override void CancelSpecificWeighingOperation()
        {
            // The device-level main-result request is cancelled directly on the weighing service.
            _weighingService.CancelMainResult();
        }

        protected override void NotifySuccess()
        {
            EnvironmentAwareMainResult environmentAwareMainResult;
            lock (LockObject)
            {
                environmentAwareMainResult = _environmentAwareMainResult;
            }

            _createMainResultProcessProgress.ReportResult(environmentAwareMainResult);
        }
    }
}
