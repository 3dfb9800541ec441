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
    public static class LabXGuiServiceConstants {
        public const Int32 MaxInfoLines = 20;
        public const Int32 MaxBottomButtons = 20;
        public const Int32 MaxBottomButtonsModalDialog = 20;
        public const Int32 MaxMessageLength = 4095;
        public const Int32 MaxInputBox = 200;
        public const Int32 MaxButtonLabelLenth = 1024;
        public const Int32 MaxPassword = 255;
        public const Int32 MaxListButtons = 200;
        public const Int32 MaxNumberOfColumns = 10;
        public const Int32 MaxNumberOfRows = 200;
        public const Int32 MaxPagingButtons = 2;
        public const Int32 MaxLeftFlyInButtons = 7;
        public const Int32 MaxVisualStateSize = 5000;
        public const Int32 MaxPermissions = 127;
    }
}
