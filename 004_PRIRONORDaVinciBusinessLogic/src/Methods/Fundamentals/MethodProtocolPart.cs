namespace PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals
{
    /// <summary>
    /// Protocol header / footer elements
    /// </summary>
    public enum MethodProtocolPart
    {
        /// <summary>
        /// Header
        /// </summary>
        Header = 0,

        /// <summary>
        /// Footer
        /// </summary>
        Footer = 1,

        /// <summary>
        /// Header date
        /// </summary>
        HeaderDate = 2,
        
        /// <summary>
        /// Suppress separating lines
        /// </summary>
        SuppressSeparatingLines = 3,

        /// <summary>
        /// Group titles
        /// </summary>
        GroupTitles = 4,

        /// <summary>
        /// User ID
        /// </summary>
        UserId = 5,
        
        /// <summary>
        /// Balance ID
        /// </summary>
        BalanceId = 10,

        /// <summary>
        /// Balance serial number
        /// </summary>
        BalanceSerialNumber = 11,

        /// <summary>
        /// Balance type
        /// </summary>
        BalanceType = 12,

        /// <summary>
        /// Software version
        /// </summary>
        SoftwareVersion = 13,

        /// <summary>
        /// Tolerance profile (Liquid and Powder/other)
        /// </summary>
        ToleranceProfile = 20,

        /// <summary>
        /// Adjustment date and time
        /// </summary>
        AdjustmentDateAndTime = 21,

        /// <summary>
        /// Routine test name
        /// </summary>
        RoutineTestName = 22,

        /// <summary>
        /// Routine test last execution date
        /// </summary>
        RoutineTestLastExecutionDate = 23,

        /// <summary>
        /// Routine test result
        /// </summary>
        RoutineTestResult = 24,

        /// <summary>
        /// GWP approved state
        /// </summary>
        TaskGwpApprovedState = 25,

        /// <summary>
        /// Leveling state
        /// </summary>
        TaskLevelingState = 26,

        /// <summary>
        /// MinWeigh state
        /// </summary>
        TaskMinWeighState = 27,

        /// <summary>
        /// Tolerance profile liquid
        /// </summary>
        ToleranceProfileLiquid = 29,

        /// <summary>
        /// Display weight
        /// </summary>
        DisplayWeight = 40,

        /// <summary>
        /// Display weight tare
        /// </summary>
        DisplayWeighTare = 41,

        /// <summary>
        /// Display weight gross
        /// </summary>
        DisplayWeighGross = 42,

        /// <summary>
        /// Stability indicator
        /// </summary>
        StabilityIndicator = 43,

        /// <summary>
        /// Result creation timestamp
        /// </summary>
        ResultCreationTimestamp = 44,

        /// <summary>
        /// Weight information
        /// </summary>
        InfoWeight = 45,

        /// <summary>
        /// Net Excluding Packaging
        /// </summary>
        NetExcludingPackaging = 50,

        /// <summary>
        /// Dosing duration
        /// </summary>
        DosingDuration = 60,

        /// <summary>
        /// Purity
        /// </summary>
        Purity = 72,

        /// <summary>
        /// Molar mass
        /// </summary>
        MolarMass = 73,

        /// <summary>
        /// Second step display weight
        /// </summary>
        SecondStepDisplayWeight = 140,
        
        /// <summary>
        /// Second step display weight tare
        /// </summary>
        SecondStepDisplayWeighTare = 141,

        /// <summary>
        /// Second step display weight gross
        /// </summary>
        SecondStepDisplayWeighGross = 142,

        /// <summary>
        /// Second step stability indicator
        /// </summary>
        SecondStepStabilityIndicator = 143,

        /// <summary>
        /// Second step result creation timestamp
        /// </summary>
        SecondStepResultCreationTimestamp = 144,

        /// <summary>
        /// Second step weight information
        /// </summary>
        SecondStepInfoWeight = 145,

        /// <summary>
        /// Second step dosing duration
        /// </summary>
        SecondStepDosingDuration = 160,
        Adjustment = 161,
        AlibiChecksum = 162,
        IsActiveCommit = 163,
        IsAlibiMemory = 164,
        BalanceData = 165,
        CommitRemark = 166,
        ConfidenceProbability = 167,
        Date = 168,
        DatePartDot = 169,
        DatePartSlash = 170,
        FillingLevel = 171,
        IsExpandedUncertaintyShown = 172,
        IsFValueAndConfidenceProbabilityShown = 173,
        IsOithValuesShown = 174,
        IsUncertaintyShown = 175,
        MethodQuery = 176,
        PageBreakAfterSection = 177,
        Performer = 178,
        PrintAsNewBlock = 179,
        SampleId = 180,
        SettingsQuery = 181,
        SignatureLine = 182,
        SpeedCheck = 183,
        SpeedLimitCheck = 184,
        StatisticMaximalValue = 185,
        StatisticMeanValue = 186,
        StatisticMinimalValue = 187,
        StatisticNumberOfMeasurements = 188,
        StatisticRange = 189,
        StatisticStandardDeviation = 190,
        StatisticVariationCoefficient = 191,
        Temperature = 192,
        Time = 193,
        Timestamp = 194,
        UncertaintyFactor = 195,
        UncertaintyFactorWithPlusMinus = 196,
    }
}
