namespace PRIRONOR.DaVinci.Devices.MtRpc.RfidReader.Generated {
    using System.CodeDom.Compiler;

    [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public enum TagConnState : ushort {
        
        Connected = 1,
        
        Disconnected = 0,
        // values read by 004 BusinessLogic
        ready = 2,
        TagPresent = Connected,
        NoTag = Disconnected
    }
}
