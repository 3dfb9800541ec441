namespace PRIRONOR.DaVinci.Devices.Loadcell.Generated
{
    #region OperatingState

    /// <summary>
    /// Load cell operating states.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public enum OperatingState : System.UInt16
    {
        /// <summary>
        /// DynamicZero is active and STANDBY is on
        /// </summary>
        Standby = 6,

        /// <summary>
        /// InitZero is active
        /// </summary>
        Initzero = 5,

        /// <summary>
        /// Adjustment or linearization is active
        /// </summary>
        Adjusting = 4,

        /// <summary>
        /// Zeroing is active
        /// </summary>
        Zeroing = 3,

        /// <summary>
        /// Taring is active
        /// </summary>
        Taring = 2,

        /// <summary>
        /// Load cell is in weighing state
        /// </summary>
        Weighing = 1,

        /// <summary>
        /// Undefined operating state
        /// </summary>
        Undefined = 0,
        // values read by 004 BusinessLogic
        Idle = Weighing,
        GeneralOperationState = Weighing,
        Running = 10,
        InitialZeroing = Initzero,
        Preloading = 15,
        Sleeping = 16,
        Starting = 17,
    }

    #endregion
}
