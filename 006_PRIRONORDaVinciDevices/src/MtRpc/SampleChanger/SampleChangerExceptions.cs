namespace PRIRONOR.DaVinci.Devices.MtRpc.SampleChanger
{
    #region Using directives

    

    #endregion

    #region Exceptions

    /// <summary>
    /// Server Exception
    /// </summary>
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1032:ImplementStandardExceptionConstructors")]
    public class SampleChangerInvalidParamException : PRIRONOR.Spectra.MtRpc.RpcException
    {
        /// <summary>
        /// ID of the Exception
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public const short Id = 1024;

        /// <summary>
        /// Constructor
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public SampleChangerInvalidParamException()
            : base(1024, "Invalid parameter")
        {
        }
    }
    /// <summary>
    /// Server Exception
    /// </summary>
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1032:ImplementStandardExceptionConstructors")]
    public class SampleChangerInitializationErrorException : PRIRONOR.Spectra.MtRpc.RpcException
    {
        /// <summary>
        /// ID of the Exception
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public const short Id = 1025;

        /// <summary>
        /// Constructor
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public SampleChangerInitializationErrorException()
            : base(1025, "Error during Init")
        {
        }
    }
    /// <summary>
    /// Server Exception
    /// </summary>
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1032:ImplementStandardExceptionConstructors")]
    public class SampleChangerOperationRefusedException : PRIRONOR.Spectra.MtRpc.RpcException
    {
        /// <summary>
        /// ID of the Exception
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public const short Id = 1026;

        /// <summary>
        /// Constructor
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public SampleChangerOperationRefusedException()
            : base(1026, "Operation refused")
        {
        }
    }
    /// <summary>
    /// Server Exception
    /// </summary>
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1032:ImplementStandardExceptionConstructors")]
    public class SampleChangerNotInitializedException : PRIRONOR.Spectra.MtRpc.RpcException
    {
        /// <summary>
        /// ID of the Exception
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public const short Id = 1027;

        /// <summary>
        /// Constructor
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public SampleChangerNotInitializedException()
            : base(1027, "Not initialized")
        {
        }
    }

    #endregion
}
