namespace PRIRONOR.DaVinci.BusinessLogic.QualityManagement.RoutineTest
{
    /// <summary>
    /// Describes a validation error with regard to powder dosing test data.
    /// </summary>
    public enum PowderDosingTestDataValidationError
    {
        /// <summary>
        /// Substance has expired.
        /// </summary>
        SubstanceExpired,

        /// <summary>
        /// Substance quantity is insufficient.
        /// </summary>
        InsufficientSubstanceQuantity,

        /// <summary>
        /// The dosing limit is insufficient.
        /// </summary>
        InsufficientDosingLimit,
        DosingLimitTooLow = InsufficientDosingLimit,
        RemainingQuantityInsufficient = InsufficientSubstanceQuantity,
    }
}
