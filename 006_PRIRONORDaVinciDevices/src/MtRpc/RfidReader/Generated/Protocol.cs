namespace PRIRONOR.DaVinci.Devices.MtRpc.RfidReader.Generated {
    using System.CodeDom.Compiler;
    
    
    [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public enum Protocol : ushort {
        
        ISO_15693 = 3,
        
        ISO_14443B = 2,
        
        ISO_14443A = 1,
        
        ISO_14223 = 0,
        // values read by 004 BusinessLogic
        ProtocolUnknown = 4,
        EpcClass1Generation2 = 5,
        Iso15693 = ISO_15693
    }
}
