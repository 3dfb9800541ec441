namespace PRIRONOR.DaVinci.Devices.DeviceState.Generated
{
    using System;
    using System.CodeDom.Compiler;

    using PRIRONOR.Spectra.MtRpc;
    
    [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public interface IDeviceStateProxy : IProxy
    {
        void AcknowledgeState(UInt16 msgId);
        
        void AcknowledgeState(UInt16 msgId, Nullable<Int32> millisecondsTimeout);
    }
}
