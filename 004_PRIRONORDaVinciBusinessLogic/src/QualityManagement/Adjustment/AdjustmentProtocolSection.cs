namespace PRIRONOR.DaVinci.BusinessLogic.QualityManagement.Adjustment
{
    /// <summary>
    /// Defines the sections of an adjustment protocol.
    /// </summary>
    public enum AdjustmentProtocolSection
    {
        /// <summary>The header and footer.</summary>
        HeaderFooter = 0,

        /// <summary>The balance section.</summary>
        Balance = 1,

        /// <summary>The adjustment summary.</summary>
        AdjustmentSummary = 2,

        /// <summary>The adjustment details.</summary>
        AdjustmentDetails = 3,

        /// <summary>The adjustment weight.</summary>
        AdjustmentWeight = 4,

        /// <summary>The adjustment limits.</summary>
        AdjustmentLimits = 5,

        /// <summary>The results.</summary>
        Results = 6,
        GeneralSettingsGroup = 7,
        Weighing = 8,
        GeneralData = 9,
        OffloadWindow = 10,
        PinMat = 11,
        Strength = 12,
        WeightingCell = 13,
    }
}
