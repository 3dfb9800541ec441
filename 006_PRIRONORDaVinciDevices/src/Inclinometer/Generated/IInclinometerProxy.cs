using System.CodeDom.Compiler;
using System.Net.Sockets;
using PRIRONOR.Spectra.MtRpc;
using PRIRONOR.DaVinci.Devices.Inclinometer.Generated;

namespace PRIRONOR.DaVinci.Devices.Inclinometer.Generated
{
    [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public interface IInclinometerProxy : IProxy
    {
        void BacklightOff();
        void BacklightOff(int? millisecondsTimeout);
        void BacklightOn();
        void BacklightOn(int? millisecondsTimeout);
        Status GetCurrentStatus();
        Status GetCurrentStatus(int? millisecondsTimeout);
    }
}
