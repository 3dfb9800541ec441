namespace PRIRONOR.DaVinci.LabXContracts.Midl
{
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1032:ImplementStandardExceptionConstructors")]
    public class LabXDosingServiceRfidInvalidParamException : PRIRONOR.Spectra.MtRpc.RpcException
    {
        #region constructors
        [System.CodeDom.Compiler.GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public const short Id = (short)1025;
        [System.CodeDom.Compiler.GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public LabXDosingServiceRfidInvalidParamException() : base(LabXDosingServiceRfidInvalidParamException.Id, "Invalid parameter") { }
        #endregion
    }
}
