using System;
using System.Collections.Generic;
using System.Threading;
using DeviceNodes;
using PRIRONOR.DaVinci.Devices.Loadcell.Generated;
using PRIRONOR.DaVinci.Devices.MtRpc.Adjustment;
using PRIRONOR.DaVinci.Devices.MtRpc.Weighing;
using PRIRONOR.Spectra.BaseFramework.Threading;
using PRIRONOR.Spectra.MineZo;
using PRIRONOR.Spectra.MtRpc;
using Xunit;

namespace PRIRONOR.DaVinci.Devices.Tests
{
    /// <summary>The terminal's side of the load cell callbacks; it keeps the host results.</summary>
    public sealed class HostResults : ILoadcellCallbackServer
    {
        private readonly List<HostResult> _results = new List<HostResult>();

        public HostResult Next(int timeout)
        {
            HostResult result = null;
            SpinWait.SpinUntil(() => { lock (_results) { if (_results.Count == 0) return false; result = _results[0]; _results.RemoveAt(0); return true; } }, timeout);
            return result;
        }

        public void OnHostResult(HostResult newResult) { lock (_results) _results.Add(newResult); }
        public void OnHostWeightUpdate(NetWeightSample hostWeight) { }
        public void OnMainWeightUpdate(FullWeightSample displayWeight, NetWeightSample infoWeight, CurrentWeightSampleWithoutUnit weightInGram) { }
        public void OnWeighingDisplayWeightUpdate(NetWeightSample weighingDisplayWeight, TareStatus tareStatus, string netWeightValue) { }
        public void OnStatusUpdate(OperatingState operatingState, AdjustmentState adjustmentState) { }
        public void OnMainResult(MainResult newResult) { }
        public void OnFactTriggered(FactTriggerType triggerType) { }
        public void OnAdjustmentResult(AdjustmentResult result) { }
        public void OnRequestServiceMode() { }
        public void OnBalanceWeightStateUpdate(BalanceWeightState weightState) { }
        public void OnAdjustmentStateMachineStateUpdate(AdjustmentStateMachineState adjustmentStateMachineState) { }
        public void OnMeanValueResult(MainResult newResult) { }
        public void OnIntervalWeighingSample(IntervalWeighingSample sample) { }
    }

    /// <summary>
    /// The load cell read through its generated MtRpc proxy and callback stub, against the load
    /// cell stand-in.
    /// </summary>
    public sealed class LoadcellTests : IDisposable
    {
        private const byte TerminalNodeId = 0x40;
        private const byte LoadcellNodeId = 11;
        private readonly SingleThreadedWorker _terminalWorker = new SingleThreadedWorker("terminal");
        private readonly SingleThreadedWorker _deviceWorker = new SingleThreadedWorker("loadcell");
        private readonly LoadcellNode _loadcell;
        private readonly LoadcellProxy _proxy;
        private readonly HostResults _results = new HostResults();

        public LoadcellTests()
        {
            _terminalWorker.Start();
            _deviceWorker.Start();
            var link = new RpcLink(TerminalNodeId, LoadcellNodeId);
            var terminal = new RpcDispatcher(new SingleWorkerProvider(_terminalWorker), 2000);
            terminal.AssignChannel(link.Host);
            var device = new RpcDispatcher(new SingleWorkerProvider(_deviceWorker), 2000);
            device.AssignChannel(link.Device);
            _loadcell = new LoadcellNode(device, TerminalNodeId);
            _proxy = new LoadcellProxy(LoadcellNodeId, terminal);
            new LoadcellCallbackStub(_results, terminal);
        }

        [Fact]
        public void DynamicWeightComesAtOnceAndStableWeightWaitsForTheLoadToSettle()
        {
            _loadcell.Load(12.5m, false);

            _proxy.CreateHostResult(3000, false, true);
            var dynamic = _results.Next(3000);
            Assert.False(dynamic.HostWeight.Properties.Stable);
            Assert.Equal("12.5000", dynamic.HostWeight.NetValue.Value);

            _proxy.CreateHostResult(3000, true, true);
            Assert.Null(_results.Next(200));
            _loadcell.Settle();
            var stable = _results.Next(3000);
            Assert.True(stable.HostWeight.Properties.Stable);
            Assert.Equal(ResultState.Ok, stable.Properties.State);
            Assert.Equal("12.5000", stable.HostWeight.NetValue.Value);
        }

        [Fact]
        public void ZeroAndTareAreTakenOffTheNetWeight()
        {
            _loadcell.Load(3m, true);
            Assert.True(_proxy.ZeroImmediately());
            _loadcell.Load(23m, true);
            Assert.True(_proxy.TareImmediately());
            _loadcell.Load(30.25m, true);

            _proxy.CreateHostResult(3000, true, true);
            var result = _results.Next(3000);

            Assert.Equal("7.2500", result.HostWeight.NetValue.Value);
            Assert.Equal("27.2500", result.HostWeight.GrossValue.Value);
            Assert.Equal(TareStatus.TareDone, result.HostWeight.TareValue.Status);
            Assert.Equal("20.0000", _proxy.GetTare().TareWeight.Value);
        }

        public void Dispose()
        {
            _terminalWorker.Stop();
            _deviceWorker.Stop();
        }
    }
}
