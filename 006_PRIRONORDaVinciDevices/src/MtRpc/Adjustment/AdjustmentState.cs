namespace PRIRONOR.DaVinci.Devices.MtRpc.Adjustment
{
    #region AdjustmentState

    /// <summary>
    /// Adjustment states.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public enum AdjustmentState : System.UInt16
    {
        AbortedAsLeftFailed = 71,
        AbortedAsFoundFailed = 70,
        AbortedInvalidPreload = 58,
        AbortedBelowZeroRange = 57,
        AbortedAboveZeroRange = 56,
        AbortedNegativeGrossWeight = 55,
        AbortedError = 54,
        AbortedUnderload = 53,
        AbortedOverload = 52,
        AbortedTimeout = 51,
        AbortedUndefined = 50,
        WaitSeventhLoad = 17,
        WaitSixthLoad = 16,
        WaitFifthLoad = 15,
        WaitFourthLoad = 14,
        WaitThirdLoad = 13,
        WaitSecondLoad = 12,
        WaitFirstLoad = 11,
        WaitFourthZero = 10,
        WaitThirdZero = 9,
        WaitSecondZero = 8,
        WaitFirstZero = 7,
        PreLoad = 6,
        PushLoad = 5,
        PushZero = 4,
        Canceled = 3,
        Done = 1,
        Undefined = 0
    }

    #endregion
}
