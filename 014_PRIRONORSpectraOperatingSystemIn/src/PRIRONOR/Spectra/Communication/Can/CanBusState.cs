namespace PRIRONOR.Spectra.Communication.Can
{
    /// <summary>
    /// An enumeration of the CAN Bus state constants.
    /// </summary>
    public enum CanBusState
    {
        /// <summary>
        /// CAN bus error active state.
        /// </summary>
        ErrorActive = 0,

        /// <summary>
        /// CAN bus error active warned state.
        /// </summary>
        ErrorActiveWarned = 1,

        /// <summary>
        /// CAN bus error passive state.
        /// </summary>
        ErrorPassive = 2,

        /// <summary>
        /// CAN bus "off" state.
        /// 
        /// This state will occur if too many bus errors have occurred.
        /// The driver cannot transmit or receive data in this state and must 
        /// be reset to exit.
        /// </summary>
        BusOff = 3,

        /// <summary>
        /// CAN bus "listen only" state.
        /// </summary>
        ListenOnly = 0x4000,

        /// <summary>
        /// CAN bus "loopback" state.
        /// </summary>
        Loopback = unchecked((int)0x8000)
    }
}
