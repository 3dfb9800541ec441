namespace PRIRONOR.Spectra.OperatingSystemInterface.GpioControl
{
    using System;

    /// <summary>
    /// The driver operations a driver request may run.
    /// </summary>
    internal interface IDriverAccessServiceRequestFeatures
    {
        bool GetValue(string deviceIdentifier, int pinId, ref int result);
        bool SetValue(string deviceIdentifier, int pinId, int value);
        bool RegisterNewDevice(string deviceIdentifier, Action deviceRemovedCallback, int pinId, int gpioSize);
        bool UnregisterDevice(string deviceIdentifier, int pinId, Action deviceRemovedCallback, Action<int, int> pinValueChangedCallback);
        bool IsDeviceRegistered(string deviceIdentifier);
        bool IsDeviceRegistered(string deviceIdentifier, int pinId);
        bool UpdatePinInterruptInformation(string deviceIdentifier, int pinId, Action<int, int> pinValueChangedCallback);
        bool UnregisterPinInterruptInformation(string deviceIdentifier, int pinId, Action<int, int> pinValueChangedCallback);
        bool UpdateExistingDeviceRegistration(string deviceIdentifier, Action deviceRemovedCallback, int pinId, int gpioSize);
        bool SwitchToOutput(string deviceIdentifier, int pinId);
        bool SwitchToInput(string deviceIdentifier, int pinId);
        bool TerminateAll();
    }
}
