/*
 * Read-only snapshot of a weighing-in configuration. The constructor reads the target weight, both
 * tolerances and the custom unit from any IWeighingInConfiguration once and keeps them in readonly
 * fields. If the source later reassigns those properties, the snapshot does not see it. Equals and
 * GetHashCode both use these four fields, so two snapshots holding equal values compare equal.
 */
using System;
using System.ComponentModel;
using PRIRONOR.DaVinci.Devices.Helpers;
using PRIRONOR.DaVinci.Devices.Utilities;

namespace PRIRONOR.DaVinci.BusinessLogic.Weighing
{
    public sealed class WeighingInConfigurationImmutable : IWeighingInConfiguration
    {
        private readonly Weight _targetWeight;

        private readonly Weight _upperTargetTolerance;

        private readonly Weight _lowerTargetTolerance;

        private readonly CustomUnitDefinition _customUnit;

        /// <summary>
        /// Each source property is read exactly once. A null configuration throws a
        /// NullReferenceException on the first access.
        /// </summary>
        public WeighingInConfigurationImmutable(IWeighingInConfiguration configuration)
        {
            this._targetWeight = configuration.TargetWeight;
            this._upperTargetTolerance = configuration.UpperTargetTolerance;
            this._lowerTargetTolerance = configuration.LowerTargetTolerance;
            this._customUnit = configuration.CustomUnit;
        }

        public Weight TargetWeight
        {
            get
            {
                return this._targetWeight;
            }
        }

        public Weight UpperTargetTolerance
        {
            get
            {
                return this._upperTargetTolerance;
            }
        }

        public Weight LowerTargetTolerance
        {
            get
            {
                return this._lowerTargetTolerance;
            }
        }

        public CustomUnitDefinition CustomUnit
        {
            get
            {
                return this._customUnit;
            }
        }

        /// <summary>
        /// The empty accessors neither store nor call handlers. This fits a type whose values
        /// cannot change after construction.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged
        {
            add
            {
            }

            remove
            {
            }
        }

        /// <summary>
        /// The weights are compared with the Weight == operator. The custom unit goes through
        /// static object.Equals, which treats two nulls as equal and otherwise calls the unit's
        /// Equals.
        /// </summary>
        private bool Equals(WeighingInConfigurationImmutable other)
        {
            return this._targetWeight == other._targetWeight &&
                   this._upperTargetTolerance == other._upperTargetTolerance
                   && this._lowerTargetTolerance == other._lowerTargetTolerance &&
                   Equals(this._customUnit, other._customUnit);
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj))
            {
                return false;
            }

            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            // The class is sealed, so this rejects any other type, including a different
            // IWeighingInConfiguration implementation holding the same values.
            if (obj.GetType() != this.GetType())
            {
                return false;
            }

            return this.Equals((WeighingInConfigurationImmutable)obj);
        }

        /// <summary>
        /// Uses the same fields as Equals, so equal instances hash alike. The target weight is
        /// assumed to be non-null here, while a null tolerance or custom unit counts as 0.
        /// </summary>
        public override int GetHashCode()
        {
            // The unchecked block lets the multiply-and-xor steps wrap on overflow instead of
            // throwing in a checked build.
            unchecked
            {
                var hashCode = this._targetWeight.GetHashCode();
                hashCode = (hashCode * 397) ^ (this._upperTargetTolerance != null ? this._upperTargetTolerance.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (this._lowerTargetTolerance != null ? this._lowerTargetTolerance.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (this._customUnit != null ? this._customUnit.GetHashCode() : 0);
                return hashCode;
            }
        }
    }
}
