/*
 * Holds up to three minimum-weighing pairs, each a tare weight and a smallest net weight, and
 * moves them between raw float arrays and unit-aware Weight values. The array constructor builds
 * the pairs from floats in a single definition unit, while the copy constructor followed by
 * Normalize gives a separate instance whose weights are all in that unit and ordered by ascending
 * tare, with empty pairs last. Every conversion goes through the injected converter, but only for
 * a nonzero value that is not already in the definition unit. The six weight properties have
 * public setters, so the count and the array getters read whatever state is present at call time.
 */
using System;
using PRIRONOR.DaVinci.Devices.QualityManagement;
using PRIRONOR.DaVinci.Devices.Utilities;
using PRIRONOR.DaVinci.Devices.MtRpc.Weighing;
using PRIRONOR.Spectra.BaseFramework;
using System.Diagnostics.CodeAnalysis;

namespace PRIRONOR.DaVinci.Devices.Loadcell
{
    public class MinWeighLimits : IMinWeighLimits
    {
        /// <summary>
        /// Target unit for every conversion and the unit assumed for a missing weight when the
        /// arrays are built.
        /// </summary>
        private readonly WeightUnit _definitionUnit;
        private readonly IWeightUnitConverter _weightUnitConverter;

        #region constructor

        /// <summary>
        /// Both arrays need at least three elements, and element i of each forms pair i. The
        /// converter is checked only after the weights have been assigned.
        /// A pair whose minimum weight is 0 is empty and stays null; a tare of 0 is a real tare.
        /// </summary>
        internal MinWeighLimits(float[] tareWeights, float[] minWeights, WeightUnit definitionUnit, IWeightUnitConverter weightUnitConverter)
        {
            TareWeight1 = minWeights[0] != 0 ? Weight.Create((decimal)tareWeights[0], definitionUnit) : null;
            TareWeight2 = minWeights[1] != 0 ? Weight.Create((decimal)tareWeights[1], definitionUnit) : null;
            TareWeight3 = minWeights[2] != 0 ? Weight.Create((decimal)tareWeights[2], definitionUnit) : null;

            SmallestNetWeight1 = CreateWeightIfNotZero(minWeights[0], definitionUnit);
            SmallestNetWeight2 = CreateWeightIfNotZero(minWeights[1], definitionUnit);
            SmallestNetWeight3 = CreateWeightIfNotZero(minWeights[2], definitionUnit);

            _definitionUnit = definitionUnit;
            _weightUnitConverter = ParameterHelper.ThrowIfNull(weightUnitConverter, "weightUnitConverter");
        }

        /// <summary>
        /// Example: a minimum weight of 0 gives null, while 0.5 gives a Weight of 0.5 in the given
        /// unit.
        /// </summary>
        private static Weight CreateWeightIfNotZero(float value, WeightUnit unit)
        {
            return value != 0 ? Weight.Create((decimal)value, unit) : null;
        }

        /// <summary>
        /// Takes the six weights from limits exactly as they stand, with no conversion or sorting.
        /// GetNormalized relies on this so it can reassign the new instance's properties without
        /// touching the source. A null limits fails on the first property read.
        /// </summary>
        internal MinWeighLimits(IMinWeighLimits limits, WeightUnit definitionUnit, IWeightUnitConverter weightUnitConverter)
        {
            TareWeight1 = limits.TareWeight1;
            TareWeight2 = limits.TareWeight2;
            TareWeight3 = limits.TareWeight3;
            SmallestNetWeight1 = limits.SmallestNetWeight1;
            SmallestNetWeight2 = limits.SmallestNetWeight2;
            SmallestNetWeight3 = limits.SmallestNetWeight3;

            _definitionUnit = definitionUnit;
            _weightUnitConverter = ParameterHelper.ThrowIfNull(weightUnitConverter, "weightUnitConverter");
        }

        /// <summary>
        /// Reassigns all six properties, so afterwards each non-null weight is expressed in the
        /// definition unit and null entries stay null.
        /// </summary>
        private void ConvertAllToDefinitionUnit()
        {
            this.TareWeight1 = ConvertToDefinitionUnit(this.TareWeight1);
            this.TareWeight2 = ConvertToDefinitionUnit(this.TareWeight2);
            this.TareWeight3 = ConvertToDefinitionUnit(this.TareWeight3);

            this.SmallestNetWeight1 = ConvertToDefinitionUnit(this.SmallestNetWeight1);
            this.SmallestNetWeight2 = ConvertToDefinitionUnit(this.SmallestNetWeight2);
            this.SmallestNetWeight3 = ConvertToDefinitionUnit(this.SmallestNetWeight3);
        }

