namespace PRIRONOR.DaVinci.Gui
{
    /// <summary>
    /// Interface for handling nested settings.
    /// </summary>
    public interface INestedSettingsViewModel
    {
        /// <summary>
        /// Gets a value indicating whether there are changes.
        /// </summary>
        bool HasChanges { get; }

        /// <summary>
        /// Active sub setting got asked to apply its changes.
        /// </summary>
        void OnApplyChanges();

        /// <summary>
        /// When recalling the settings, this method is called.
        /// </summary>
        void OnReload();
    }
}
