namespace PRIRONOR.Spectra.OperatingSystemInterface.GpioControl
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// One opened FTDI device with its callbacks.
    /// </summary>
    internal interface IDeviceRegistration : IDisposable
    {
        string DeviceIdentifier { get; }
        IFtdiDriver DeviceAccess { get; }
        IntPtr WaitForInterruptEventHandle { get; }
        void RegisterDeviceRemovedCallback(Action deviceRemovedCallback);
        void RegisterPinValueChangedCallback(int pinId, Action<int, int> pinValueChangedCallback);
        void UnregisterDeviceRemovedCallback(Action deviceRemovedCallback);
        void UnregisterPinValueChangedCallback(int pinId, Action<int, int> pinValueChangedCallback);
        IEnumerable<Action> DeviceRemovedCallbacks { get; }
        IEnumerable<PinRegistration<Action<int, int>>> PinRegistrations { get; }
        PinRegistration<Action<int, int>> GetPinRegistrationOrDefault(int pinId);
    }
}
