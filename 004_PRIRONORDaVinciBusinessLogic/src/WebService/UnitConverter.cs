using System;
using PRIRONOR.DaVinci.Devices.MtRpc.Weighing;
using PRIRONOR.DaVinci.WebServiceContracts.Common;

namespace PRIRONOR.DaVinci.BusinessLogic.WebService
{
    /// <summary>
    /// Converts between the units of the web service contract and the weight units of the balance. Both enums
    /// carry the same names for the units they share; a unit the other side lacks (bar, g/mol, g/ml) is out of range.
    /// </summary>
    public static class UnitConverter
    {
        public static WeightUnit ToBlService(Unit unit)
        {
            WeightUnit result;
            if (!Enum.TryParse(unit.ToString(), out result) || !Enum.IsDefined(typeof(WeightUnit), result))
            {
                throw new ArgumentOutOfRangeException("unit", unit, "The balance has no such weight unit.");
            }

            return result;
        }

        public static Unit ToWebServiceContract(WeightUnit unit)
        {
            Unit result;
            if (!Enum.TryParse(unit.ToString(), out result) || !Enum.IsDefined(typeof(Unit), result))
            {
                throw new ArgumentOutOfRangeException("unit", unit, "The web service has no such unit.");
            }

            return result;
        }
    }
}
