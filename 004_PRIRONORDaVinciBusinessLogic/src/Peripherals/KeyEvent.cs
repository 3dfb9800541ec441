namespace PRIRONOR.DaVinci.BusinessLogic.Peripherals
{
    /// <summary>
    /// Released is 0.
    /// </summary>
    public enum KeyEvent
    {
        Released,
        LongPress,
        // The GUI's command service raises a short key press under this name.
        Pressed = Released
    }
}
