/*
 * Implementations pair a unit enum value with its reference unit and expose conversion factors and
 * rounding data between them; TUnitEnum is only constrained to struct, so any value type compiles.
 */
namespace PRIRONOR.Sequoia.ValueSystem
{
    using System;

    public interface IUnitDefinition<TUnitEnum> where TUnitEnum: struct
    {
        decimal ConversionFactorToReference { get; }
        decimal ConversionFactorFromReference { get; }

        Nullable<decimal> ConversionNumeratorFromReference { get; }
        Nullable<decimal> ConversionDenominatorFromReference { get; }

        decimal RoundingStepFromReference { get; }

        int PrecisionCorrectionFromReference { get; }

        string UnitAbbreviation { get; }

        string ReferenceUnitAbbreviation { get; }

        TUnitEnum Unit { get; }

        TUnitEnum ReferenceUnit { get; }
    }
}
