namespace PRIRONOR.DaVinci.Devices.MtRpc.RfidReader.Generated {
    using System.CodeDom.Compiler;
    
    
    [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public enum CarrierFrequency : ushort {
        
        Rf_13_56MHz = 1,
        
        Rf_125kHz = 0,
        // values read by 004 BusinessLogic
        RfidCarrierFrequenzyUnknown = 2,
        RfidCarrierFrequenzy13Db56MHz = Rf_13_56MHz
    }
}
