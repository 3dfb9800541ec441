namespace PRIRONOR.DaVinci.LabXContracts.Midl {
    using System;
    using System.CodeDom.Compiler;
    using PRIRONOR.Spectra.BaseFramework.Logging.Abstractions;
    using PRIRONOR.Spectra.BaseFramework.Tracing;
    using PRIRONOR.Spectra.Communication.Abstractions;
    using PRIRONOR.Spectra.MtRpc;
    
    /// <summary>
    /// Values that are defined for corresponding specification.
    /// </summary>
    [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public static class LabXDataServiceConstants {
        public const Int32 MaxToleranceProfiles = 200;
        public const Int32 MaxTestPointSpecification = 10;
        public const Int32 MaxSystemMessages = 50;
        public const Int32 MaxAdjustmentHistoryEntries = 255;
    }
}
