/*
 * Default tare behaviour that forwards each call to the basic remote weighing service. StartTare,
 * CancelTare and IsTarePossible are virtual so a derived strategy can replace them. ClearTare,
 * GetTare and TareImmediately always go straight to the service.
 */
using System;
using PRIRONOR.DaVinci.BusinessLogic.Communication;
using PRIRONOR.DaVinci.BusinessLogic.Settings;
using PRIRONOR.DaVinci.Devices.Loadcell.Generated;
using PRIRONOR.DaVinci.Devices.MtRpc.Adjustment;
using PRIRONOR.Spectra.BaseFramework;

namespace PRIRONOR.DaVinci.BusinessLogic.MtSicsServer.CommandActions
{
    public class TareStrategy : ITareStrategy
    {
        private readonly IBasicRemoteWeighingService _weighingService;

        public TareStrategy(IBasicRemoteWeighingService weighingService)
        {
            _weighingService = ParameterHelper.ThrowIfNull(weighingService, "weighingService");
        }

        public virtual void StartTare(Action<AdjustmentState> resultCallback)
        {
            _weighingService.StartTare(resultCallback);
        }

        public virtual void CancelTare()
        {
            // Cancelling a tare is done by calling Clear on the service, not a tare-specific
            // cancel.
            _weighingService.Clear();
        }

        public void ClearTare()
        {
            _weighingService.ClearTare();
        }

        public TareWeightResult GetTare()
        {
            return _weighingService.GetTare();
        }

        public bool TareImmediately()
        {
            return _weighingService.TareImmediately();
        }

        public virtual bool IsTarePossible
        {
            // The base strategy always reports a tare as possible; overrides may return false.
            get { return true; }
        }
    }
}
