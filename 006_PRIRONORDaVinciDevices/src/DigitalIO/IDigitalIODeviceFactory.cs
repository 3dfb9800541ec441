/*
 * Creates digital input or output devices from the same parameters; output devices also take a
 * DigitalInputDeviceType.
 */
namespace PRIRONOR.DaVinci.Devices.DigitalIO
{
    public interface IDigitalIODeviceFactory
    {
        IDigitalInputDevice CreateDigitalInputDevice(UsbDeviceDescriptor usbDeviceDescriptor,
            DigitalInputDeviceType deviceType, int inputId, int size);

        IDigitalOutputDevice CreateDigitalOutputDevice(UsbDeviceDescriptor usbDeviceDescriptor,
            DigitalInputDeviceType deviceType, int inputId, int size);
    }
}
