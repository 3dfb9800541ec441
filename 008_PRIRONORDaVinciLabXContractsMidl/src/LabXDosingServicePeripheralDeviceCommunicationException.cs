namespace PRIRONOR.DaVinci.LabXContracts.Midl
{
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1032:ImplementStandardExceptionConstructors")]
    public class LabXDosingServicePeripheralDeviceCommunicationException : PRIRONOR.Spectra.MtRpc.RpcException
    {
        #region constructors
        [System.CodeDom.Compiler.GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public const short Id = (short)1028;
        [System.CodeDom.Compiler.GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public LabXDosingServicePeripheralDeviceCommunicationException() : base(LabXDosingServicePeripheralDeviceCommunicationException.Id, "Peripheral device communication") { }
        #endregion
    }
}
