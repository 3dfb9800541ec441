namespace PRIRONOR.DaVinci.BusinessLogic.MtRpc.LabX
{
    /// <summary>
    /// What the terminal does after LabX has been disconnected and the application has returned to user operation.
    /// </summary>
    public enum DisconnectAction
    {
        /// <summary>
        /// Only the connection is closed.
        /// </summary>
        SimpleDisconnect,

        /// <summary>
        /// The connection is closed and the terminal application is restarted.
        /// </summary>
        DisconnectAndClose,

        /// <summary>
        /// The connection is closed and the balance is switched off.
        /// </summary>
        PowerOff,

        /// <summary>
        /// The connection is closed and the balance is restarted.
        /// </summary>
        Restart
    }
}
