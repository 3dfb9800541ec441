namespace PRIRONOR.DaVinci.Gui {

    /// <summary>
    /// Describes the kind of a user hint that should be displayed in the status bar.
    /// </summary>
    public enum StatusBarMode {
        /// <summary>
        /// Initial is the zero value, so an unset mode reads as Initial.
        /// </summary>
        Initial,

        Progress,

        Information,

        Warning,

        Confirm,

        Hint,

        Error,

        Added
    }
}
