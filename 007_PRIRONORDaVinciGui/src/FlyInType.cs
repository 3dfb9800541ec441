//------------------------------------------------------------------------------
//     This code was created by code smith templates.
//     Changing the code might lead to unexpected behavior and shall therefore be avoided.
//------------------------------------------------------------------------------


namespace PRIRONOR.DaVinci.Gui
{
    /// <summary>
    /// Defines the mode of a fly-in.
    /// </summary>
    public enum FlyInType
    {
        /// <summary>
        /// Standalone mode
        /// </summary>
        Standalone,
        /// <summary>
        /// LabX mode
        /// </summary>
        LabX
    }
}
