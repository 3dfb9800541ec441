namespace PRIRONOR.DaVinci.LabXContracts.Midl {
    using System.CodeDom.Compiler;
    using PRIRONOR.Spectra.MtRpc.Fundamental;
    
    /// <summary>
    /// State of the LabX interval weighing procedure. (MTDV-12588)
    /// </summary>
    [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public enum IntervalWeighingState : ushort {
        Error = 7,
        Timeout = 6,
        Canceled = 5,
        Done = 4,
        Acquiring = 3,
        Delay = 2,
        DetectingWeight = 1,
        Undefined = 0,
    }
}
