using System;
using System.Collections.Generic;
using System.ComponentModel;
using PRIRONOR.DaVinci.LabXContracts.Midl;

namespace PRIRONOR.DaVinci.Gui
{
    /// <summary>
    /// Settings service for the system settings, able to open a given area and sub area directly.
    /// </summary>
    public interface ISystemSettingsGuiService : ISettingsGuiService, INotifyPropertyChanged
    {
        /// <summary>
        /// Gets the area to show
        /// </summary>
        SystemSettingsArea AreaToShow { get; }

        /// <summary>
        /// Gets the sub area to show
        /// </summary>
        SystemSettingsSubArea SubAreaToShow { get; }

        /// <summary>
        /// Gets the LabX permissions
        /// </summary>
        IEnumerable<Permission> LabXPermissions {get;}

        /// <summary>
        /// Queues a request for showing a specified area and sub area
        /// </summary>
        /// <param name="areaToShow">The area to show</param>
        /// <param name="subAreaToShow">The sub area to show</param>
        void RequestShowArea(SystemSettingsArea areaToShow, SystemSettingsSubArea subAreaToShow);

        /// <summary>
        /// Request the start of the show settings operation with the given LabX permissions.
        /// </summary>
        void RequestStartShowSettingsOperation(IEnumerable<Permission> permissions);

        /// <summary>
        /// The event raised when a system settings area selection change event is sent from the system settings page to
        /// the system settings workarea.
        /// </summary>
        event EventHandler<SystemSettingsAreaSelectionChangedEventArgs> AreaSelectionChanged;
    }
}
