using System;
using PRIRONOR.Sequoia.Validation;
using System.Runtime.Serialization;


namespace PRIRONOR.Sequoia.ValueSystem
{
    /// <summary>
    /// PhysicalValue for <see cref="CustomUnit"/>
    /// </summary>
    [DataContract]
    public class CustomUnitValue : PhysicalValue<CustomUnit>
    {

        #region Properties

        /// <summary>
        /// Gets the maximum precision.
        /// </summary>
        /// <returns></returns>
        public static new int MaximumPrecision
        {
            // Custom values share the common precision limit of 14 decimal places.
            get { return PhysicalValue.MAX_PRECISION; }
        }

        /// <summary>
        /// Gets the maximum precision.
        /// </summary>
        protected override int MaxPrecision
        {
            // The base class reads this limit through the virtual property, so the static value
            // and this override must return the same number.
            get { return CustomUnitValue.MaximumPrecision; }
        }

        #endregion
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="CustomUnitValue"/> class.
        /// </summary>
        /// <param name="currentValue">The current value.</param>
        /// <param name="unit">The customUnit.</param>
        /// <param name="precision">The precision.</param>
        public CustomUnitValue(decimal currentValue, CustomUnit unit, int precision)
            : base(currentValue, unit, precision)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CustomUnitValue"/> class.
        /// </summary>
        /// <param name="unit">The customUnit.</param>
        protected CustomUnitValue(CustomUnit unit)
            : base(0, unit, null)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CustomUnitValue"/> class.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="unitAbbreviation">The unit abbreviation.</param>
        /// <param name="precision">The precision.</param>
        public CustomUnitValue(decimal value, string unitAbbreviation, int precision)
            : base(value, unitAbbreviation, precision)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CustomUnitValue"/> class.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="unitAbbreviation">The unit abbreviation.</param>
        /// <param name="precision">The precision.</param>
        /// <param name="readability">The readability.</param>
        public CustomUnitValue(decimal value, string unitAbbreviation, int precision, decimal? readability)
            : base(value, unitAbbreviation, precision, readability)
        {
        }

        /// <summary>
        /// Prevents a default instance of the <see cref="CustomUnitValue"/> class from being created.
        /// </summary>
        private CustomUnitValue()
        {
        }

        #endregion
        #region Methods
        /// <summary>
        /// Query whether this <see cref="CustomUnitValue"/> can be converted to another unit of
        /// this <see cref="CustomUnit"/>.
        /// </summary>
        /// <param name="targetUnit">Unit to convert to.</param>
        /// <returns></returns>
        public override bool CanConvert(CustomUnit targetUnit)
        {
            // you can not convert custom value to another unit, because you don't know the
            // conversion factor
            return false;
        }

        /// <summary>
        /// Query whether this <c>PhysicalValue</c> can be converted to <paramref name="targetUnitAbbreviation"/>.
        /// </summary>
        /// <param name="targetUnitAbbreviation">Target unit abbreviation.</param>
        /// <returns> <c>True</c> if value can be converted, <c>false</c> if not.</returns>
        public override bool CanConvert(string targetUnitAbbreviation)
        {
            // Custom units carry no conversion factors, so no target symbol is ever convertible,
            // not even the value's own unit.
            return false;
        }

        /// <summary>
        /// Single enumeration values are blending out their unit specification. Thus some
        /// operations like converting are not defined anymore.
        /// </summary>
        /// <returns>Returns <see langword="false"/>, if the <see cref="Enum"/> value is a single value, like 'Kilogram'</returns>
        public override bool IsPredefinedUnit()
        {
            // Any named lab unit counts as predefined; only Custom does not. This still does not
            // make conversion possible, because CanConvert always returns false.
            return this.Unit != CustomUnit.Custom;
        }

        /// <summary>
        /// Loads the unit category definition.
        /// </summary>
        /// <returns></returns>
        internal override UnitCategoryDefinition<CustomUnit> LoadUnitCategoryDefinition()
        {
            // The cast assumes the factory returns the generic definition for CustomUnit under
            // UnitCategory.Custom; any other type throws InvalidCastException here.
            return (UnitCategoryDefinition<CustomUnit>)UnitCategoryFactory.GetUnitCategoryDefinition(UnitCategory.Custom);
        }

        public override IPhysicalValue NewConcreteInstance(decimal value, string unitAbbreviation, int precision, decimal? readability)
        {
            // Callers that go through WithValue or WithPrecision on a CustomUnitValue will always
            // get this exception.
            throw new NotSupportedException();
        }

        #region ToString Overrides

        /// <summary>
        /// Returns a <see cref="string"/> with the current <see cref="Value"/> as numerical value and the <see cref="UnitAbbreviation"/>.
        /// </summary>
        /// <returns>
        /// String representation of the current <see cref="IPhysicalValue"/>.
        /// </returns>
        public override string ToString()
        {
            return this.ValueToString();
        }

        /// <summary>
        /// Returns a <see cref="string"/> with the current <see cref="Value"/> as numerical value and the <see cref="UnitAbbreviation"/>.
        /// </summary>
        /// <param name="provider">Specific <see cref="IFormatProvider"/> for current value.</param>
        /// <returns>
        /// String representation of the current <see cref="IPhysicalValue"/>.
        /// </returns>
        public override string ToString(IFormatProvider provider)
        {
            return this.ValueToString(provider);
        }

        #endregion

        /// <summary>
        /// Comparison uses only the numbers and ignores units, so 1 mV compares equal to 1 pH.
        /// </summary>
        public override int CompareTo(object obj)
        {
            IPhysicalValue pv = obj as IPhysicalValue;

            // This check dereferences obj to build its message, so a null argument fails with a
            // NullReferenceException rather than an ArgumentException.
            Validate.IsTrue<ArgumentException>(obj is decimal || pv != null, "Type '{0}' can not be compared to 'UnitlessValue'", obj.GetType().Name);

            if (pv != null)
            {
                // The other value is compared by its rounded value, so values that differ only
                // beyond their precision compare as equal.
                return this.CompareDecimal(pv.RoundedValue);
            }
            // Only a boxed decimal reaches this cast; an int or double has already failed the
            // check above.
            return this.CompareDecimal((decimal)obj);
        }
        #endregion
    }
}
