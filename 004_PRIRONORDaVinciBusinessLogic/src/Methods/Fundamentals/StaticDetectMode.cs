namespace PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals
{
    /// <summary>
    /// Enum to define the state of StaticDetect-Mode.
    /// </summary>
    public enum StaticDetectMode
    {
        /// <summary>
        /// StaticDetect-Mode is disabled.
        /// </summary>
        Disabled = 0,

        /// <summary>
        /// StaticDetect-Mode is enabled.
        /// </summary>
        Enabled = 1,
        Automatic = Enabled,
        Manual = Disabled,
        UseDischargerResistivePattern = Enabled,
    }
}
