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
    public static class LabXSharedConstants {
        public const Int32 StdString = 1024;
        public const Int32 MaxUsers = 100;
        public const Int32 MaxButtons = 200;
        public const Int32 MaxUnits = 30;
        public const Int32 MaxDevice = 20;
        public const Int32 MaxParams = 20;
        public const Int32 MaxFunctions = 20;
        public const Int32 MaxLimit = 20;
        public const Int32 MaxKeyLength = 255;
        public const Int32 MaxModules = 20;
        public const Int32 MaxReads = 20;
        public const Int32 MaxOptions = 255;
        public const Int32 MaxRanges = 5;
        public const Int32 MaxTimes = 10;
        public const Int32 MaxDefinitions = 100;
        public const Int32 MaxTestPointSpecification = 10;
        public const Int32 MaxString = 65535;
        public const Int32 MaxSoftwareComponentInfos = 255;
        public const Int32 MaxCombinedTestWeights = 255;
    }
}
