using System;
using System.IO;
using System.Threading;
using Moq;
using PRIRONOR.DaVinci.Base.Ioc;
using PRIRONOR.DaVinci.BusinessLogic.Peripherals.Bluetooth;
using PRIRONOR.DaVinci.BusinessLogic.Settings;
using PRIRONOR.DaVinci.BusinessLogic.Utilities.QualityManagement.AuditTrail;
using PRIRONOR.Spectra.BaseFramework.Ioc;
using PRIRONOR.Spectra.BaseFramework.Threading;
using PRIRONOR.Spectra.OperatingSystemInterface;
using Xunit;

namespace PRIRONOR.DaVinci.BusinessLogic.Tests
{
    public class DaVinciBluetoothAdapterTests
    {
        [Fact]
        public void ARejectedPairingReportsThePairingErrorAtOnce()
        {
            var bluetooth = new Mock<IBluetoothAdapter>();
            bluetooth.Setup(b => b.IsAdapterConnected).Returns(true);
            bluetooth.Setup(b => b.AdapterState).Returns(BluetoothAdapterState.Idle);
            bluetooth.Setup(b => b.PairDevice(It.IsAny<BluetoothRemoteDevice>(), "1234")).Returns(BluetoothReturnCode.InvalidState);
            var systemControl = new Mock<ISystemControlService>();
            systemControl.Setup(s => s.BluetoothAdapter).Returns(bluetooth.Object);
            var locator = new Mock<PRIRONOR.Spectra.BaseFramework.IServiceLocator>();
            locator.Setup(l => l.GetInstance<ISystemControlService>()).Returns(systemControl.Object);
            // The pairing runs on its own thread, so that a wait for the adapter cannot hold up the test.
            var worker = new Mock<IWorker>();
            worker.Setup(w => w.DoTask(It.IsAny<Action>())).Callback<Action>(task => new Thread(() => task()) { IsBackground = true }.Start());
            var container = new IocContainer();
            container.RegisterStaticInstance(worker.Object, "BlockableBusinessWorker");
            ServiceLocator.Initialize(container, "BusinessLogic.Tests");
            OperatingSystemServicesLocator.Cleanup();
            OperatingSystemServicesLocator.Initialize(locator.Object);
            try
            {
                using (var adapter = new DaVinciBluetoothAdapter(true, new Mock<ICommunicationSettings>().Object, new Mock<IDeviceNotificationService>().Object, new Mock<IAuditTrailService>().Object))
                {
                    BluetoothActionFinishedEventArgs finished = null;
                    var done = new ManualResetEvent(false);

                    adapter.StartPairing(DaVinciBluetoothRemoteDevice.Create(new BluetoothRemoteDevice(1, "Printer")), "1234", e => { finished = e; done.Set(); });

                    Assert.True(done.WaitOne(3000));
                    Assert.IsType<IOException>(finished.Exception);
                    Assert.Contains("InvalidState", finished.Exception.Message);
                }
            }
            finally
            {
                OperatingSystemServicesLocator.Cleanup();
            }
        }
    }
}
