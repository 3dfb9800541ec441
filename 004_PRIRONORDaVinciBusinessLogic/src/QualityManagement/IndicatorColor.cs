namespace PRIRONOR.DaVinci.BusinessLogic.QualityManagement
{
    /// <summary>
    ///  Defines tolerance profile indicator color.
    /// </summary>
    public enum IndicatorColor
    {
        /// <summary>
        /// No indicator color is used.
        /// </summary>
        None,

        /// <summary>
        /// Neutral color.
        /// </summary>
        Neutral,

        /// <summary>
        /// White color.
        /// </summary>
        White,

        /// <summary>
        /// Yellow color.
        /// </summary>
        Yellow,

        /// <summary>
        /// Red color.
        /// </summary>
        Red,

        /// <summary>
        /// Blue color.
        /// </summary>
        Blue,

        /// <summary>
        /// Green color.
        /// </summary>
        Green,

        /// <summary>
        /// Black color.
        /// </summary>
        Black,
    }
}
