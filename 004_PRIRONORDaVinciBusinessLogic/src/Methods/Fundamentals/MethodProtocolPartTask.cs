namespace PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals
{
    /// <summary>
    /// Method protocol task elements
    /// </summary>
    public enum MethodProtocolPartTask
    {
        /// <summary>
        /// Method name
        /// </summary>
        MethodName = 0,

        /// <summary>
        /// Method comment
        /// </summary>
        MethodComment = 1,

        /// <summary>
        /// Task identifiers
        /// </summary>
        TaskIdentifiers = 2,

        /// <summary>
        /// Sum
        /// </summary>
        Sum = 20,

        /// <summary>
        /// Minimum
        /// </summary>
        Minimum = 21,

        /// <summary>
        /// Maximum
        /// </summary>
        Maximum = 22,

        /// <summary>
        /// Average
        /// </summary>
        Average = 23,

        /// <summary>
        /// Standard deviation
        /// </summary>
        StandardDeviation = 24,

        /// <summary>
        /// Relative standard deviation
        /// </summary>
        RelativeStandardDeviation = 25,

        /// <summary>
        /// Number of items used for statistics
        /// </summary>
        NumberOfItemsUsedForStatistics = 26,

        /// <summary>
        /// Automatic result creation
        /// </summary>
        AutomaticResultCreation = 27,

        /// <summary>
        /// Range
        /// </summary>
        Range = 28,

        /// <summary>
        /// Average dosing time
        /// </summary>
        AverageDosingTime = 29,

        /// <summary>
        /// Current flask volume
        /// </summary>
        CurrentFlaskVolume = 50,

        /// <summary>
        /// Current reference weight
        /// </summary>
        CurrentReferenceWeight,

        /// <summary>
        /// Expiry date
        /// </summary>
        ExpiryDate,

        /// <summary>
        /// Production date
        /// </summary>
        ProductionDate,

        /// <summary>
        /// Custom unit configuration
        /// </summary>
        CustomUnitConfiguration = 70,

        /// <summary>
        /// Number of items below lower tolerance
        /// </summary>
        NumberOfItemsBelowLowerTolerance = 90,

        /// <summary>
        /// Number of items above upper tolerance
        /// </summary>
        NumberOfItemsAboveUpperTolerance,

        /// <summary>
        /// Number of decimal places for density values
        /// </summary>
        DensityValueDecimalPlaces = 110, 

        /// <summary>
        /// Is "Air density compensation" used?
        /// </summary>
        AirDensityCompensation = 111, 

        /// <summary>
        /// Density determination type
        /// </summary>
        DensityDeterminationType,

        /// <summary>
        /// Solution expiry date
        /// </summary>
        SolutionExpiryDate = 130,

        /// <summary>
        /// Solution production date
        /// </summary>
        SolutionProductionDate = 131,

        /// <summary>
        /// Time span (only used for titration types)
        /// </summary>
        TimeSpan = 156,

        /// <summary>
        /// Tolerance chart
        /// </summary>
        ToleranceChart = 157,

        /// <summary>
        /// Count above second upper tolerance
        /// </summary>
        CountAboveSecondUpperTolerance = 158,

        /// <summary>
        /// Count between upper tolerance and second upper tolerance
        /// </summary>
        CountBetweenUpperToleranceAndSecondUpperTolerance = 159,

        /// <summary>
        /// Count between lower tolerance and upper tolerance
        /// </summary>
        CountBetweenLowerToleranceAndUpperTolerance = 160,

        /// <summary>
        /// Count between second lower tolerance and lower tolerance
        /// </summary>
        CountBetweenSecondLowerToleranceAndLowerTolerance = 161,

        /// <summary>
        /// Count below second lower tolerance
        /// </summary>
        CountBelowSecondLowerTolerance = 162,         
    }
}
