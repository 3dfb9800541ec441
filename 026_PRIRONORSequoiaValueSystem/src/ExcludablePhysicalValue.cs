using System;

namespace PRIRONOR.Sequoia.ValueSystem
{
    /// <summary>
    /// Lets inner <see cref="IPhysicalValue"/> behave excludeable.
    /// Is used to fold out excludable values.
    /// </summary>
    public class ExcludablePhysicalValue : IPhysicalValue, IExcludableValue
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ExcludablePhysicalValue"/> class.
        /// </summary>
        /// <param name="excludeablePhysicalValue">The excludeable physical value.</param>
        /// <param name="isExcluded">if set to <c>true</c> [is excluded].</param>
        public ExcludablePhysicalValue(IPhysicalValue excludeablePhysicalValue, bool isExcluded)
        {
            // Both properties are set only here, so the exclusion flag and the inner value cannot
            // change after construction.
            this.IsExcluded = isExcluded;
            // The inner value is not checked for null; every member that delegates to it would
            // then throw NullReferenceException.
            this.ExcludeablePhysicalValue = excludeablePhysicalValue;
        }

        /// <summary>
        /// Gets or sets the <see cref="IPhysicalValue"/> that is excludable.
        /// </summary>
        /// <value>The excludable <see cref="IPhysicalValue"/>.</value>
        public IPhysicalValue ExcludeablePhysicalValue
        {
            get;
            private set;
        }

        /// <summary>
        /// A value indicating whether the value is excluded.
        /// </summary>
        public bool IsExcluded
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets the precision of the <see cref="IExcludablePhysicalValue.Value"/>, for example only 3 digits after the comma should be generated even though the <see cref="IExcludablePhysicalValue.Value"/> might have 17.
        /// </summary>
        public int Precision
        { 
            get
            {
                // Precision, readability, the values and the symbols are all read from the inner
                // value, so the wrapper only adds the exclusion flag.
                return ExcludeablePhysicalValue.Precision;
            }
        }

        /// <summary>
        /// Gets the expected number of decimal places in human readable form (number of places after decimal
        /// point).
        /// </summary>
        public decimal? Readability
        {
            get
            {
                return ExcludeablePhysicalValue.Readability;
            }
        }

         /// <summary>
        /// Gets the <see cref="IPhysicalValue.UnitAbbreviation"/> of the referenced <see cref="IPhysicalValue.Value"/>. If the unit has already been the units base unit, the <see cref="IPhysicalValue.UnitAbbreviation"/> and <see cref="IExcludablePhysicalValue.ReferenceUnitAbbreviation"/> will be the same.
        /// </summary>
        public string ReferenceUnitAbbreviation
        {
            get
            {
                return ExcludeablePhysicalValue.ReferenceUnitAbbreviation;
            }
        }

        /// <summary>
        /// Gets the <see cref="IPhysicalValue.Value"/> of the referenced <see cref="IPhysicalValue"/> in the units base unit. 
        /// </summary>
        public decimal ReferenceValue
        {
            get
            {
                return ExcludeablePhysicalValue.ReferenceValue;
            }
        }

        /// <summary>
        /// Gets the <see cref="IPhysicalValue.RoundedValue"/> of the referenced <see cref="IPhysicalValue"/> in the units base unit rounded to the value given by <see cref="IPhysicalValue.Precision"/>.
        /// </summary>
        public decimal RoundedReferenceValue
        {
            get
            {
                return ExcludeablePhysicalValue.RoundedReferenceValue;
            }
        }

        /// <summary>
        /// Gets the <see cref="IPhysicalValue.Value"/> of the referenced <see cref="IPhysicalValue"/> rounded to the value given by <see cref="IPhysicalValue.Precision"/>.
        /// </summary>
        public decimal RoundedValue
        {
            get
            {
                return ExcludeablePhysicalValue.RoundedValue;
            }
        }

        /// <summary>
        /// Gets the unit abbreviation of the referenced <see cref="IPhysicalValue"/>.
        /// </summary>
        public string UnitAbbreviation
        {
            get
            {
                return ExcludeablePhysicalValue.UnitAbbreviation;
            }
        }

        /// <summary>
        /// Gets the value of the referenced <see cref="IPhysicalValue"/>.
        /// </summary>
        public decimal Value
        {
            get
            {
                return ExcludeablePhysicalValue.Value;
            }
        }

        /// <summary>
        /// Not supported for excludable values.
        /// </summary>
        Enum IPhysicalValue.GetUnit()
        {
            // The unit enum is not exposed through the wrapper; callers needing it must use
            // ExcludeablePhysicalValue directly.
            throw new NotImplementedException("GetUnit");
        }

        /// <summary>
        /// Renders a string representation of the value.
        /// </summary>
        /// <returns>
        /// A string representation of the <see cref="IPhysicalValue.Value"/>, e.g. 5.331445 -> '5.331' if <see cref="IPhysicalValue.Precision"/> is 3.
        /// </returns>
        public string ValueToString()
        {
            // The parameterless overload always formats with the invariant culture, unlike the
            // overload below that takes a provider.
            return this.ExcludeablePhysicalValue.ValueToString(System.Globalization.CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Serializes the value using the format provider.
        /// </summary>
        /// <param name="formatProvider">The format provider.</param>
        /// <returns>Returns string representation of the <see cref="IExcludablePhysicalValue.Value"/>.</returns>
        public string ValueToString(IFormatProvider formatProvider)
        {
            return this.ExcludeablePhysicalValue.ValueToString(formatProvider);
        }

        /// <summary>
        /// Calculates the significant digits for <see cref="Value"/>. 
        /// </summary>
        /// <returns>
        /// The significant digits for <see cref="Value"/>.
        /// </returns>
        public int CountValueSignificantDigits()
        {
            return this.ExcludeablePhysicalValue.CountValueSignificantDigits();
        }


        /// <summary>
        /// Calculates the significant digits for <see cref="ReferenceValue"/>. 
        /// </summary>
        /// <returns>
        /// The significant digits for <see cref="ReferenceValue"/>.
        /// </returns>
        public int CountReferenceValueSignificantDigits()
        {
            return this.ExcludeablePhysicalValue.CountReferenceValueSignificantDigits();
        }
        
        /// <summary>
        /// Generates a new concrete instance of the corresponding <see cref="IPhysicalValue"/> class with same precision as current instance.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="unitAbbreviation">The unit abbreviation.</param>
        /// <param name="precision">The precision.</param>
        /// <param name="readability">The readability.</param>
        /// <returns></returns>
        public IPhysicalValue NewConcreteInstance(decimal value, string unitAbbreviation, int precision, decimal? readability)
        {
            // The result is a plain inner-type value, not wrapped again, so the exclusion flag is
            // lost; casting it to ExcludablePhysicalValue in WithValue would fail.
            return this.ExcludeablePhysicalValue.NewConcreteInstance(value, unitAbbreviation, precision, readability);
        }
    }
}
