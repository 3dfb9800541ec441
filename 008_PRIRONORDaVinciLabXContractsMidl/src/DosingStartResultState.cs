namespace PRIRONOR.DaVinci.LabXContracts.Midl {
    using System.CodeDom.Compiler;
    
    /// <summary>
    /// Result state of a dosing start.
    /// </summary>
    [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public enum DosingStartResultState : ushort {
        Ok = 0,
        DosingModuleNotAttached = 1,
        DosingModuleNotCompatible = 2,
        StaticDetectOptionNotAvailable = 3,
        NotLeveled = 4,
        DosingHeadWrongHeadId = 5,
        DosingHeadMissing = 6,
        DosingParameterInvalid = 7,
        DosingToleranceInvalid = 8,
        DhrInsufficientSubstanceQuantity = 9,
        DhrSubstanceExpired = 10,
        DhrDataInvalid = 11,
    }
}
