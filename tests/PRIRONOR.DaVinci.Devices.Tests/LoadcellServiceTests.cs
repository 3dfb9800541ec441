using System;
using System.Threading;
using DeviceNodes;
using PRIRONOR.DaVinci.Base;
using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.DaVinci.Devices.Loadcell;
using PRIRONOR.DaVinci.Devices.Loadcell.Generated;
using PRIRONOR.DaVinci.Devices.Loadcell.Mocks;
using PRIRONOR.DaVinci.Devices.MtRpc.Weighing;
using PRIRONOR.DaVinci.Devices.SerialRpcDevice;
using PRIRONOR.Spectra.BaseFramework.Threading;
using PRIRONOR.Spectra.MineZo;
using PRIRONOR.Spectra.MineZo.Node;
using PRIRONOR.Spectra.MtRpc;
using Xunit;

namespace PRIRONOR.DaVinci.Devices.Tests
{
    /// <summary>
    /// The terminal's load cell service against the load cell stand-in: a host result asked with a negative
    /// capture delay waits for the load to settle and comes back through the service's callback stub.
    /// </summary>
    public sealed class LoadcellServiceTests : IDisposable
    {
        private const byte TerminalNodeId = 0x40;
        private const byte LoadcellNodeId = 11;
        private readonly SingleThreadedWorker _terminalWorker = new SingleThreadedWorker("terminal");
        private readonly SingleThreadedWorker _deviceWorker = new SingleThreadedWorker("loadcell");
        private readonly LoadcellNode _node;
        private readonly Loadcell.Loadcell _loadcell;

        public LoadcellServiceTests()
        {
            _terminalWorker.Start();
            _deviceWorker.Start();
            var link = new RpcLink(TerminalNodeId, LoadcellNodeId);
            var terminal = new RpcDispatcher(new SingleWorkerProvider(_terminalWorker), 2000);
            terminal.AssignChannel(link.Host);
            var device = new RpcDispatcher(new SingleWorkerProvider(_deviceWorker), 2000);
            device.AssignChannel(link.Device);
            _node = new LoadcellNode(device, TerminalNodeId);
            _loadcell = new Loadcell.Loadcell(new LoadcellSettingsMock(null), terminal, new NoConversion());
            var node = new Device(LoadcellNodeId, new NodeProxyMock { InterfaceEntries = new[] { (ushort)(LoadcellProxy.LoadcellInterfaceId << 4) } }, DeviceType.Unknown,
                                  new DeviceSoftwareInfo("loadcell", "1", "1.0", "0"), SoftwareStatus.UpToDate, new NodeInformation());
            Assert.Equal(RpcDeviceServiceStartResult.Success, _loadcell.Start(new RpcDeviceLookup(new[] { node })));
        }

        [Fact]
        public void AHostResultWithNegativeCaptureDelayWaitsForTheLoadToSettle()
        {
            _node.Load(12.5m, false);
            HostResult result = null;

            _loadcell.CreateHostResult(3000, -1, true, r => result = r);
            Assert.Equal(ResultCreationState.Active, _loadcell.HostResultCreationState);
            Thread.Sleep(200);
            Assert.Null(result);
            _node.Settle();

            Assert.True(SpinWait.SpinUntil(() => result != null, 3000));
            Assert.True(result.HostWeight.Properties.Stable);
            Assert.Equal("12.5000", result.HostWeight.NetValue.Value);
            Assert.Equal(ResultCreationState.Inactive, _loadcell.HostResultCreationState);
        }

        public void Dispose()
        {
            _loadcell.Dispose();
            _terminalWorker.Stop();
            _deviceWorker.Stop();
        }

        internal sealed class NoConversion : IWeightUnitConverter
        {
            public decimal? ConvertWeightToAnotherUnit(WeightUnit sourceUnit, WeightUnit targetUnit, decimal? weight, bool round)
            {
                return sourceUnit == targetUnit ? weight : null;
            }

            public int GetPrecisionOffset(WeightUnit unit)
            {
                return 0;
            }
        }
    }
}
