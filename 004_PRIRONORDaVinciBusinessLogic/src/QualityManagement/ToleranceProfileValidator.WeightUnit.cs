using PRIRONOR.DaVinci.Devices.Loadcell;
using PRIRONOR.DaVinci.Devices.MtRpc.Weighing;

namespace PRIRONOR.DaVinci.BusinessLogic.QualityManagement
{
    public partial class ToleranceProfileValidator
    {
        /// <summary>
        /// Validates that <paramref name="unit"/> is one of the display units of the loadcell.
        /// </summary>
        public string ValidateWeightUnit(WeightUnit unit, ILoadcellSettings loadcellSettings)
        {
            return ValidateAllowedUnits(loadcellSettings, new[] { unit });
        }
    }
}
