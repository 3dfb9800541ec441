/*
 * Immutable weighing sample holding gross and net weight as text, along with the unit and status.
 * Each Change method returns a new sample with one field replaced and leaves the original
 * untouched. Equality compares all four fields, so samples can be compared or used as dictionary
 * keys.
 */
namespace PRIRONOR.DaVinci.Devices.Loadcell
{
    using System;
    using PRIRONOR.DaVinci.Devices.MtRpc.Weighing;

    public class GramWeightSample
    {
        public GramWeightSample(string grossWeight, string netWeight, WeightUnit unit, WeightStatus status)
        {
            // Weights are stored as strings exactly as given, with no parsing or validation here.
            GrossWeight = grossWeight;
            NetWeight = netWeight;
            Unit = unit;
            Status = status;
        }

        public string GrossWeight { get; private set; }

        public GramWeightSample ChangeGrossWeight(string grossWeight)
        {
            return new GramWeightSample(grossWeight, NetWeight, Unit, Status);
        }

        public string NetWeight { get; private set; }

        public GramWeightSample ChangeNetWeight(string netWeight)
        {
            return new GramWeightSample(GrossWeight, netWeight, Unit, Status);
        }

        public WeightUnit Unit { get; private set; }

        public GramWeightSample ChangeUnit(WeightUnit unit)
        {
            return new GramWeightSample(GrossWeight, NetWeight, unit, Status);
        }

        public WeightStatus Status { get; private set; }

        public GramWeightSample ChangeStatus(WeightStatus status)
        {
            return new GramWeightSample(GrossWeight, NetWeight, Unit, status);
        }

        /// <summary>
        /// The strings compare by exact text, so "1.0" and "1.00" count as different weights even
        /// though they are numerically equal. This overload is only reached after Equals(object)
        /// has ruled out null and other types.
        /// </summary>
        private bool Equals(GramWeightSample other)
        {
            return string.Equals(GrossWeight, other.GrossWeight) && string.Equals(NetWeight, other.NetWeight) && Unit == other.Unit && Status == other.Status;
        }

        public override bool Equals(object obj)
        {
            if (object.ReferenceEquals(null, obj))
            {
                return false;
            }

            if (object.ReferenceEquals(this, obj))
            {
                return true;
            }

            if (obj.GetType() != this.GetType())
            {
                return false;
            }

            return Equals((GramWeightSample)obj);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // A null weight contributes 0, which matches Equals treating two nulls as equal.
                // Enum fields are folded in as their integer values.
                int hashCode = GrossWeight != null ? GrossWeight.GetHashCode() : 0;
                hashCode = (hashCode * 397) ^ (NetWeight != null ? NetWeight.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (int)Unit;
                hashCode = (hashCode * 397) ^ (int)Status;
                return hashCode;
            }
        }
    }
}
