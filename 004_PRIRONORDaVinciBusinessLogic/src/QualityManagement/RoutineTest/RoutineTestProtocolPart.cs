namespace PRIRONOR.DaVinci.BusinessLogic.QualityManagement.RoutineTest
{
    /// <summary>
    /// Represents all routine test protocol parts.
    /// </summary>
    public enum RoutineTestProtocolPart
    {
        /// <summary>
        /// The title of the protocol.
        /// </summary>
        Title,

        /// <summary>
        /// The current date and time of creation or reprint.
        /// </summary>
        HeaderDateTime,

        /// <summary>
        /// The current user id on protocol creation.
        /// </summary>
        CurrentUserId,

        /// <summary>
        /// The signature place holder for the user who writes the protocol.
        /// </summary>
        Signature,

        /// <summary>
        /// The protocol separating lines.
        /// </summary>
        SeparatingLines,

        #region Balance

        /// <summary>
        /// The group title of balance settings.
        /// </summary>
        GroupTitles,

        /// <summary>
        /// The type of the balance.
        /// </summary>
        BalanceType = 10,

        /// <summary>
        /// The id of the balance.
        /// </summary>
        BalanceId,

        /// <summary>
        /// The serial number of the balance.
        /// </summary>
        BalanceSerialNumber,

        /// <summary>
        /// The software version of the balance.
        /// </summary>
        SoftwareVersion,

        #endregion

        #region Test summary

        /// <summary>
        /// The test type.
        /// </summary>
        TestType = 20,

        /// <summary>
        /// The test name.
        /// </summary>
        TestName,

        /// <summary>
        /// The test result.
        /// </summary>
        TestResult,

        /// <summary>
        /// The standard deviation for a measurement-like test.
        /// </summary>
        StandardDeviation,

        /// <summary>
        /// The test trigger.
        /// </summary>
        TestTrigger = 30,

        /// <summary>
        /// State of leveling at the test start.
        /// </summary>
        /// <example>In level or not.</example>
        LevelingAtStart,

        /// <summary>
        /// The temperature of the environment.
        /// </summary>
        Temperature,

        /// <summary>
        /// The user preparation instructions for the test.
        /// </summary>
        PreparationInstructions,

        /// <summary>
        /// The date and time where the test has been started.
        /// </summary>
        TestStartDateTime,

        /// <summary>
        /// The date and time where the test has been ended.
        /// </summary>
        TestEndDateTime,

        /// <summary>
        /// The user who did the test execution.
        /// </summary>
        TestExecutorUserId,

        #endregion

        /// <summary>
        /// The name of the tare.
        /// </summary>
        TareName = 40,

        /// <summary>
        /// The minimum tare weight.
        /// </summary>
        MinTareWeight,

        #region Test weight

        /// <summary>
        /// The test weight id.
        /// </summary>
        TestWeightId = 50,

        /// <summary>
        /// The test weight class.
        /// </summary>
        WeightClass,

        /// <summary>
        /// The nominal weight of the test weight.
        /// </summary>
        NominalWeight,

        /// <summary>
        /// The test head type.
        /// </summary>
        DosingHeadType,

        /// <summary>
        /// The test head id.
        /// </summary>
        DosingHeadId,

        /// <summary>
        /// The actual weight of the test weight.
        /// </summary>
        ActualWeight,

        /// <summary>
        /// The weight set id.
        /// </summary>
        WeightSetId,

        /// <summary>
        /// The calibration certificate id.
        /// </summary>
        CertificateId,

        /// <summary>
        /// The calibration certificate date.
        /// </summary>
        CertificateDate,

        /// <summary>
        /// The calibration next calibration date.
        /// </summary>
        NextCalibrationDate,

        /// <summary>
        /// The test weight type.
        /// </summary>
        WeightType,

        /// <summary>
        /// The combined test weight's lowest weight class.
        /// </summary>
        CombinedMinimumWeightClass,

        /// <summary>
        /// The concatenated nominal weights of the combined test weight.
        /// </summary>
        CombinedUsedNominalWeights,

        /// <summary>
        /// The combined used actual weights.
        /// </summary>
        CombinedUsedActualWeights,

        #endregion

        #region Limits

        /// <summary>
        /// The warning limit.
        /// </summary>
        WarningLimit = 70,

        /// <summary>
        /// The control limit.
        /// </summary>
        ControlLimit,

        #endregion

        #region Results

        /// <summary>
        /// The weight at a measrurement.
        /// </summary>
        Weight = 80,

        /// <summary>
        /// The deviation.
        /// </summary>
        Deviation,

        /// <summary>
        /// The measurement state.
        /// </summary>
        State,

        /// <summary>
        /// The measurement level state.
        /// </summary>
        LevelState,

        /// <summary>
        /// Weight is zero or relative to zero (tare).
        /// </summary>
        ZeroTare,

        /// <summary>
        /// The center deviation.
        /// </summary>
        CenterDeviation,

        #endregion
        DeterminationDeviationsCombinedWeights = 86,
        DeterminationLimitsCombinedWeights = 87,
        DeterminationTotalCombinedWeights = 88,
        SettingsProtocolTitle = 89,
        AntioxidativesCertificates = 90,
        AntioxidativesDeterminationMethods = 91,
        BiologicalCertificates = 92,
        BiologicalDeterminationMethods = 93,
        BiologicalNotes = 94,
        BiologicalResults = 95,
        ChemicalCertificates = 96,
        ChemicalDeterminationMethod = 97,
        ChemicalDeterminationResults = 98,
        ChemicalNotes = 99,
        DeterminationDeviationsLowerHigher = 100,
        DeterminationDeviationsMinimumMaximum = 101,
        DeterminationDeviationsPlusMinus = 102,
        DeterminationLimits = 103,
        DeterminationLimitsCalculationMethodology = 104,
        DeterminationLimitsImplausibilities = 105,
        DeterminationLimitsLowerHigher = 106,
        DeterminationLimitsMinimumMaximum = 107,
        DeterminationLimitsPlusMinus = 108,
        DeterminationLimitsTolerance = 109,
        DeterminationLimitsUnit = 110,
        ManufacturerManualIntegration = 111,
        ManufacturerMethodOfAcquisitionGraphical = 112,
        ManufacturerMethodOfAcquisitionNumerical = 113,
        ManufacturerMethodOfQuantification = 114,
        ManufacturerQualityStandard = 115,
        ManufacturerRemarksAndLimitsExceeded = 116,
        PreservativesCertificates = 117,
        PreservativesChromatograms = 118,
        PreservativesDeterminationMethods = 119,
        PreservativesLimitsExceeded = 120,
        PreservativesNotes = 121,
        PreservativesResults = 122,
        PreservativesSpectra = 123,
        ProtocolFootnotes = 124,
        SettingsDepiction = 125,
        SettingsMethod = 126,
        SettingsTechPrintDate = 127,
        SweetenersCertificates = 128,
        SweetenersMethods = 129,
    }
}
