using System.CodeDom.Compiler;
using System.Net.Sockets;
using PRIRONOR.Spectra.MtRpc;
using PRIRONOR.DaVinci.Devices.Feeder.Generated;

namespace PRIRONOR.DaVinci.Devices.Feeder.Generated
{
    [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public interface IFeederProxy : IProxy
    {
        void Start();
        void Start(int? millisecondsTimeout);
        void Stop();
        void Stop(int? millisecondsTimeout);
        void Feed();
        void Feed(int? millisecondsTimeout);
        void SetFeedLevel(FeedRateLevel feedRate);
        void SetFeedLevel(FeedRateLevel feedRate, int? millisecondsTimeout);
        void Discharge();
        void Discharge(int? millisecondsTimeout);
    }
}
