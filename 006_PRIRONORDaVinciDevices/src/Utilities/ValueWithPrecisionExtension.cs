using PRIRONOR.DaVinci.Devices.MtRpc.Weighing;
using PRIRONOR.DaVinci.Devices.Helpers;
using System;
using PRIRONOR.DaVinci.Devices.Utilities;

namespace PRIRONOR.DaVinci.Devices.Utilities
{
    /// <summary>
    /// Class that holds extension methods for ValueWithPrecision
    /// </summary>
    public static class ValueWithPrecisionExtension
    {
        /// <summary>
        /// Formats the valueWithPrecision and adds the unit to the output string.
        /// </summary>
        /// <param name="valueWithPrecision">The value with precision.</param>
        /// <param name="notDefinedValue">The formatted string in case the value is not defined.</param>
        /// <param name="unit">The unit</param>       
        /// <returns>Formatted value string</returns>
		public static String Format(this ValueWithPrecision valueWithPrecision, String notDefinedValue, String unit)
		{
			// A null value means not defined, so the caller's placeholder is returned as is and no
			// unit is appended to it.
			if(valueWithPrecision == null)
			{
				return notDefinedValue;
			}

			String formattedValue = valueWithPrecision.GetFormattedValue();

			// A null or empty unit gives the bare value with no trailing space.
			if (String.IsNullOrEmpty(unit))
			{
				return formattedValue;
			}

			// The value and unit are joined by one space, for example "12.50" and "g" give "12.50
			// g".
			return Spectra.BaseFramework.StringHelper.Format("{0} {1}", formattedValue, unit);
		}

        /// <summary>
        /// Formats the valueWithPrecision.
        /// </summary>
        /// <param name="valueWithPrecision">The value with precision.</param>
        /// <param name="notDefinedValue">The formatted string in case the value is not defined.</param>
        /// <returns>Formatted value string</returns>
		public static String Format(this ValueWithPrecision valueWithPrecision, String notDefinedValue)
		{
			if (valueWithPrecision == null)
			{
				return notDefinedValue;
			}

			return valueWithPrecision.GetFormattedValue();
		}
    }
}
