/*
 * Runs the closing phase of a dosing run. It sets the doors for pressure equalization, opening
 * auto doors and optionally starting a timed ion discharge when configured. It then drives the
 * dosing lift to position 0, reverts the door movements once the lift arrives, and optionally
 * decouples the dosing head. Execute stores the finish callback and starts the chain, and each
 * asynchronous result handler ends in CallOnExecutionFinishedAction, which hands over one
 * ProcessOutcome. Cancel may arrive from another thread, so the cancel flag, the moving flag, the
 * callback, AbortReason and Exception are shared under one lock.
 */
using System;
using PRIRONOR.DaVinci.BusinessLogic.Antistatic;
using PRIRONOR.DaVinci.BusinessLogic.Door;
using PRIRONOR.DaVinci.Base.Process;
using PRIRONOR.DaVinci.Base.Progress;
using PRIRONOR.DaVinci.Base.ResourceManagement;
using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.DaVinci.Devices.MtRpc.DosingLift;
using PRIRONOR.DaVinci.Devices.MtRpc.DosingModule;
using PRIRONOR.Spectra.BaseFramework;
using log4net;

namespace PRIRONOR.DaVinci.BusinessLogic.Dosing.DosingProcess
{
    public class CompletionStep : IStep<DosingProcessAbortReason>
    {
        private static readonly ILog Logger = LogManager.GetLogger(typeof(CompletionStep));

        private readonly IDoorAutomationService _doorAutomationService;
        private readonly IDosingLiftService _dosingLiftService;
        private readonly IReservationProvider<Guid> _dosingLiftReservationProvider;
        private readonly IDosingModuleService _dosingModuleService;
        private readonly IReservationProvider<Guid> _dosingModuleReservationProvider;
        private readonly IReservationProvider<IAntistaticService> _antistaticServiceReservationProvider;
        /// <summary>
        /// When null, no timed discharging is started on door open; otherwise the value is passed
        /// unchanged to StartTimedDischargingExternal.
        /// </summary>
        private readonly int? _ionizingTimeoutOnDoorOpen;
        private readonly bool _uncoupleHead;
        /// <summary>
        /// Only takes effect when the door service reports an auto door configured; otherwise the
        /// doors are just moved for pressure equalization.
        /// </summary>
        private readonly bool _openAutoDoorsWhenFinished;
        /// <summary>
        /// Shared run state; this step writes IsLiftBlocked into it when the lift move ends with an
        /// abort reason.
        /// </summary>
        private readonly DosingProcessInfo _dosingProcessInfo;

        private readonly object _lock = new object();
        /// <summary>
        /// Cleared on first use by CallOnExecutionFinishedAction, so the outcome is handed over at
        /// most once per Execute.
        /// </summary>
        private Action<ProcessOutcome> _onExecutionFinished;
        /// <summary>
        /// Set by Cancel even when no move is running and checked when the lift move finishes, so a
        /// cancel before or during the move ends the step as Abort.
        /// </summary>
        private bool _stepCanceled;
        /// <summary>
        /// True from just before GoToPosition until its completed result arrives; it tells Cancel
        /// whether the lift service must be told to stop.
        /// </summary>
        private bool _isMoving;
        private Exception _exception;
        private DosingProcessAbortReason? _abortReason;
        
        /// <summary>
        /// Filled only when the lift move ends with a result the converter maps to an abort reason,
        /// and paired with the Canceled outcome.
        /// </summary>
        public DosingProcessAbortReason? AbortReason
        {
            get { lock (_lock) { return _abortReason; } }
            private set { lock (_lock) { _abortReason = value; } }
        }

