namespace PRIRONOR.DaVinci.Devices.Engineering
{
    /// <summary>
    /// Interface to control Pwm devices.
    /// </summary>
    public interface IPwmController
    {
        /// <summary>
        /// Gets a value indicating whether the controller is available.
        /// </summary>
        bool IsAvailable
        {
            // This is checked before SetPwmValue or GetPwmValue is called. The byte deviceIndex
            // corresponds to the PwmControlDevice enum value used by IPwmControlService.
            get;
        }

        /// <summary>
        /// Sets the pwm value for a pwm control device.
        /// </summary>
        /// <param name="deviceIndex">pwm control device index</param>
        /// <param name="pwmValue">pwm value to be set</param>
        void SetPwmValue(byte deviceIndex, ushort pwmValue);

        /// <summary>
        /// Gets the pwm value for a pwm control device.
        /// </summary>
        /// <param name="deviceIndex">pwm control device index</param>
        /// <returns>pwm value</returns>
        ushort GetPwmValue(byte deviceIndex);
    }
}
