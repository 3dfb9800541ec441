using System;
using System.Collections.Generic;
using System.Threading;
using PRIRONOR.DaVinci.Base;
using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.DaVinci.Devices.Door;
using PRIRONOR.DaVinci.Devices.Door.Generated;
using PRIRONOR.DaVinci.Devices.Loadcell.Mocks;
using PRIRONOR.DaVinci.Devices.SerialRpcDevice;
using PRIRONOR.Spectra.BaseFramework.Ioc;
using PRIRONOR.Spectra.BaseFramework.Threading;
using PRIRONOR.Spectra.MineZo;
using PRIRONOR.Spectra.MineZo.Node;
using PRIRONOR.Spectra.MtRpc;
using Xunit;

namespace PRIRONOR.DaVinci.Devices.Tests
{
    public sealed class MockSettings : IMockSettings
    {
        public string SimulatedBalanceModelDesignation { get; set; }
        public bool HasInnerDraftShields { get; set; }
        public bool HasInternalRfidReader { get; set; }
        public bool HasInternalIonizer { get; set; }
        public string BalanceSerialNumber { get; set; }
        public bool DeveloperMode { get; set; }
        public bool IsMasterLicenseKeyActive { get; set; }
        public string DosingHeadTagFile { get; set; }
    }

    /// <summary>
    /// The doors of a simulated balance, as the mock factory creates them when the mock settings
    /// switch the devices to their mocks.
    /// </summary>
    public sealed class DoorMockTests : IDisposable
    {
        private readonly SingleThreadedWorker _worker = new SingleThreadedWorker("door-test");
        private readonly DeviceMockFactory _factory;

        public DoorMockTests()
        {
            _worker.Start();
            _factory = new DeviceMockFactory(new IocContainer(), new MockSettings(), new TimerFactory(), _worker, _worker);
        }

        internal static IRpcDevice DoorNode(DeviceType type)
        {
            var node = new NodeProxyMock { InterfaceEntries = new ushort[] { 13 << 4 } };
            return new Device(3, node, type, new DeviceSoftwareInfo("door", "1", "1.0", "77003028"), SoftwareStatus.UpToDate, new NodeInformation());
        }

        private static void WaitFor(Func<bool> condition)
        {
            var until = DateTime.UtcNow.AddSeconds(10);
            while (!condition() && DateTime.UtcNow < until)
            {
                Thread.Sleep(20);
            }
        }

        [Fact]
        public void TopDoorOpensAndClosesOnItsMock()
        {
            var door = _factory.CreateDoor(new RpcDispatcher(new SingleWorkerProvider(_worker), 1000), new DoorIdentifier[0]);
            Assert.Equal(RpcDeviceServiceStartResult.Success, door.Start(new RpcDeviceLookup(new[] { DoorNode(DeviceType.ModulusTopDoor) })));

            door.Open(new Dictionary<DoorIdentifier, int> { { DoorIdentifier.Top, 100 } });
            WaitFor(() => door.GetDoorStatus(DoorIdentifier.Top) == Status.Open);
            Assert.Equal(Status.Open, door.GetDoorStatus(DoorIdentifier.Top));

            door.Close(new[] { DoorIdentifier.Top });
            WaitFor(() => door.GetDoorStatus(DoorIdentifier.Top) == Status.Closed);
            Assert.Equal(Status.Closed, door.GetDoorStatus(DoorIdentifier.Top));
        }

        public void Dispose()
        {
            _factory.Dispose();
            _worker.Stop();
        }
    }
}
