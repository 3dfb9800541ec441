namespace PRIRONOR.DaVinci.Devices.MtRpc.RfidReader.Generated {
    using System.CodeDom.Compiler;
    using PRIRONOR.Spectra.MtRpc;
    

    [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public interface IRfidReaderCallbackProxy : IProxy {
        void OnTagInfo(TagInfo tagInfo) ;
        void OnTagReadData(TagReadData tagReadData) ;
        void OnTagWriteState(TagWriteState tagWriteState) ;
    }
}
