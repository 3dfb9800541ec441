using System;
using System.Collections.Generic;
using PRIRONOR.DaVinci.Devices.Helpers;
using PRIRONOR.DaVinci.Devices.MtRpc.Weighing;
using PRIRONOR.Spectra.BaseFramework;
using System.Diagnostics.CodeAnalysis;

namespace PRIRONOR.DaVinci.Devices.Utilities
{
    /// <summary>
    /// A class for handling weight unit conversions between
    /// the WeightUnit enumeration and string representations.
    /// </summary>
    public static class WeightUnitStringMapper
    {
        private const String AsciiMicrogram = "ug";
        #region Private Static Variables
        private static readonly List<String> WeightUnitStringList = new List<String>();
        private static readonly List<WeightUnit> WeightUnitList = new List<WeightUnit>();
        private static readonly Dictionary<WeightUnit, String> WeightUnitToStringMap = new Dictionary<WeightUnit, String>();
        private static readonly Dictionary<String, WeightUnit> StringToWeightUnitMap = new Dictionary<String, WeightUnit>();
        #endregion

        #region Construction

        [SuppressMessage("Microsoft.Performance", "CA1810:InitializeReferenceTypeStaticFieldsInline")]
        static WeightUnitStringMapper()
        {
            WeightUnitToStringMap.Add(WeightUnit.Gram, "g");
            WeightUnitToStringMap.Add(WeightUnit.Kilogram, "kg");
            WeightUnitToStringMap.Add(WeightUnit.Ton, "t");
            WeightUnitToStringMap.Add(WeightUnit.Milligram, "mg");
            WeightUnitToStringMap.Add(WeightUnit.Microgram, "µg");
            WeightUnitToStringMap.Add(WeightUnit.Carat, "ct");
            WeightUnitToStringMap.Add(WeightUnit.Newton, "N");
            WeightUnitToStringMap.Add(WeightUnit.Pound, "lb");
            WeightUnitToStringMap.Add(WeightUnit.Ounce, "oz");
            WeightUnitToStringMap.Add(WeightUnit.TroyOunce, "ozt");
            WeightUnitToStringMap.Add(WeightUnit.Grain, "GN");
            WeightUnitToStringMap.Add(WeightUnit.Pennyweight, "dwt");
            WeightUnitToStringMap.Add(WeightUnit.Momme, "mom");
            WeightUnitToStringMap.Add(WeightUnit.Mesghal, "msg");
            WeightUnitToStringMap.Add(WeightUnit.HongKongTael, "tlh");
            WeightUnitToStringMap.Add(WeightUnit.SingaporeTael, "tls");
            WeightUnitToStringMap.Add(WeightUnit.TaiwanTael, "tlt");
            WeightUnitToStringMap.Add(WeightUnit.Tical, "tcl");
            WeightUnitToStringMap.Add(WeightUnit.Tola, "tola");
            WeightUnitToStringMap.Add(WeightUnit.Baht, "baht");
            WeightUnitToStringMap.Add(WeightUnit.PoundOunce, "lb:oz");
            // None maps to the empty string, so an empty input to GetWeightUnit(String) resolves
            // to None through the reverse map.
            WeightUnitToStringMap.Add(WeightUnit.None, String.Empty);
            WeightUnitToStringMap.Add(WeightUnit.Percent, "%");
            WeightUnitToStringMap.Add(WeightUnit.Custom1, "custom1");
            WeightUnitToStringMap.Add(WeightUnit.Custom2, "custom2");
            WeightUnitToStringMap.Add(WeightUnit.Currency1, "currency1");
            WeightUnitToStringMap.Add(WeightUnit.Currency2, "currency2");


            foreach (KeyValuePair<WeightUnit, String> kvp in WeightUnitToStringMap)
            {
                // Add throws on a duplicate key, so two units mapped to the same text would make
                // the static constructor fail and the whole type unusable.
                StringToWeightUnitMap.Add(kvp.Value, kvp.Key);
            }

            // "ug" is only a parsing alias for Microgram; GetStringValue still returns "µg", and
            // only the ASCII getters return "ug".
            StringToWeightUnitMap.Add(AsciiMicrogram, WeightUnit.Microgram);

            // Both lists are filled in the same loop, so position i in WeightUnitStrings is the
            // text of position i in WeightUnits; the "ug" alias is not in either list.
            foreach (WeightUnit unit in WeightUnitToStringMap.Keys)
            {
                WeightUnitList.Add(unit);
                WeightUnitStringList.Add(WeightUnitToStringMap[unit]);
            }
        }
        #endregion

        #region Public Properties
        /// <summary>
        /// A read only list of all the weight units. All weight units will be visible
        /// in this list regardless of the weighing scale profile set.
        /// </summary>
        public static IEnumerable<String> WeightUnitStrings
        {
            get
            {
                return WeightUnitStringList;
            }
        }

        /// <summary>
        /// A read only list of all the weight units. All weight units will be visible
        /// in this list regardless of the weighing scale profile set.
        /// </summary>
        public static IEnumerable<WeightUnit> WeightUnits
        {
            get
            {
                return WeightUnitList;
            }
        }
        #endregion

        #region Public Method

        /// <summary>
        /// This method returns a string given a WeightUnit.
        /// </summary>
        /// <param name="unit">The input weight unit.</param>
        /// <returns>The equivalent string or an empty string if the parameter provided
        /// was WeightUnit.None</returns>
        public static String GetStringValue(this WeightUnit unit)
        {
            String retVal;
            if (WeightUnitToStringMap.TryGetValue(unit, out retVal))
            {
                return retVal;
            }

            // Units missing from the map give an empty string, the same result as None.
            return String.Empty;
        }

