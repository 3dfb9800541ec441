using PRIRONOR.DaVinci.Base.Events;
using System;

namespace PRIRONOR.DaVinci.BusinessLogic.DosingWorkflow
{
    /// <summary>
    /// Defines an interface for accessing state provider of Dosing.
    /// </summary>
    public interface IDosingProcessStateProvider
    {
        /// <summary>
        /// Notifies that the state of the dosing process has changed.
        /// </summary>
        event EventHandler<StateChangedEventArgs<DosingProcessState>> DosingProcessStateChanged;

        /// <summary>
        /// Gets the current state of the dosing process.
        /// </summary>
        DosingProcessState DosingProcessState { get; }
    }
}
