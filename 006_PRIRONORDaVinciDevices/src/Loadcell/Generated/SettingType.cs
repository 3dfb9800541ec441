namespace PRIRONOR.DaVinci.Devices.Loadcell.Generated
{
    #region SettingType

    /// <summary>
    /// Setting type.
    /// Used to query for available values.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public enum SettingType : System.UInt16
    {
        /// <summary>
        /// Available sensor readabilities (<seealso cref="Readability"  />).
        /// </summary>
        AvailableReadabilities = 305,

        /// <summary>
        /// Available value release modes (<seealso cref="ValueReleaseMode"  />).
        /// </summary>
        AvailableValueReleaseMode = 304,

        /// <summary>
        /// Available environment modes (<seealso cref="EnvironmentMode"  />).
        /// </summary>
        AvailableEnvironmentMode = 303,

        /// <summary>
        /// Available weighing modes (<seealso cref="WeighingMode"  />).
        /// </summary>
        AvailableWeighingMode = 302,

        /// <summary>
        /// Units available for weighing information while terminal connected.
        /// </summary>
        AvailableInfoUnits = 301,

        /// <summary>
        /// Units available for output on display and host interface.
        /// </summary>
        AvailableDisplayHostUnits = 300
    }

    #endregion
}
