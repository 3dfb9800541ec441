using System;

using PRIRONOR.DaVinci.Devices.Utilities;

namespace PRIRONOR.DaVinci.BusinessLogic.QualityManagement.RoutineTest
{
    /// <summary>
    /// Data used to save results of the routine test.
    /// </summary>
    public class PowderTestRoutineData : IEquatable<PowderTestRoutineData>
    {
        /// <summary>
        /// Gets or sets the count.
        /// </summary>
        /// <value>
        /// The count.
        /// </value>
        public int Count { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the number of dosing steps is in error.
        /// </summary>
        /// <value>
        ///   <c>true</c> if the dosing step count is in error; otherwise, <c>false</c>.
        /// </value>
        public bool IsDosingStepCountError { get; set; }

        /// <summary>
        /// Gets or sets the minimum.
        /// </summary>
        public Weight Minimum { get; set; }

        /// <summary>
        /// Gets or sets the maximum.
        /// </summary>
        public Weight Maximum { get; set; }

        /// <summary>
        /// Gets or sets the average.
        /// </summary>
        /// <value>
        /// The average.
        /// </value>
        public Weight Average { get; set; }

        /// <summary>
        /// Gets or sets the standard deviation.
        /// </summary>
        /// <value>
        /// The standard deviation.
        /// </value>
        public Weight StandardDeviation { get; set; }

        /// <summary>
        /// Gets or sets the average dosing time.
        /// </summary>
        public decimal? AverageDosingTimeInS { get; set; }

        /// <summary>
        /// Gets or sets the dosing head type.
        /// </summary>
        public string DosingHeadType { get; set; }

        /// <summary>
        /// Gets or sets the dosing head id.
        /// </summary>
        public string DosingHeadId { get; set; }

        /// <summary>
        /// Gets or sets the name of the substance.
        /// </summary>
        public string SubstanceName { get; set; }

        /// <summary>
        /// Gets or sets the target weight.
        /// </summary>
        public Weight TargetWeight { get; set; }

        /// <summary>
        /// Gets or sets the tolerance.
        /// </summary>
        public Weight Tolerance { get; set; }

        /// <summary>
        /// Gets or sets the standard deviation limit.
        /// </summary>
        public Weight StandardDeviationLimit { get; set; }

        /// <summary>
        /// Gets or sets the dosing time limit.
        /// </summary>
        public int DosingTimeLimitInS { get; set; }

        /// <summary>
        /// Determines whether the specified <see cref="PowderTestRoutineData" /> is equal to this instance.
        /// </summary>
        /// <param name="other">The <see cref="PowderTestRoutineData" /> to compare with this instance.</param>
        /// <returns>
        ///   <c>true</c> if the specified <see cref="PowderTestRoutineData" /> is equal to this instance; otherwise, <c>false</c>.
        /// </returns>
        public bool Equals(PowderTestRoutineData other)
        {
            // The casting Equals also lands here when the object is not a PowderTestRoutineData,
            // and returns false.
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // The weights are compared with ==, which is reference equality unless Weight
            // overloads the operator. Every field used here is also folded into GetHashCode, so
            // equal instances hash the same.
            return Count == other.Count
                && Minimum == other.Minimum
                && Maximum == other.Maximum
                && Average == other.Average
                && StandardDeviation == other.StandardDeviation
                && AverageDosingTimeInS == other.AverageDosingTimeInS
                && IsDosingStepCountError == other.IsDosingStepCountError
                && DosingHeadId == other.DosingHeadId
                && DosingHeadType == other.DosingHeadType
                && SubstanceName == other.SubstanceName
                && TargetWeight == other.TargetWeight
                && Tolerance == other.Tolerance
                && StandardDeviationLimit == other.StandardDeviationLimit
                && DosingTimeLimitInS == other.DosingTimeLimitInS;
        }

        /// <summary>
        /// Determines whether the specified <see cref="System.Object" />, is equal to this instance.
        /// </summary>
        /// <param name="obj">The <see cref="System.Object" /> to compare with this instance.</param>
        /// <returns>
        ///   <c>true</c> if the specified <see cref="System.Object" /> is equal to this instance; otherwise, <c>false</c>.
        /// </returns>
        public override bool Equals(object obj)
        {
            // A wrong type becomes null through the as cast, so the comparison returns false
            // instead of throwing.
            var other = obj as PowderTestRoutineData;
            return Equals(other);
        }

        /// <summary>
        /// Returns a hash code for this instance.
        /// </summary>
        /// <returns>
        /// A hash code for this instance, suitable for use in hashing algorithms and data structures like a hash table. 
        /// </returns>
        public override int GetHashCode()
        {
            // The fields are folded in the same order they are compared, multiplying by 397 and
            // applying XOR at each step. unchecked lets the multiplication overflow and wrap
            // instead of throwing.
            unchecked
            {
                // These are mutable fields, so the hash changes when they change. Instances must
                // not be modified while they are held in a hashed collection.
                int hashCode = Count.GetHashCode();
                hashCode = (hashCode * 397) ^ IsDosingStepCountError.GetHashCode();
                hashCode = (hashCode * 397) ^ (Minimum != null ? Minimum.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (Maximum != null ? Maximum.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (Average != null ? Average.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (StandardDeviation != null ? StandardDeviation.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (AverageDosingTimeInS.GetHashCode());
                hashCode = (hashCode * 397) ^ (DosingHeadId != null ? DosingHeadId.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (DosingHeadType != null ? DosingHeadType.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (SubstanceName != null ? SubstanceName.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (TargetWeight != null ? TargetWeight.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (Tolerance != null ? Tolerance.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (StandardDeviationLimit != null ? StandardDeviationLimit.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (DosingTimeLimitInS.GetHashCode());
                return hashCode;
            }
        }
    }
}
