namespace PRIRONOR.DaVinci.Devices.Door.Generated
{
    using System;
    using System.CodeDom.Compiler;

    using PRIRONOR.Spectra.MtRpc;
    
    [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public interface IDoorCallbackProxy : IProxy
    {
        void OnDoorStatusUpdate(Identifier identifier, Status status, Boolean isPushPullTriggered);
    }
}
