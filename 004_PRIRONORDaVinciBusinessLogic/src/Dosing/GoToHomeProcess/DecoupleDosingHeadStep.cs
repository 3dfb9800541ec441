/*
 * Runs one step of the go-home process that makes sure the dosing head is decoupled. Execute
 * stores the finish callback and asks the dosing module for its coupling status. It then either
 * reports success at once or starts an asynchronous decouple under the module reservation. The
 * decouple result becomes a ProcessOutcome: success, canceled, abort with DecouplingError, or
 * exception. The abort reason or exception is stored first, so the receiver can read it when the
 * callback runs. One lock guards the callback and both result fields, since the finish may arrive
 * on another thread.
 */
using System;
using System.Globalization;
using log4net;
using PRIRONOR.DaVinci.Base.Process;
using PRIRONOR.DaVinci.Base.Progress;
using PRIRONOR.DaVinci.Base.ResourceManagement;
using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.DaVinci.Devices.MtRpc.DosingModule;
using PRIRONOR.Spectra.BaseFramework;

namespace PRIRONOR.DaVinci.BusinessLogic.Dosing.GoToHomeProcess
{
    public class DecoupleDosingHeadStep : IStep<GoToHomeProcessAbortReason>
    {
        private static readonly ILog Logger = LogManager.GetLogger(typeof(DecoupleDosingHeadStep));

        private readonly IDosingModuleService _dosingModuleService;
        private readonly IReservationProvider<Guid> _dosingModuleReservationProvider;
        /// <summary>
        /// Guards the callback, abort reason and exception. The log call in
        /// CallOnExecutionFinishedAction reads the properties while already holding it, which works
        /// because C# locks are reentrant.
        /// </summary>
        private readonly object _lockObject = new object();

        private GoToHomeProcessAbortReason? _abortReason;
        private Exception _exception;

        private Action<ProcessOutcome> _onExecutionFinishedAction;

        public DecoupleDosingHeadStep(IDosingModuleService dosingModuleService,
                                      IReservationProvider<Guid> dosingModuleReservationProvider)
        {
            _dosingModuleService = ParameterHelper.ThrowIfNull(dosingModuleService, "dosingModuleService");
            _dosingModuleReservationProvider = ParameterHelper.ThrowIfNull(dosingModuleReservationProvider, "dosingModuleReservationProvider");
        }

        public GoToHomeProcessAbortReason? AbortReason
        {
            get
            {
                lock (_lockObject)
                {
                    return _abortReason;
                }
            }

            private set
            {
                lock (_lockObject)
                {
                    _abortReason = value;
                }
            }
        }

        public Exception Exception
        {
            get
            {
                lock (_lockObject)
                {
                    return _exception;
                }
            }

            private set
            {
                lock (_lockObject)
                {
                    _exception = value;
                }
            }
        }

        public void Cancel()
        {
        }

        public void Execute(Action<ProcessOutcome> onExecutionFinished)
        {
            Logger.Debug("Step started.");

            lock (_lockObject)
            {
                // A null callback becomes a no-op, so finishing never has to check for null.
                _onExecutionFinishedAction = onExecutionFinished ?? EmptyFinishHandler;
            }

            CouplingStatus headCouplingStatus = _dosingModuleService.GetCouplingStatus();
            // Any status other than NotCoupled starts a decouple. When the head is already not
            // coupled, the step succeeds synchronously on the caller's thread.
            if (headCouplingStatus != CouplingStatus.NotCoupled)
            {
                DecoupleDosingHead();
            }
            else
            {
                CallOnExecutionFinishedAction(ProcessOutcome.Success);
            }
        }

        private static void EmptyFinishHandler(ProcessOutcome obj) { }

        private void DecoupleDosingHead()
        {
            Logger.Debug("Decoupling dosing head.");

            // The reservation is read from the provider when the decouple starts. The three
            // handlers cover completed, canceled and failed results.
            _dosingModuleService.DecoupleHead(_dosingModuleReservationProvider.Reservation,
                o =>
                    o.Handle(HandleCompletedDosingHeadDecoupling,
                             canceledResult => CallOnExecutionFinishedAction(ProcessOutcome.Canceled),
                             HandleFailedDosingHeadDecoupling));
        }

        private void HandleFailedDosingHeadDecoupling(AsyncResult failedResult)
        {
            try
            {
                // Rethrowing lets the catch pick by type: only a SpectraException becomes an
                // Exception outcome, and any other exception leaves this handler.
                failedResult.RethrowException();
            }
            catch (Spectra.BaseFramework.Exceptions.SpectraException)
            {
                CallOnExecutionFinishedAction(failedResult.Exception);
            }
        }

        private void HandleCompletedDosingHeadDecoupling(AsyncResult<CouplingResult> completedResult)
        {
            CouplingResult decouplingResult = completedResult.Result;
            // Any result other than Successful aborts with DecouplingError.
            if (decouplingResult == CouplingResult.Successful)
            {
                CallOnExecutionFinishedAction(ProcessOutcome.Success);
            }
            else
            {
                CallOnExecutionFinishedAction(GoToHomeProcessAbortReason.DecouplingError);
            }
        }

        private void CallOnExecutionFinishedAction(Exception exception)
        {
            // The exception is set before the callback runs, so the receiver sees it when handling
            // ProcessOutcome.Exception.
            Exception = exception;
            CallOnExecutionFinishedAction(ProcessOutcome.Exception);
        }

        private void CallOnExecutionFinishedAction(GoToHomeProcessAbortReason abortReason)
        {
            AbortReason = abortReason;
            CallOnExecutionFinishedAction(ProcessOutcome.Abort);
        }

        private void CallOnExecutionFinishedAction(ProcessOutcome processOutcome)
        {
            Action<ProcessOutcome> actionToExecute;
            lock (_lockObject)
            {
                Logger.DebugFormat(CultureInfo.InvariantCulture,
                                   "Dosing decoupling finished with AbortReason: {0}; ProcessOutcome {1}; Exception {2}",
                                   AbortReason,
                                   processOutcome,
                                   Exception);
                // The callback is taken and cleared inside the lock but invoked outside it, so the
                // receiver can call back into this step without the lock being held.
                actionToExecute = _onExecutionFinishedAction;
                _onExecutionFinishedAction = null;
            }

            actionToExecute(processOutcome);
        }
    }
}
