namespace PRIRONOR.DaVinci.BusinessLogic.QualityManagement.Adjustment
{
    /// <summary>
    /// Defines the parts of an adjustment protocol.
    /// </summary>
    public enum AdjustmentProtocolPart
    {
        /// <summary>The title.</summary>
        Title = 0,

        /// <summary>The header date and time.</summary>
        HeaderDateTime = 1,

        /// <summary>The current user id.</summary>
        CurrentUserId = 2,

        /// <summary>The signature.</summary>
        Signature = 3,

        /// <summary>The separating lines.</summary>
        SeparatingLines = 4,

        /// <summary>The group titles.</summary>
        GroupTitles = 5,

        /// <summary>The balance type.</summary>
        BalanceType = 10,

        /// <summary>The balance id.</summary>
        BalanceId = 11,

        /// <summary>The balance serial number.</summary>
        BalanceSerialNumber = 12,

        /// <summary>The software version.</summary>
        SoftwareVersion = 13,

        /// <summary>The adjustment type.</summary>
        AdjustmentType = 20,

        /// <summary>The adjustment status.</summary>
        AdjustmentStatus = 21,

        /// <summary>Whether the balance was adjusted.</summary>
        BalanceAdjusted = 22,

        /// <summary>The adjustment trigger.</summary>
        AdjustmentTrigger = 30,

        /// <summary>The cell temperature.</summary>
        CellTemperature = 31,

        /// <summary>The level state.</summary>
        LevelState = 32,

        /// <summary>The test date and time.</summary>
        TestDateAndTime = 33,

        /// <summary>The user id of the adjustment executor.</summary>
        AdjustmentExecutorUserId = 34,

        /// <summary>The test weight id.</summary>
        TestWeightId = 40,

        /// <summary>The weight class.</summary>
        WeightClass = 41,

        /// <summary>The nominal weight.</summary>
        NominalWeight = 42,

        /// <summary>The actual weight.</summary>
        ActualWeight = 43,

        /// <summary>The weight set id.</summary>
        WeightSetId = 44,

        /// <summary>The certificate id.</summary>
        CertificateId = 45,

        /// <summary>The certificate date.</summary>
        CertificateDate = 46,

        /// <summary>The next calibration date.</summary>
        NextCalibrationDate = 47,

        /// <summary>The weight type.</summary>
        WeightType = 48,

        /// <summary>The combined minimum weight class.</summary>
        CombinedMinimumWeightClass = 49,

        /// <summary>The combined used nominal weights.</summary>
        CombinedUsedNominalWeights = 50,

        /// <summary>The combined used actual weights.</summary>
        CombinedUsedActualWeights = 51,

        /// <summary>The warning limit.</summary>
        WarningLimit = 60,

        /// <summary>The control limit.</summary>
        ControlLimit = 61,

        /// <summary>The correction.</summary>
        Correction = 70,

        /// <summary>The deviation as found.</summary>
        DeviationAsFound = 71,

        /// <summary>The deviation as left.</summary>
        DeviationAsLeft = 72,

        /// <summary>The result as found.</summary>
        ResultAsFound = 73,

        /// <summary>The result as left.</summary>
        ResultAsLeft = 74,
        GeneralCombinedWeight = 75,
        GeneralTitle = 76,
        StrengthCombinedWeight = 77,
        WeightingCellCombinedWeight = 78,
        GeneralAdjustmentDate = 79,
        GeneralBarcodeLabel = 80,
        GeneralDataAmbientConditions = 81,
        GeneralDataLevelAndStillness = 82,
        GeneralFooter = 83,
        GeneralHeader = 84,
        GeneralTableWidth = 85,
        OffloadWindowLogs = 86,
        OffloadWindowValue1300 = 87,
        OffloadWindowValue1600 = 88,
        PinMatAdjustmentParameters = 89,
        PinMatHighLowTest = 90,
        PinMatLifeTimeFactory = 91,
        PinMatLogs = 92,
        PinMatStatistics = 93,
        StrengthIYC = 94,
        StrengthStatistics = 95,
        StrengthTuningWeight = 96,
        StrengthWeights = 97,
        WeighingAdjustmentParameters = 98,
        WeighingHighLowTest = 99,
        WeighingIndividualWeights = 100,
        WeighingLogs = 101,
        WeighingMaximum = 102,
        WeighingMean = 103,
        WeighingMinimum = 104,
        WeighingStandardDeviation = 105,
        WeighingStatistics = 106,
        WeightingCellAdjustmentParameters = 107,
        WeightingCellHighLowTest = 108,
        WeightingCellLogs = 109,
        WeightingCellPostAdjustmentHighLowTest = 110,
        WeightingCellStatistics = 111,
    }
}