        /// <summary>
        /// Holds the SpectraException behind an Exception outcome, so the caller can read it after
        /// the callback fires.
        /// </summary>
        public Exception Exception
        {
            get { lock (_lock) { return _exception; } }
            private set { lock (_lock) { _exception = value; } }
        }
        public CompletionStep(
            IDoorAutomationService doorAutomationService,
            IDosingLiftService dosingLiftService,
            IReservationProvider<Guid> dosingLiftReservationProvider,
            IDosingModuleService dosingModuleService,
            IReservationProvider<Guid> dosingModuleReservationProvider,
            IReservationProvider<IAntistaticService> antistaticServiceReservationProvider,
            int? ionizingTimeoutOnDoorOpen,
            bool uncoupleHead,
            bool openAutoDoorsWhenFinished,
			DosingProcessInfo dosingProcessInfo)
        {
            _doorAutomationService = ParameterHelper.ThrowIfNull(doorAutomationService, nameof(doorAutomationService));
            _dosingLiftService = ParameterHelper.ThrowIfNull(dosingLiftService, nameof(dosingLiftService));
            _dosingLiftReservationProvider = ParameterHelper.ThrowIfNull(dosingLiftReservationProvider, nameof(dosingLiftReservationProvider));
            _dosingModuleService = ParameterHelper.ThrowIfNull(dosingModuleService, nameof(dosingModuleService));
            _dosingModuleReservationProvider = ParameterHelper.ThrowIfNull(dosingModuleReservationProvider, nameof(dosingModuleReservationProvider));
            _antistaticServiceReservationProvider = ParameterHelper.ThrowIfNull(antistaticServiceReservationProvider, nameof(antistaticServiceReservationProvider));
            _ionizingTimeoutOnDoorOpen = ionizingTimeoutOnDoorOpen;
            _uncoupleHead = uncoupleHead;
            _openAutoDoorsWhenFinished = openAutoDoorsWhenFinished;
            _dosingProcessInfo = ParameterHelper.ThrowIfNull(dosingProcessInfo, nameof(dosingProcessInfo));
        }

        /// <summary>
        /// The callback is stored before the chain starts, so any handler that finishes the step
        /// finds it.
        /// </summary>
        public void Execute(Action<ProcessOutcome> onExecutionFinished)
        {
            lock (_lock)
            {
                _onExecutionFinished = onExecutionFinished;
            }
            MoveLiftToHomePosition();
        }

        private void MoveLiftToHomePosition()
        {
            try
            {
                // Auto doors are opened only when at least one is configured and opening them at
                // the end was requested; both must hold.
                if (_doorAutomationService.IsAnyAutoDoorConfigured && _openAutoDoorsWhenFinished)
                {
                    Logger.Debug("MoveLiftToHomePosition, OpenAutoDoors");
                    _doorAutomationService.OpenDoorsWithAutoDoorEnabledAndMoveDoorsForPressureEqualization();
                    if (_ionizingTimeoutOnDoorOpen != null)
                    {
                        // Uses the currently reserved antistatic service, passing the configured
                        // timeout through unchanged.
                        _antistaticServiceReservationProvider.Reservation.StartTimedDischargingExternal(_ionizingTimeoutOnDoorOpen.Value);
                    }
                }
                else
                {
                    Logger.DebugFormat("MoveLiftToHomePosition, leaveOpenDoorsOpen [{0}]", true);
                    // The true argument is the value the debug line logs as leaveOpenDoorsOpen.
                    _doorAutomationService.MoveDoorsForPressureEqualization(true);
                }
            }
            catch (Spectra.BaseFramework.Exceptions.SpectraException ex)
            {
                // Only SpectraException is caught here; it is stored and reported as an Exception
                // outcome.
                Exception = ex;
                CallOnExecutionFinishedAction(ProcessOutcome.Exception);
            }

            // The flag is set before the lift call, so a Cancel arriving while the move runs is
            // forwarded to the lift service.
            lock (_lock)
            {
                _isMoving = true;
            }
            // Moves the reserved lift to position 0; the callback routes completed, canceled and
            // faulted results to separate outcomes.
            _dosingLiftService.GoToPosition(
                _dosingLiftReservationProvider.Reservation,
                0,
                gotoPositionResult =>
                    gotoPositionResult.Handle(
                        completed => OnMoveLiftToHomePositionFinished(completed.Result),
                        canceled => CallOnExecutionFinishedAction(ProcessOutcome.Abort),
                        faulted =>
                        {
                            try
                            {
                                // Rethrowing lets the handler catch by type: a SpectraException is
                                // stored and reported, while any other exception type leaves this
                                // callback.
                                faulted.RethrowException();
                            }
                            catch (Spectra.BaseFramework.Exceptions.SpectraException)
                            {
                                Exception = faulted.Exception;
                                CallOnExecutionFinishedAction(ProcessOutcome.Exception);
                            }
                        }));
        }
        
