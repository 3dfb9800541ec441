using System;
using DeviceNodes;
using PRIRONOR.DaVinci.Base;
using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.DaVinci.Devices.Engineering;
using PRIRONOR.DaVinci.Devices.MtRpc.Engineering;
using PRIRONOR.DaVinci.Devices.SerialRpcDevice;
using PRIRONOR.Spectra.BaseFramework.Threading;
using PRIRONOR.Spectra.MineZo;
using PRIRONOR.Spectra.MineZo.Node;
using PRIRONOR.Spectra.MtRpc;
using Xunit;

namespace PRIRONOR.DaVinci.Devices.Tests
{
    /// <summary>
    /// The restart control reaches the device that offers the engineering device interface; DeviceSide is the
    /// device end of the link.
    /// </summary>
    public sealed class DeviceRpcDeviceTests : IDisposable
    {
        private const byte TerminalNodeId = 0x40;
        private const byte DeviceNodeId = 12;
        private readonly SingleThreadedWorker _terminalWorker = new SingleThreadedWorker("terminal");
        private readonly SingleThreadedWorker _deviceWorker = new SingleThreadedWorker("device");
        private readonly DeviceRpcDevice _device;
        private readonly EngineeringDeviceStub _stub;
        private readonly DeviceSide _deviceSide = new DeviceSide();

        public DeviceRpcDeviceTests()
        {
            _terminalWorker.Start();
            _deviceWorker.Start();
            var link = new RpcLink(TerminalNodeId, DeviceNodeId);
            var terminal = new RpcDispatcher(new SingleWorkerProvider(_terminalWorker), 1000);
            terminal.AssignChannel(link.Host);
            var device = new RpcDispatcher(new SingleWorkerProvider(_deviceWorker), 1000);
            device.AssignChannel(link.Device);
            _stub = new EngineeringDeviceStub(_deviceSide, device);
            _device = new DeviceRpcDevice((nodeId, dispatcher) => new EngineeringDeviceProxy(nodeId, dispatcher), terminal);
        }

        [Fact]
        public void RestartReachesTheDevice()
        {
            Assert.Equal(RpcDeviceServiceStartResult.Success, _device.Start(Lookup(EngineeringDeviceProxy.EngineeringDeviceInterfaceId)));

            Assert.Equal(3u, _device.GetAvailableRestartModes());
            _device.Restart(2);

            Assert.Equal(2u, _deviceSide.RestartedWith);
        }

        [Fact]
        public void WithoutTheInterfaceTheServiceDoesNotStart()
        {
            Assert.Equal(RpcDeviceServiceStartResult.MissingInterface, _device.Start(Lookup(25)));
            Assert.Equal(ServiceStatus.Error, _device.ServiceStatus);
        }

        public void Dispose()
        {
            _device.Dispose();
            _terminalWorker.Stop();
            _deviceWorker.Stop();
        }

        private static RpcDeviceLookup Lookup(short interfaceId)
        {
            var node = new Device(DeviceNodeId, new NodeProxyMock { InterfaceEntries = new[] { (ushort)(interfaceId << 4) } }, DeviceType.Unknown,
                                  new DeviceSoftwareInfo("device", "1", "1.0", "0"), SoftwareStatus.UpToDate, new NodeInformation());
            return new RpcDeviceLookup(new[] { node });
        }

        public sealed class DeviceSide : IEngineeringDeviceServer
        {
            public uint? RestartedWith { get; private set; }

            public uint GetAvailableRestartModes()
            {
                return 3;
            }

            public void Restart(uint mode)
            {
                RestartedWith = mode;
            }
        }
    }
}
