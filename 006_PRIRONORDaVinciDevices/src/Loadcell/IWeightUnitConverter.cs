/*
 * Declares conversion of a nullable decimal weight between two units, with optional rounding, and
 * a per-unit precision offset.
 */
using PRIRONOR.DaVinci.Devices.MtRpc.Weighing;
using System.Diagnostics.CodeAnalysis;

namespace PRIRONOR.DaVinci.Devices.Loadcell
{
   public interface IWeightUnitConverter
   {
      decimal? ConvertWeightToAnotherUnit(WeightUnit sourceUnit, WeightUnit targetUnit, decimal? weight, bool round);

      int GetPrecisionOffset(WeightUnit unit);
   }
}
