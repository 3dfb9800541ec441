namespace PRIRONOR.DaVinci.Base
{
    /// <summary>
    /// These enumeration represents the MtSics mode.
    /// </summary>
    public enum MtSicsMode
    {
        /// <summary>
        /// MtSics is not active.
        /// </summary>
        Inactive = 0,

        /// <summary>
        /// MtSics network is active.
        /// </summary>
        Network = 1,

        /// <summary>
        /// MtSics USB is active.
        /// </summary>
        Usb = 2,
    }
}
