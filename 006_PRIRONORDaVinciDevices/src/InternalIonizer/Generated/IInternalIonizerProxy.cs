using System.CodeDom.Compiler;
using System.Net.Sockets;
using PRIRONOR.Spectra.MtRpc;
using PRIRONOR.DaVinci.Devices.InternalIonizer.Generated;

namespace PRIRONOR.DaVinci.Devices.InternalIonizer.Generated
{
    [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public interface IInternalIonizerProxy : IProxy
    {
        void SwitchOn(uint maximumDuration);
        void SwitchOn(uint maximumDuration, int? millisecondsTimeout);
        void SwitchOff();
        void SwitchOff(int? millisecondsTimeout);

        bool IsAvailable();

        bool IsAvailable(int? millisecondsTimeout);

        InternalIonizerStatus GetCurrentStatus();

        InternalIonizerStatus GetCurrentStatus(int? millisecondsTimeout);
    }
}
