namespace PRIRONOR.DaVinci.BusinessLogic.Production.FunctionalTests
{
    using PRIRONOR.Spectra.BaseFramework.Threading;
    using PRIRONOR.Spectra.Communication.Serial;

    /// <summary>
    /// Loopback test of the terminal's USB device port (XU0013 1): the XU1005 probe is sent over the
    /// very port object that the USB command channel uses, which UsbServicesCreatorAndActivator
    /// hands in, and must come back.
    /// </summary>
    public class UsbLoopbackTest : InterfaceLoopbackTest
    {
        public UsbLoopbackTest(CommandSender responseSender, string commandName, IWorker worker)
            : base(responseSender, commandName, worker, () => new InterfaceLoopback(portName => new SerialSicsPort(UsbDeviceSerialPort)))
        {
        }

        /// <summary>
        /// The serial port of the USB device connection.
        /// </summary>
        public static ISerialPort UsbDeviceSerialPort { get; set; }

        protected override void ConfigureLoopback(IInterfaceLoopback loopback)
        {
            loopback.SetLoopbackClient(UsbDeviceSerialPort.PortName);
        }
    }
}
