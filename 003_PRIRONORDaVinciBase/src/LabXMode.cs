namespace PRIRONOR.DaVinci.Base
{
    /// <summary>
    /// Indicates the mode of LabX communication.
    /// </summary>
    public enum LabXMode
    {
        /// <summary>
        /// LabX Mode is not active.
        /// </summary>
        Inactive = 0,

        /// <summary>
        /// The network transport layer is used for LabX communication.
        /// </summary>
        Network = 1,

        /// <summary>
        /// The USB transport layer is used for LabX communication.
        /// </summary>
        Usb = 2,
    }
}
