namespace PRIRONOR.DaVinci.Gui
{
    /// <summary>
    /// Possible icon types
    /// </summary>
    public enum IconState
    {
        /// <summary>
        /// Symbol is in its regular state
        /// </summary>
        Regular,

        /// <summary>
        /// Symbol is pressed
        /// </summary>
        Pressed,

        /// <summary>
        /// Symbol is disabled 
        /// </summary>
        Disabled
    }
}
