/*
 * Converts DensityUnit values to their symbols and back. Abbreviate throws for values without a
 * case, while ParseUnit matches symbols exactly and returns Custom for anything else.
 */
using System;
using System.Globalization;

namespace PRIRONOR.Sequoia.ValueSystem
{
    /// <summary>
    /// Extensions for <see cref="DensityUnit"/>.
    /// </summary>
    public static class DensityUnitExtension
    {
        /// <summary>
        /// Abbreviate as string the unit
        /// </summary>
		public static string Abbreviate(this DensityUnit densityUnit)
		{
			switch (densityUnit)
			{
				case DensityUnit.GramPerCubicCentimeter:
					return "g/cm3";
				
				case DensityUnit.KilogramPerCubicMeter:
					return "kg/m3";
				
                // ParseUnit has no case for "custom", yet this text still parses to Custom through
                // the fallback, so the round trip holds.
                case DensityUnit.Custom:
                    return "custom";
				
				default:
					throw new NotImplementedException(String.Format(NumberFormatInfo.InvariantInfo, "Abbreviate for density unit '{0}' is not yet implemented.", densityUnit));
			}
		}

        /// <summary>
        /// Parse the abbreviation to <see cref="DensityUnit"/> 
        /// </summary>
		public static DensityUnit ParseUnit(string unit)
		{
			// A null string matches no case and also returns Custom.
			switch (unit)
			{
				case "g/cm3" :
					return DensityUnit.GramPerCubicCentimeter;

				case "kg/m3" :
					return DensityUnit.KilogramPerCubicMeter;
			}
			return DensityUnit.Custom;
		}
    }
}
