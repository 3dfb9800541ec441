/*
 * Holds the method and nominal load of one adjustment. The setters are private, so both keep their
 * default values until Initialize sets them.
 */
using PRIRONOR.DaVinci.Devices.MtRpc.Adjustment;
using PRIRONOR.DaVinci.Devices.MtRpc.Weighing;

namespace PRIRONOR.DaVinci.BusinessLogic.ProductionTerminal
{
    internal class AdjustmentInfo : IAdjustmentInfo
    {
        public void Initialize(AdjustmentMethod method, WeightValue nominalLoad)
        {
            Method = method;
            NominalLoad = nominalLoad;
        }

        public AdjustmentMethod Method { get; private set; }
        public WeightValue NominalLoad { get; private set; }
    }
}
