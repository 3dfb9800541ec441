namespace PRIRONOR.DaVinci.Base
{
    using System.ComponentModel;

    /// <summary>
    /// Interface for classes using the ApplicationSettingsBase class. These classes are used to access
    /// the application configuration. The interface is used to assigned each different instance of
    /// SettingsBase its own instance of an ApplicationSettingsBase object.
    /// This interface should not be implemented in the SettingsBase class so that it is only accessible
    /// internally.
    /// </summary>
    public interface IBaseSettings : INotifyPropertyChanged
    {
        /// <summary>
        /// Setter for the settings accessor.
        /// </summary>
        /// <param name="settingsProvider">New ApplicationSettings object.</param>
        void SetSettingsAccessor(NotifyingSettingsProvider settingsProvider);
    }
}
