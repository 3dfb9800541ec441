namespace PRIRONOR.Spectra.OperatingSystemInterface
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Service reporting USB device and network adapter changes.
    /// </summary>
    public interface IDeviceNotificationService : IDisposable
    {
        void DeviceNotificationCallback(DeviceChangedEventArgs e);
        void AdapterChangedCallback(NetworkAdapterChangedEventArgs e);
        void StartListener(IEnumerable<Guid> deviceClasses);
        void StopListener();
        void ConfigureUsbFunctionDebounce(int attachDebounceTime, int detachDebounceTime);
        event EventHandler<UsbDeviceChangedEventArgs> UsbDeviceChanged;
        event EventHandler<DeviceChangedEventArgs> UsbFunctionDeviceChanged;
        event EventHandler<NetworkAdapterChangedEventArgs> NetworkAdapterChanged;
    }
}
