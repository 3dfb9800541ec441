using PRIRONOR.DaVinci.Devices.Loadcell.Generated;

namespace PRIRONOR.DaVinci.Devices.Helpers
{
    /// <summary>
    /// Extension methods for custom unit definition.
    /// </summary>
    public static class CustomUnitDefinitionExtension
    {
        /// <summary>
        /// Whether the custom unit is activated or eventual in-process edition are considered valid.
        /// </summary>
        /// <param name="customUnit">The custom unit object.</param>
        /// <returns>Whether the custom unit is currently activated and storing valid results.</returns>
        public static bool IsActivated(this CustomUnitDefinition customUnit)
        {
            // A null definition counts as not activated, so callers need no separate null check
            // before asking.
            return customUnit != null && customUnit.Formula != CustomUnitFormula.UnitDeactivated;
        }
    }
}
