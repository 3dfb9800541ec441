namespace PRIRONOR.DaVinci.Devices.AlibiMemory.Generated
{
    using System.CodeDom.Compiler;
    using PRIRONOR.Spectra.MtRpc;
    
    [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public interface IAlibiMemoryCallbackServer : IServer
    {
        void OnClear(AlibiError error);

        void OnRecordsInfo(RecordsInfo recordsInfo, AlibiError error);
  
        void OnNextAlibiRecord(AlibiRecordResult alibiRecordResult, AlibiError error);

        void OnAlibiMemoryFormatted(AlibiError error);
    }
}
