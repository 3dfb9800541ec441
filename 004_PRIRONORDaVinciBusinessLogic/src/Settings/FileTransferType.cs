namespace PRIRONOR.DaVinci.BusinessLogic.Settings
{
    /// <summary>
    /// Defines different kind of file transfer types.
    /// </summary>
    public enum FileTransferType
    {
        /// <summary>
        /// The USB disk
        /// </summary>
        UsbDisk = 0,

        /// <summary>
        /// The network share
        /// </summary>
        NetworkShare = 1,

        /// <summary>
        /// The media transfer protocol
        /// </summary>
        MediaTransferProtocol = 2,
        None = 4,
        LocalFileTransfer = 5,
    }
}
