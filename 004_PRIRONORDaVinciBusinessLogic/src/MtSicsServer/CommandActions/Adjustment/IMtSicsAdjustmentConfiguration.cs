/*
 * Loads and saves the external adjustment weight definition; saving takes a decimal amount paired
 * with its WeightUnit.
 */
using PRIRONOR.DaVinci.Devices.MtRpc.Weighing;

namespace PRIRONOR.DaVinci.BusinessLogic.MtSicsServer.CommandActions.Adjustment
{
    public interface IMtSicsAdjustmentConfiguration
    {
        AdjustmentWeight LoadExternalAdjustmentWeightDefinition();
        void SaveExternalAdjustmentWeightDefinition(decimal weightToBeUsed, WeightUnit unit);
    }
}
