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
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Exceptions;

namespace PRIRONOR.DaVinci.BusinessLogic.Dosing.DosingProcess
{
    /// <summary>
    /// Abort step during the <see cref="IStandardDosingProcess"/>.
    /// </summary>
    public class AbortWithoutDosingLiftStep : IStep<DosingProcessAbortReason>
    {
        #region Private fields

        /// <summary>
        /// The logger.
        /// </summary>
        private static readonly ILog Logger = LogManager.GetLogger(typeof(AbortWithoutDosingLiftStep));

        /// <summary>
        /// Door automation service to use for door automation.
        /// </summary>
        private readonly IDoorAutomationService _doorAutomationService;

        /// <summary>
        /// Pump service to use for pump operations.
        /// </summary>
        private readonly IPumpService _pumpService;

        /// <summary>
        /// Provider for pump reservations.
        /// </summary>
        private readonly IReservationProvider<Guid> _pumpReservationProvider;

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
        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="AbortWithoutDosingLiftStep"/> class.
        /// </summary>
        /// <param name="doorAutomationService">Door automation service to use for door automation.</param>
        /// <param name="pumpService">Pump service to use for pump operations.</param>
        /// <param name="pumpReservationProvider">Provider for pump reservations.</param>
        /// <param name="dosingStreamHelper">Helper to stop the dosing stream if necessary.</param>
        /// <param name="antistaticServiceReservationProvider">Provider for antistatic service reservations.</param>
        /// <param name="ionizingTimeoutOnDoorOpen">The ionizing timeout on door open (in seconds). May be null.</param>
        public AbortWithoutDosingLiftStep(
            IDoorAutomationService doorAutomationService,
            IPumpService pumpService,
            IReservationProvider<Guid> pumpReservationProvider,
            IDosingStreamHelper dosingStreamHelper,
            IReservationProvider<IAntistaticService> antistaticServiceReservationProvider,
            int? ionizingTimeoutOnDoorOpen)
        {
            _doorAutomationService = ParameterHelper.ThrowIfNull(doorAutomationService, "doorAutomationService");
            _pumpService = ParameterHelper.ThrowIfNull(pumpService, "pumpService");
            _pumpReservationProvider = ParameterHelper.ThrowIfNull(pumpReservationProvider, "pumpReservationProvider");
            // The dosing stream helper is not null-checked; it may be null, and Execute skips it
            // then.
            _dosingStreamHelper = dosingStreamHelper;
            _antistaticServiceReservationProvider = ParameterHelper.ThrowIfNull(antistaticServiceReservationProvider, "antistaticServiceReservationProvider");
            _ionizingTimeoutOnDoorOpen = ionizingTimeoutOnDoorOpen;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="AbortWithoutDosingLiftStep"/> class without ionizing on door open.
        /// </summary>
        /// <param name="doorAutomationService">Door automation service to use for door automation.</param>
        /// <param name="pumpService">Pump service to use for pump operations.</param>
        /// <param name="pumpReservationProvider">Provider for pump reservations.</param>
        /// <param name="dosingStreamHelper">Helper to stop the dosing stream if necessary.</param>
        public AbortWithoutDosingLiftStep(
            IDoorAutomationService doorAutomationService,
            IPumpService pumpService,
            IReservationProvider<Guid> pumpReservationProvider,
            IDosingStreamHelper dosingStreamHelper)
        {
            _doorAutomationService = ParameterHelper.ThrowIfNull(doorAutomationService, "doorAutomationService");
            _pumpService = ParameterHelper.ThrowIfNull(pumpService, "pumpService");
            _pumpReservationProvider = ParameterHelper.ThrowIfNull(pumpReservationProvider, "pumpReservationProvider");
            // This constructor leaves the antistatic provider unset. That is acceptable only
            // because the timeout is null, so the provider is never used.
            _dosingStreamHelper = dosingStreamHelper;
            _ionizingTimeoutOnDoorOpen = null;
        }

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
            // This step never reports an exception; door and pressure failures are only logged.
            get
            {
                // Not supported in end steps.
                return null;
            }
        }

        /// <summary>
        /// Executes the step.
        /// </summary>
        /// <param name="onExecutionFinished">The delegate to call when the execution of the step has finished.</param>
        public void Execute(Action<ProcessOutcome> onExecutionFinished)
        {
            // A null helper means there is no dosing stream to stop.
            if (_dosingStreamHelper != null)
            {
                _dosingStreamHelper.StopDosingStreamIfNecessary();
            }

            // Pressure release is started without waiting for its result; the step goes on to the
            // doors at once.
            if (_pumpService.IsPumpAvailable)
            {
                _pumpService.ReleasePressureOnPumpsNotInErrorCondition(_pumpReservationProvider.Reservation, releaseResult =>
                {
                    releaseResult.HandleWithNotCompleted(
                        completed => { },
                        failed =>
                        {
                            try
                            {
                                failed.RethrowException();
                            }
                            catch (SpectraException)
                            {
                                // A cancellation is expected during an abort and is not logged;
                                // other failures are logged but never fail the step.
                                if (!(failed.Exception is SpectraOperationCanceledException))
                                {
                                    // The pressure shall anyway be released but we can't do anything if the file system is locked.
                                    Logger.Error("Could not release pump pressure.", failed.Exception);
                                }
                            }
                        });
                });
            }

            // A failure to open the doors is only logged, so ionizing and successful completion
            // still follow.
            try
            {
                _doorAutomationService.OpenDoorsWithAutoDoorEnabledAndRevertMovementsForPressureEqualization();
            }
            catch (SpectraException e)
            {
                Logger.Error("Could not open the doors.", e);
            }

            // Ionizing is started only when an auto door is configured and a timeout was given.
            if (_doorAutomationService.IsAnyAutoDoorConfigured)
            {
                if (_ionizingTimeoutOnDoorOpen.HasValue)
                {
                    _antistaticServiceReservationProvider.Reservation.StartTimedDischargingExternal(_ionizingTimeoutOnDoorOpen.Value);
                }
            }

            // The step always reports Success, synchronously, before the pressure release may have
            // finished.
            onExecutionFinished(ProcessOutcome.Success);
        }

        /// <summary>
        /// Cancels the step. This method is ignored.
        /// </summary>
        public void Cancel()
        {
            // No cancelable operations.
        }

        #endregion
    }
}
