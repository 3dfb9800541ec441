using System;
using PRIRONOR.Sequoia.Validation;
using System.Runtime.Serialization;


namespace PRIRONOR.Sequoia.ValueSystem
{
    /// <summary>
    /// PhysicalValue for <see cref="MassUnit"/>
    /// </summary>
    [DataContract]
    [Serializable]
    public class MassValue : PhysicalValue<MassUnit>
    {
        #region Properties

        /// <summary>
        /// Gets the maximum precision.
        /// </summary>
        public static new int MaximumPrecision
        {
            // Mass values share the common precision limit of 14 decimal places.
            get { return PhysicalValue.MAX_PRECISION; }
        }

        /// <summary>
        /// Gets the maximum precision.
        /// </summary>
        protected override int MaxPrecision
        {
            get { return MassValue.MaximumPrecision; }
        }

        #endregion
        #region Constructors

        /// <summary>
        /// This parameterless constructor is needed by serializers; it is private so code cannot
        /// create a value without a unit.
        /// </summary>
        private MassValue()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="MassValue"/> class without a readability;
        /// the precision is that of the value.
        /// </summary>
        /// <param name="currentValue">The current value.</param>
        /// <param name="unit">The unit.</param>
        public MassValue(decimal currentValue, MassUnit unit)
            : base(currentValue, unit, (decimal?)null)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="MassValue"/> class.
        /// </summary>
        /// <param name="currentValue">The current value.</param>
        /// <param name="unit">The unit.</param>
        /// <param name="readability">The readability.</param>
        public MassValue(decimal currentValue, MassUnit unit, decimal? readability)
            : base(currentValue, unit, readability)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="MassValue"/> class.
        /// </summary>
        /// <param name="currentValue">The current value.</param>
        /// <param name="unit">The unit.</param>
        /// <param name="readability">The readability.</param>
        public MassValue(decimal currentValue, string unit, decimal? readability)
            : base(currentValue, unit, readability)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="MassValue"/> class.
        /// </summary>
        /// <param name="currentValue">The current value.</param>
        /// <param name="unit">The unit.</param>
        /// <param name="precision">The precision.</param>
        public MassValue(decimal currentValue, MassUnit unit, int precision)
            : base(currentValue, unit, precision)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="MassValue"/> class.
        /// </summary>
        /// <param name="currentValue">The current value.</param>
        /// <param name="unitAbbreviation">The unit abbreviation.</param>
        /// <param name="precision">The precision.</param>
        public MassValue(decimal currentValue, string unitAbbreviation, int precision)
            : base(currentValue, unitAbbreviation, precision)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="MassValue"/> class.
        /// </summary>
        /// <param name="currentValue">The current value.</param>
        /// <param name="unit">The unit.</param>
        /// <param name="precision">The precision.</param>
        /// <param name="readability">The readability.</param>
        public MassValue(decimal currentValue, MassUnit unit, int precision, decimal? readability)
            : base(currentValue, unit, precision, readability)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="MassValue"/> class.
        /// </summary>
        public MassValue(decimal currentValue, string unitAbbreviation, int precision, decimal? readability)
            : base(currentValue, unitAbbreviation, precision, readability)
        {
        }

        #endregion
        #region Methods

        /// <summary>
        /// Query whether this <see cref="MassValue"/> can be converted to another unit of
        /// this <see cref="MassUnit"/>.
        /// </summary>
        /// <param name="targetUnit">Unit to convert to.</param>
        /// <returns></returns>
        public override bool CanConvert(MassUnit targetUnit)
        {
            // Neither the source nor the target may be Custom, because Custom has no conversion
            // factor.
            return this.IsPredefinedUnit() && (targetUnit != MassUnit.Custom);
        }

        /// <summary>
        /// Query whether this <c>PhysicalValue</c> can be converted to <paramref name="targetUnitAbbreviation"/>.
        /// </summary>
        /// <param name="targetUnitAbbreviation">Target unit abbreviation.</param>
        /// <returns> 
        /// <c>True</c> if value can be converted, <c>false</c> if not.
        /// </returns>
        public override bool CanConvert(string targetUnitAbbreviation)
        {
            // A target symbol that does not parse maps to Custom and yields false.
            return this.IsPredefinedUnit() && (this.UnitCategoryDefinition.ParseUnit(targetUnitAbbreviation) != MassUnit.Custom);
        }

        /// <summary>
        /// Single enumeration values are blending out their unit specification. Thus some
        /// operations like converting are not defined anymore.
        /// </summary>
        /// <returns>Returns <see langword="false"/>, if the <see cref="Enum"/> value is a single value, like 'Kilogram'</returns>
        public override bool IsPredefinedUnit()
        {
            return this.Unit != MassUnit.Custom;
        }

		/// <summary>
		/// Adds left to <see cref="MassValue"/> right and converts the result to <see cref="MassUnit"/> resultUnit
		/// </summary>
		/// <param name="leftOp">The left operand.</param>
		/// <param name="rightOp">The right operand.</param> 
		/// <param name="resultUnit">Thw unit the result should be converted to.</param>
		/// <returns></returns>
		public static MassValue Add(MassValue leftOp, MassValue rightOp, MassUnit resultUnit)
		{
			// The base Add fills this precision for the result; it is then passed into the new
			// value.
			int precision;
			// Both operands are brought to resultUnit before the sum is formed, so their units may
			// differ.
			var newValue = PhysicalValue<MassUnit>.Add(leftOp, rightOp, resultUnit, out precision);

			return new MassValue(newValue, resultUnit, precision);
		}

        internal override UnitCategoryDefinition<MassUnit> LoadUnitCategoryDefinition()
        {
            // The cast requires the factory to return the MassUnit definition for
            // UnitCategory.Mass.
            return (UnitCategoryDefinition<MassUnit>)UnitCategoryFactory.GetUnitCategoryDefinition(UnitCategory.Mass);
        }

        public override IPhysicalValue NewConcreteInstance(decimal value, string unitAbbreviation, int precision, decimal? readability)
        {
            // The symbol is parsed again, so an unknown symbol becomes Custom.
            return new MassValue(value, unitAbbreviation, precision, readability);
        }
    
        #endregion
    }
}
