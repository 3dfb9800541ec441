namespace PRIRONOR.DaVinci.LabXContracts.Midl {
    using System.CodeDom.Compiler;
    
    /// <summary>
    /// Feed level of a feeder.
    /// </summary>
    [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public enum FeedLevel : ushort {
        Off = 0,
        Low = 1,
        Middle = 2,
        High = 3,
    }
}
