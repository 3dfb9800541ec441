using System.CodeDom.Compiler;
using PRIRONOR.Spectra.MtRpc;
using PRIRONOR.DaVinci.Devices.InternalIonizer.Generated;

namespace PRIRONOR.DaVinci.Devices.InternalIonizer.Generated
{
    [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public interface IInternalIonizerServer : IServer
    {
        void SwitchOn(uint maximumDuration);
        void SwitchOff();

        bool IsAvailable();

        InternalIonizerStatus GetCurrentStatus();
    }
}
