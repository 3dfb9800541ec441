using System;
using log4net;
using PRIRONOR.DaVinci.Base.Exceptions;
using PRIRONOR.DaVinci.Base.Process;
using PRIRONOR.DaVinci.Base.Progress;
using PRIRONOR.DaVinci.Base.ResourceManagement;
using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.DaVinci.BusinessLogic.Antistatic;
using PRIRONOR.DaVinci.BusinessLogic.Door;
using PRIRONOR.DaVinci.BusinessLogic.ResourceAccess;
using PRIRONOR.DaVinci.Devices.MtRpc.DosingLift;
using PRIRONOR.DaVinci.Devices.MtRpc.DosingModule;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Exceptions;

namespace PRIRONOR.DaVinci.BusinessLogic.Dosing.DosingProcess
{
    /// <summary>
    /// Abort step during the <see cref="IStandardDosingProcess"/>.
    /// </summary>
    public class AbortStep : IStep<DosingProcessAbortReason>
    {
        #region Private fields

        /// <summary>
        /// The logger.
        /// </summary>
        private static readonly ILog Logger = LogManager.GetLogger(typeof(AbortStep));

        /// <summary>
        /// Door automation service to use for door automation.
        /// </summary>
        private readonly IDoorAutomationService _doorAutomationService;

        /// <summary>
        /// Dosing module service to use for dosing module operations.
        /// </summary>
        private readonly IDosingModuleService _dosingModuleService;

        /// <summary>
        /// Provider for dosing module reservations.
        /// </summary>
        private readonly IReservationProvider<Guid> _dosingModuleReservationProvider;

        /// <summary>
        /// Dosing lift service to use for dosing lift operations.
        /// </summary>
        private readonly IDosingLiftService _dosingLiftService;

        /// <summary>
        /// Provider for dosing lift reservations.
        /// </summary>
        private readonly IReservationProvider<Guid> _dosingLiftReservationProvider;

        /// <summary>
        /// Pump service to use for pump operations.
        /// </summary>
        private readonly IPumpService _pumpService;

        /// <summary>
        /// Provider for pump reservations.
        /// </summary>
        private readonly IReservationProvider<Guid> _pumpReservationProvider;

        /// <summary>
        /// Delegate to get the process info.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1823:AvoidUnusedPrivateFields")]
        private readonly GetDosingProcessInfoDelegate _getDosingProcessInfoDelegate;

        /// <summary>
        /// Helper to stop the dosing stream if necessary.
        /// </summary>
        private readonly IDosingStreamHelper _dosingStreamHelper;

        /// <summary>
        /// Provider for antistatic service reservations.
        /// </summary>
        private readonly IReservationProvider<IAntistaticService> _antistaticServiceReservationProvider;

        /// <summary>
        /// The ionizing timeout on door open (in seconds). May be null (within this class).
        /// </summary>
        private readonly int? _ionizingTimeoutOnDoorOpen;

        /// <summary>
        /// Indicates whether the head coupling shall be released on aborting the process.
        /// </summary>
        private readonly bool _decoupleHead;

        #endregion

        #region Private non-readonly fields

        /// <summary>
        /// The lock object.
        /// </summary>
        private readonly object _lock = new object();

        /// <summary>
        /// The delegate to call when the execution of the step has finished.
        /// </summary>
        private Action<ProcessOutcome> _onExecutionFinished;

        /// <summary>
        /// The exception.
        /// </summary>
        private Exception _exception;

        #endregion

        #region Construction

