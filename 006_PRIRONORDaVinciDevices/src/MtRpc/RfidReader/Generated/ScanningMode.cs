namespace PRIRONOR.DaVinci.Devices.MtRpc.RfidReader.Generated {
    using System.CodeDom.Compiler;
    

    [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public enum ScanningMode : ushort {
        
        Poling = 2,
        
        Running = 1,
        
        NotActiv = 0,
        // values read by 004 BusinessLogic
        StopScanning = 3,
        SingleScan = 4,
        ActiveInventory = 5,
        Stopped = NotActiv
    }
}