        private void OnMoveLiftToHomePositionFinished(DosingLiftResult result)
        {
            bool stepCanceled;
            // The move is over, so the moving flag is cleared and the cancel flag read in one
            // locked step; a later Cancel no longer calls the lift service.
            lock (_lock)
            {
                _isMoving = false;
                stepCanceled = _stepCanceled;
            }

            // A canceled step, or a canceled lift move, is reported as Aborted.
            if (stepCanceled || result == DosingLiftResult.Canceled)
            {
                CallOnExecutionFinishedAction(ProcessOutcome.Abort);
                return;
            }

            // The converter turns lift results such as blocking into an abort reason; null means
            // the move ended without one.
            var abortReason = DosingLiftResultConverter.GetAbortReasonIfAny(result);
            if (abortReason != null)
            {
                // Recorded before the outcome is reported, so whoever receives the callback
                // already sees the blocked state.
                _dosingProcessInfo.IsLiftBlocked = DosingLiftResultConverter.IsDosingLiftBlocked(result);
                AbortReason = abortReason.Value;
                // A lift-side abort reason yields Canceled, unlike a step cancel, which yields
                // Abort.
                CallOnExecutionFinishedAction(ProcessOutcome.Canceled);
                return;
            }

            try
            {
                Logger.Debug("OnMoveLiftToHomePositionFinished");
                // Undoes the pressure-equalization door moves made before the lift started.
                _doorAutomationService.RevertDoorMovementsForPressureEqualization();
            }
            catch (Spectra.BaseFramework.Exceptions.SpectraException ex)
            {
                Exception = ex;
                CallOnExecutionFinishedAction(ProcessOutcome.Exception);
            }

            // Head decoupling runs only when configured, and its own result then decides the
            // outcome.
            if (_uncoupleHead)
            {
                DecoupleHead();
                return;
            }

            CallOnExecutionFinishedAction(ProcessOutcome.Success);
        }

        private void DecoupleHead()
        {
            _dosingModuleService.DecoupleHead(
                _dosingModuleReservationProvider.Reservation,
                decoupleResult =>
                    decoupleResult.Handle(
                        completed => CallOnExecutionFinishedAction(ProcessOutcome.Success),
                        canceled => CallOnExecutionFinishedAction(ProcessOutcome.Abort),
                        faulted =>
                        {
                            try
                            {
                                faulted.RethrowException();
                            }
                            catch (Spectra.BaseFramework.Exceptions.SpectraException)
                            {
                                Exception = faulted.Exception;
                                CallOnExecutionFinishedAction(ProcessOutcome.Exception);
                            }
                        }));
        }
        
        /// <summary>
        /// Can be called at any time: if the lift is not moving, only the flag is set, and the step
        /// reports Abort when its lift move finishes.
        /// </summary>
        public void Cancel()
        {
            bool isMoving;
            lock (_lock)
            {
                _stepCanceled = true;
                isMoving = _isMoving;
            }
            if (isMoving)
            {
                _dosingLiftService.Cancel(_dosingLiftReservationProvider.Reservation);
            }
        }

        /// <summary>
        /// Swaps the callback out under the lock and invokes it outside the lock, so external code
        /// never runs while the lock is held and calls after the first do nothing.
        /// </summary>
        private void CallOnExecutionFinishedAction(ProcessOutcome processOutcome)
        {
            Action<ProcessOutcome> onExecutionFinished;
            lock (_lock)
            {
                onExecutionFinished = _onExecutionFinished;
                _onExecutionFinished = null;
            }
            onExecutionFinished?.Invoke(processOutcome);
        }
    }
}
