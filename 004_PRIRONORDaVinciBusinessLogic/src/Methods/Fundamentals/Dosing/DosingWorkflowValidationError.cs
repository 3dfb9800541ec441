namespace PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals.Dosing
{
    /// <summary>
    /// Defines possible dosing workflow preconditions
    /// </summary>
    public enum DosingWorkflowValidationError
    {
        /// <summary>The target weight is undefined.</summary>
        TargetWeightUndefined = 0,

        /// <summary>The dosing position is undefined.</summary>
        DosingPositionUndefined = 1,

        /// <summary>The vial detect position is undefined.</summary>
        VialDetectPositionUndefined = 2,

        /// <summary>The chosen substance does not match.</summary>
        SubstanceDoesNotMatch = 3,

        /// <summary>The chosen substance is expired.</summary>
        SubstanceExpired = 4,

        /// <summary>The chosen substance has an insufficient quantity.</summary>
        InsufficientSubstanceQuantity = 5,

        /// <summary>The dosing limits were exceeded.</summary>
        DosingLimitExceeded = 6,

        /// <summary>The liquid tolerance profile is missing.</summary>
        LiquidToleranceProfileMissing = 7,

        /// <summary>Invalid dosing head data.</summary>
        InvalidDosingHeadData = 8,

        /// <summary>The dosing head's data contain an incompatible version.</summary>
        IncompatibleDataVersion = 9,

        /// <summary>The dosing head's data are corrupt.</summary>
        CorruptDosingHeadData = 10,

        /// <summary>The target weight of solution is undefined.</summary>
        TargetWeightSolutionUndefined = 11,

        /// <summary>The target concentration of solution is undefined.</summary>
        TargetConcentrationUndefined = 12,

        /// <summary>The dilution factor of the solution is undefined.</summary>
        DilutionFactorUndefined = 13,

        /// <summary>The target weight of solute is too low.</summary>
        TargetWeightSoluteTooLow = 14,

        /// <summary>The molar mass of solute is undefined.</summary>
        MolarMassUndefined = 15,

        /// <summary>The solution concentration is undefined.</summary>
        InitialSolutionConcentrationUndefined = 16,

        /// <summary>The molar mass of the solute container on RFID is undefined.</summary>
        MolarMassOnRfidUndefined = 17,

        /// <summary>The density of the solvent container on RFID is undefined.</summary>
        DensityOnRfidUndefined = 18,

        /// <summary>The pump was not found.</summary>
        PumpNotFound = 19,

        /// <summary>The calculated concentration is invalid.</summary>
        InvalidCalculatedConcentration = 20,

        /// <summary>The target volume of the solution is undefined.</summary>
        TargetVolumeSolutionUndefined  = 21,

        /// <summary>The target volume of the solution was exceeded by the target weight of solute or the target weight of solvent.</summary>
        TargetVolumeSolutionExceedsBalanceCapacity = 22,

        /// <summary>The target volume of the solution was below the minimum value.</summary>
        TargetVolumeSolutionBelowMinimumValue = 23,
        CorruptCapillaryData = CorruptDosingHeadData,
        DilutionFactorSolutionUndefinedErrorMessage = DilutionFactorUndefined,
        DosingLimitTooLow = DosingLimitExceeded,
        InsufficientRemainingQuantity = InsufficientSubstanceQuantity,
        InvalidCapillaryData = InvalidDosingHeadData,
        InvalidCapillaryDataVersion = IncompatibleDataVersion,
        InvalidTargetWeightCalculationErrorMessage = InvalidCalculatedConcentration,
        MolarMassSolutionUndefinedErrorMessage = MolarMassUndefined,
        RfidDensitySolutionUndefinedErrorMessage = DensityOnRfidUndefined,
        RfidMolarMassSolutionUndefinedErrorMessage = MolarMassOnRfidUndefined,
        SampleChangerNoPumpFound = PumpNotFound,
        InvalidDosingLimit = DosingLimitExceeded,
        LiquidToleranceProfileNotSpecified = LiquidToleranceProfileMissing,
        NoDensity = DensityOnRfidUndefined,
        NoExpiryDate = SubstanceExpired,
        NoMolarWeight = MolarMassOnRfidUndefined,
        NoRemainingQuantity = InsufficientSubstanceQuantity,
        NoSubstanceName = SubstanceDoesNotMatch,
    }
}
