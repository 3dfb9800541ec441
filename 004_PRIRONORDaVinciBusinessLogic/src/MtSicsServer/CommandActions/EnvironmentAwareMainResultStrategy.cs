/*
 * Adapts the environment-aware weighing of IRemoteWeighingService to the IMainResultStrategy
 * shape, so the caller receives a MainResultWithState whatever the outcome. CreateMainResult wraps
 * the caller's callback in a progress object whose finished notifier routes through ProcessResult.
 * CancelMainResult forwards to the service's environment-aware cancel.
 */
using System;

using PRIRONOR.DaVinci.BusinessLogic.Communication;
using PRIRONOR.DaVinci.BusinessLogic.EnvironmentAwareness;
using PRIRONOR.DaVinci.Base.Progress;
using PRIRONOR.Spectra.BaseFramework;

namespace PRIRONOR.DaVinci.BusinessLogic.MtSicsServer.CommandActions
{
    public class EnvironmentAwareMainResultStrategy : IMainResultStrategy
    {
        private readonly IRemoteWeighingService _weighingService;

        public EnvironmentAwareMainResultStrategy(IRemoteWeighingService weighingService)
        {
            // A null service is rejected at construction, so the later calls use the field without
            // checks.
            _weighingService = ParameterHelper.ThrowIfNull(weighingService, "weighingService");
        }

        public void CreateMainResult(ushort timeout, int captureDelay, bool suppressAlibiId, Action<MainResultWithState> resultCallback)
        {
            // The progress object ignores a bad and an unknown environment (as the host result
            // strategy does), so the callback is reached either way.
            _weighingService.CreateMainResultEnvironmentAware(timeout, captureDelay, suppressAlibiId,
                new WeighingProcessProgress<EnvironmentAwareMainResult>(
                new ProcessProgress<EnvironmentAwareWeighingState, EnvironmentAwareMainResult, WeighingProcessAbortReason>.ProcessFinishedNotifier((progress, outcome) =>
                    ProcessResult((IWeighingProcessProgress<EnvironmentAwareMainResult>)progress, outcome, mainResult => resultCallback(new MainResultWithState(mainResult)))), ignoreBadEnvironment: true, ignoreUnknownEnvironment: true));
        }

        /// <summary>
        /// Unwraps the environment-aware result only when the outcome is Result. Any other outcome,
        /// such as an abort, yields a default-constructed MainResult, so the callback is still
        /// invoked with an empty result rather than skipped.
        /// </summary>
        private static void ProcessResult(IWeighingProcessProgress<EnvironmentAwareMainResult> progress, ProcessOutcome outcome, Action<PRIRONOR.DaVinci.Devices.Loadcell.Generated.MainResult> resultCallback)
        {
            if (outcome == ProcessOutcome.Result)
            {
                resultCallback(progress.ProcessResult.MainResult);
            }
            else
            {
                resultCallback(new PRIRONOR.DaVinci.Devices.Loadcell.Generated.MainResult());
            }
        }

        public void CancelMainResult()
        {
            _weighingService.CancelEnvironmentAwareWeighing();
        }
    }
}
