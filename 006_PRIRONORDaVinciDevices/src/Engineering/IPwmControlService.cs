using System.Collections.Generic;

namespace PRIRONOR.DaVinci.Devices.Engineering
{
    /// <summary>
    /// Interface to control Pwm devices.
    /// </summary>
    public interface IPwmControlService
    {
        /// <summary>
        /// Sets the pwm value for a pwm control device.
        /// </summary>
        /// <param name="device">pwm control device to operate</param>
        /// <param name="pwmValue">pwm value to be set</param>
        void SetPwmValue(PwmControlDevice device, ushort pwmValue);

        /// <summary>
        /// Gets the pwm value for a pwm control device.
        /// </summary>
        /// <param name="device">pwm control device to operate</param>
        /// <returns>pwm value</returns>
        ushort GetPwmValue(PwmControlDevice device);
        
        /// <summary>
        /// Gets the available pwm control devices.
        /// </summary>
        IEnumerable<PwmControlDevice> AvailableDevices
        {
            // Only these devices may be passed to SetPwmValue and GetPwmValue. DosingModuleTapper
            // is the only PwmControlDevice and has value 0, so it maps to device index 0.
            get;
        }
    }
}
