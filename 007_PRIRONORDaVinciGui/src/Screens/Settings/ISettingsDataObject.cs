namespace PRIRONOR.DaVinci.Gui.Screens.Settings
{
    /// <summary>
    /// Defines the interface for a class that acts as a settings data object.
    /// </summary>
    internal interface ISettingsDataObject
    {
        /// <summary>
        /// Gets a deep copy of this instance.
        /// </summary>
        /// <returns>
        /// A new instance of an <see cref="ISettingsDataObject"/> that represents a
        /// deep copy of the current one.
        /// </returns>
        ISettingsDataObject Clone();
    }
}