        /// <summary>
        /// Initializes a new instance of the <see cref="AbortStep"/> class.
        /// </summary>
        /// <param name="doorAutomationService">Door automation service to use for door automation.</param>
        /// <param name="dosingModuleService">Dosing module service to use for dosing module operations.</param>
        /// <param name="dosingModuleReservationProvider">Provider for dosing module reservations.</param>
        /// <param name="dosingLiftService">Dosing lift service to use for dosing lift operations.</param>
        /// <param name="dosingLiftReservationProvider">Provider for dosing lift reservations.</param>
        /// <param name="pumpService">Pump service to use for pump operations.</param>
        /// <param name="pumpReservationProvider">Provider for pump reservations.</param>
        /// <param name="getDosingProcessInfoDelegate">Delegate to get the process info.</param>
        /// <param name="dosingStreamHelper">Helper to stop the dosing stream if necessary.</param>
        /// <param name="antistaticServiceReservationProvider">Provider for antistatic service reservations.</param>
        /// <param name="ionizingTimeoutOnDoorOpen">The ionizing timeout on door open (in seconds). May be null.</param>
        /// <param name="decoupleHead">Indicates whether the head coupling shall be released on aborting the process.</param>
        public AbortStep(
            IDoorAutomationService doorAutomationService,
            IDosingModuleService dosingModuleService,
            IReservationProvider<Guid> dosingModuleReservationProvider,
            IDosingLiftService dosingLiftService,
            IReservationProvider<Guid> dosingLiftReservationProvider,
            IPumpService pumpService,
            IReservationProvider<Guid> pumpReservationProvider,
            GetDosingProcessInfoDelegate getDosingProcessInfoDelegate,
            IDosingStreamHelper dosingStreamHelper,
            IReservationProvider<IAntistaticService> antistaticServiceReservationProvider,
            int? ionizingTimeoutOnDoorOpen,
            bool decoupleHead)
        {
            _doorAutomationService = ParameterHelper.ThrowIfNull(doorAutomationService, "doorAutomationService");
            _dosingModuleService = ParameterHelper.ThrowIfNull(dosingModuleService, "dosingModuleService");
            _dosingModuleReservationProvider = ParameterHelper.ThrowIfNull(dosingModuleReservationProvider, "dosingModuleReservationProvider");
            _dosingLiftService = ParameterHelper.ThrowIfNull(dosingLiftService, "dosingLiftService");
            _dosingLiftReservationProvider = ParameterHelper.ThrowIfNull(dosingLiftReservationProvider, "dosingLiftReservationProvider");
            _pumpService = ParameterHelper.ThrowIfNull(pumpService, "pumpService");
            _pumpReservationProvider = ParameterHelper.ThrowIfNull(pumpReservationProvider, "pumpReservationProvider");
            _getDosingProcessInfoDelegate = ParameterHelper.ThrowIfNull(getDosingProcessInfoDelegate, "getDosingProcessInfoDelegate");
            _dosingStreamHelper = ParameterHelper.ThrowIfNull(dosingStreamHelper, "dosingStreamHelper");
            _antistaticServiceReservationProvider = ParameterHelper.ThrowIfNull(antistaticServiceReservationProvider, "antistaticServiceReservationProvider");
            _ionizingTimeoutOnDoorOpen = ionizingTimeoutOnDoorOpen;
            _decoupleHead = decoupleHead;
        }

        #endregion

        #region IStep implementation

        /// <summary>
        /// Gets a value indicating whether a process has been aborted during the end step.
        /// </summary>
        public DosingProcessAbortReason? AbortReason
        {
            get
            {
                // Not supported in end steps.
                return null;
            }
        }

        /// <summary>
        /// Gets the exception which has occurred during the execution of the step
        /// </summary>
        public Exception Exception
        {
            get
            {
                lock (_lock)
                {
                    return _exception;
                }
            }

            private set
            {
                lock (_lock)
                {
                    _exception = value;
                }
            }
        }

        /// <summary>
        /// Executes the step.
        /// </summary>
        /// <param name="onExecutionFinished">The delegate to call when the execution of the step has finished.</param>
        public void Execute(Action<ProcessOutcome> onExecutionFinished)
        {
            // The callback is stored under the lock before any asynchronous work starts, so a
            // completion raised from another thread always finds it.
            lock (_lock)
            {
                _onExecutionFinished = onExecutionFinished;
            }

            // Dispensing is stopped first so that no more liquid flows while pressure is released
            // and the doors open.
            _dosingStreamHelper.StopDosingStreamIfNecessary();

            // Pressure release is started without waiting for its result; the door and lift
            // handling below runs regardless of its outcome.
            ReleasePressure();

            OpenDoorsAndMoveLiftToRequestedPosition();
        }

