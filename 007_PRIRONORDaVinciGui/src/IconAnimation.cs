namespace PRIRONOR.DaVinci.Gui
{
    /// <summary>
    /// Possible icon animation types
    /// </summary>
    public enum IconAnimation 
    { 
        /// <summary>
        /// Icon is rotating
        /// </summary>
        Rotate = 2, 

        /// <summary>
        /// Icon is blinking
        /// </summary>
        Blink = 1, 

        /// <summary>
        /// Icon is not animated 
        /// </summary> 
        None = 0
    }
}
