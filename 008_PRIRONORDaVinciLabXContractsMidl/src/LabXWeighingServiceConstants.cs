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
    public static class LabXWeighingServiceConstants {
        public const Int32 MaxTestWeights = 255;
        public const Int32 MaxTestSteps = 100;
        public const Int32 MaxIntervalWeighingSamples = 100;
    }
}
