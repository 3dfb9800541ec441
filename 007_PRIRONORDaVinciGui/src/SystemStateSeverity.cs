namespace PRIRONOR.DaVinci.Gui {
    /// <summary>
    /// Declared in rising severity, so the underlying values run from Undefined as 0 to Error as 3.
    /// </summary>
    public enum SystemStateSeverity {
        /// <summary>
        /// The system state is undefined.
        /// </summary>
        Undefined,

        /// <summary>
        /// The system state is fine.
        /// </summary>
        Info,

        /// <summary>
        /// The system state shows a non-critical warning.
        /// </summary>
        Warning,

        /// <summary>
        /// The system state shows an alert.
        /// </summary>
        Error
    }
}
