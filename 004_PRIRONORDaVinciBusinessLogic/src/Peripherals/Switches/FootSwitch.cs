/*
 * Drives a USB foot switch that has only a digital input. The reconnect opens that input in
 * BitBang mode and starts it at once; the disconnect stops and releases it. Both steps lock on the
 * instance, and the input is created only while InputDevice is null, so repeated reconnects keep
 * the device already open.
 */
using PRIRONOR.DaVinci.BusinessLogic.CommandExecution;
using PRIRONOR.DaVinci.Database;
using PRIRONOR.DaVinci.Devices;
using PRIRONOR.DaVinci.Devices.DigitalIO;
using PRIRONOR.Spectra.BaseFramework.Exceptions;
using PRIRONOR.Spectra.BaseFramework.Threading;
using PRIRONOR.Spectra.OperatingSystemInterface;
using System.IO;
using log4net;

namespace PRIRONOR.DaVinci.BusinessLogic.Peripherals.Switches
{
    public class FootSwitch : Switch
    {
        private static readonly ILog Logger = LogManager.GetLogger(typeof(FootSwitch));

        internal FootSwitch(PeripheralEntity entity, ICommandService commandService,
            IWorker blockableBusinessWorker, IDigitalIODeviceFactory digitalIODeviceFactory)
            : base(entity, commandService, blockableBusinessWorker, digitalIODeviceFactory)
        {
        }

        protected override bool OnReconnect()
        {
            // An unplugged device fails the reconnect without touching InputDevice.
            if (!IsUsbPlugged(this))
            {
                return false;
            }
            lock (this)
            {
                var device = InputDevice;
                // Skips creation when an input is already open, so the reconnect returns true with
                // the existing device.
                if (device == null)
                {
                    var usbDescriptor = new UsbDeviceDescriptor(DeviceName, VendorId, ProductId, SerialNumber);
                    try
                    {
                        device = DigitalIODeviceFactory.CreateDigitalInputDevice(usbDescriptor,
                            DigitalInputDeviceType.BitBang, 1, 4);
                    }
                    catch (FtdiException ex)
                    {
                        Logger.WarnFormat("OnReconnect() Failed to create digital input device. {0}", ex.GetFullMessage());
                        // Only FtdiException becomes a failed reconnect; InputDevice stays null.
                        return false;
                    }
                    InputDevice = device;
                    device.Start();
                }
            }
            return true;
        }

        protected override void OnDisconnect()
        {
            lock (this)
            {
                try
                {
                    var device = InputDevice;
                    if (device != null)
                    {
                        // Cleared before Stop and Dispose, so a failing Stop or Dispose still leaves the property
                        // null for the next reconnect.
                        InputDevice = null;
                        try
                        {
                            device.Stop();
                        }
                        finally
                        {
                            // Runs even when Stop throws, so the device is disposed in both cases.
                            device.Dispose();
                        }
                    }
                }
                catch (IOException ex)
                {
                    // Only IOException from Stop or Dispose is logged and swallowed; any other
                    // exception leaves the lock and reaches the caller.
                    Logger.WarnFormat("Error disconnecting FootSwitch: {0}", ex.GetFullMessage());
                }
            }
        }
    }
}
