namespace PRIRONOR.DaVinci.BusinessLogic.Peripherals
{
    /// <summary>
    /// Started is 0, then Terminated and Failed.
    /// </summary>
    public enum CommandExecutionEvent
    {
        Started,
        Terminated,
        Failed
    }
}
