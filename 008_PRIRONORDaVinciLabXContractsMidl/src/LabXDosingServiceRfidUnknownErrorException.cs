namespace PRIRONOR.DaVinci.LabXContracts.Midl
{
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1032:ImplementStandardExceptionConstructors")]
    public class LabXDosingServiceRfidUnknownErrorException : PRIRONOR.Spectra.MtRpc.RpcException
    {
        #region constructors
        [System.CodeDom.Compiler.GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public const short Id = (short)1024;
        [System.CodeDom.Compiler.GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public LabXDosingServiceRfidUnknownErrorException() : base(LabXDosingServiceRfidUnknownErrorException.Id, "Unknown error") { }
        #endregion
    }
}
