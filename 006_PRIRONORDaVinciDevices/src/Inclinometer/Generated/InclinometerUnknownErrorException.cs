using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;
using PRIRONOR.Spectra.MtRpc;

namespace PRIRONOR.DaVinci.Devices.Inclinometer.Generated
{
    /// <summary>
    /// Unknown error
    /// </summary>
    [SuppressMessage("Microsoft.Design", "CA1032:ImplementStandardExceptionConstructors")]
    public class InclinometerUnknownErrorException : RpcException
    {
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public const short Id = 1024;

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public InclinometerUnknownErrorException() : base(1024, "Unknown error") { }
    }
}
