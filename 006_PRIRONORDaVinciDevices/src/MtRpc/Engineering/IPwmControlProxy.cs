namespace PRIRONOR.DaVinci.Devices.MtRpc.Engineering {
    using System.CodeDom.Compiler;
    using PRIRONOR.Spectra.MtRpc;
    

    [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public interface IPwmControlProxy : IProxy {
        void SetPwmValue(byte index, ushort pwmValue) ;
        void SetPwmValue(byte index, ushort pwmValue, System.Nullable<int> millisecondsTimeout) ;
        
        ushort GetPwmValue(byte index) ;
        ushort GetPwmValue(byte index, System.Nullable<int> millisecondsTimeout) ;
    }
}
