namespace PRIRONOR.DaVinci.Devices.MtRpc.RfidReader.Generated {
    using System.CodeDom.Compiler;
    using PRIRONOR.Spectra.MtRpc;
    

    [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public interface IRfidReaderCallbackServer : IServer {
        
        void OnTagInfo(IRpcRequestHeader header, TagInfo tagInfo) ;
        void OnTagReadData(IRpcRequestHeader header, TagReadData tagReadData) ;
        void OnTagWriteState(IRpcRequestHeader header, TagWriteState tagWriteState) ;
    }
}
