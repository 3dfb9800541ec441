namespace PRIRONOR.Sequoia.ValueSystem
{
    using System;

    /// <summary>
    /// Non-generic interface of physical values.
    /// </summary>
    public interface IPhysicalValue
    {
        /// <summary>
        /// Precision pairs with Readability to give the rounded forms of Value and ReferenceValue.
        /// </summary>
        int Precision { get; }

        /// <summary>
        /// Null means no readability is set, so rounding must not assume a step exists.
        /// </summary>
        Nullable<decimal> Readability { get; }

        /// <summary>
        /// Returns the base unit of the instances unit category.
        /// </summary>
        string ReferenceUnitAbbreviation { get; }

        /// <summary>
        /// Returns the raw underlying value in base units.
        /// </summary>
        decimal ReferenceValue { get; }

        /// <summary>
        /// This is ReferenceValue after rounding, expressed in ReferenceUnitAbbreviation.
        /// </summary>
        decimal RoundedReferenceValue { get; }

        decimal RoundedValue { get; }

        string UnitAbbreviation { get; }

        Enum GetUnit();

        decimal Value { get; }

        string ValueToString();
        string ValueToString(IFormatProvider formatProvider);

        int CountValueSignificantDigits();

        int CountReferenceValueSignificantDigits();

        /// <summary>
        /// Builds a new value of the same concrete type from the given number, unit, precision and
        /// readability.
        /// </summary>
        IPhysicalValue NewConcreteInstance(decimal value, string unitAbbreviation, int precision, Nullable<decimal> readability);
    }
}
