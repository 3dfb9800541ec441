/*
 * Holds an adjustment weight's value, unit and the id of the modification that defined it, and
 * renders the weight as text for an SICS response.
 */
using PRIRONOR.DaVinci.BusinessLogic.Weighing;
using PRIRONOR.DaVinci.Devices.MtRpc.Weighing;
using PRIRONOR.DaVinci.Devices.Utilities;
using System;
using System.Globalization;

namespace PRIRONOR.DaVinci.BusinessLogic.MtSicsServer.CommandActions.Adjustment
{
    public class AdjustmentWeight
    {
        public Guid ModificationId { get; private set; }

        public decimal WeightValue { get; private set; }

        public WeightUnit Unit { get; private set; }

        public AdjustmentWeight(Guid modificationId, decimal weightValue, WeightUnit unit)
        {
            ModificationId = modificationId;
            WeightValue = weightValue;
            Unit = unit;
        }

        /// <summary>Format adjustment weight to PRIRONOR-SICS response string</summary>
        public string ToMtSicsWeightString()
        {
            var precision = Unit.GetPrecision();
            // A zero weight gives an empty string instead of a number with a unit; any other value
            // is formatted to the unit's precision and followed by a space and the unit's ASCII
            // name, using invariant culture so the host locale does not change the output.
            var weightString = WeightValue == 0 ? string.Empty : string.Format(CultureInfo.InvariantCulture, "{0} {1}", WeightHelper.GetFormattedWeight(WeightValue, precision), WeightUnitStringMapper.GetAsciiStringValue(Unit));            

            return weightString;
        }
    }
}
