namespace PRIRONOR.DaVinci.Devices.MtRpc.Engineering {
    using System.CodeDom.Compiler;
    using PRIRONOR.Spectra.MtRpc;
    
    
    [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public enum RotationStatus : ushort {
        
        Rotating = 4,
        
        SpeedNotReached = 3,
        
        Intermediate = 2,
        
        StoppedDueToError = 1,
        
        Stopped = 0,
    }
    
    [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public interface IRotationalSpeedControlProxy : IProxy {
        void SetRotationalSpeed(byte index, float rotationalSpeed) ;
        void SetRotationalSpeed(byte index, float rotationalSpeed, System.Nullable<int> millisecondsTimeout) ;
        
        RotationalSpeedAndStatus GetCurrentRotationalSpeed(byte index) ;
        RotationalSpeedAndStatus GetCurrentRotationalSpeed(byte index, System.Nullable<int> millisecondsTimeout) ;
        
        RotationalSpeedControlCapabilities GetRotationalSpeedControlCapabilities(byte index) ;
        RotationalSpeedControlCapabilities GetRotationalSpeedControlCapabilities(byte index, System.Nullable<int> millisecondsTimeout) ;
    }
    
    [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public interface IRotationalSpeedControlCallbackServer : IServer {
        
        void OnRotionalSpeedUpdate(IRpcRequestHeader header, byte index, RotationStatus status, float rotationalSpeed) ;
    }
}
