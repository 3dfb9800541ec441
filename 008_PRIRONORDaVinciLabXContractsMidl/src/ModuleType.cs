namespace PRIRONOR.DaVinci.LabXContracts.Midl {
    using System.CodeDom.Compiler;
    using PRIRONOR.Spectra.MtRpc.Fundamental;
    
    /// <summary>
    /// Type of the balance module.
    /// </summary>
    [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public enum ModuleType : ushort {
        QS3 = 3,
        QLX3 = 2,
        Q3 = 1,
        Undefined = 0,
        Met650 = 4,
        Met2100 = 5,
        MetMl = 6,
        Terminal = 7,
        DosingAndSampleChangerModule = 8,
        DosingModuleManually = 9,
        DosingModuleAutomatically = 10,
    }
}