        private Weight ConvertToDefinitionUnit(Weight weight)
        {
            if (weight == null)
            {
                return null;
            }
            var convertedValue = ConvertToDefinitionUnit(weight.Value, weight.Unit);
            return Weight.Create(convertedValue, _definitionUnit);

        }

        /// <summary>
        /// The converter is bypassed when the unit already matches or the value is 0, so a zero in
        /// any unit comes back as 0 unchanged. A null result from the converter becomes an
        /// ArgumentException, which aborts whichever getter or normalization called it.
        /// </summary>
        private decimal ConvertToDefinitionUnit(decimal weightValue, WeightUnit weightUnit)
        {
            if (weightUnit != _definitionUnit && weightValue != 0)
            {
                var convertedValue = _weightUnitConverter.ConvertWeightToAnotherUnit(weightUnit, _definitionUnit, weightValue, false);
                if (convertedValue == null)
                {
                    throw new ArgumentException("Cannot convert min weigh limit to definition unit.");
                }
                return convertedValue.Value;
            }
            return weightValue;
        }


        #endregion constructor

        #region public

        /// <summary>
        /// Counts complete pairs from the first slot onward and stops at the first incomplete one.
        /// Example: pair 1 complete, pair 2 missing its tare, pair 3 complete gives 1, not 2.
        /// </summary>
        public int MinWeighLimitsCount
        {
            get
            {
                if (!IsMinWeighComplete(TareWeight1, SmallestNetWeight1)) return 0;
                if (!IsMinWeighComplete(TareWeight2, SmallestNetWeight2)) return 1;
                if (!IsMinWeighComplete(TareWeight3, SmallestNetWeight3)) return 2;
                return 3;
            }
        }

        /// <summary>
        /// A pair counts only when both weights are present, since either one alone can be null.
        /// </summary>
        public static bool IsMinWeighComplete(Weight tare, Weight smallestNetWeight)
        {
           return tare != null && smallestNetWeight != null;
        }

        public Weight TareWeight1 { get; set; }

        public Weight SmallestNetWeight1 { get; set; }

        public Weight TareWeight2 { get; set; }

        public Weight SmallestNetWeight2 { get; set; }

        public Weight TareWeight3 { get; set; }

        public Weight SmallestNetWeight3 { get; set; }

        /// <summary>
        /// Builds a new array on every read and converts each tare into the definition unit without
        /// changing the properties. A missing tare becomes 0, which skips the converter, and the
        /// cast from decimal to float may round the value.
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1819:PropertiesShouldNotReturnArrays")]
        public float[] TareWeights
        {
            get
            {
                return new[]
                           {
                               (float) ConvertToDefinitionUnit(this.TareWeight1 != null ? this.TareWeight1.Value : 0.0m, this.TareWeight1 != null ? this.TareWeight1.Unit : _definitionUnit),
                               (float) ConvertToDefinitionUnit(this.TareWeight2 != null ? this.TareWeight2.Value : 0.0m, this.TareWeight2 != null ? this.TareWeight2.Unit : _definitionUnit),
                               (float) ConvertToDefinitionUnit(this.TareWeight3 != null ? this.TareWeight3.Value : 0.0m, this.TareWeight3 != null ? this.TareWeight3.Unit : _definitionUnit)
                           };
            }
        }


        /// <summary>
        /// Same conversion as TareWeights, applied to the smallest net weights, so element i here
        /// matches element i there.
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1819:PropertiesShouldNotReturnArrays")]
        public float[] MinWeights
        {
            get
            {
                return new[]
                           {
                               (float) ConvertToDefinitionUnit(this.SmallestNetWeight1 != null ? this.SmallestNetWeight1.Value : 0.0m, this.SmallestNetWeight1 != null ? this.SmallestNetWeight1.Unit : _definitionUnit),
                               (float) ConvertToDefinitionUnit(this.SmallestNetWeight2 != null ? this.SmallestNetWeight2.Value : 0.0m, this.SmallestNetWeight2 != null ? this.SmallestNetWeight2.Unit : _definitionUnit),
                               (float) ConvertToDefinitionUnit(this.SmallestNetWeight3 != null ? this.SmallestNetWeight3.Value : 0.0m, this.SmallestNetWeight3 != null ? this.SmallestNetWeight3.Unit : _definitionUnit)
                           };
            }
        }

        /// <summary>
        /// Returns a converted and sorted copy, leaving this instance's properties as they were.
        /// Any conversion failure is thrown from here.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate")]
        public MinWeighLimits GetNormalized()
        {
            var normalized = new MinWeighLimits(this, _definitionUnit, _weightUnitConverter);
            normalized.Normalize();
            return normalized;
        }

