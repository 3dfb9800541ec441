namespace PRIRONOR.DaVinci.Gui
{
    /// <summary>
    /// Function to pass a validation callback method.
    /// </summary>
    /// <param name="title">the input value</param>
    /// <param name="intermediate">specifies if the criteria shall not be checked strictly
    /// in order to use it for intermediate validation during text input that does not represent the final input yet
    /// </param>
    /// <returns>true if input is valid, false otherwise</returns>
    public delegate bool ValidateTitleForGui(string title, bool intermediate);
}
