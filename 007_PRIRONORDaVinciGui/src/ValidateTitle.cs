namespace PRIRONOR.DaVinci.Gui
{
    /// <summary>
    /// Function to pass a validation callback method.
    /// </summary>
    /// <param name="title">the input value</param>
    /// <returns>true if input is valid, false otherwise</returns>
    public delegate bool ValidateTitle(string title);
}
