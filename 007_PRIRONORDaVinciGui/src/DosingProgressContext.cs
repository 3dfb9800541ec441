//------------------------------------------------------------------------------
//     This code was created by code smith templates.
//     Changing the code might lead to unexpected behavior and shall therefore be avoided.
//------------------------------------------------------------------------------


namespace PRIRONOR.DaVinci.Gui
{
    /// <summary>
    /// Defines whether the dosing workflow is called from a process, whether a label shall be printed manually or whether a protocol shall be printed manually.
    /// </summary>
    public enum DosingProgressContext
    {
        /// <summary>
        /// The dosing workflow is called from a process.
        /// </summary>
        None,
        /// <summary>
        /// A label shall be printed manually.
        /// </summary>
        PrintLabelManually,
        /// <summary>
        /// A protocol shall be printed manually.
        /// </summary>
        PrintProtocolManually
    }
}
