namespace PRIRONOR.DaVinci.Devices.MtRpc.Engineering {
    using System.CodeDom.Compiler;
    
    
    [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public enum MoveToAbsolutePositionStatus : ushort {
        
        Error = 2,
        
        Canceled = 1,
        
        Positioned = 0,
    }
    
    [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public enum PositionControlIdentifier : ushort {
        
        SampleChanger = 2,
        
        DosingLift = 1,
        
        DosingModule = 0,
    }
}
