/*
 * Maps unit strings to a liquid custom unit built from a fixed density. Only the exact text of the
 * percent unit yields WeightUnit.Percent and no custom definition. Any other string is treated as
 * Custom1, and its definition is rebuilt from the density and the liquid unit that
 * LiquidUnitStringMapper parses from that string.
 */
using PRIRONOR.DaVinci.BusinessLogic.Methods.Sqc;
using PRIRONOR.DaVinci.Devices.Helpers;
using PRIRONOR.DaVinci.Devices.MtRpc.Weighing;
using PRIRONOR.DaVinci.Devices.Utilities;

namespace PRIRONOR.DaVinci.Gui
{
    public class LiquidWeightUnitStringConverter : IWeightUnitStringConverter
    {
        private readonly ValueWithPrecision _density;
        private readonly LiquidUnit _liquidUnit;
        private readonly string _percentageUnit;

        public LiquidWeightUnitStringConverter(ValueWithPrecision density, LiquidUnit liquidUnit)
        {
            _density = density;
            _liquidUnit = liquidUnit;
            // Cached once so both conversions compare against the same percent string, using
            // ordinal string equality.
            _percentageUnit = WeightUnitStringMapper.GetStringValue(WeightUnit.Percent);
        }

        public WeightUnit ConvertToWeightUnit(string weightUnit)
        {
            if (_percentageUnit == weightUnit)
            {
                return WeightUnit.Percent;
            }

            return WeightUnit.Custom1;
        }

        public CustomUnitDefinition ConvertToCustomUnitDefinition(string weightUnit)
        {
            if (_percentageUnit == weightUnit)
            {
                return null;
            }

            var liquidUnit = LiquidUnitStringMapper.GetLiquidUnit(weightUnit);
            return LiquidUnitCreator.CreateSqcLiquidCustomUnitDefinition(_density, liquidUnit);
        }

        public CustomUnitDefinition InitialCustomUnitDefinition
        {
            get
            {
                // Computed on each read from the constructor's liquid unit, not from any string.
                return LiquidUnitCreator.CreateSqcLiquidCustomUnitDefinition(_density, _liquidUnit);
            }
        }
    }
}
