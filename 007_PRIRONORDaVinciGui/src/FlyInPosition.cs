//------------------------------------------------------------------------------
//     This code was created by code smith templates.
//     Changing the code might lead to unexpected behavior and shall therefore be avoided.
//------------------------------------------------------------------------------


namespace PRIRONOR.DaVinci.Gui
{
    /// <summary>
    /// Describes the position of a fly-in.
    /// </summary>
    public enum FlyInPosition
    {
        /// <summary>
        /// Left fly-in.
        /// </summary>
        Left,
        /// <summary>
        /// Top fly-in.
        /// </summary>
        Top,
        /// <summary>
        /// Right fly-in.
        /// </summary>
        Right
    }
}
