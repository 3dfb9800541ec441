/*
 * Default zero behaviour that forwards to the basic remote weighing service. StartZero, CancelZero
 * and IsZeroPossible are virtual for derived strategies, while ZeroImmediately always forwards.
 */
using System;
using PRIRONOR.DaVinci.BusinessLogic.Communication;
using PRIRONOR.DaVinci.BusinessLogic.Settings;
using PRIRONOR.DaVinci.Devices.MtRpc.Adjustment;
using PRIRONOR.Spectra.BaseFramework;

namespace PRIRONOR.DaVinci.BusinessLogic.MtSicsServer.CommandActions
{
    public class ZeroStrategy : IZeroStrategy
    {
        private readonly IBasicRemoteWeighingService _weighingService;

        public ZeroStrategy(IBasicRemoteWeighingService weighingService)
        {
            _weighingService = ParameterHelper.ThrowIfNull(weighingService, "weighingService");
        }

        public virtual void StartZero(Action<AdjustmentState> resultCallback)
        {
            _weighingService.StartZero(resultCallback);
        }

        public virtual void CancelZero()
        {
            // Cancelling a zero goes through the service's general Clear call.
            _weighingService.Clear();
        }

        public bool ZeroImmediately()
        {
            return _weighingService.ZeroImmediately();
        }

        public virtual bool IsZeroPossible
        {
            // The base strategy always reports zeroing as possible; overrides may return false.
            get { return true; }
        }
    }
}
