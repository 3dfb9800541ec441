namespace PRIRONOR.Spectra.OperatingSystemInterface.GpioControl
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Keeps the CBUS pin registrations and buffers of the FTDI devices.
    /// </summary>
    internal interface ICbus
    {
        void RegisterDevice(string deviceIdentifier, int pinId, int size);
        void UnregisterDevice(string deviceIdentifier, int pinId);
        void UnregisterDevice(string deviceIdentifier);
        byte CalculateBufferForNewPinValue(string deviceIdentifier, int pinId, int newValue);
        byte CalculateBufferToSetPinAsOutput(string deviceIdentifier, int pinId);
        byte CalculateBufferToSetPinAsInput(string deviceIdentifier, int pinId);
        void StoreCBusBuffer(string deviceIdentifier, byte buffer);
        byte GetCBusBuffer(string deviceIdentifier);
        int CalculatePinValue(string deviceIdentifier, int pinId, byte actualPinBuffer);
        GpioType GetGpioType(string deviceIdentifier, int pinId);
        int GetGpioMaxValue(string deviceIdentifier, int pinId);
        bool IsRegistered(string deviceIdentifier);
        bool IsRegistered(string deviceIdentifier, int pinId);
    }
}