        /// <summary>
        /// Releases the pump pressure.
        /// </summary>
        private void ReleasePressure()
        {
            // With no pump available there is no pressure to release, and the step goes on
            // directly.
            if (_pumpService.IsPumpAvailable)
            {
                _pumpService.ReleasePressureOnPumpsNotInErrorCondition(_pumpReservationProvider.Reservation, releaseResult =>
                {
                    releaseResult.HandleWithNotCompleted(
                        completed => { },
                        failed =>
                        {
                            // Rethrowing lets the catch filter by exception type. Only
                            // SpectraException is handled here; any other type propagates out of
                            // the callback.
                            try
                            {
                                failed.RethrowException();
                            }
                            catch (SpectraException)
                            {
                                // A cancellation is expected during an abort and is not logged;
                                // any other failure is logged but never fails the step.
                                if (!(failed.Exception is SpectraOperationCanceledException))
                                {
                                    // The pressure shall anyway be released but we can't do anything if the file system is locked.
                                    Logger.Error("Could not release pump pressure.", failed.Exception);
                                }
                            }
                        });
                });
            }
        }

        /// <summary>
        /// Opens all doors and moves the lift to the requested position.
        /// </summary>
        private void OpenDoorsAndMoveLiftToRequestedPosition()
        {
            try
            {
                // Any SpectraException raised synchronously in this block ends the step with
                // FinishedWithError through the catch below.
                Logger.Debug("OpenDoorsAndMoveLiftToRequestedPosition");
                // Note: Doors shall be opened here to consider pressure equalization.
                _doorAutomationService.OpenDoorsWithAutoDoorEnabledAndRevertMovementsForPressureEqualization();

                // Timed ionizing starts only when at least one auto door is configured and a
                // timeout was given; a null timeout skips it.
                if (_doorAutomationService.IsAnyAutoDoorConfigured)
                {
                    if (_ionizingTimeoutOnDoorOpen.HasValue)
                    {
                        _antistaticServiceReservationProvider.Reservation.StartTimedDischargingExternal(_ionizingTimeoutOnDoorOpen.Value);
                    }
                }

                // The process info is read after the doors are handled, so it reflects the state
                // at this point of the abort.
                var dosingProcessInfo = _getDosingProcessInfoDelegate();
                // A failed head coupling sends the lift to 0, the same value as
                // DosingLiftConstants.HomePosition, instead of the last valid position. Otherwise
                // a null last position means the lift has no target.
                var zPosition = dosingProcessInfo.IsHeadCouplingFailed ? 0m : dosingProcessInfo.LastValidPosition;

                // With no target, or with a blocked lift, no lift move is attempted and the method
                // goes straight to the decoupling decision.
                if (zPosition == null || dosingProcessInfo.IsLiftBlocked)
                {
                    // Dosing process hasn't performed any action (or it started but didn't aspirate) or the lift is in error condition and cannot be moved.
                    DecoupleHeadIfHeadCouplingFailedOrLiftIsBlockedOrDosingLiftIsInHomePosition(dosingLiftOperationInAbortStepFailed: false);
                }
                else
                {
                    // The reservation is taken only on this path, so a blocked lift or a missing
                    // position never requests it.
                    var dosingLiftReservation = _dosingLiftReservationProvider.Reservation;
                    _dosingLiftService.GoToPosition(
                        dosingLiftReservation,
                        zPosition.Value,
                        gotoPositionResult =>
                        {
                            gotoPositionResult.HandleWithNotCompleted(
                                completed =>
                                {
                                    // A completed move may still carry an abort reason. Its
                                    // presence counts as a failed lift operation and forces
                                    // decoupling.
                                    var abortReason = DosingLiftResultConverter.GetAbortReasonIfAny(gotoPositionResult.Result);
                                    DecoupleHeadIfHeadCouplingFailedOrLiftIsBlockedOrDosingLiftIsInHomePosition(
                                        dosingLiftOperationInAbortStepFailed: abortReason.HasValue);
                                },
                                failed =>
                                {
                                    // A SpectraException from the move ends the step with an
                                    // error, and the head is not decoupled on this path.
                                    try
                                    {
                                        failed.RethrowException();
                                    }
                                    catch (SpectraException)
                                    {
                                        // The exception is stored before the callback fires, so
                                        // the caller can read it as soon as it sees
                                        // FinishedWithError.
                                        Exception = failed.Exception;
                                        CallOnExecutionFinishedAction(ProcessOutcome.Exception);
                                    }
                                });
                        });
                }
            }
            catch (SpectraException spectraException)
            {
                // The exception is stored before the callback, so a caller sees it together with
                // the error outcome.
                Exception = spectraException;
                CallOnExecutionFinishedAction(ProcessOutcome.Exception);
            }
        }

