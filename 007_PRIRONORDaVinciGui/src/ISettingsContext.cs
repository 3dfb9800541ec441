namespace PRIRONOR.DaVinci.Gui
{
    /// <summary>
    /// Interface for settings contexts
    /// </summary>
    public interface ISettingsContext
    {
        /// <summary>
        /// Check the validity of the settings
        /// </summary>
        /// <returns>True, if the settings are valid, otherwise false</returns>
        bool OnValidityChecked();

        /// <summary>
        /// Check if there are changes which have to be applied
        /// </summary>
        /// <returns>True, if there are changes, otherwise false</returns>
        bool OnAskedHasChanges();

        /// <summary>
        /// Apply the changes
        /// </summary>
        void OnApplyChanges();

        /// <summary>
        /// Discard the changes
        /// </summary>
        void OnDiscardChanges();
    }
}
