using PRIRONOR.DaVinci.Base.Helpers;
using PRIRONOR.DaVinci.BusinessLogic.Weighing;
using PRIRONOR.DaVinci.Devices.Helpers;
using PRIRONOR.DaVinci.Devices.MtRpc.Weighing;
using PRIRONOR.DaVinci.Devices.Utilities;
using PRIRONOR.Spectra.BaseFramework;

namespace PRIRONOR.DaVinci.BusinessLogic.Methods.Sqc.Helper
{
    /// <summary>
    /// Provides helper methods regarding <see cref="Weight"/>.
    /// </summary>
    public static class SqcWeightHelper
    {        
        /// <summary>
        /// Calculates the net weight excluding the packaging tare.
        /// </summary>
        /// <param name="netWeight">The net weight.</param>
        /// <param name="targetUnit">The target unit.</param>
        /// <param name="customUnitDefinition">The custom unit definition.</param>
        /// <param name="packageTare">The packaging tare.</param>
        /// <returns>The net weight without packaging tare.</returns>
        public static Weight CalculateNetExcludingPackagingTare(this Weight netWeight, WeightUnit targetUnit,
            CustomUnitDefinition customUnitDefinition, Weight packageTare)
        {
            // create a new weight that has the package tare subtracted for the conditions below
            if (netWeight == null)
            {
                // A null net weight yields null rather than throwing, so callers must handle a
                // missing result.
                return null;
            }

            Weight subtractTare;

            if (packageTare == null)
            {
                // Conversion to grams is not required when we have no packaging tare,
                // because the readability of any weighing unit definition in the device
                // is equal to or greater than the grams.
                // Therefore no information would be lost at this point.
                // D640-3926
                if (targetUnit != WeightUnit.Custom1)
                {
                    // Returned as is, without conversion or rounding, since nothing was subtracted
                    // and the unit is not custom.
                    return netWeight;
                }
                
                // Custom units still go through the shared conversion below, even with nothing
                // subtracted.
                subtractTare = netWeight;
            }
            else
            {
                // convert both weight to gram
                Weight netConverted = netWeight.ConvertTo(WeightUnit.Gram);

                decimal netConvertedValue = netConverted.Value;

                // The gram precision of the net weight drives both the tare rounding and the
                // difference, so the result never claims more digits than the net reading.
                int precision = netConverted.Precision;

                Weight packageTareConverted = packageTare.ConvertTo(WeightUnit.Gram);

                // Round packageTare value up to the precision of net, 
                decimal packageTareConvertedValueAdjustedToPrecision =
                    NumberHelper.EnsurePrecision(packageTareConverted.Value, precision);

                // Can be negative or zero when the tare exceeds or equals the net weight; nothing
                // here prevents that.
                decimal subtractTareValue = netConvertedValue - packageTareConvertedValueAdjustedToPrecision;

                subtractTare = Weight.Create(subtractTareValue, precision, WeightUnit.Gram);
            }

            // Custom units keep the unrounded converted value instead of being re-created with the
            // net precision.
            if (targetUnit == WeightUnit.Custom1)
            {
                // Unrounded here
                Weight weightInTargetUnit = subtractTare.ConvertTo(targetUnit, customUnitDefinition);

                return weightInTargetUnit;
            }

            Weight customizedWeightInTargetUnit = subtractTare.ConvertTo(targetUnit, customUnitDefinition);
            // For standard units the result is re-created at the original net precision, so the
            // gram-based subtraction does not change the displayed digits.
            return Weight.Create(customizedWeightInTargetUnit.Value,
                netWeight.Precision, targetUnit, customUnitDefinition);
        }       
    }
}
