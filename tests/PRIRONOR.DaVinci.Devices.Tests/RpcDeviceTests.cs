using System;
using System.Collections.Generic;
using System.Threading;
using DeviceNodes;
using PRIRONOR.DaVinci.Base;
using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.DaVinci.Devices.Feeder;
using PRIRONOR.DaVinci.Devices.Feeder.Generated;
using PRIRONOR.DaVinci.Devices.SerialRpcDevice;
using PRIRONOR.Spectra.BaseFramework.Ioc;
using PRIRONOR.Spectra.BaseFramework.Threading;
using PRIRONOR.Spectra.MineZo;
using PRIRONOR.Spectra.MineZo.Node;
using PRIRONOR.Spectra.MtRpc;
using Xunit;

namespace PRIRONOR.DaVinci.Devices.Tests
{
    /// <summary>
    /// A device without a mock (the feeder) is reached over MtRpc even when the mock settings switch
    /// the devices to their mocks: its service talks through a link to a stand-in device node.
    /// </summary>
    public sealed class RpcDeviceTests : IDisposable
    {
        private const byte TerminalNodeId = 0x40;
        private const byte FeederNodeId = 10;
        private readonly SingleThreadedWorker _terminalWorker = new SingleThreadedWorker("terminal");
        private readonly SingleThreadedWorker _deviceWorker = new SingleThreadedWorker("feeder");
        private readonly RpcLink _link = new RpcLink(TerminalNodeId, FeederNodeId);
        private readonly FeederNode _node;
        private readonly IFeederDeviceService _feeder;
        private readonly List<FeederStatus> _statusUpdates = new List<FeederStatus>();

        public RpcDeviceTests()
        {
            _terminalWorker.Start();
            _deviceWorker.Start();
            var terminal = new RpcDispatcher(new SingleWorkerProvider(_terminalWorker), 1000);
            terminal.AssignChannel(_link.Host);
            var device = new RpcDispatcher(new SingleWorkerProvider(_deviceWorker), 1000);
            device.AssignChannel(_link.Device);
            _node = new FeederNode(device, TerminalNodeId);

            var factory = new DeviceMockFactory(new IocContainer(), new MockSettings(), new TimerFactory(), _terminalWorker, _terminalWorker);
            _feeder = factory.CreateFeederDeviceService(terminal);
            _feeder.StatusChanged += (s, e) => { lock (_statusUpdates) _statusUpdates.Add(e.Status); };
            var feederNode = new Device(FeederNodeId, new NodeProxyMock { InterfaceEntries = new ushort[] { 25 << 4 } }, DeviceType.Unknown,
                                        new DeviceSoftwareInfo("feeder", "1", "1.0", "0"), SoftwareStatus.UpToDate, new NodeInformation());
            Assert.Equal(RpcDeviceServiceStartResult.Success, _feeder.Start(new RpcDeviceLookup(new[] { feederNode })));
        }

        [Fact]
        public void CallsReachTheDeviceAndItsStatusComesBack()
        {
            Assert.True(_feeder.SetFeedRate(FeedRateLevel.Level3));
            Assert.True(_feeder.Feed());

            Assert.Equal(FeedRateLevel.Level3, _node.FeedRate);
            Assert.Equal(1, _node.PiecesFed);
            Assert.True(SpinWait.SpinUntil(() => { lock (_statusUpdates) return _statusUpdates.Contains(FeederStatus.PieceDetected); }, 5000));
        }

        [Fact]
        public void ADeviceThatDoesNotAnswerPutsTheServiceInError()
        {
            _link.Connected = false;

            Assert.False(_feeder.Feed());

            Assert.Equal(0, _node.PiecesFed);
            Assert.Equal(ServiceStatus.Error, _feeder.ServiceStatus);
        }

        public void Dispose()
        {
            _feeder.Dispose();
            _terminalWorker.Stop();
            _deviceWorker.Stop();
        }
    }
}
