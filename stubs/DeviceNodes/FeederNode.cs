// Stand-in: the feeder device (hardware). It serves the feeder interface on its own dispatcher the
// way the firmware does: Start vibrates until the light barrier sees a piece, Feed delivers one
// piece, Stop stops, Discharge empties; each change is reported to the terminal through the feeder
// callback interface.
using PRIRONOR.DaVinci.Devices.Feeder.Generated;
using PRIRONOR.Spectra.MtRpc;

namespace DeviceNodes
{
    public sealed class FeederNode : IFeederServer
    {
        private readonly FeederCallbackProxy _callback;

        public FeederNode(IRpcDispatcher dispatcher, byte terminalNodeId)
        {
            Stub = new FeederStub(this, dispatcher);
            _callback = new FeederCallbackProxy(terminalNodeId, dispatcher);
            FeedRate = FeedRateLevel.Level1;
        }

        public FeederStub Stub { get; private set; }

        public FeedRateLevel FeedRate { get; private set; }

        public int PiecesFed { get; private set; }

        public FeederStatus Status { get; private set; }

        public void Start()
        {
            Report(FeederStatus.VibrateUntilLightBarrierSignal);
        }

        public void Stop()
        {
            Report(FeederStatus.Stopped);
        }

        public void Feed()
        {
            PiecesFed++;
            Report(FeederStatus.PieceDetected);
        }

        public void SetFeedLevel(FeedRateLevel feedRate)
        {
            FeedRate = feedRate;
        }

        public void Discharge()
        {
            Report(FeederStatus.Discharging);
        }

        private void Report(FeederStatus status)
        {
            Status = status;
            _callback.OnStatusUpdate(status);
        }
    }
}
