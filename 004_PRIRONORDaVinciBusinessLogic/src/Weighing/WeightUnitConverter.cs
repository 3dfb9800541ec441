/*
 * Implements IWeightUnitConverter by forwarding each call to the WeightUnit extension methods
 * ConvertTo and GetPrecisionOffset, with no state or logic of its own.
 */
using PRIRONOR.DaVinci.Base.Ioc;
using PRIRONOR.DaVinci.Devices.Loadcell;
using PRIRONOR.DaVinci.Devices.MtRpc.Weighing;
using PRIRONOR.Spectra.BaseFramework.Ioc;

namespace PRIRONOR.DaVinci.BusinessLogic.Weighing
{
    internal class WeightUnitConverter : IWeightUnitConverter
    {
        public decimal? ConvertWeightToAnotherUnit(WeightUnit sourceUnit, WeightUnit targetUnit, decimal? weight, bool round)
        {
            return sourceUnit.ConvertTo(targetUnit, weight, round);
        }

        public int GetPrecisionOffset(WeightUnit unit)
        {
            return unit.GetPrecisionOffset();
        }
    }
}
