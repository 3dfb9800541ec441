/*
 * Maps PressureUnit values to "Pa", "hPa" or "custom" and parses those symbols back. ParseUnit
 * returns Custom for any other string, null included, and Abbreviate throws
 * NotImplementedException for a value it has no case for.
 */
using System;
using System.Globalization;

namespace PRIRONOR.Sequoia.ValueSystem
{ 
    /// <summary>
    /// Extensions for <see cref="PressureUnit"/>.
    /// </summary>
    public static class PressureUnitExtension
    {
        /// <summary>
        /// Abbreviate as string the unit
        /// </summary>
		public static string Abbreviate(this PressureUnit pressureUnit)
        {
            switch (pressureUnit)
            {
                case PressureUnit.Pascal:
                    return "Pa";

                case PressureUnit.HectoPascal:
                    return "hPa";

                // Only Pascal and HectoPascal have ParseUnit cases; "custom" still round-trips to
                // Custom through the fallback.
                case PressureUnit.Custom:
                    return "custom";

                default:
                    throw new NotImplementedException(String.Format(NumberFormatInfo.InvariantInfo, "Abbreviate for temperature unit '{0}' is not yet implemented.", pressureUnit));
            }
        }

        /// <summary>
        /// Parse the abbreviation to <see cref="PressureUnit"/> 
        /// </summary>
		public static PressureUnit ParseUnit(string unit)
		{
			// Matching is case-sensitive, so "PA" or "hpa" yield Custom.
			switch (unit)
			{
				case "Pa":
                    return PressureUnit.Pascal;

				case "hPa":
                    return PressureUnit.HectoPascal;
			}
            return PressureUnit.Custom;
		}
    }
}
