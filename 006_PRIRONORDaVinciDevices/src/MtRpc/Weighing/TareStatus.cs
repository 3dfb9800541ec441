namespace PRIRONOR.DaVinci.Devices.MtRpc.Weighing {
    using System.CodeDom.Compiler;
    
    
    [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public enum TareStatus : ushort {
        
        Pretared = 2,
        
        TareDone = 1,
        
        TareNo = 0,
        // values read by 004 BusinessLogic
        Unknown = 3,
        AutomaticTareProcedure = 8,
        NoTare = TareNo,
        Tared = TareDone,
        None = TareNo,
    }
}
