namespace PRIRONOR.DaVinci.LabXContracts
{
    /// <summary>
    /// State of the connection to LabX.
    /// </summary>
    public enum LabXConnectionState
    {
        Disabled,
        ReadyForConnection,
        WaitingForConnection,
        Connecting,
        Connected,
        Reconnecting,
        ClosingConnection,
        Disconnected
    }
}
