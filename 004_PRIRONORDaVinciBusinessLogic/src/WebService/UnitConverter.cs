using System;
using PRIRONOR.DaVinci.Devices.MtRpc.Weighing;
using PRIRONOR.DaVinci.Devices.Utilities;
using PRIRONOR.DaVinci.WebServiceContracts.Common;

namespace PRIRONOR.DaVinci.BusinessLogic.WebService
{
    /// <summary>
    /// Converts between the units of the web service contract and the weight units of the balance. Both enums
    /// carry the same names for the units they share; a unit the other side lacks (bar, g/mol, g/ml) is out of range.
    /// </summary>
    public static class UnitConverter
    {
        public static WeightUnit ToBlService(this Unit unit)
        {
            WeightUnit result;
            if (!Enum.TryParse(unit.ToString(), out result) || !Enum.IsDefined(typeof(WeightUnit), result))
            {
                throw new ArgumentOutOfRangeException("unit", unit, "The balance has no such weight unit.");
            }

            return result;
        }

        public static Unit ToWebServiceContract(this WeightUnit unit)
        {
            // A balance unit may carry more than one name (Milligram, mg): the contract unit of the same number is taken
            // when it bears one of them.
            Unit result = (Unit)unit;
            WeightUnit named;
            if (!Enum.IsDefined(typeof(Unit), result) || !Enum.TryParse(result.ToString(), out named) || named != unit)
            {
                throw new ArgumentOutOfRangeException("unit", unit, "The web service has no such unit.");
            }

            return result;
        }

        /// <summary>
        /// The weight of a request, or null when the request leaves value or unit unspecified (an unspecified
        /// tolerance or target weight).
        /// </summary>
        public static Weight ToWeight(this WeightWithUnit weightWithUnit)
        {
            if (weightWithUnit == null || !weightWithUnit.Value.HasValue)
            {
                return null;
            }

            return Weight.Create(weightWithUnit.Value, weightWithUnit.Unit.ToBlService());
        }

        /// <summary>
        /// The weight as the contract carries it; a missing weight gives null.
        /// </summary>
        public static WeightWithUnit ToWeightWithUnit(this Weight weight)
        {
            if (weight == null)
            {
                return null;
            }

            return new WeightWithUnit { Value = weight.Value, Unit = weight.Unit.ToWebServiceContract() };
        }
    }
}
