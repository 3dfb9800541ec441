/*
 * Starts and stops Lars connected mode; starting reports a mode-change approval result through a
 * callback, and IsLarsConnected gives the current mode, with an event raised when it changes.
 */
using System;
using PRIRONOR.DaVinci.BusinessLogic.Service;

namespace PRIRONOR.DaVinci.BusinessLogic.MtSicsServer.CommandActions
{
    public interface ILarsConnectedSwitch
    {
        void StartLarsConnectedMode(Action<ModeChangeApprovalResult> onModeChangeApprovalResult);
        void StopLarsConnectedMode();

        bool IsLarsConnected { get; }

        /// <summary>
        /// Raised when <see cref="IsLarsConnected"/> property changes
        /// </summary>
        event EventHandler<IsLarsConnectedChangedEventArgs> IsLarsConnectedChanged;
    }
}
