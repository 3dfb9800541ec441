/*
 * Converts between liquid units and their display strings ("ml", "l", "fl oz") through two
 * dictionaries that the static constructor builds once from a single table of pairs. The reverse
 * map is built from the forward map, so each string must be unique or Dictionary.Add throws during
 * type initialization. Neither lookup throws on unknown input: a missing unit gives an empty
 * string and a missing string gives LiquidUnit.None.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace PRIRONOR.DaVinci.BusinessLogic.Methods.Sqc
{
    public static class LiquidUnitStringMapper
    {
        private static readonly List<string> LiquidUnitStringList;
        private static readonly List<LiquidUnit> LiquidUnitList;
        private static readonly Dictionary<LiquidUnit, string> LiquidUnitToStringMap;
        private static readonly Dictionary<string, LiquidUnit> StringToLiquidUnitMap;

        [SuppressMessage(
            "Microsoft.Performance", "CA1810:InitializeReferenceTypeStaticFieldsInline",
            Justification = "Cross reference to other static members would be required.")]
        static LiquidUnitStringMapper()
        {
            LiquidUnitStringList = new List<string>();
            LiquidUnitList = new List<LiquidUnit>();
            LiquidUnitToStringMap = new Dictionary<LiquidUnit, string>();
            StringToLiquidUnitMap = new Dictionary<string, LiquidUnit>();

            // Important:  If you add a new liquid unit make sure to extend
            // the LiquidsAndSuspensionsRatioLiquidController's EntryHandling method.
            // This has to be done in order to make sure that the control is notified when the user changes the density unit.
            LiquidUnitToStringMap.Add(LiquidUnit.Milliliter, "ml");
            LiquidUnitToStringMap.Add(LiquidUnit.Liter, "l");
            LiquidUnitToStringMap.Add(LiquidUnit.Fluidounce, "fl oz");

            foreach (KeyValuePair<LiquidUnit, string> pair in LiquidUnitToStringMap)
            {
                StringToLiquidUnitMap.Add(pair.Value, pair.Key);
            }

            // Each unit and its string are added in the same pass, so any index refers to the same
            // unit in both lists.
            foreach (LiquidUnit liquidUnit in LiquidUnitToStringMap.Keys)
            {
                LiquidUnitList.Add(liquidUnit);
                LiquidUnitStringList.Add(LiquidUnitToStringMap[liquidUnit]);
            }
        }

        public static string GetStringValue(LiquidUnit unit)
        {
            string result;
            return !LiquidUnitToStringMap.TryGetValue(unit, out result) ? string.Empty : result;
        }

        public static LiquidUnit GetLiquidUnit(string unit)
        {
            LiquidUnit liquidUnit;
            // Matching uses the default string comparer, so it is case-sensitive: "ML" gives
            // LiquidUnit.None. A null string makes TryGetValue throw ArgumentNullException.
            return StringToLiquidUnitMap.TryGetValue(unit, out liquidUnit) ? liquidUnit : LiquidUnit.None;
        }
    }
}
