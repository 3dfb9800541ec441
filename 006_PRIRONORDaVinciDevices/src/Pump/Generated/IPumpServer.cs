namespace PRIRONOR.DaVinci.Devices.Pump.Generated {
    using System.CodeDom.Compiler;
    using PRIRONOR.Spectra.MtRpc;
    

    [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public interface IPumpServer : IServer {
        
        ushort BuildPressure(float pressure) ;
        
        ushort ReleasePressure() ;
        
        void SetPressureHoldDuration(ushort time) ;
        
        void ResetPressureHoldTimeout() ;
        
        State GetCurrentState() ;

        ushort GetPressureHoldDuration() ;
    }
}
