/*
 * Passes main-result creation and cancellation straight through to IBasicRemoteWeighingService,
 * with the caller's callback handed over unchanged; it is the counterpart of the environment-aware
 * strategy, which wraps the callback instead.
 */
using System;

using PRIRONOR.DaVinci.BusinessLogic.Communication;
using PRIRONOR.Spectra.BaseFramework;

namespace PRIRONOR.DaVinci.BusinessLogic.MtSicsServer.CommandActions
{
    public class MainResultStrategy : IMainResultStrategy
    {
        private readonly IBasicRemoteWeighingService _weighingService;

        public MainResultStrategy(IBasicRemoteWeighingService weighingService)
        {
            // A null service is rejected at construction.
            _weighingService = ParameterHelper.ThrowIfNull(weighingService, "weighingService");
        }

        public void CreateMainResult(ushort timeout, int captureDelay, bool suppressAlibiId, Action<MainResultWithState> resultCallback)
        {
            _weighingService.CreateMainResult(timeout, captureDelay, suppressAlibiId, resultCallback);
        }

        public void CancelMainResult()
        {
            _weighingService.CancelMainResult();
        }
    }
}
