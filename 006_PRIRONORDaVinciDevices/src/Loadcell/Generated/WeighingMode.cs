namespace PRIRONOR.DaVinci.Devices.Loadcell.Generated
{
    #region WeighingMode

    /// <summary>
    /// Weighing modes.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public enum WeighingMode : System.UInt16
    {
        /// <summary>
        /// Dynamic Weighing
        /// </summary>
        DynamicWeighing = 4,

        /// <summary>
        /// Check Weighing
        /// </summary>
        CheckWeighing = 3,

        /// <summary>
        /// Sensor Mode
        /// </summary>
        SensorMode = 2,

        /// <summary>
        /// Dosing
        /// </summary>
        Dosing = 1,

        /// <summary>
        /// Universal
        /// </summary>
        Universal = 0
    }

    #endregion
}