        /// <summary>
        /// This method returns a string representation of an Ascii unit value given a WeightUnit.
        /// </summary>
        /// <param name="unit">The input weight unit.</param>
        /// <returns>The equivalent string or an empty string if the parameter provided
        /// was WeightUnit.None</returns>
        public static String GetAsciiStringValue(this WeightUnit unit)
        {
            if (unit == WeightUnit.Microgram)
            {
                return AsciiMicrogram;
            }
            return GetStringValue(unit);
        }

        /// <summary>
        /// This method returns a string given a WeightUnit.
        /// </summary>
        /// <param name="unit">The input weight unit.</param>
        /// <returns>The equivalent string or an empty string if the parameter provided
        /// was WeightUnit.None</returns>
        public static String GetStringValue(this WeightUnit? unit)
        {
            if (unit == null)
            {
                // A null unit gives null, unlike an unmapped unit, which gives an empty string.
                return null;
            }
            return GetStringValue(unit.Value);
        }

        /// <summary>
        /// This method returns a string given a WeightUnit.
        /// </summary>
        /// <param name="unit">The input weight unit.</param>
        /// <returns>The equivalent string or an empty string if the parameter provided
        /// was WeightUnit.None</returns>
        public static String GetAsciiStringValue(this WeightUnit? unit)
        {
            if (unit == null)
            {
                return null;
            }
            return GetAsciiStringValue(unit.Value);
        }

        /// <summary>
        /// This method returns a string given a WeightUnit.
        /// </summary>
        /// <param name="unit">The input weight unit.</param>
        /// <param name="customUnitData">The custom data if the unit is a custom weight unit.</param>
        /// <returns>The equivalent string or an empty string if the parameter provided
        /// was WeightUnit.None</returns>
        public static String GetStringValue(this WeightUnit? unit, CustomUnitDefinition customUnitData)
        {
            if (unit == null)
            {
                return null;
            }
            return GetStringValue(unit.Value, customUnitData);
        }

        /// <summary>
        /// This method returns a string given a WeightUnit.
        /// </summary>
        /// <param name="unit">The input weight unit.</param>
        /// <param name="customUnitData">The custom data if the unit is a custom weight unit.</param>
        /// <returns>The equivalent string or an empty string if the parameter provided
        /// was WeightUnit.None</returns>
        public static String GetAsciiStringValue(this WeightUnit? unit, CustomUnitDefinition customUnitData)
        {
            if (unit == null)
            {
                return null;
            }
            return GetAsciiStringValue(unit.Value, customUnitData);
        }

        /// <summary>
        /// This method returns a string given a WeightUnit.
        /// </summary>
        /// <param name="unit">The input weight unit.</param>
        /// <param name="customUnitData">The custom data if the unit is a custom weight unit.</param>
        /// <returns>The equivalent string or an empty string if the parameter provided
        /// was WeightUnit.None</returns>
        public static String GetStringValue(this WeightUnit unit, CustomUnitDefinition customUnitData)
        {
            switch (unit)
            {
                case WeightUnit.Custom1:
                    // Custom1 takes its text from customUnitData and needs a non-null definition;
                    // Custom2 falls through to the fixed text "custom2".
                    return customUnitData.Name;
                default:
                    return GetStringValue(unit);
            }
        }

        /// <summary>
        /// This method returns a string given a WeightUnit.
        /// </summary>
        /// <param name="unit">The input weight unit.</param>
        /// <param name="customUnitData">The custom data if the unit is a custom weight unit.</param>
        /// <returns>The equivalent string or an empty string if the parameter provided
        /// was WeightUnit.None</returns>
        public static String GetAsciiStringValue(this WeightUnit unit, CustomUnitDefinition customUnitData)
        {
            switch (unit)
            {
                case WeightUnit.Custom1:
                    return customUnitData.Name;
                default:
                    return GetAsciiStringValue(unit);
            }
        }

        /// <summary>
        /// This method returns a weight unit given a string.
        /// </summary>
        /// <param name="unit">The input weight unit string.</param>
        /// <returns>The equivalent WeightUnit or WeightUnit.None if the string provided
        /// could not be matched with any WeightUnit.</returns>
        public static WeightUnit GetWeightUnit(String unit)
        {
            WeightUnit retVal;
            // Matching is case-sensitive, so "KG" is not found and gives None; a null string makes
            // the dictionary lookup throw.
            if (StringToWeightUnitMap.TryGetValue(unit, out retVal))
            {
                return retVal;
            }

            return WeightUnit.None;
        }

        /// <summary>
        /// This method returns a weight unit given a string.
        /// </summary>
        /// <param name="unit">The input weight unit.</param>
        /// <param name="customUnitData">The custom data if the unit is a custom weight unit.</param>
        /// <returns>The equivalent WeightUnit or WeightUnit.Custom1 if the string matches
        /// the custom unit name.</returns>
        public static WeightUnit GetWeightUnit(String unit, CustomUnitDefinition customUnitData)
        {
            WeightUnit retVal;

            // The fixed unit texts are checked first, so a custom unit named like a standard one,
            // such as "g", resolves to Gram and not to Custom1.
            if (StringToWeightUnitMap.TryGetValue(unit.ThrowIfNullOrEmpty("unit"), out retVal))
            {
                return retVal;
            }

            if (unit.Equals(customUnitData.ThrowIfNull("customUnitData").Name))
            {
                return WeightUnit.Custom1;
            }

            // Unlike the single-argument overload, an unknown string here throws instead of
            // returning None.
            throw new ArgumentOutOfRangeException("unit");
        }
        #endregion
    }
}
