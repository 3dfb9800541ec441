namespace PRIRONOR.DaVinci.BusinessLogic.Peripherals
{
    /// <summary>
    /// Released is 0.
    /// </summary>
    public enum KeyEvent
    {
        Released,
        LongPress
    }
}
