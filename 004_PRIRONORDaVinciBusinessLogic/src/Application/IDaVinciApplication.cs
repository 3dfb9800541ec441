/*
 * Declares the application service contract. It holds settable operation and block states, the GUI
 * user, and a settable AsyncAction that serves as the handler for stopping DLC communication.
 * Events report changes of user, operation state and block state, and also shutdown, completion of
 * a firmware update, and the stages of blocking, stopping and restarting DLC communication. Void
 * methods request those transitions.
 */
using System;
using PRIRONOR.DaVinci.BusinessLogic.UserManagement;
using PRIRONOR.DaVinci.Base;


namespace PRIRONOR.DaVinci.BusinessLogic.Application
{
    public interface IDaVinciApplication: IActivatableService
    {
        #region Properties
        
        OperationState OperationState {get; set; }

        AsyncAction StopDlcCommunicationHandler { get; set; }

        BlockState BlockState {get; set; }

        DateTime? BlockDate { get; }

        IUser GuiUser { get; set; }

        #endregion

        #region Events

        event EventHandler<GuiUserChangedEventArgs> GuiUserChanged;

        event EventHandler<OperationStateChangedEventArgs> OperationStateChanged;
        
        event EventHandler BlockStateChanged;

        event EventHandler ShutdownRequested;

        event EventHandler FirmwareUpdateCompleted;

        event EventHandler BlockingDlcCommunicationRequested;

        event EventHandler DlcCommunicationBlockedDone;

        event EventHandler RestartDlcRequested;

        event EventHandler DlcCommunicationStopped;

        /// <summary>
        /// Uses the same event-args type as OperationStateChanged, so one handler signature fits
        /// both events.
        /// </summary>
        event EventHandler<OperationStateChangedEventArgs> OperationStateChangeRequested;
        #endregion

        #region Methods

        void EnterBlockingDlcCommunication();

        void LeaveDlcCommunicationBlocked();

        void StopDlcCommunication();

        void RestartDlcInStandaloneState();

        void RestartTerminalOnly();

        void FirmwareUpdateComplete();

        void Shutdown();
        #endregion Methods
    }
}
