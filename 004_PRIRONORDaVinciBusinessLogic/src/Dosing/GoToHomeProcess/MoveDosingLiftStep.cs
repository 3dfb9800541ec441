/*
 * Moves the dosing lift to a fixed position as one step of a go-to-home process. Doors are first
 * moved for pressure equalization and are reverted when the movement ends. The outcome goes to the
 * callback stored by Execute, with AbortReason or Exception filled in beforehand. Cancel may
 * arrive from another thread at any time. Before the movement starts it only sets a flag, so the
 * lift is never moved; during the movement it forwards to the lift service. All shared fields are
 * guarded by _lockObject.
 */
using System;
using System.Globalization;
using log4net;
using PRIRONOR.DaVinci.BusinessLogic.Door;
using PRIRONOR.DaVinci.Devices.MtRpc.DosingLift;
using PRIRONOR.DaVinci.Base.Progress;
using PRIRONOR.DaVinci.Base.ResourceManagement;
using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.DaVinci.Base.Process;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Exceptions;

namespace PRIRONOR.DaVinci.BusinessLogic.Dosing.GoToHomeProcess
{
    public class MoveDosingLiftStep : IStep<GoToHomeProcessAbortReason>
    {
        #region Fields

        private static readonly ILog Logger = LogManager.GetLogger(typeof(MoveDosingLiftStep));
        private readonly IDoorAutomationService _doorAutomationService;
        private readonly IDosingLiftService _dosingLiftService;
        private readonly IReservationProvider<Guid> _dosingLiftReservationProvider;
        /// <summary>
        /// Passed to GoToPosition as a decimal. A value of 0 combined with a lift already at home
        /// means there is nothing to do.
        /// </summary>
        private readonly int _movePosition;
        /// <summary>
        /// When false, Cancel throws InvalidOperationException instead of cancelling.
        /// </summary>
        private readonly bool _isCancelable;

        private readonly object _lockObject = new object();
        /// <summary>
        /// Set to null once an outcome has been reported.
        /// </summary>
        private Action<ProcessOutcome> _onExecutionFinishedAction;
        private GoToHomeProcessAbortReason? _abortReason;
        private Exception _exception;
        /// <summary>
        /// Assigned only when the movement is about to start and cleared when an outcome is
        /// reported. A Cancel outside that window calls nothing.
        /// </summary>
        private Action _cancelAction;
        /// <summary>
        /// Read by MoveDosingLift before starting. A Cancel that comes earlier prevents the lift
        /// from moving at all.
        /// </summary>
        private bool _isCanceled;

        #endregion

        public MoveDosingLiftStep( IDoorAutomationService doorAutomationService, IDosingLiftService dosingLiftService, IReservationProvider<Guid> dosingLiftReservationProvider, int movePosition, bool isCancelable )
        {
            _doorAutomationService = ParameterHelper.ThrowIfNull( doorAutomationService, "doorAutomationService" );
            _dosingLiftService = ParameterHelper.ThrowIfNull( dosingLiftService, "dosingLiftService" );
            _dosingLiftReservationProvider = ParameterHelper.ThrowIfNull( dosingLiftReservationProvider, "dosingLiftReservationProvider" );
            _movePosition = movePosition;
            _isCancelable = isCancelable;
        }

        #region Public Interface

        public void Execute( Action<ProcessOutcome> onExecutionFinished )
        {
            Logger.Debug( "Step started." );

            lock (_lockObject)
            {
                // A null callback is replaced by a no-op, so the finishing path can always invoke
                // the callback without checking it.
                _onExecutionFinishedAction = onExecutionFinished ?? EmptyFinishHandler;
            }

            // Example: position 0 with the lift at home reports Success at once and touches no
            // doors. Position 5 always opens the doors and moves the lift, even from home.
            if ( (_movePosition != 0) || !_dosingLiftService.IsInHomePosition() )
            {
                // On false the Exception outcome has already been reported, and the lift is not
                // moved.
                if ( OpenDoorsForPressureEqualization() )
                {
                    MoveDosingLift();
                }
            }
            else
            {
                CallOnExecutionFinishedAction( ProcessOutcome.Success );
            }
        }

        public GoToHomeProcessAbortReason? AbortReason
        {
            private set
            {
                lock (_lockObject)
                {
                    _abortReason = value;
                }
            }
            get
            {
                lock (_lockObject)
                {
                    return _abortReason;
                }
            }
        }

        public Exception Exception
        {
            private set
            {
                lock (_lockObject)
                {
                    _exception = value;
                }
            }
            get
            {
                lock (_lockObject)
                {
                    return _exception;
                }
            }
        }

        public void Cancel()
        {
            Action cancelAction;
            // Setting the flag and reading the action under one lock pairs with MoveDosingLift.
            // Either this call sees the installed cancel action, or MoveDosingLift sees the flag.
            lock (_lockObject)
            {
                if ( !_isCancelable )
                {
                    throw new InvalidOperationException( "The current step was created as not cancelable step. Calling Cancel function is not allowed." );
                }
                _isCanceled = true;
                cancelAction = _cancelAction;
            }

            // The action is invoked outside the lock, so the lift service is not called while the
            // lock is held.
            if ( cancelAction != null )
            {
                cancelAction();
            }
        }

