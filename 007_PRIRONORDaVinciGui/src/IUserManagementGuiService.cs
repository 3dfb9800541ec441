using System;
using System.ComponentModel; 
namespace PRIRONOR.DaVinci.Gui
{
    /// <summary>
    /// Describes a service that handles the GUI-related tasks of displaying and 
    /// hiding the information about the currently selected user and
    /// user management, and the resulting working area switching.
    /// </summary>
    public interface IUserManagementGuiService : ISettingsGuiService, INotifyPropertyChanged
    {
        /// <summary>
        /// Gets the area to show
        /// </summary>
        UserManagementArea AreaToShow { get; }

        /// <summary>
        /// Queues a request for showing a specified area
        /// </summary>
        /// <param name="areaToShow">The area to show</param>
        void RequestShowArea(UserManagementArea areaToShow);

        /// <summary>
        /// The event raised when a user management area selection change event is sent from the user management page to
        /// the user management flyin.
        /// </summary>
        event EventHandler<UserManagementAreaSelectionChangedEventArgs> AreaSelectionChanged;
    }
}
