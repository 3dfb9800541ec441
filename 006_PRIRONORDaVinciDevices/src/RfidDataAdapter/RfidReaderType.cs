namespace PRIRONOR.DaVinci.Devices.RfidDataAdapter {
    /// <summary>
    /// Determines the type of tag reader.
    /// </summary>
    public enum RfidReaderType {
        /// <summary>
        /// Normal tag reader at the right hand side of the balance (short reading distance).
        /// </summary>
        Internal,

        /// <summary>
        /// Tag Reader for dosing application at the balance door (long reading distance).
        /// </summary>
        External,

        /// <summary>
        /// Tag Reader for dosing application for dedicated dosing door (long reading distance).
        /// </summary>
        Dosing
    }
}
