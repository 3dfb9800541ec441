namespace PRIRONOR.DaVinci.Devices.Loadcell.Generated
{
    #region InclinationControlBehavior

    /// <summary>
    /// Inclination control behavior.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public enum InclinationControlBehavior : System.UInt16
    {
        /// <summary>
        /// InclinationControl on with leveling operation.
        /// </summary>
        ForcedLeveling = 2,

        /// <summary>
        /// InclinationControl on without a leveling operation.
        /// </summary>
        OptionalLeveling = 1,

        /// <summary>
        /// InclinationControl off. Does not lock the balance if it becomes uncoupled.
        /// </summary>
        Off = 0,
        // values read by 004 BusinessLogic
        On = 3,
        Alibi = 4,
        OnDemand = 5,
        Enabled = 6,
        AutomaticLeveling = 7,
        Automatic = 8,
        AdjustmentSensor = 9
    }

    #endregion
}
