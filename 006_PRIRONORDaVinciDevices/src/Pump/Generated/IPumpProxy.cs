namespace PRIRONOR.DaVinci.Devices.Pump.Generated {
    using System.CodeDom.Compiler;
    using PRIRONOR.Spectra.MtRpc;

    [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public interface IPumpProxy : IProxy {
        ushort BuildPressure(float pressure) ;
        ushort BuildPressure(float pressure, System.Nullable<int> millisecondsTimeout) ;
        
        ushort ReleasePressure() ;
        ushort ReleasePressure(System.Nullable<int> millisecondsTimeout) ;
        
        void SetPressureHoldDuration(ushort time) ;
        void SetPressureHoldDuration(ushort time, System.Nullable<int> millisecondsTimeout) ;
        
        void ResetPressureHoldTimeout() ;
        void ResetPressureHoldTimeout(System.Nullable<int> millisecondsTimeout) ;
        
        State GetCurrentState() ;
        State GetCurrentState(System.Nullable<int> millisecondsTimeout) ;

        ushort GetPressureHoldDuration() ;
        ushort GetPressureHoldDuration(System.Nullable<int> millisecondsTimeout) ;
    }
}
