namespace PRIRONOR.DaVinci.Devices.WeighingDisplay.Generated
{
    /// <summary>
    /// WeighingDisplay message definition
    /// </summary>
    [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Design", "CA1032:ImplementStandardExceptionConstructors")]
    public class WeighingDisplayUnknownErrorException : PRIRONOR.Spectra.MtRpc.RpcException
    {
        /// <summary>
        /// Identifier of the operation exception
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public const short Id = 1024;
        
        /// <summary>
        /// Initializes a new instance of the WeighingDisplayUnknownErrorException class.
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public WeighingDisplayUnknownErrorException()
            : base(Id, "Unknown error")
        {
        }
    }
}
