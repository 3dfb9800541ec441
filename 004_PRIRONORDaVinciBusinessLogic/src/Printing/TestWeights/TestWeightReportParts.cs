namespace PRIRONOR.DaVinci.BusinessLogic.Printing.TestWeights
{
    /// <summary>
    /// Defines all parts which might be displayed and printed for a single test weight.
    /// </summary>
    [System.FlagsAttribute]
    public enum TestWeightReportParts
    {
        /// <summary>
        /// No part is display mode
        /// </summary>
        None = 0x0,

        /// <summary>
        /// The test weight id should be displayed and printed
        /// </summary>
        TestWeightId = 0x1,

        /// <summary>
        /// The weight class should be displayed and printed
        /// </summary>
        WeightClass = 0x2,

        /// <summary>
        /// The nominal weight should be displayed and printed
        /// </summary>
        NominalWeight = 0x4,

        /// <summary>
        /// The dosing head type should be displayed and printed
        /// </summary>
        DosingHeadType = 0x8,

        /// <summary>
        /// The dosing head id should be displayed and printed
        /// </summary>
        DosingHeadId = 0x10,

        /// <summary>
        /// The actual weight should be displayed and printed.
        /// </summary>
        ActualWeight = 0x20,

        /// <summary>
        /// The weight set id should be displayed and printed.
        /// </summary>
        WeightSetId = 0x40,

        /// <summary>
        /// The certificate id should be displayed and printed.
        /// </summary>
        CertificateId = 0x80,

        /// <summary>
        /// The certification date (previous calibration) should be displayed and printed.
        /// </summary>
        CertificateDate = 0x100,

        /// <summary>
        /// The next calibration date should be displayed and printed.
        /// </summary>
        NextCalibrationDate = 0x200,

        /// <summary>
        /// The calibration result should be displayed and printed.
        /// </summary>
        WeightType = 0x400,

        /// <summary>
        /// The combined weight class should be displayed and printed.
        /// </summary>
        CombinedMinimumWeightClass = 0x800,

        /// <summary>
        /// The combined nominal weights should be displayed and printed.
        /// </summary>
        CombinedUsedNominalWeights = 0x1000,

        /// <summary>
        /// The combined actual weights should be displayed and printed.
        /// </summary>
        CombinedUsedActualWeights = 0x2000,

        /// <summary>
        /// A combination of all test weight report parts.
        /// </summary>
        All = TestWeightId | WeightClass | NominalWeight
              | DosingHeadType | DosingHeadId
              | ActualWeight | WeightSetId | CertificateId | CertificateDate | NextCalibrationDate | WeightType
              | CombinedMinimumWeightClass | CombinedUsedNominalWeights | CombinedUsedActualWeights
    }
}
