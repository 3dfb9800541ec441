/*
 * Holds settable, change-notified flags telling whether sample changer dosing is running or
 * paused.
 */
using System;
using System.ComponentModel;

namespace PRIRONOR.DaVinci.Gui
{
    public interface ISampleChangerWorkflowUiCoordinator : INotifyPropertyChanged, IDisposable
    {
        bool IsSampleChangerDosingInProgress { get; set; }

        bool IsSampleChangerDosingPaused { get; set; }
    }
}
