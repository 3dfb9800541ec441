using System;
using System.Threading;
using DeviceNodes;
using PRIRONOR.DaVinci.Base;
using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.DaVinci.Devices.MtRpc.SampleChanger;
using PRIRONOR.DaVinci.Devices.SampleChanger;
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
    /// The sample changer has no mock: the terminal's sample changer service reaches the device over MtRpc,
    /// here a stand-in with a rotor of 31 positions on the other end of a link.
    /// </summary>
    public sealed class SampleChangerTests : IDisposable
    {
        private const byte TerminalNodeId = 0x40;
        private const byte SampleChangerNodeId = 1;
        private readonly SingleThreadedWorker _terminalWorker = new SingleThreadedWorker("terminal");
        private readonly SingleThreadedWorker _deviceWorker = new SingleThreadedWorker("sample changer");
        private readonly SampleChangerNode _node;
        private readonly SampleChangerRpcDevice _sampleChanger;

        public SampleChangerTests()
        {
            _terminalWorker.Start();
            _deviceWorker.Start();
            var link = new RpcLink(TerminalNodeId, SampleChangerNodeId);
            var terminal = new RpcDispatcher(new SingleWorkerProvider(_terminalWorker), 1000);
            terminal.AssignChannel(link.Host);
            var device = new RpcDispatcher(new SingleWorkerProvider(_deviceWorker), 1000);
            device.AssignChannel(link.Device);
            _node = new SampleChangerNode(device, TerminalNodeId, 31);

            _sampleChanger = new DeviceMockFactory(new IocContainer(), new MockSettings(), new TimerFactory(), _terminalWorker, _terminalWorker).CreateSampleChangerDevice(terminal);
            var node = new Device(SampleChangerNodeId, new NodeProxyMock { InterfaceEntries = new ushort[] { 85 << 4 } }, DeviceType.ModulusSampleChanger,
                                  new DeviceSoftwareInfo("sample changer", "1", "1.0", "77003026"), SoftwareStatus.UpToDate, new NodeInformation());
            Assert.Equal(RpcDeviceServiceStartResult.Success, _sampleChanger.Start(new RpcDeviceLookup(new[] { node })));
        }

        [Fact]
        public void TheRotorTurnsToThePositionAJobAsksFor()
        {
            SampleChangerMoveResult? result = null;
            using (var moved = new ManualResetEventSlim())
            {
                _sampleChanger.MoveToVialPosition(12, r => { result = r.Result; moved.Set(); });
                Assert.True(moved.Wait(5000));
            }

            Assert.Equal(SampleChangerMoveResult.Positioned, result);
            Assert.Equal(12, _sampleChanger.GetCurrentPosition().Position);
        }

        [Fact]
        public void APositionTheRotorDoesNotHaveIsRefused()
        {
            Assert.Throws<SampleChangerInvalidParamException>(() => _sampleChanger.MoveToVialPosition(31, r => { }));

            Assert.Equal(0, _node.Position);
        }

        public void Dispose()
        {
            _sampleChanger.Dispose();
            _terminalWorker.Stop();
            _deviceWorker.Stop();
        }
    }
}
