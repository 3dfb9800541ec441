/*
 * A physical value fixed to UnitlessUnit.None, where conversion checks reduce to whether the unit
 * is None and comparison works on plain decimals.
 */
namespace PRIRONOR.Sequoia.ValueSystem
{
    using System;
    using System.Runtime.Serialization;
    using Sequoia.Validation;

    [Serializable]
    [DataContract]
    public class UnitlessValue : PhysicalValue<UnitlessUnit>
    {
        /// <summary>
        /// Fixed at 14; MaxPrecision hands the same number to the base class.
        /// </summary>
        public static int MaximumPrecision
        {
            get
            {
                return 14;
            }
        }

        protected override int MaxPrecision
        {
            get
            {
                return MaximumPrecision;
            }
        }

        #region constructor

        /// <summary>
        /// The unit is not a parameter, so every instance made here carries None.
        /// </summary>
        public UnitlessValue(Decimal currentValue, Int32 precision)
            : base(currentValue, UnitlessUnit.None, precision) // value, unit, precision
        {
        }

        private UnitlessValue()
            : base(0, UnitlessUnit.None, null)
        {
        }

        #endregion constructor

        #region methods

        /// <summary>
        /// Ignores targetUnit and returns true whenever this value's unit is None.
        /// </summary>
        public override bool CanConvert(UnitlessUnit targetUnit)
        {
            return this.IsPredefinedUnit();
        }

        public override bool CanConvert(String targetUnitAbbreviation)
        {
            return this.IsPredefinedUnit() && this.UnitCategoryDefinition.ParseUnit(targetUnitAbbreviation) == UnitlessUnit.None;
        }

        public override bool IsPredefinedUnit()
        {
            return this.Unit == UnitlessUnit.None;
        }

        internal override UnitCategoryDefinition<UnitlessUnit> LoadUnitCategoryDefinition()
        {
            return (UnitCategoryDefinition<UnitlessUnit>)UnitCategoryFactory.GetUnitCategoryDefinition(UnitCategory.Unitless);
        }

        #endregion methods

        #region overrides

        public override IPhysicalValue NewConcreteInstance(Decimal value, String unitAbbreviation, Int32 precision, Decimal? readability)
        {
            // Ignores unitAbbreviation and readability; only value and precision reach the new
            // instance.
            return new UnitlessValue(value, precision);
        }

        public override String ToString()
        {
            return this.ValueToString();
        }

        public override String ToString(IFormatProvider provider)
        {
            return this.ValueToString(provider);
        }

        /// <summary>
        /// Accepts a Decimal or any IPhysicalValue and throws ArgumentException for anything else.
        /// Another physical value is compared by its RoundedValue alone, whatever its unit; a boxed
        /// decimal is unboxed and compared directly.
        /// </summary>
        public override int CompareTo(Object obj)
        {
            Validate.IsTrue<ArgumentException>(obj is Decimal || obj is IPhysicalValue,
              "Type '{0}' can not be compared to 'UnitlessValue'", obj.GetType().Name);

            IPhysicalValue value = obj as IPhysicalValue;
            if (value != null)
            {
                return this.CompareDecimal(value.RoundedValue);
            }

            return this.CompareDecimal((Decimal)obj);
        }

        #endregion overrides
    }
}
