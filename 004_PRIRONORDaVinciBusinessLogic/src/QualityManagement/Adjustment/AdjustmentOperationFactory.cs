/*
 * Builds AdjustmentOperation instances that all receive the same weighing-task facade. Init must
 * be called before Create, since Create hands the stored facade to each new operation. Create is
 * virtual and can be overridden.
 */
using PRIRONOR.DaVinci.BusinessLogic.Methods;
using PRIRONOR.DaVinci.Database;
using PRIRONOR.Spectra.BaseFramework;

namespace PRIRONOR.DaVinci.BusinessLogic.QualityManagement.Adjustment
{
    public class AdjustmentOperationFactory
    {
        private IWeighingTaskApplicationFacade _weighingTaskApplicationFacade;

        public void Init(IWeighingTaskApplicationFacade weighingTaskApplicationFacade)
        {
            // ThrowIfNull rejects a null facade here, at Init, rather than later inside an
            // operation.
            _weighingTaskApplicationFacade = weighingTaskApplicationFacade.ThrowIfNull("weighingTaskApplicationFacade");
        }

        public virtual AdjustmentOperation Create(AdjustmentTrigger trigger, CancelAdjustmentHandler onAdjustmentCancel, System.Action<AdjustmentStopAction> onAdjustmentStop)
        {
            return new AdjustmentOperation(trigger, onAdjustmentCancel, onAdjustmentStop, _weighingTaskApplicationFacade);
        }
    }
}
