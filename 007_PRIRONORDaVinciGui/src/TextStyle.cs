namespace PRIRONOR.DaVinci.Gui {

    /// <summary>
    /// Normal is the zero value, so an unset style reads as Normal.
    /// </summary>
    public enum TextStyle {
        /// <summary>
        /// A normal style text.
        /// </summary>
        Normal,

        /// <summary>
        /// Marks a text to stand out.
        /// </summary>
        Emphasize,

        /// <summary>
        /// Indicates a destructive action.
        /// </summary>
        Destructive
    }
}