        #endregion

        #region Private methods

        private static void EmptyFinishHandler( ProcessOutcome obj )
        {
        }

        private void MoveDosingLift()
        {
            bool isCanceled;
            // The flag check and the installation of the cancel action happen together, so no
            // Cancel can fall between them.
            lock (_lockObject)
            {
                isCanceled = _isCanceled;
                if ( !isCanceled )
                {
                    _cancelAction = () => _dosingLiftService.Cancel( _dosingLiftReservationProvider.Reservation );
                }
            }
            if ( !isCanceled )
            {
                Logger.Debug( "Start dosing lift movement." );
                // The result is dispatched to three handlers: completed, cancelled and failed. The
                // cancelled handler restores the doors and then reports Canceled.
                _dosingLiftService.GoToPosition(
                    _dosingLiftReservationProvider.Reservation, (decimal)_movePosition,
                    gotoPositionResult => gotoPositionResult.Handle( HandleCompletedDosingLiftMovement,
                                                                     canceledResult =>
                                                                     {
                                                                         _doorAutomationService.RevertDoorMovementsForPressureEqualization();
                                                                         CallOnExecutionFinishedAction( ProcessOutcome.Canceled );
                                                                     },
                                                                     HandleFailedDosingLiftMovement ) );
            }
            else
            {
                CallOnExecutionFinishedAction( ProcessOutcome.Canceled );
            }
        }

        /// <summary>
        /// The doors are restored first, as for a cancelled movement. Only SpectraException
        /// failures become an Error outcome here; any other exception type escapes from the
        /// rethrow.
        /// </summary>
        private void HandleFailedDosingLiftMovement( AsyncResult failedResult )
        {
            _doorAutomationService.RevertDoorMovementsForPressureEqualization();
            try
            {
                failedResult.RethrowException();
            }
            catch ( SpectraException )
            {
                // The stored Exception is the result's own exception, which is the one that was
                // just rethrown.
                CallOnExecutionFinishedAction( failedResult.Exception );
            }
        }

        private void HandleCompletedDosingLiftMovement( AsyncResult<DosingLiftResult> completedResult )
        {
            _doorAutomationService.RevertDoorMovementsForPressureEqualization();

            // Positioned maps to Success, and Canceled maps to Canceled. Either error maps to
            // Abort with LiftMovementError. Any other value reports an InvalidOperationException
            // as the Exception outcome.
            switch ( completedResult.Result )
            {
                case DosingLiftResult.Positioned:
                    CallOnExecutionFinishedAction( ProcessOutcome.Success );
                    break;
                case DosingLiftResult.Canceled:
                    CallOnExecutionFinishedAction( ProcessOutcome.Canceled );
                    break;
                case DosingLiftResult.InitializationError:
                case DosingLiftResult.MovementError:
                    CallOnExecutionFinishedAction( GoToHomeProcessAbortReason.LiftMovementError );
                    break;
                default:
                    CallOnExecutionFinishedAction( new InvalidOperationException( "Unexpected movement status:" + completedResult.Result ) );
                    break;
            }
        }

        /// <summary>
        /// Only InvalidOperationException and SpectraException become an Exception outcome here;
        /// any other exception propagates out of Execute.
        /// </summary>
        private bool OpenDoorsForPressureEqualization()
        {
            try
            {
                Logger.Debug("Open doors for pressure equalization.");
                _doorAutomationService.MoveDoorsForPressureEqualization( true );
                return true;
            }
            catch ( InvalidOperationException invalidOperationException )
            {
                CallOnExecutionFinishedAction( invalidOperationException );
            }
            catch ( SpectraException spectraException )
            {
                CallOnExecutionFinishedAction( spectraException );
            }
            return false;
        }

        private void CallOnExecutionFinishedAction( Exception exception )
        {
            // Stored before reporting so that the callback can read it through the Exception
            // property.
            Exception = exception;
            CallOnExecutionFinishedAction( ProcessOutcome.Exception );
        }

        private void CallOnExecutionFinishedAction( GoToHomeProcessAbortReason abortReason )
        {
            // Stored before reporting so that the callback can read it through the AbortReason
            // property.
            AbortReason = abortReason;
            CallOnExecutionFinishedAction( ProcessOutcome.Abort );
        }

        private void CallOnExecutionFinishedAction( ProcessOutcome processOutcome )
        {
            Action<ProcessOutcome> userAction;
            // The callback is taken and cleared together with the cancel action. After this point
            // a Cancel invokes nothing.
            lock (_lockObject)
            {
                Logger.DebugFormat( CultureInfo.InvariantCulture, "Dosing lift movement finished with AbortReason: {0}; ProcessOutcome {1}; Exception {2}", AbortReason, processOutcome, Exception );
                userAction = _onExecutionFinishedAction;
                _onExecutionFinishedAction = null;
                _cancelAction = null;
            }
            // Invoked outside the lock, so the callback may read AbortReason or Exception, or
            // start other work, without holding the step's lock.
            userAction( processOutcome );
        }

        #endregion
    }
}
