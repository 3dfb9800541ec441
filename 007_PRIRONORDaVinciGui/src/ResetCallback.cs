namespace PRIRONOR.DaVinci.Gui
{
    /// <summary>
    /// Function to provide a callback value.
    /// </summary>
    public delegate void ResetCallback(bool success);
}
