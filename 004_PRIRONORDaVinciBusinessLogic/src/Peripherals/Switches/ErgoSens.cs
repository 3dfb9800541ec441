/*
 * Drives a USB switch peripheral that has both a digital input and a digital output on the same
 * USB descriptor. Reconnecting opens and starts the input, then opens the output; disconnecting
 * stops and releases both. The output carries the switch's current Action as a number from 0 to 4.
 * That number is written when a reconnect creates the output and whenever the Action property
 * changes. Reconnect and disconnect share a lock on the instance, and each device property is
 * filled only while null, so a repeated reconnect keeps devices already open.
 */
using PRIRONOR.DaVinci.BusinessLogic.CommandExecution;
using PRIRONOR.DaVinci.Database;
using PRIRONOR.DaVinci.Devices;
using PRIRONOR.DaVinci.Devices.DigitalIO;
using PRIRONOR.Spectra.BaseFramework.Exceptions;
using PRIRONOR.Spectra.BaseFramework.Threading;
using PRIRONOR.Spectra.OperatingSystemInterface;
using System;
using System.IO;
using System.Threading;
using log4net;

namespace PRIRONOR.DaVinci.BusinessLogic.Peripherals.Switches
{
    public class ErgoSens : Switch
    {
        private static readonly ILog Logger = LogManager.GetLogger(typeof(ErgoSens));

        internal ErgoSens(PeripheralEntity entity, ICommandService commandService,
            IWorker blockableBusinessWorker, IDigitalIODeviceFactory digitalIODeviceFactory)
            : base(entity, commandService, blockableBusinessWorker, digitalIODeviceFactory)
        {
        }

        protected IDigitalOutputDevice OutputDevice { get; set; }

        protected override bool OnReconnect()
        {
            // A missing USB device fails the reconnect before the lock is taken or any device is
            // created.
            if (!IsUsbPlugged(this))
            {
                return false;
            }
            // Held on the instance, as in OnDisconnect, so device creation and teardown never
            // interleave on the two device properties.
            lock (this)
            {
                var usbDescriptor = new UsbDeviceDescriptor(DeviceName, VendorId, ProductId, SerialNumber);

                var device = InputDevice;
                // Only a null input is created, so on a repeated reconnect an open input is kept
                // and only a missing output is built.
                if (device == null)
                {
                    try
                    {
                        device = DigitalIODeviceFactory.CreateDigitalInputDevice(usbDescriptor,
                            DigitalInputDeviceType.Parallel_8_bits,
                            4, 1);
                    }
                    catch (FtdiException ex)
                    {
                        Logger.WarnFormat("OnReconnect() Failed to create digital input device. {0}", ex.GetFullMessage());
                        // Only FtdiException is caught here; the reconnect reports failure with
                        // neither device set.
                        return false;
                    }
                    InputDevice = device;
                    device.Start();
                }

                var outputDevice = OutputDevice;
                if (outputDevice == null)
                {
                    try
                    {
                        outputDevice = DigitalIODeviceFactory.CreateDigitalOutputDevice(usbDescriptor,
                            DigitalInputDeviceType.Parallel_8_bits,
                            1, 3);
                    }
                    catch (FtdiException ex)
                    {
                        Logger.WarnFormat("OnReconnect() Failed to create digital output device. {0}", ex.GetFullMessage());
                        // Releases the input just opened, so a failed reconnect leaves neither
                        // device set and the next attempt builds both afresh.
                        DisposeInput();
                        return false;
                    }
                    OutputDevice = outputDevice;
                    // Writes the Action current at connect time, since Action changes made while
                    // the output was null were not written.
                    UpdateSwitchAction();
                }
            }
            return true;
        }

        protected override void OnDisconnect()
        {
            lock (this)
            {
                DisposeInput();
                DisposeOutput();
            }
        }

        private void DisposeInput()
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
                        // Cleared before Dispose, so if Stop or Dispose throws, the property is already null
                        // and a later reconnect creates a fresh device.
                        InputDevice = null;
                        inputDevice.Dispose();
                    }
                }
            }
            catch (IOException ex)
            {
                Logger.WarnFormat("DisposeInput() failed: {0}", ex.GetFullMessage());
            }
        }

        private void DisposeOutput()
        {
            try
            {
                // Writes 0 (SwitchAction.None) to the output, then waits 100 ms before the output
                // device is cleared and disposed.
                UpdateSwitchAction(SwitchAction.None);
                Thread.Sleep(100);
                var outputDevice = OutputDevice;
                if (outputDevice != null)
                {
                    OutputDevice = null;
                    outputDevice.Dispose();
                }
            }
            catch (IOException ex)
            {
                // Only IOException is logged and swallowed; any other exception reaches
                // OnDisconnect's caller.
                Logger.WarnFormat("DisposeOutput() failed: {0}", ex.GetFullMessage());
            }
        }

        private void UpdateSwitchAction()
        {
            UpdateSwitchAction(Action);
        }

        private void UpdateSwitchAction(SwitchAction action)
        {
            // With no output open the call does nothing, and the value is written by the next
            // reconnect instead.
            if (OutputDevice != null)
            {
                // Any action not listed, such as None, leaves 0; for example
                // EnableAndMonitorCommand writes 4 and DisableCommand writes 2.
                var value = 0;
                switch (action)
                {
                    case SwitchAction.EnableCommand:
                        value = 1;
                        break;
                    case SwitchAction.DisableCommand:
                        value = 2;
                        break;
                    case SwitchAction.MonitorCommand:
                        value = 3;
                        break;
                    case SwitchAction.EnableAndMonitorCommand:
                        value = 4;
                        break;
                }
                OutputDevice.SetValue(value);
            }
        }

        protected override void RegisterChange(string propertyName, object oldValue, object newValue)
        {
            base.RegisterChange(propertyName, oldValue, newValue);
            // Runs after the base registration and reads the Action property rather than newValue,
            // then writes its number if an output is open.
            if (propertyName == "Action")
            {
                UpdateSwitchAction();
            }
        }
    }
}
