using System;
using PRIRONOR.DaVinci.Base.ResourceManagement;

namespace PRIRONOR.DaVinci.BusinessLogic.Service
{
    /// <summary>
    /// Defines the service mode controller.
    /// </summary>
    public interface IServiceModeController : IDisposable
    {
        /// <summary>
        /// Occurs when the state of the LariS connection to the Terminal changed.
        /// </summary>
        event EventHandler<IsLarsConnectedChangedEventArgs> IsLarsConnectedChanged;

        /// <summary>
        /// Requests jobs that is not allowed to proceed while doing a mode change.
        /// </summary>
        event EventHandler<ModeChangeApprovalEventArgs> ModeChangeApprovalRequest;

        /// <summary>
        /// Notifies Jobs whether a mode change is approved or not.
        /// </summary>
        event EventHandler<ModeChangeApprovalEventArgs> ModeChangeApprovalResultNotification;

        /// <summary>
        /// Requests that the balance reset should be performed
        /// </summary>
        event EventHandler<EventArgs> BalanceResetRequestHandler;

        /// <summary>
        /// IsTareholderPositioningActiveChanged
        /// </summary>
        event EventHandler<EventArgs> IsTareholderPositioningActiveChanged;

        /// <summary>
        /// Gets a value indicating whether the service is active.
        /// </summary>
        bool IsServiceActive { get; }

        /// <summary>
        /// Gets a value indicating whether the terminal is connected with lars.
        /// </summary>
        bool IsLarsConnected { get; }

        /// <summary>
        /// Gets a value indicating whether the terminal switches between service and user mode.
        /// </summary>
        bool IsModeChangePending { get; }

        /// <summary>
        /// Indicates if the Tareholder Positioning should be active
        /// </summary>
        bool IsTareholderPositioningActive { get; set; }

        /// <summary>
        /// Service method used while in service mode; it is exposed read-only, so callers use it
        /// but cannot replace it through this controller.
        /// </summary>
        IServiceMethod ServiceMethod { get; }

        /// <summary>
        /// Activates the user mode.
        /// </summary>
        void ActivateUserMode();

        /// <summary>
        /// Activates the user mode without UI check.
        /// </summary>
        void ActivateUserModeWithoutUiCheck();

        /// <summary>
        /// Activates the service mode.
        /// </summary>
        void ActivateServiceMode();

        /// <summary>
        /// Starts the lars connected mode.
        /// </summary>
        void StartLarsConnectedMode();

        /// <summary>
        /// Stops the lars connected mode.
        /// </summary>
        void StopLarsConnectedMode();

        /// <summary>
        /// Forces the service mode after a reset of bridge type data
        /// </summary>
        void EnforceServiceModeAfterBridgeTypeDataReset();
    }
}
