/*
 * Maps UnitlessUnit to and from its text form "none".
 */
namespace PRIRONOR.Sequoia.ValueSystem
{
    using System;
    using System.Globalization;

    public static class UnitlessUnitExtension
    {
        public static String Abbreviate(this UnitlessUnit unitlessUnit)
        {
            switch (unitlessUnit)
            {
                case UnitlessUnit.None:
                    return "none";
                default:
                    // Any value other than None throws NotImplementedException.
                    throw new NotImplementedException(string.Format(NumberFormatInfo.InvariantInfo, "Abbreviate for temperature unit '{0}' is not yet implemented.", unitlessUnit));
            }
        }

        public static UnitlessUnit ParseUnit(String unit)
        {
            switch (unit)
            {
                case "none":
                    return UnitlessUnit.None;
            }

            // Reached for every input other than "none", including null, so parsing never fails
            // and always yields None.
            return UnitlessUnit.None;
        }
    }
}
