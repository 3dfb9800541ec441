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
        UnderRange = Underload,
        GrossStable = 14,
        Undercap = Inexact,
        UnderError = TypeUnder,
        Overcap = Available,
        OverRange = Overload,
        OverError = TypeOver,
        NetStable = 23,
        InPieceCountingRange = 24,
        ZeroReached = 26,
        WithinRange = 30,
        UnderZero = 40,
        UnErrorLoad = 45,
        OverloadReached = 50,
        OverZero = 54,
        OutOfPieceCountingRange = 58,
        NetImplausiblyUnder = 63,
        NetImplausiblyOver = 64,
        InclusiveTaringRangeStable = 65,
        InclusiveTaringRangeNotStable = 66,
        Gross = 67,
        BelowMinWeight = 73,
        Valid = Available,
        Ok = Available,
        Normal = Available,
        WeightOk = Available,
        WeightNotAvailable = Undefined,
        NoWeightAvailable = Undefined,
        WeighingControllerMalfunction = 87,
    }
}
