using System;
using System.Globalization;

namespace PRIRONOR.Sequoia.ValueSystem
{
    /// <summary>
    /// Extensions for <see cref="ConductivityUnit"/>.
    /// </summary>
    public static class ConductivityUnitExtension
    {
        /// <summary>
        /// Abbreviate as string the unit
        /// </summary>
        public static string Abbreviate(this ConductivityUnit conductivityUnit)
        {
            switch (conductivityUnit)
            {
                case ConductivityUnit.MicroSiemensPerCentimeter:
                    return "µS/cm";

                case ConductivityUnit.Custom:
                    return "custom";

                default:
                    throw new NotImplementedException(String.Format(NumberFormatInfo.InvariantInfo, "Abbreviate for conductivity unit '{0}' is not yet implemented.", conductivityUnit));
            }
        }

        /// <summary>
        /// Parse the abbreviation to <see cref="ConductivityUnit"/>; an unknown abbreviation gives Custom.
        /// </summary>
        public static ConductivityUnit ParseUnit(string unit)
        {
            return unit == "µS/cm" ? ConductivityUnit.MicroSiemensPerCentimeter : ConductivityUnit.Custom;
        }
    }
}
