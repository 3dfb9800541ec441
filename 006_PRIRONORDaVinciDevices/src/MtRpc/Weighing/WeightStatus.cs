namespace PRIRONOR.DaVinci.Devices.MtRpc.Weighing {
    using System.CodeDom.Compiler;

    /// <summary>
    /// Weight status of a balance. This represents the real balance value. It may not be obvious to a human user because balance
    /// firmware may internally use a different measurement unit than the display.
    /// </summary>
    [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public enum WeightStatus : ushort {
        
        Startup = 7,
        
        Inexact = 6,
        
        Available = 5,
        
        TypeOver = 4,
        
        Overload = 3,
        
        TypeUnder = 2,
        
        Underload = 1,
        
        Undefined = 0,
        // values read by 004 BusinessLogic
        Stable = 8,
        UnderloadWarning = 9,
        UnderloadOk = 10,
        UnderRange = 11,
        OverloadWarning = 12,
        OverloadOk = 13,
        GrossStable = 14,
        UnderloadLow = 15,
        Undercap = 16,
        UnderError = 17,
        OverloadLow = 18,
        Overcap = 19,
        OverRange = 20,
        OverError = 21,
        OkUnstable = 22,
        NetStable = 23,
        InPieceCountingRange = 24,
        BelowMinWeigh = 25,
        ZeroReached = 26,
        ZeroRangeStable = 27,
        ZeroRangeNotStable = 28,
        Zero = 29,
        WithinRange = 30,
        WeightHighRes = 31,
        WeighingError = 32,
        ValidDetectable = 33,
        UnknownCondition = 34,
        UnderloadUnstable = 35,
        UnderloadSmart = 36,
        UnderloadImplausible = 37,
        UnderloadHigh = 38,
        Underflow = 39,
        UnderZero = 40,
        UnderNomminal = 41,
        UnderLowCapacityLimit = 42,
        UnderLoadRange = 43,
        UnderHighCapacityLimit = 44,
        UnErrorLoad = 45,
        PendingSampleOverload = 46,
        PendingSample = 47,
        OverloadUnstable = 48,
        OverloadSmart = 49,
        OverloadReached = 50,
        OverloadImplausible = 51,
        OverloadHigh = 52,
        Overflow = 53,
        OverZero = 54,
        OverLowCapacityLimit = 55,
        OverLoadRange = 56,
        OverHighCapacityLimit = 57,
        OutOfPieceCountingRange = 58,
        NotWeighedYet = 59,
        NormalWeighing = 60,
        Neutralized = 61,
        NetUpdating = 62,
        NetImplausiblyUnder = 63,
        NetImplausiblyOver = 64,
        InclusiveTaringRangeStable = 65,
        InclusiveTaringRangeNotStable = 66,
        Gross = 67,
        FiltrationWeighing = 68,
        Error = 69,
        CenteredZeroUpdating = 70,
        BelowRange = 71,
        BelowMinusRange = 72,
        BelowMinWeight = 73,
        AboveRange = 74,
        AboveMinusRange = 75,
        Valid = Available,
        Ok = Available,
        Normal = Available,
        WeightOk = Available,
        WeightNotAvailable = Undefined,
        NoWeightAvailable = Undefined
    }
}
