/*
 * A volume held in a VolumeUnit, built on PhysicalValue with a precision cap of 14. It adds
 * conversion checks that exclude Custom, an addition operator, and the lookup of the Volume
 * category in UnitCategoryFactory.
 */
namespace PRIRONOR.Sequoia.ValueSystem
{
    using System;
    using System.ComponentModel;
    using System.Runtime.Serialization;

    [Serializable]
    [DataContract]
    public class VolumeValue : PhysicalValue<VolumeUnit>
    {
        #region public properties

        /// <summary>
        /// Browsable(false) hides it from property grids; MaxPrecision returns the same 14 to the
        /// base class.
        /// </summary>
        [Browsable(false)]
        public static int MaximumPrecision
        {
            get
            {
                return 14;
            }
        }

        [Browsable(false)]
        protected override int MaxPrecision
        {
            get
            {
                return MaximumPrecision;
            }
        }
        #endregion public properties

        #region constructors

        public VolumeValue(Decimal value, VolumeUnit unit, Int32 precision)
            : base(value, unit, precision)
        {
        }

        public VolumeValue(Decimal value, String unitAbbreviation, Int32 precision)
            : base(value, unitAbbreviation, precision)
        {
        }

        public VolumeValue(Decimal value, VolumeUnit unit, Int32 precision, Decimal? readability)
            : base(value, unit, precision, readability)
        {
        }

        public VolumeValue(Decimal value, string unitAbbreviation, Int32 precision, Decimal? readability)
            : base(value, unitAbbreviation, precision, readability)
        {
        }

        private VolumeValue()
        {
        }

        #endregion constructors

        #region public methods

        /// <summary>
        /// Both the current unit and the target must be predefined, so a Custom value converts to
        /// nothing and nothing converts to Custom.
        /// </summary>
        public override bool CanConvert(VolumeUnit targetUnit)
        {
            return this.IsPredefinedUnit() && targetUnit != VolumeUnit.Custom;
        }

        public override bool CanConvert(String targetUnitAbbreviation)
        {
            return this.IsPredefinedUnit() && this.UnitCategoryDefinition.ParseUnit(targetUnitAbbreviation) != VolumeUnit.Custom;
        }

        public override bool IsPredefinedUnit()
        {
            return this.Unit != VolumeUnit.Custom;
        }

        #endregion public methods

        #region operators

        /// <summary>
        /// The result takes first's unit and the precision that Add reports through its out
        /// parameter; second goes to Add in whatever unit it holds.
        /// </summary>
        public static VolumeValue operator +(VolumeValue first, VolumeValue second)
        {
            Int32 precision = 0;
            decimal value = VolumeValue.Add(first, second, first.Unit, out precision);

            return new VolumeValue(value, first.Unit, precision);
        }

        #endregion operators

        #region overrides

        internal override UnitCategoryDefinition<VolumeUnit> LoadUnitCategoryDefinition()
        {
            // Casts the object that UnitCategoryFactory registered under Volume, a
            // VolumeUnitCategoryDefinition; a registration of any other type would make this cast
            // throw InvalidCastException.
            return (UnitCategoryDefinition<VolumeUnit>)UnitCategoryFactory.GetUnitCategoryDefinition(UnitCategory.Volume);
        }

        public override IPhysicalValue NewConcreteInstance(Decimal value, String unitAbbreviation, Int32 precision, Decimal? readability)
        {
            // Unlike UnitlessValue, forwards the abbreviation and readability unchanged.
            return new VolumeValue(value, unitAbbreviation, precision, readability);
        }

        #endregion overrides
    }
}
