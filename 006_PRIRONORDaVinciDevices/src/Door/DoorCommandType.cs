namespace PRIRONOR.DaVinci.Devices.Door
{
    /// <summary>
    /// Only Open and Close exist.
    /// </summary>
    public enum DoorCommandType
    {
        Open,
        Close,
        // values read by 004 BusinessLogic
        OpenAll,
        CloseAll
    }
}
