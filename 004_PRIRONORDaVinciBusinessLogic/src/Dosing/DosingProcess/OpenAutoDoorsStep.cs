/*
 * Opens the automatic doors as a synchronous dosing process step. When an auto door is configured
 * and a timeout is given, it also starts timed external discharging on the reserved antistatic
 * service. Execute stores the completion callback under a lock, makes the door and ionizer calls
 * on the calling thread, and reports Success, or Exception when a SpectraException is thrown. The
 * callback is taken and cleared atomically, so one Execute reports at most one outcome. Cancel
 * does nothing and AbortReason is always null, so this step never ends with Abort.
 */
namespace PRIRONOR.DaVinci.BusinessLogic.Dosing.DosingProcess
{
    using log4net;
    using PRIRONOR.DaVinci.Base.Progress;
    using PRIRONOR.DaVinci.Base.Process;
    using PRIRONOR.DaVinci.Base.ResourceManagement;
    using PRIRONOR.DaVinci.BusinessLogic.Antistatic;
    using PRIRONOR.DaVinci.BusinessLogic.Door;
    using PRIRONOR.Spectra.BaseFramework;
    using PRIRONOR.Spectra.BaseFramework.Exceptions;
    using System;

    public class OpenAutoDoorsStep : IStep<DosingProcessAbortReason>
    {
        private static readonly ILog Logger = LogManager.GetLogger(typeof(OpenAutoDoorsStep));

        private readonly IDoorAutomationService _doorAutomationService;
        private readonly IReservationProvider<IAntistaticService> _antistaticServiceReservationProvider;
        /// <summary>
        /// Discharge duration passed to the antistatic service. Null means no discharging is
        /// started when the doors open.
        /// </summary>
        private readonly int? _ionizingTimeoutOnDoorOpen;
        private readonly object _lock = new object();

        private Action<ProcessOutcome> _onExecutionFinished;
        private Exception _exception;

        public OpenAutoDoorsStep(IDoorAutomationService doorAutomationService, IReservationProvider<IAntistaticService> antistaticServiceReservationProvider, int? ionizingTimeoutOnDoorOpen)
        {
            _doorAutomationService = ParameterHelper.ThrowIfNull(doorAutomationService, "doorAutomationService");
            _antistaticServiceReservationProvider = ParameterHelper.ThrowIfNull(antistaticServiceReservationProvider, "antistaticServiceReservationProvider");
            _ionizingTimeoutOnDoorOpen = ionizingTimeoutOnDoorOpen;
        }

        public DosingProcessAbortReason? AbortReason
        {
            get { return null; }
        }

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

        public void Execute(Action<ProcessOutcome> onExecutionFinished)
        {
            lock (_lock)
            {
                _onExecutionFinished = onExecutionFinished;
            }

            try
            {
                Logger.Debug("Execute");
                // The door call always comes first. Discharging below starts only when at least
                // one auto door is configured and a timeout value is present.
                _doorAutomationService.OpenDoorsWithAutoDoorEnabledAndRevertMovementsForPressureEqualization();

                if (_doorAutomationService.IsAnyAutoDoorConfigured)
                {
                    if (_ionizingTimeoutOnDoorOpen != null)
                    {
                        _antistaticServiceReservationProvider.Reservation.StartTimedDischargingExternal(_ionizingTimeoutOnDoorOpen.Value);
                    }
                }

                CallOnExecutionFinishedAction(ProcessOutcome.Success);
            }
            catch (SpectraException exception)
            {
                Exception = exception;
                CallOnExecutionFinishedAction(ProcessOutcome.Exception);
            }
        }

        public void Cancel()
        {
        }

        /// <summary>
        /// Swaps the stored callback for null under the lock, so a second call finds null and does
        /// nothing. The callback then runs outside the lock, so the lock is not held while the
        /// caller's code runs.
        /// </summary>
        private void CallOnExecutionFinishedAction(ProcessOutcome processOutcome)
        {
            Action<ProcessOutcome> onExecutionFinished;
            lock (_lock)
            {
                onExecutionFinished = _onExecutionFinished;
                _onExecutionFinished = null;
            }

            if (onExecutionFinished != null)
            {
                onExecutionFinished(processOutcome);
            }
        }
    }
}
