using System.ComponentModel;

namespace PRIRONOR.DaVinci.Gui
{
    /// <summary>
    /// Describes a service that handles the GUI-related tasks of displaying and
    /// hiding a settings area.
    /// </summary>
    public interface ISettingsGuiService : INotifyPropertyChanged
    {
        /// <summary>
        /// Request the start of the show settings operation.
        /// </summary>
        void RequestStartShowSettingsOperation();

        /// <summary>
        /// Request the cancellation of the show settings operation.
        /// </summary>
        /// <param name="forceCancel">True to cancel regardless of pending changes</param>
        void RequestCancelShowSettingsOperation(bool forceCancel);

        /// <summary>
        /// End the show settings operation.
        /// </summary>
        void FinishShowSettingsOperation();

        /// <summary>
        /// Registers the given settings context as the current one
        /// </summary>
        /// <param name="settingsContext">The settings context</param>
        void RegisterAsCurrent(ISettingsContext settingsContext);

        /// <summary>
        /// Deregisters the given settings context as the current one
        /// </summary>
        /// <param name="settingsContext">The settings context</param>
        void DeregisterAsCurrent(ISettingsContext settingsContext);

        /// <summary>
        /// Query if the settings are currently shown.
        /// </summary>
        bool IsShown { get; }
    }
}
