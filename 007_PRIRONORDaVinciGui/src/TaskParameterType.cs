namespace PRIRONOR.DaVinci.Gui {
    /// <summary>
    /// Task Parameter Type Enumeration.
    /// </summary>
    public enum TaskParameterType {
        /// <summary>
        /// ValueOnly is the zero value, taken by any unset field.
        /// </summary>
        ValueOnly,

        ValueWithSuffix
    }
}
