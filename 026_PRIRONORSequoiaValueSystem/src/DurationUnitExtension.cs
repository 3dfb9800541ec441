/*
 * Translates Duration_Unit values to short symbols and parses those symbols back. ParseUnit
 * returns Duration_Unit.Custom for any unrecognised or null string, and Abbreviate throws for
 * unhandled values.
 */
using System;
using System.Globalization;

namespace PRIRONOR.Sequoia.ValueSystem
{
	/// <summary>
    /// Extensions for <see cref="Duration_Unit"/>.
	/// </summary>
    public static class DurationUnitExtension
    {
        /// <summary>
        /// Abbreviate as string the unit
        /// </summary>
        public static string Abbreviate(this Duration_Unit durationUnit)
		{
			switch (durationUnit)
			{
				case Duration_Unit.Seconds:
					return "s";
				
				case Duration_Unit.Minutes:
					return "min";
				
				case Duration_Unit.Hours:
					return "h";
				
                // Case order has no effect in a switch. "custom" has no ParseUnit case, but it
                // still parses back to Custom through the fallback.
                case Duration_Unit.Custom:
                    return "custom";
				
				case Duration_Unit.Days:
					return "d";
				
                default:
					throw new NotImplementedException(String.Format(NumberFormatInfo.InvariantInfo, "Abbreviate for duration unit '{0}' is not yet implemented.", durationUnit));
			}
		}

        /// <summary>
        /// Parse the abbreviation to <see cref="Duration_Unit"/> 
        /// </summary>
        public static Duration_Unit ParseUnit(string unit)
		{
			// Matching is exact and case-sensitive: "min" gives Minutes, while "Min" gives Custom.
			switch (unit)
			{
				case "s" :
					return Duration_Unit.Seconds;

				case "min" :
					return Duration_Unit.Minutes;

				case "h" :
					return Duration_Unit.Hours;

				case "d" :
					return Duration_Unit.Days;
			}
            return Duration_Unit.Custom;
		}
    }
}