        /// <summary>
        /// Conversion must come first, because SortValues compares raw Value numbers and those are
        /// only comparable once all of them share one unit.
        /// </summary>
        private void Normalize()
        {
            ConvertAllToDefinitionUnit();
            SortValues();
        }


        /// <summary>
        /// Orders the pairs by tare alone, swapping whole pairs and recursing after each swap until
        /// both neighbour checks pass. Example: tares 5, null, 2 become 5, 2, null after the second
        /// and third pairs are swapped, then 2, 5, null after the first two are swapped, and the
        /// final pass makes no change.
        /// </summary>
        private void SortValues()
        {
            if (!IsAscending(this.TareWeight1, this.TareWeight2))
            {
                SwitchFirstAndSecond();
                SortValues();
                return;
            }
            if (!IsAscending(this.TareWeight2, this.TareWeight3))
            {
                SwitchSecondAndThird();
                SortValues();
            }
        }

        /// <summary>
        /// Tare and smallest net weight are always swapped together so each pair stays intact.
        /// </summary>
        private void SwitchFirstAndSecond()
        {
            var tempWeight = this.TareWeight1;
            this.TareWeight1 = this.TareWeight2;
            this.TareWeight2 = tempWeight;

            tempWeight = this.SmallestNetWeight1;
            this.SmallestNetWeight1 = this.SmallestNetWeight2;
            this.SmallestNetWeight2 = tempWeight;
        }

        private void SwitchSecondAndThird()
        {
            var tempWeight = this.TareWeight2;
            this.TareWeight2 = this.TareWeight3;
            this.TareWeight3 = tempWeight;

            tempWeight = this.SmallestNetWeight2;
            this.SmallestNetWeight2 = this.SmallestNetWeight3;
            this.SmallestNetWeight3 = tempWeight;
        }

        /// <summary>
        /// Defines the sort order: two nulls count as ordered, a set value before a null is
        /// ordered, and a null before a set value is not. This pushes empty pairs to the end. Two
        /// set values are compared by Value only, ignoring Unit.
        /// </summary>
        private static bool IsAscending(Weight value1, Weight value2)
        {
            bool isValue1Set = value1 != null;
            bool isValue2Set = value2 != null;
            if (!isValue1Set)
            {
                return !isValue2Set;
            }
            if (!isValue2Set)
            {
                return true;
            }
            return value1.Value <= value2.Value;
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as IMinWeighLimits);
        }

        /// <summary>
        /// Compares the six properties slot by slot with Weight's == operator, in their current
        /// order and units. An unnormalized instance and its normalized copy may therefore compare
        /// unequal. A null argument, or an object that is not IMinWeighLimits, returns false.
        /// </summary>
        public bool Equals(IMinWeighLimits limits)
        {
            if (object.ReferenceEquals(limits, null)) return false;

            return this.TareWeight1 == limits.TareWeight1 &&
                   this.TareWeight2 == limits.TareWeight2 &&
                   this.TareWeight3 == limits.TareWeight3 &&
                   this.SmallestNetWeight1 == limits.SmallestNetWeight1 &&
                   this.SmallestNetWeight2 == limits.SmallestNetWeight2 &&
                   this.SmallestNetWeight3 == limits.SmallestNetWeight3;
        }

        /// <summary>
        /// Mixes the six properties with the usual multiply-and-add scheme (seed 17, factor 23),
        /// using 7 for a null weight. The unchecked block lets overflow wrap around instead of
        /// throwing.
        /// </summary>
        public override int GetHashCode()
        {
            unchecked
            {
                int hashCode = 17;
                hashCode = hashCode * 23 + (this.TareWeight1 != null ? this.TareWeight1.GetHashCode() : 7);
                hashCode = hashCode * 23 + (this.TareWeight2 != null ? this.TareWeight2.GetHashCode() : 7);
                hashCode = hashCode * 23 + (this.TareWeight3 != null ? this.TareWeight3.GetHashCode() : 7);
                hashCode = hashCode * 23 + (this.SmallestNetWeight1 != null ? this.SmallestNetWeight1.GetHashCode() : 7);
                hashCode = hashCode * 23 + (this.SmallestNetWeight2 != null ? this.SmallestNetWeight2.GetHashCode() : 7);
                hashCode = hashCode * 23 + (this.SmallestNetWeight3 != null ? this.SmallestNetWeight3.GetHashCode() : 7);

                return hashCode;
            }
        }
        #endregion public
    }
}
