/*
 * Converts VolumeUnit values to their display abbreviations and parses those abbreviations back.
 */
namespace PRIRONOR.Sequoia.ValueSystem
{
    using System;
    using System.Globalization;

    public static class VolumeUnitExtension
    {
        public static String Abbreviate(this VolumeUnit volumeUnit)
        {
            switch (volumeUnit)
            {
                case VolumeUnit.CubicMeter:
                    return "m³";
                case VolumeUnit.Liter:
                    return "L";
                case VolumeUnit.MilliLiter:
                    return "mL";
                case VolumeUnit.MicroLiter:
                    return "µL";
                case VolumeUnit.Custom:
                    // ParseUnit has no case for "custom", but the string still comes back as
                    // Custom through its fallback.
                    return "custom";
                default:
                    throw new NotImplementedException(string.Format(NumberFormatInfo.InvariantInfo, "Abbreviate for volume unit '{0}' is not yet implemented.", volumeUnit));
            }
        }

        /// <summary>
        /// Matching is exact and case-sensitive, so "ml" or " mL" are not recognized. Any unmatched
        /// string, including null, yields Custom rather than an error.
        /// </summary>
        public static VolumeUnit ParseUnit(String unit)
        {
            switch (unit)
            {
                case "m³":
                    return VolumeUnit.CubicMeter;
                case "L":
                    return VolumeUnit.Liter;
                case "mL":
                    return VolumeUnit.MilliLiter;
                case "µL":
                    return VolumeUnit.MicroLiter;
            }

            return VolumeUnit.Custom;
        }
    }
}
