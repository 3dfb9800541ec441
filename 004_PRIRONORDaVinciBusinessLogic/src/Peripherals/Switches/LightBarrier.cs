/*
 * Connects a light-barrier switch to a USB digital input device. Reconnect creates and starts the
 * input device when the USB is plugged in and none exists yet; disconnect stops and releases it.
 * Door automation sends the light-barrier key command. Reconnect and disconnect both lock this
 * instance, so they can't run at the same time on one barrier.
 */
using log4net;
using PRIRONOR.DaVinci.BusinessLogic.CommandExecution;
using PRIRONOR.DaVinci.Database;
using PRIRONOR.DaVinci.Devices.DigitalIO;
using PRIRONOR.Spectra.BaseFramework.Exceptions;
using PRIRONOR.Spectra.BaseFramework.Threading;
using PRIRONOR.Spectra.OperatingSystemInterface;
using System.IO;

namespace PRIRONOR.DaVinci.BusinessLogic.Peripherals.Switches
{
    public class LightBarrier : Switch
    {
        private static readonly ILog Logger = LogManager.GetLogger(typeof(LightBarrier));

        internal LightBarrier(PeripheralEntity entity, ICommandService commandService, IWorker blockableBusinessWorker, IDigitalIODeviceFactory digitalIODeviceFactory) :
            base(entity, commandService, blockableBusinessWorker, digitalIODeviceFactory)
        {
        }

        protected override void StartDoorAutomation()
        {
            ExecuteKeyCommandRequest(Key.LightBarrier);
        }

        protected override bool OnReconnect()
        {
            // If the USB isn't plugged in, the call reports failure and leaves the input device
            // untouched.
            if (!Peripheral.IsUsbPlugged(this))
                return false;

            lock (this)
            {
                var inputDevice = InputDevice;
                // An existing device means the barrier is already connected, so the call succeeds
                // without creating a second device.
                if (inputDevice == null)
                {
                    var deviceDescriptor = new UsbDeviceDescriptor(DeviceName, VendorId, ProductId, SerialNumber);

                    try
                    {
                        inputDevice = DigitalIODeviceFactory.CreateDigitalInputDevice(deviceDescriptor, DigitalInputDeviceType.ReadPin, 1, 4);
                    }
                    catch (FtdiException e)
                    {
                        // A creation failure is logged and returned as false, and InputDevice
                        // stays null so a later reconnect can try again.
                        Logger.Warn("OnReconnect() Failed to create digital input device.", e);

                        return false;
                    }

                    InputDevice = inputDevice;

                    inputDevice.Start();
                }

                return true;
            }
        }

        protected override void OnDisconnect()
        {
            lock (this)
            {
                try
                {
                    var inputDevice = InputDevice;
                    if (inputDevice != null)
                    {
                        try
                        {
                            inputDevice.Stop();
                        }
                        finally
                        {
                            // This runs even when Stop throws, so the property is cleared before
                            // disposal and the next reconnect builds a fresh device.
                            InputDevice = null;

                            inputDevice.Dispose();
                        }
                    }
                }
                catch (IOException ex)
                {
                    // IO errors from stopping or disposing are logged and swallowed here, so
                    // disconnect doesn't pass them on to its caller.
                    Logger.WarnFormat("Error disconnecting LightBarrier: {0}", ex.GetFullMessage());
                }
            }
        }
    }
}
