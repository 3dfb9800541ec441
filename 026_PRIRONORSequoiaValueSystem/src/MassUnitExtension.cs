/*
 * Provides the symbol for each handled MassUnit and the reverse lookup from symbol to unit. The
 * two switches mirror each other: each of the 25 non-custom symbols that Abbreviate returns has a
 * matching case in ParseUnit. So ParseUnit(u.Abbreviate()) gives back u for every handled unit,
 * and "custom" returns Custom through the fallback. Adding a unit means adding a case to both
 * switches.
 */
using System;
using System.Globalization;

namespace PRIRONOR.Sequoia.ValueSystem
{
    /// <summary>
    /// Extensions for <see cref="MassUnit"/>.
    /// </summary>
    public static class MassUnitExtension
    {
        /// <summary>
        /// Get the abbreviation of the <see cref="MassUnit" />.
        /// </summary>
        /// <param name="massUnit">The <see cref="MassUnit"/>.</param>
        /// <returns>The abbreviation.</returns>
        public static string Abbreviate(this MassUnit massUnit)
        {
            switch (massUnit)
            {
                case MassUnit.Gram:
                    return "g";
                
                case MassUnit.Kilogram:
                    return "kg";

                case MassUnit.Ton:
                    return "t";

                case MassUnit.Milligram:
                    return "mg";

                // Uses the µ character; ParseUnit matches only that exact character, so "ug"
                // parses to Custom.
                case MassUnit.Microgram:
                    return "µg";

                case MassUnit.Nanogram:
                    return "ng";

                case MassUnit.Carat:
                    return "ct";

                case MassUnit.PoundAvdp:
                    return "lb";

                case MassUnit.OunceAvdp:
                    return "oz";

                case MassUnit.OunceTroy:
                    return "ozt";

                // Grain's symbol is uppercase "GN"; because matching is case-sensitive, "gn"
                // parses to Custom.
                case MassUnit.Grain:
                    return "GN";

                case MassUnit.Pennyweight:
                    return "dwt";

                case MassUnit.Momme:
                    return "mom";

                case MassUnit.Mesghal:
                    return "msg";

                case MassUnit.TaelHongkong:
                    return "tlh";

				case MassUnit.TaelSingapore:
					return "tls";

				case MassUnit.TaelTaiwan:
					return "tlt";

                case MassUnit.Tola:
                    return "tola";

				case MassUnit.Baht:
					return "baht";

                case MassUnit.TroyPound:
                    return "lbt";

                // Multi-word symbols contain a single space. ParseUnit does no trimming or space
                // normalisation, so "sh  tn" or "shtn" parse to Custom.
                case MassUnit.ShortTonne:
                    return "sh tn";

                case MassUnit.LongTonne:
                    return "long tn";

                case MassUnit.Quintal:
                    return "q";

                case MassUnit.Slug:
                    return "slug";

                // Fluid ounce is listed among the mass units with the symbol "fl oz"; ParseUnit
                // maps that exact text back to Fluidounce.
                case MassUnit.Fluidounce:
                    return "fl oz";

                // Custom has a symbol here, so Abbreviate does not throw for it. ParseUnit has no
                // "custom" case and relies on its fallback instead.
                case MassUnit.Custom:
                    return "custom";

                default:
                    // Reached for any MassUnit value without a case, for example an integer cast
                    // to the enum; the message uses invariant formatting.
                    throw new NotImplementedException(String.Format(NumberFormatInfo.InvariantInfo, "Abbreviate for mass unit '{0}' is not yet implemented.", massUnit));
            }
        }

        /// <summary>
        /// Parse the abbreviation to <see cref="MassUnit"/>.
        /// </summary>
        /// <param name="unit">The abbreviation.</param>
        /// <returns>The corresponding <see cref="MassUnit"/>.</returns>
        public static MassUnit ParseUnit(string unit)
        {
            // A null string matches no case and falls through to Custom instead of throwing.
            switch (unit)
            {
                case "g":
                    return MassUnit.Gram;

                case "kg":
                    return MassUnit.Kilogram;

                case "t":
                    return MassUnit.Ton;

                case "mg":
                    return MassUnit.Milligram;

                case "µg":
                    return MassUnit.Microgram;

                case "ng":
                    return MassUnit.Nanogram;

                case "ct":
                    return MassUnit.Carat;

                case "lb":
                    return MassUnit.PoundAvdp;

                case "oz":
                    return MassUnit.OunceAvdp;

                case "ozt":
                    return MassUnit.OunceTroy;

                case "GN":
                    return MassUnit.Grain;

                case "dwt":
                    return MassUnit.Pennyweight;

                case "mom":
                    return MassUnit.Momme;

                case "msg":
                    return MassUnit.Mesghal;

                case "tlh":
                    return MassUnit.TaelHongkong;

                case "tls":
                    return MassUnit.TaelSingapore;

                case "tlt":
                    return MassUnit.TaelTaiwan;

                case "tola":
                    return MassUnit.Tola;

				case "baht":
					return MassUnit.Baht;

                case "lbt":
                    return MassUnit.TroyPound;

                case "sh tn":
                    return MassUnit.ShortTonne;

                case "long tn":
                    return MassUnit.LongTonne;

                case "q":
                    return MassUnit.Quintal;

                case "slug":
                    return MassUnit.Slug;

                case "fl oz":
                    return MassUnit.Fluidounce;
            }
            // Any unrecognised symbol, including "custom", ends here as MassUnit.Custom.
            return MassUnit.Custom;
        }
    }
}
