/*
 * Passes host result requests straight to the basic remote weighing service. CreateHostResult
 * forwards all four arguments, passing the result callback on unchanged, and CancelHostResult
 * forwards the cancel with no state of its own.
 */
using System;
using PRIRONOR.DaVinci.BusinessLogic.Communication;
using PRIRONOR.Spectra.BaseFramework;

namespace PRIRONOR.DaVinci.BusinessLogic.MtSicsServer.CommandActions
{
    public class HostResultStrategy : IHostResultStrategy
    {
        private readonly IBasicRemoteWeighingService _weighingService;

        public HostResultStrategy(IBasicRemoteWeighingService weighingService)
        {
            _weighingService = ParameterHelper.ThrowIfNull(weighingService, "weighingService");
        }

        public void CreateHostResult(ushort timeout, int captureDelay, bool suppressAlibiId, Action<HostResultWithState> resultCallback)
        {
            _weighingService.CreateHostResult(timeout, captureDelay, suppressAlibiId, resultCallback);
        }

        public void CancelHostResult()
        {
            _weighingService.CancelHostResult();
        }
    }
}
