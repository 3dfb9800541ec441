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
        BalanceCalibrationRequirements = 163,
        CalibrationCurve = 164,
        CalibrationCutoffs = 165,
        CalibrationExternalSolution = 166,
        CalibrationProtocol = 167,
        CalibrationRequirements = 168,
        ChangedSolution = 169,
        DeterminabilityLimits = 170,
        EnvironmentalCondition = 171,
        FooterRemark = 172,
        LinearityCurve = 173,
        LinearityProtocol = 174,
        MethodClassSpecificSettings = 175,
        MethodSettings = 176,
        PartialStatistic = 177,
        ResultQualityState = 178,
        SampleRecords = 179,
        Solution = 180,
        StatisticMedianValue = 181,
        StatisticNumberOfOutliers = 182,
        StatisticSolutionMaximalValue = 183,
        StatisticSolutionMean = 184,
        StatisticSolutionMinimalValue = 185,
        StatisticSolutionVariationCoefficient = 186,
        StatisticTotalMassResr = 187,
        TotalStatistic = 188,
        TracingCalibrationCurve = 189,
        TracingCalibrationExternalSolution = 190,
        TracingCalibrationProtocol = 191,
        TracingCalibrationRequirements = 192,
        TracingCheckProtocol = 193,
        TracingCheckResults = 194,         
    }
}
