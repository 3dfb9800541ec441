/*
 * An activatable peripheral registry. It registers, unregisters and uniquely names peripherals,
 * and configures one from a USB change and an FTDI device. It also drives software updates of
 * updateable devices, keyed by serial number, with events for detection, progress and state.
 */
using System;
using System.Collections.Generic;
using PRIRONOR.DaVinci.Base;
using PRIRONOR.DaVinci.Devices.Peripherals;
using PRIRONOR.Spectra.OperatingSystemInterface;

namespace PRIRONOR.DaVinci.BusinessLogic.Peripherals.PeripheralManager
{
    public interface IPeripheralManagementService : IActivatableService, IDisposable
    {
        event EventHandler<SupportedDeviceInfoEventArgs> SupportedDeviceInfo;

        event EventHandler<FtdiDevicePluggedEventArgs> FtdiDevicePlugged;

        event EventHandler<DetachDeviceInfoEventArgs> DetachedDeviceInfo;

        IEnumerable<IPeripheral> Peripherals { get; }

        void RegisterPeripheral(IPeripheral peripheral);
        void UnregisterPeripheral(IPeripheral peripheral);

        void GenerateUniqueName(IPeripheral peripheral);

        /// <summary>
        /// Returns the IPeripheral built for the changed USB device.
        /// </summary>
        IPeripheral ConfigurePeripheral(UsbDeviceChangedEventArgs args, FtdiDevice device);

        /// <summary>
        /// This call, UpdateDevice and FinishUpdate all identify the device by serial number.
        /// UpdateProcessState holds the overall update status.
        /// </summary>
        UpdateableDeviceInfo GetDeviceInfoForUpdateableDevice(string deviceSerialNumber);

        void UpdateDevice(string deviceSerialNumber);

        event EventHandler<UpdateProgressEventArgs> UpdateProgressChanged;

        event EventHandler<AttachDeviceInfoEventArgs> UpdateableDeviceDetected;

        event EventHandler<EventArgs> UpdateStateChanged;

        SoftwareUpdateProcessStatus UpdateProcessState { get; }

        void FinishUpdate(string deviceSerialNumber);
    }
}
