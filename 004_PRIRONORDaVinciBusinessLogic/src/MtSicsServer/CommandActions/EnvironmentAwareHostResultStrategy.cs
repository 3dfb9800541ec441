using System;
using PRIRONOR.DaVinci.Base.Progress;
using PRIRONOR.DaVinci.BusinessLogic.Communication;
using PRIRONOR.DaVinci.BusinessLogic.EnvironmentAwareness;
using PRIRONOR.DaVinci.Devices.Loadcell.Generated;
using PRIRONOR.Spectra.BaseFramework;

namespace PRIRONOR.DaVinci.BusinessLogic.MtSicsServer.CommandActions
{
    /// <summary>
    /// A HostResultStrategy that can be used in Combic and SicsBridge. 
    /// It is using cell feature EnvironmentAwareness if it is supported.
    /// </summary>
    /// <remarks>
    /// All method which is an Override to HostResultStrategy, is can only called by the Heart indirectly, 
    /// so that 'using (new LockScope(ServiceLock.Instance))' is only added for methods which can be called by SicsBridge.
    /// </remarks>
    public class EnvironmentAwareHostResultStrategy : IHostResultStrategy
    {
        private readonly IRemoteWeighingService _weighingService;

        /// <summary>
        /// Unlike the tare and zero variants, this class does not derive from the plain strategy.
        /// </summary>
        public EnvironmentAwareHostResultStrategy(IRemoteWeighingService weighingService)
        {
            _weighingService = ParameterHelper.ThrowIfNull(weighingService, "weighingService");
        }

        public void CreateHostResult(ushort timeout, int captureDelay, bool suppressAlibiId, Action<HostResultWithState> resultCallback)
        {
            // The notifier wraps each HostResult in HostResultWithState, so callers see the same
            // callback type as with the plain strategy.
            var processProgress = new WeighingProcessProgress<EnvironmentAwareHostResult>(
                new ProcessProgress<EnvironmentAwareWeighingState, EnvironmentAwareHostResult, WeighingProcessAbortReason>
                    .ProcessFinishedNotifier((progress, outcome) => ProcessResult(
                        (IWeighingProcessProgress<EnvironmentAwareHostResult>)progress, outcome, hostResult => resultCallback(new HostResultWithState(hostResult)))), true, true);
            _weighingService.CreateHostResultEnvironmentAware(timeout, captureDelay, suppressAlibiId, processProgress);
        }

        private static void ProcessResult(IWeighingProcessProgress<EnvironmentAwareHostResult> progress, ProcessOutcome outcome, Action<HostResult> resultCallback)
        {
            // On failure or abort, the callback still runs with an empty HostResult, so a waiting
            // caller is always answered.
            if (outcome == ProcessOutcome.Success)
            {
                resultCallback(progress.ProcessResult.HostResult);
            }
            else
            {
                resultCallback(new HostResult());
            }
        }

        public void CancelHostResult()
        {
            _weighingService.CancelEnvironmentAwareWeighing();
        }
    }
}
