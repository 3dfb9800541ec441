/*
 * Builds, starts, stops and tears down the services that talk over a USB virtual serial port on a
 * fixed COM port. Create builds a system serial port, wraps it in a writable SICS port and a
 * server-side RPC port, applies line settings, and registers these objects in the IoC container.
 * Activate and Deactivate fetch those objects back from the container, so Create must run first.
 * They open or close the port and attach or detach the RPC port on the MT-SICS service. Dispose
 * unregisters and disposes whatever registered entries it finds.
 */
using System;
using System.IO.Ports;
using log4net;
using PRIRONOR.DaVinci.Base.Communication;
using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.DaVinci.BusinessLogic.MtSicsService;
using PRIRONOR.DaVinci.BusinessLogic.Production.FunctionalTests;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Ioc;
using PRIRONOR.Spectra.Communication.Serial;
using PRIRONOR.Spectra.MtRpc;
using PRIRONOR.Spectra.OperatingSystemInterface;
using AsyncCallback = PRIRONOR.DaVinci.Base.Threading.AsyncCallback;
namespace PRIRONOR.DaVinci.BusinessLogic.Lifecycle
{
    [CreatorRegistration(typeof (WritableServerSideSicsRpcPort))]
    [CreatorRegistration(typeof (ServerSideSicsRpcPort))]
    [CreatorRegistration(typeof (SystemSerialPort))]
    [CreatorRegistration(typeof (ICreatorAndActivator), Key = "UsbServicesCreator")]
    [CreatorRegistration(typeof (IUsbFunctionService))]
    public class UsbServicesCreatorAndActivator : CreatorAndActivatorBase, ICreatorAndActivator, ICreator, IDisposable
    {
        private static readonly ILog Log = LogManager.GetLogger(typeof (UsbServicesCreatorAndActivator));
        private readonly IocContainer _container;

        public UsbServicesCreatorAndActivator(IocContainer container)
        {
            _container = container.ThrowIfNull("container");
        }

        public void Create()
        {
            Log.Debug("Creating usb services");

            // Combined with the prefix below, this gives the port name "COM4".
            const int usbComPort = 4;
            const string serialPortNamePrefix = "COM";

            // Register singleton usb function service
            _container.RegisterStaticInstance(ServiceFactory.CreateUsbFunctionService());

            // Create instances
            var usbSystemSerialPort = new SystemSerialPort(new SerialPort(serialPortNamePrefix + usbComPort));
            // The loopback test is handed this same port object, so it shares the port opened and
            // closed here.
            UsbLoopbackTest.UsbDeviceSerialPort = usbSystemSerialPort;

            var usbSerialSicsPort = new WritableSerialSicsPort(usbSystemSerialPort);
            var usbWritableServerSideSicsRpcPort = new WritableServerSideSicsRpcPort(usbSerialSicsPort);

            // The line runs at 115200 baud with XOn/XOff flow control, and each message ends in CR
            // LF.
            var usbSerialPortConfig = new SerialPortConfig
            {
                Baudrate = 115200,
                Handshake = Handshake.XOnXOff,
                NewLine = "\r\n"
            };

            // Settings are applied while the port is still closed, since opening only happens in
            // Activate.
            usbSerialPortConfig.ApplyTo(usbSystemSerialPort);

            // Register created instances

            _container.RegisterStaticInstance(usbSystemSerialPort);
            // The same object is registered under both its base and concrete type, so Activate's
            // lookup by concrete type and Dispose's lookup by base type reach one instance.
            _container.RegisterStaticInstance<ServerSideSicsRpcPort>(usbWritableServerSideSicsRpcPort);
            _container.RegisterStaticInstance(usbWritableServerSideSicsRpcPort);
            // The key registered here is the one Dispose removes.
            _container.RegisterStaticInstance<ICreatorAndActivator>(this, "UsbServicesCreator");
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #region Utility Functions

        public void Activate(AsyncCallback callback)
        {
            ExecuteSyncActivate(Activate, callback);
        }

        private void Activate()
        {
            Log.Debug("Activating usb services");

            var usbSystemSerialPort = _container.GetInstance<SystemSerialPort>();
            var usbWritableServerSideSicsRpcPort = _container.GetInstance<WritableServerSideSicsRpcPort>();

            // This guard makes a second Activate a no-op. The MT-SICS service only gets the RPC
            // port after Open returns, so a failed Open leaves it unattached.
            if (!usbSystemSerialPort.IsOpen)
            {
                usbSystemSerialPort.Open();
                // The cast is needed because the USB port property is set on the concrete service
                // class. Any other IMtSicsService implementation would make this cast throw.
                var mtSicsService = (MtSicsService.MtSicsService) _container.GetInstance<IMtSicsService>();
                mtSicsService.UsbDeviceSicsPort = usbWritableServerSideSicsRpcPort;
            }
        }

        public void Deactivate()
        {
            Log.Debug("Deactivating usb services");

            var usbSystemSerialPort = _container.GetInstance<SystemSerialPort>();
            var usbWritableServerSideSicsRpcPort = _container.GetInstance<WritableServerSideSicsRpcPort>();

            if (usbSystemSerialPort.IsOpen)
            {
                // The RPC port is marked closed and detached from the service before the serial
                // port under it is closed.
                usbWritableServerSideSicsRpcPort.State = RpcPortState.Closed;
                var mtSicsService = (MtSicsService.MtSicsService) _container.GetInstance<IMtSicsService>();
                mtSicsService.UsbDeviceSicsPort = null;               
                usbSystemSerialPort.Close();
            }
        }

        private void Dispose(Boolean disposing)
        {
            if (disposing)
            {
                Log.Debug("Disposing usb services");

                _container.UnregisterEntry<ICreatorAndActivator>("UsbServicesCreator");
                ServerSideSicsRpcPort sicsRpcPort;
                // Each entry is unregistered before its object is disposed, and absent entries are
                // skipped, so Dispose still runs if Create never did.
                if (_container.TryGetInstance(out sicsRpcPort))
                {
                    _container.UnregisterEntries<ServerSideSicsRpcPort>();
                    sicsRpcPort.Dispose();
                }
                SystemSerialPort serialPort;
                if (_container.TryGetInstance(out serialPort))
                {
                    _container.UnregisterEntries<SystemSerialPort>();
                    serialPort.Dispose();
                }
                IUsbFunctionService service;
                if (_container.TryGetInstance(out service))
                {
                    _container.UnregisterEntries<IUsbFunctionService>();
                    service.Dispose();
                }
            }
        }

        #endregion
    }
}
