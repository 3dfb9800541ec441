using PRIRONOR.DaVinci.Devices.Helpers;
using PRIRONOR.DaVinci.Devices.MtRpc.Weighing;
using PRIRONOR.DaVinci.Devices.Utilities;

namespace PRIRONOR.DaVinci.BusinessLogic.Weighing
{
    public static class WeightExtensions
    {
        /// <summary>
        /// A null weight returns notDefinedValue; otherwise the value is rounded to its own
        /// precision and formatted with its unit.
        /// </summary>
        public static string Format(this Weight weight, string notDefinedValue)
        {
            if (weight == null)
            {
                return notDefinedValue;
            }
            var formattedValue = WeightHelper.GetFormattedWeight(weight.Value, weight.Precision);
            var result = WeightHelper.FormatNotMeasuredWeight(formattedValue, weight.Unit, notDefinedValue, weight.CustomUnit);
            return result;
        }

        /// <summary>
        /// Converts a weight to another weight
        /// </summary>
        /// <param name="weight">the original value to convert</param>
        /// <param name="targetUnit">the target unit</param>
        /// <returns>The converted weight</returns>
        public static Weight ConvertToWithSourcePrecision(this Weight weight, WeightUnit targetUnit)
        {
            if (weight == null)
            {
                return null;
            }

            // The trailing true passes the same flag to both ConvertTo overloads used in this
            // file. This overload also carries the source precision into the conversion.
            decimal? value = weight.Unit.ConvertTo(targetUnit,
                weight.Value, weight.Precision, weight.CustomUnit, null, true);
            // The source custom unit definition is kept on the result, which only has meaning if
            // the target unit is Custom1 and uses the same definition.
            Weight result = Weight.Create(value, targetUnit, weight.CustomUnit);
            return result;
        }

        /// <summary>
        /// Converts a weight to another weight
        /// </summary>
        /// <param name="weight">the original value to convert</param>
        /// <param name="targetUnit">The target unit</param>
        /// <param name="targetCustomUnitDefinition">The representation definition for the target unit if it is a custom unit</param>
        /// <returns>The converted weight</returns>
        public static Weight ConvertToWithSourcePrecision(this Weight weight, WeightUnit targetUnit, CustomUnitDefinition targetCustomUnitDefinition)
        {
            if (weight == null)
            {
                return null;
            }

            decimal? value = weight.Unit.ConvertTo(targetUnit,
                weight.Value, weight.Precision, weight.CustomUnit, targetCustomUnitDefinition, true);
            Weight result = Weight.Create(value, targetUnit, targetCustomUnitDefinition);
            return result;
        }

        /// <summary>
        /// Converts a weight to another weight
        /// </summary>
        /// <param name="weight">the original value to convert</param>
        /// <param name="targetUnit">the target unit</param>
        public static Weight ConvertTo(this Weight weight, WeightUnit targetUnit)
        {
            if (weight == null)
            {
                return null;
            }

            decimal? value = weight.Unit.ConvertTo(targetUnit,
                weight.Value, weight.CustomUnit, null, true);
            Weight result = Weight.Create(value, targetUnit, weight.CustomUnit);
            return result;
        }

        /// <summary>
        /// Converts a weight to another weight
        /// </summary>
        /// <param name="weight">the original value to convert</param>
        /// <param name="targetUnit">the target unit</param>
        /// <param name="targetCustomUnitDefinition">The representation definition for the target unit if it is a custom unit</param>
        /// <returns>the converted weight</returns>
        public static Weight ConvertTo(this Weight weight, WeightUnit targetUnit, CustomUnitDefinition targetCustomUnitDefinition)
        {
            if (weight == null)
            {
                return null;
            }

            decimal? value = weight.Unit.ConvertTo(targetUnit,
                weight.Value, weight.CustomUnit, targetCustomUnitDefinition, true);
            Weight result = Weight.Create(value, targetUnit, targetCustomUnitDefinition);
            return result;
        }
        
        /// <summary>
        /// Returns the converted Weight typed as its base ValueWithPrecision; a null weight gives
        /// null.
        /// </summary>
        public static ValueWithPrecision ConvertToValueWithPrecision(this Weight weight, WeightUnit targetUnit, CustomUnitDefinition customUnit)
        {
            return ConvertTo(weight, targetUnit, customUnit);
        }

        public static Weight ConvertToWeight(this ValueWithPrecision valueWithPrecision, WeightUnit unit, CustomUnitDefinition customUnit)
        {
            if (valueWithPrecision == null)
            {
                return null;
            }

            var weight = valueWithPrecision as Weight;
            if (weight != null)
            {
                // Returns the same instance, not a copy, when the unit already matches. For
                // Custom1 the definitions must also be equal; this assumes the weight has a
                // non-null CustomUnit.
                if (weight.Unit == unit && (unit != WeightUnit.Custom1 || weight.CustomUnit.Equals(customUnit)))
                {
                    return weight;
                }
                return weight.ConvertTo(unit, customUnit);
            }
            // A plain ValueWithPrecision carries no unit, so its value is taken to be in the
            // requested unit as is, with no conversion.
            return Weight.Create(valueWithPrecision.Value, valueWithPrecision.Precision, unit, customUnit);
        }
    }
}
