/*
 * Maps each CustomUnit value to a display symbol and maps symbols back to units. The static
 * constructor fills a unit-to-symbol dictionary once. It then builds the symbol-to-unit dictionary
 * by inverting the first one and adds one extra spelling. After that, Abbreviate and ParseUnit
 * only read these two dictionaries. Abbreviate throws for a unit with no entry, while ParseUnit
 * returns CustomUnit.Custom for any unknown non-null string.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using PRIRONOR.Sequoia.Validation;

namespace PRIRONOR.Sequoia.ValueSystem
{
    /// <summary>
    /// Extension class for <see cref="CustomUnit"/>
    /// </summary>
	public static class CustomUnitExtension
	{
        #region Static instances

        /// <summary>
        /// <see cref="CustomUnit"/> to abbreviation map.
        /// </summary>
        private static Dictionary<CustomUnit, string> abbreviationsOfUnits;

        /// <summary>
        /// Abbreviation to <see cref="CustomUnit"/> map.
        /// </summary>
        private static Dictionary<string, CustomUnit>  unitsOfAbbreviations;

	    /// <summary>
        /// Initializes the <see cref="CustomUnitExtension"/> class.
        /// </summary>
	    static CustomUnitExtension()
        {
            // Entries are written with the indexer, so listing a unit twice would not fail; the
            // later symbol would silently replace the earlier one. Each symbol must also be
            // distinct, because the reverse map built below uses the symbols as its keys.
            CustomUnitExtension.abbreviationsOfUnits = new Dictionary<CustomUnit, string>();
            CustomUnitExtension.abbreviationsOfUnits[CustomUnit.Absorbance] = "A";
            CustomUnitExtension.abbreviationsOfUnits[CustomUnit.AbsorbancePerML] = "A/mL";
            CustomUnitExtension.abbreviationsOfUnits[CustomUnit.AbsorbancePerSquareML] = "A/mL²";
            // The Δt symbols keep the Greek delta character, and ParseUnit compares strings
            // exactly, so input must use that same character to match.
            CustomUnitExtension.abbreviationsOfUnits[CustomUnit.CelsiusPerDeltaTime] = "°C/Δt";
            CustomUnitExtension.abbreviationsOfUnits[CustomUnit.CelsiusPerML] = "°C/mL";
            CustomUnitExtension.abbreviationsOfUnits[CustomUnit.CelsiusPerSquareML] = "°C/mL²";
            CustomUnitExtension.abbreviationsOfUnits[CustomUnit.FahrenheitPerDeltaTime] = "°F/Δt";
            CustomUnitExtension.abbreviationsOfUnits[CustomUnit.FahrenheitPerML] = "°F/mL";
            CustomUnitExtension.abbreviationsOfUnits[CustomUnit.FahrenheitPerSquareML] = "°F/mL²";
            CustomUnitExtension.abbreviationsOfUnits[CustomUnit.gPerKg] = "g/kg";
            CustomUnitExtension.abbreviationsOfUnits[CustomUnit.gPerL] = "g/L";
            CustomUnitExtension.abbreviationsOfUnits[CustomUnit.gPerML] = "g/mL";
            CustomUnitExtension.abbreviationsOfUnits[CustomUnit.gPerMol] = "g/mol";
            CustomUnitExtension.abbreviationsOfUnits[CustomUnit.gPerPiece] = "g/Piece";
            CustomUnitExtension.abbreviationsOfUnits[CustomUnit.KelvinPerDeltaTime] = "K/Δt";
            CustomUnitExtension.abbreviationsOfUnits[CustomUnit.KelvinPerML] = "K/mL";
            CustomUnitExtension.abbreviationsOfUnits[CustomUnit.KelvinPerSquareML] = "K/mL²";
            CustomUnitExtension.abbreviationsOfUnits[CustomUnit.mC] = "mC";
            CustomUnitExtension.abbreviationsOfUnits[CustomUnit.mgPerG] = "mg/g";
            CustomUnitExtension.abbreviationsOfUnits[CustomUnit.mgPerKg] = "mg/kg";
            CustomUnitExtension.abbreviationsOfUnits[CustomUnit.mgPerL] = "mg/L";
            CustomUnitExtension.abbreviationsOfUnits[CustomUnit.mgPerMin] = "mg/min";
            CustomUnitExtension.abbreviationsOfUnits[CustomUnit.mgPerML] = "mg/mL";
            CustomUnitExtension.abbreviationsOfUnits[CustomUnit.mgPerPiece] = "mg/Piece";
            CustomUnitExtension.abbreviationsOfUnits[CustomUnit.mLPerDeltaTime] = "mL/Δt";
            CustomUnitExtension.abbreviationsOfUnits[CustomUnit.mLPerMin] = "mL/min";
            CustomUnitExtension.abbreviationsOfUnits[CustomUnit.molPerL] = "mol/L";
            CustomUnitExtension.abbreviationsOfUnits[CustomUnit.mmol] = "mmol";
            CustomUnitExtension.abbreviationsOfUnits[CustomUnit.molPerKg] = "mol/kg";
            CustomUnitExtension.abbreviationsOfUnits[CustomUnit.mmolPerL] = "mmol/L";
            // The parenthesised form "mmol/(L*pH)" is the only spelling ParseUnit accepts for this
            // unit; "mmol/L/pH" would come back as Custom.
            CustomUnitExtension.abbreviationsOfUnits[CustomUnit.mmolPerLPerPH] = "mmol/(L*pH)";
            // Lookups use the default case-sensitive string comparison, so this unit parses only
            // from "mmol/Min" with a capital M; "mmol/min" yields Custom.
            CustomUnitExtension.abbreviationsOfUnits[CustomUnit.mmolPerMin] = "mmol/Min";
            CustomUnitExtension.abbreviationsOfUnits[CustomUnit.mS] = "mS";
            CustomUnitExtension.abbreviationsOfUnits[CustomUnit.mSPerCm] = "mS/Cm";
            CustomUnitExtension.abbreviationsOfUnits[CustomUnit.mSPerCmPerML] = "mS/Cm/mL";
            CustomUnitExtension.abbreviationsOfUnits[CustomUnit.mSPerCmPerSquareML] = "mS/Cm/mL²";
            CustomUnitExtension.abbreviationsOfUnits[CustomUnit.mSPerDeltaTime] = "mS/Δt";
            CustomUnitExtension.abbreviationsOfUnits[CustomUnit.mSPerML] = "mS/mL";
            CustomUnitExtension.abbreviationsOfUnits[CustomUnit.mSPerSquareML] = "mS/mL²";
            CustomUnitExtension.abbreviationsOfUnits[CustomUnit.mV] = "mV";
            CustomUnitExtension.abbreviationsOfUnits[CustomUnit.mVPer30s] = "mV/30s";
            CustomUnitExtension.abbreviationsOfUnits[CustomUnit.mVPerDeltaTime] = "mV/Δt";
            CustomUnitExtension.abbreviationsOfUnits[CustomUnit.mVPerGPerKg] = "mV/g/kg";
            CustomUnitExtension.abbreviationsOfUnits[CustomUnit.mVPerGPerL] = "mV/g/L";
            CustomUnitExtension.abbreviationsOfUnits[CustomUnit.mVPerMgPerKg] = "mV/mg/kg";
            CustomUnitExtension.abbreviationsOfUnits[CustomUnit.mVPerMgPerL] = "mV/mg/L";
            CustomUnitExtension.abbreviationsOfUnits[CustomUnit.mVPerML] = "mV/mL";
            CustomUnitExtension.abbreviationsOfUnits[CustomUnit.mVPerMmolPerL] = "mV/mmol/L";
            CustomUnitExtension.abbreviationsOfUnits[CustomUnit.mVPerMolPerL] = "mV/mol/L";
            // This symbol has a slash before T, while PercentT on its own is "%T"; "mV/%T" is
            // therefore not a key and parses to Custom.
            CustomUnitExtension.abbreviationsOfUnits[CustomUnit.mVPerPercentT] = "mV/%/T";
            CustomUnitExtension.abbreviationsOfUnits[CustomUnit.mVPerPH] = "mV/pH";
            CustomUnitExtension.abbreviationsOfUnits[CustomUnit.mVPerPM] = "mV/pm";
            CustomUnitExtension.abbreviationsOfUnits[CustomUnit.mVPerPpm] = "mV/ppm";
            CustomUnitExtension.abbreviationsOfUnits[CustomUnit.mVPerPX] = "mV/px";
            CustomUnitExtension.abbreviationsOfUnits[CustomUnit.mVPerSquareML] = "mV/mL²";
            CustomUnitExtension.abbreviationsOfUnits[CustomUnit.nm] = "nm";
            CustomUnitExtension.abbreviationsOfUnits[CustomUnit.Percentage] = "%";
            CustomUnitExtension.abbreviationsOfUnits[CustomUnit.PercentPerCelsius] = "%/°C";
            CustomUnitExtension.abbreviationsOfUnits[CustomUnit.PercentPerFahrenheit] = "%/°F";
            CustomUnitExtension.abbreviationsOfUnits[CustomUnit.PercentPerKelvin] = "%/K";
            CustomUnitExtension.abbreviationsOfUnits[CustomUnit.PercentT] = "%T";
            CustomUnitExtension.abbreviationsOfUnits[CustomUnit.PercentTPerML] = "%T/mL";
            CustomUnitExtension.abbreviationsOfUnits[CustomUnit.PercentTPerSquareML] = "%T/mL²";
            // This symbol is the literal text "perCm" rather than a "1/Cm" form; only that exact
            // text parses back to CustomUnit.perCm.
            CustomUnitExtension.abbreviationsOfUnits[CustomUnit.perCm] = "perCm";
            CustomUnitExtension.abbreviationsOfUnits[CustomUnit.pH] = "pH";
            CustomUnitExtension.abbreviationsOfUnits[CustomUnit.pHPerML] = "pH/mL";
            CustomUnitExtension.abbreviationsOfUnits[CustomUnit.pHPerSquareML] = "pH/mL²";
            CustomUnitExtension.abbreviationsOfUnits[CustomUnit.Piece] = "Piece";
            CustomUnitExtension.abbreviationsOfUnits[CustomUnit.pMPerML] = "pm/mL";
            CustomUnitExtension.abbreviationsOfUnits[CustomUnit.pMPerSquareML] = "pm/mL²";
            CustomUnitExtension.abbreviationsOfUnits[CustomUnit.ppm] = "ppm";
            CustomUnitExtension.abbreviationsOfUnits[CustomUnit.ppmPerML] = "ppm/mL";
            CustomUnitExtension.abbreviationsOfUnits[CustomUnit.ppmPerSquareML] = "ppm/mL²";
            CustomUnitExtension.abbreviationsOfUnits[CustomUnit.pM] = "pm";
            CustomUnitExtension.abbreviationsOfUnits[CustomUnit.pX] = "pX";
            CustomUnitExtension.abbreviationsOfUnits[CustomUnit.pXPerML] = "pX/mL";
            CustomUnitExtension.abbreviationsOfUnits[CustomUnit.pXPerSquareML] = "pX/mL²";
            // Micro units use the µ character; a plain "u" spelling such as "uA" is not a key and
            // parses to Custom.
            CustomUnitExtension.abbreviationsOfUnits[CustomUnit.uA] = "µA";
            CustomUnitExtension.abbreviationsOfUnits[CustomUnit.uAPerDeltaTime] = "µA/Δt";
            CustomUnitExtension.abbreviationsOfUnits[CustomUnit.uAPerML] = "µA/mL";
            CustomUnitExtension.abbreviationsOfUnits[CustomUnit.uAPerSquareML] = "µA/mL²";
            CustomUnitExtension.abbreviationsOfUnits[CustomUnit.ugPerMin] = "µg/min";
            CustomUnitExtension.abbreviationsOfUnits[CustomUnit.uLPerMin] = "µL/min";
            CustomUnitExtension.abbreviationsOfUnits[CustomUnit.uS] = "µS";
            CustomUnitExtension.abbreviationsOfUnits[CustomUnit.uSPerCm] = "µS/Cm";
            CustomUnitExtension.abbreviationsOfUnits[CustomUnit.uSPerCmPerML] = "µS/Cm/mL";
            CustomUnitExtension.abbreviationsOfUnits[CustomUnit.uSPerCmPerSquareML] = "µS/Cm/mL²";
            CustomUnitExtension.abbreviationsOfUnits[CustomUnit.uSPerDeltaTime] = "µS/Δt";
            // This symbol starts with a plain "u" while its neighbours use "µ"; ParseUnit also
            // accepts it spelled with "µ".
            CustomUnitExtension.abbreviationsOfUnits[CustomUnit.uSPerML] = "uS/mL";
            CustomUnitExtension.abbreviationsOfUnits[CustomUnit.uSPerSquareML] = "µS/mL²";
            // The squared-unit entries use the superscript ² character, so spellings such as
            // "A^2/mL^2" or "A2/mL2" do not match any key.
            CustomUnitExtension.abbreviationsOfUnits[CustomUnit.SquareAbsorbancePerSquareML] = "A²/mL²" ;
            CustomUnitExtension.abbreviationsOfUnits[CustomUnit.SquarePercentTPerSquareML] = "%²/mL²" ;
            CustomUnitExtension.abbreviationsOfUnits[CustomUnit.SquarePHPerSquareML] = "pH²/mL²" ;
            CustomUnitExtension.abbreviationsOfUnits[CustomUnit.SquarePMPerSquareML] = "pm²/mL²" ;
            CustomUnitExtension.abbreviationsOfUnits[CustomUnit.SquarePpmPerSquareML] = "ppm²/mL²" ;
            // This symbol uses lowercase "ms", unlike the "mS" in the non-squared entries. Because
            // matching is case-sensitive, "mS²/mL²" does not parse to this unit.
            CustomUnitExtension.abbreviationsOfUnits[CustomUnit.SquareMSPerSquareML] = "ms²/mL²" ;
            CustomUnitExtension.abbreviationsOfUnits[CustomUnit.SquareMSPerCmPerSquareML] = "ms²/Cm/mL²" ;
            CustomUnitExtension.abbreviationsOfUnits[CustomUnit.SquareMVPerSquareML] = "mV²/mL²" ;
            CustomUnitExtension.abbreviationsOfUnits[CustomUnit.SquareUAPerSquareML] = "µA²/mL²" ;
            CustomUnitExtension.abbreviationsOfUnits[CustomUnit.SquareUSPerSquareML] = "µS²/mL²" ;
            CustomUnitExtension.abbreviationsOfUnits[CustomUnit.SquareUSPerCmPerSquareML] = "µS²/Cm/mL²" ;
            CustomUnitExtension.abbreviationsOfUnits[CustomUnit.SquareCelsiusPerSquareML] = "°C²/mL²" ;
            CustomUnitExtension.abbreviationsOfUnits[CustomUnit.SquareFahrenheitPerSquareML] = "°F²/mL²" ;
            CustomUnitExtension.abbreviationsOfUnits[CustomUnit.SquareKelvinPerSquareML] = "K²/mL²";
            CustomUnitExtension.abbreviationsOfUnits[CustomUnit.mm] = "mm";
            CustomUnitExtension.abbreviationsOfUnits[CustomUnit.mPascalSecond] = "mPa*s";
            // Giving Custom the symbol "Custom" lets Abbreviate return text for the fallback unit
            // instead of throwing. It also makes ParseUnit("Custom") resolve through the map
            // rather than through the fallback.
            CustomUnitExtension.abbreviationsOfUnits[CustomUnit.Custom] = "Custom";

            // The reverse map is derived from the forward map, so any unit added above becomes
            // parsable automatically. For example, after the loop "g/L" maps to gPerL.
            CustomUnitExtension.unitsOfAbbreviations = new Dictionary<string, CustomUnit>();
            foreach (var unit in CustomUnitExtension.abbreviationsOfUnits)
            {
                // If two units ever shared a symbol, this indexer write would keep only one of
                // them. The other unit would then be unreachable through ParseUnit, with no error
                // raised.
                CustomUnitExtension.unitsOfAbbreviations[unit.Value] = unit.Key;
            }
            // The extra key works in one direction only: ParseUnit("µS/mL") gives uSPerML, but
            // Abbreviate(uSPerML) returns "uS/mL". Parsing and then abbreviating therefore changes
            // the text.
            CustomUnitExtension.unitsOfAbbreviations["µS/mL"] = CustomUnit.uSPerML;
        }

	    #endregion
	    #region Methods
        /// <summary>
        /// Abbreviates the specified <see cref="CustomUnit"/>.
        /// </summary>
        /// <param name="customUnit">The <see cref="CustomUnit"/>.</param>
        /// <returns>
        /// Abbreviation of the unit.
        /// </returns>
        public static String Abbreviate(this CustomUnit customUnit)
        {
            String abbreviation;
            // TryGetValue avoids a KeyNotFoundException. A value with no entry, such as an integer
            // cast to CustomUnit that matches no key, reaches the throw below.
            if (!CustomUnitExtension.abbreviationsOfUnits.TryGetValue(customUnit, out abbreviation))
            {
                // The message is built with invariant formatting. It names the unit through the
                // enum's ToString, which gives the member name, or the bare number for an unnamed
                // value.
                throw new NotImplementedException(String.Format(NumberFormatInfo.InvariantInfo, "Abbreviate for custom unit '{0}' is not yet implemented.", customUnit));
            }
            return abbreviation;
        }

	    /// <summary>
	    /// Parses the specified abbreviation to to get the appropriate <see cref="CustomUnit"/>.
	    /// </summary>
	    /// <param name="unit">The abbreviation.</param>
	    /// <returns>
	    /// The corresponding <see cref="CustomUnit"/>.
	    /// </returns>
	    public static CustomUnit ParseUnit(String unit)
        {
            CustomUnit customUnit;
            // Dictionary lookup rejects a null key with ArgumentNullException. So, unlike the
            // switch-based ParseUnit methods of DensityUnitExtension and the others, this method
            // does not map null to Custom.
            if (!CustomUnitExtension.unitsOfAbbreviations.TryGetValue(unit, out customUnit)) {
                // Any unrecognised non-null string becomes Custom, so callers cannot tell an
                // unknown symbol apart from the explicit "Custom" text.
                customUnit = CustomUnit.Custom;
            }
            return customUnit;
        }
        
		#endregion
	}
}
