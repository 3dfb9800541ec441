/*
 * Adapts the production adjustment service to the IServiceAdjustmentLauncher interface: Start and
 * Cancel forward to the service and then invoke the caller's optional callbacks synchronously,
 * while NominalLoad reflects whatever adjustment the service currently reports. Method keeps the
 * last method passed to Start.
 */
using System;
using PRIRONOR.DaVinci.BusinessLogic.MtSicsServer.CommandActions.Adjustment;
using PRIRONOR.DaVinci.Devices.Loadcell.Generated;
using PRIRONOR.DaVinci.Devices.MtRpc.Adjustment;
using PRIRONOR.DaVinci.Devices.MtRpc.Weighing;
using PRIRONOR.Spectra.BaseFramework;

namespace PRIRONOR.DaVinci.BusinessLogic.ProductionTerminal.CommandActions
{
    public class ProductionAdjustmentLauncher : IServiceAdjustmentLauncher
    {
        #region Construction

        /// <summary>
        /// Initializes a new instance.
        /// </summary>
        public ProductionAdjustmentLauncher(IProductionAdjustmentService productionAdjustmentService)
        {
            _productionAdjustmentService = ParameterHelper.ThrowIfNull(productionAdjustmentService, "productionAdjustmentService");
        }
        #endregion

        #region IServiceAdjustmentLauncher impl

        public AdjustmentMethod Method { get; private set; }
        public WeightValue NominalLoad
        {
            get
            {
                IAdjustmentInfo currentAdjustment = _productionAdjustmentService.CurrentAdjustment;
                // Null when the service has no current adjustment; the nominalLoad given to Start
                // is not stored by this class.
                return currentAdjustment != null ? currentAdjustment.NominalLoad : null;
            }
        }

        public void Start(AdjustmentMethod method, WeightValue nominalLoad, bool canStartAsInternalAdjustment, Action<bool> startedCallback, Action<AdjustmentResult> resultCallback)
        {
            // Recorded before the service call, so Method changes even when the service refuses to
            // start.
            Method = method;
            // The result callback is handed to the service; this class never invokes it itself,
            // and only the started flag is reported below.
            bool started = _productionAdjustmentService.Start(method, nominalLoad, resultCallback);
            if (startedCallback != null)
            {
                startedCallback(started);
            }
        }

        public void Cancel(Action canceledCallback)
        {
            // The canceled callback runs right after the service's Cancel returns, whatever that
            // call did.
            _productionAdjustmentService.Cancel();
            if (canceledCallback != null)
            {
                canceledCallback();
            }
        }

        #endregion

        #region Fields

        private readonly IProductionAdjustmentService _productionAdjustmentService;

        #endregion
    }
}
