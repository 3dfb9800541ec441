/*
 * Runs a mean-value weighing as an environment-aware job. It asks
 * IWeighingService.CreateMeanValueResult to average over a capture duration after a capture delay,
 * both ushort. The averaged MainResult is combined with the static detection state current at
 * callback time and stored under LockObject for NotifySuccess to report. Unlike the main-result
 * job, it passes no timeout or alibi-id flag, and cancelling it calls CancelMeanValueResult.
 * Synchronous failures and aborted jobs still lead to onWeighingExecuted being invoked.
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
    internal class EnvironmentAwareCreateMeanValueResultJob : EnvironmentAwareWeighingJob
    {
        private readonly IWeighingService _weighingService;
        private readonly ushort _captureDelay;
        private readonly ushort _captureDuration;
        private readonly IWeighingProcessProgress<EnvironmentAwareMainResult> _createMeanValueResultProcessProgress;
        /// <summary>
        /// Shares LockObject with NotifySuccess. It stays null unless the callback ran while the
        /// job was not aborted.
        /// </summary>
        private EnvironmentAwareMainResult _environmentAwareMainResult;

        /// <summary>
        /// The progress is used twice: wrapped by the adapter for cancel, abort and exception
        /// notices, and kept in a field for the typed result.
        /// </summary>
        public EnvironmentAwareCreateMeanValueResultJob(Initiator initiator, IWeighingService weighingService, IResourceManager<IStaticDetectionService> staticDetectionServiceResourceManager, bool isStaticDetectionEnabled, ushort captureDelay, ushort captureDuration, IWeighingProcessProgress<EnvironmentAwareMainResult> createMenaValueResultProcessProgress) :
            base(initiator, staticDetectionServiceResourceManager, isStaticDetectionEnabled, EnvironmentAwareWeighingProcessProgressAdapter.Create(createMenaValueResultProcessProgress))
        {
            _weighingService = weighingService.ThrowIfNull("weighingService");
            _captureDelay = captureDelay;
            _captureDuration = captureDuration;
            _createMeanValueResultProcessProgress = createMenaValueResultProcessProgress.ThrowIfNull("createMenaValueResultProcessProgress");
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "All exceptions are handed over to process initiator, who is responsible of handling it.")]
        protected override void StartSpecificWeighingOperation(Action onWeighingExecuted)
        {
            try
            {
                // The service reports the mean as a MainResult, which is why the same
                // EnvironmentAwareMainResult wrapper is reused.
                _weighingService.CreateMeanValueResult(_captureDelay, _captureDuration, mainResult => OnCreateMeanValueResultFinished(mainResult, onWeighingExecuted));
            }
            catch (Exception exception)
            {
                // A throw from the service call aborts the job with the exception and then invokes
                // the continuation here, so the job is finished on this path too.
                AbortJobWithException(exception);
                onWeighingExecuted();
            }
        }

        private void OnCreateMeanValueResultFinished(MainResult mainResult, Action onWeighingExecuted)
        {
            // After an abort the averaged value is ignored, yet the continuation below is still
            // called.
            if (!IsJobAborted)
            {
                lock (LockObject)
                {
                    // The result is paired with static detection sampled at completion, and it is
                    // stored before the outcome is marked successful.
                    _environmentAwareMainResult = new EnvironmentAwareMainResult(mainResult, GetCurrentStaticDetectionResult());
                }

                SetSuccessfulOutcome();
            }

            onWeighingExecuted();
        }

        protected override void CancelSpecificWeighingOperation()
        {
            _weighingService.CancelMeanValueResult();
        }

        protected override void NotifySuccess()
        {
            EnvironmentAwareMainResult environmentAwareMainResult;
            lock (LockObject)
            {
                environmentAwareMainResult = _environmentAwareMainResult;
            }

            _createMeanValueResultProcessProgress.ReportResult(environmentAwareMainResult);
        }
    }
}