        /// <summary>
        /// Decouples the head if <see cref="DosingProcessInfo.IsHeadCouplingFailed"/> or <see cref="DosingProcessInfo.IsLiftBlocked"/> is true or if <paramref name="dosingLiftOperationInAbortStepFailed"/> is true or the dosing lift is in home position.
        /// Releases locking for a failed coupling.
        /// </summary>
        /// <param name="dosingLiftOperationInAbortStepFailed">A value indicating whether the dosing lift operation in this abort step has failed.</param>
        private void DecoupleHeadIfHeadCouplingFailedOrLiftIsBlockedOrDosingLiftIsInHomePosition(bool dosingLiftOperationInAbortStepFailed)
        {
            // The process info is read again because this runs after the asynchronous lift move
            // and its state may have changed.
            var dosingProcessInfo = _getDosingProcessInfoDelegate();
            // Decoupling needs the _decoupleHead setting and at least one of these: a failed lift
            // move, a blocked lift, a failed coupling, or the lift at home. IsInHomePosition is
            // queried only when the earlier conditions are all false.
            if (_decoupleHead && (dosingLiftOperationInAbortStepFailed || dosingProcessInfo.IsLiftBlocked || dosingProcessInfo.IsHeadCouplingFailed || _dosingLiftService.IsInHomePosition()))
            {
                // Unlock/Unlatch the tip.
                var dosingModuleReservation = _dosingModuleReservationProvider.Reservation;
                _dosingModuleService.DecoupleHead(
                    dosingModuleReservation,
                    decoupleResult =>
                    {
                        // Success is reported only after the decoupling completes. A
                        // SpectraException failure stores the exception and reports an error.
                        decoupleResult.HandleWithNotCompleted(
                            completed => CallOnExecutionFinishedAction(ProcessOutcome.Success),
                            failed =>
                            {
                                try
                                {
                                    failed.RethrowException();
                                }
                                catch (SpectraException)
                                {
                                    Exception = failed.Exception;
                                    CallOnExecutionFinishedAction(ProcessOutcome.Exception);
                                }
                            });
                    });
            }
            else
            {
                // No decoupling is needed, so the step finishes successfully right away.
                CallOnExecutionFinishedAction(ProcessOutcome.Success);
            }
        }

        /// <summary>
        /// Cancels the step. This method is ignored.
        /// </summary>
        public void Cancel()
        {
            // No cancelable operations.
        }

        #endregion

        /// <summary>
        /// Calls the action on execution finished.
        /// </summary>
        /// <param name="processOutcome">The process outcome.</param>
        private void CallOnExecutionFinishedAction(ProcessOutcome processOutcome)
        {
            // The callback is taken and cleared under the lock, so it runs at most once even if
            // several completion paths race. Later calls do nothing.
            Action<ProcessOutcome> onExecutionFinished;
            lock (_lock)
            {
                onExecutionFinished = _onExecutionFinished;
                _onExecutionFinished = null;
            }

            if (onExecutionFinished != null)
            {
                // The callback is invoked outside the lock, so a callback that reads Exception or
                // re-enters the step cannot deadlock.
                onExecutionFinished(processOutcome);
            }
        }
    }
}
