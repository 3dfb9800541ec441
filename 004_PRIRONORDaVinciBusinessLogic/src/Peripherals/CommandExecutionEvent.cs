namespace PRIRONOR.DaVinci.BusinessLogic.Peripherals
{
    /// <summary>
    /// Started is 0, then Terminated and Failed.
    /// </summary>
    public enum CommandExecutionEvent
    {
        Started,
        Terminated,
        Failed,
        // The GUI's command service raises the zero/tare execution under these names.
        Executing = Started,
        Successful = Terminated,
        Unsuccessful = Failed
    }
}
