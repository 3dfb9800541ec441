/*
 * Resumes the pump's automatic pressure release for the reserved pump id and reports the result.
 * The pump call runs synchronously inside Execute, and the outcome is then handed to the business
 * worker instead of invoking the callback inline. A SpectraOperationFailedException gives Abort
 * with PumpError as the reason. Any other SpectraException is stored in Exception and gives the
 * Exception outcome.
 */
using System;
using PRIRONOR.DaVinci.Base.Process;
using PRIRONOR.DaVinci.Base.Progress;
using PRIRONOR.DaVinci.Base.ResourceManagement;
using PRIRONOR.DaVinci.BusinessLogic.ResourceAccess;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Exceptions;
using PRIRONOR.Spectra.BaseFramework.Threading;

namespace PRIRONOR.DaVinci.BusinessLogic.Dosing.DosingProcess
{
    public class ResumeAutomaticPressureReleaseStep : IStep<DosingProcessAbortReason>
    {
        private readonly IPumpService _pumpService;
        private readonly IReservationProvider<Guid> _pumpReservationProvider;
        /// <summary>
        /// Worker that runs the completion callback.
        /// </summary>
        private readonly IWorker _businessWorker;

        private Exception _exception;
        /// <summary>
        /// Set only when the pump operation fails; otherwise it stays null.
        /// </summary>
        private DosingProcessAbortReason? _abortReason;
        private readonly object _lock = new object();

        public ResumeAutomaticPressureReleaseStep(IPumpService pumpService, IReservationProvider<Guid> pumpReservationProvider, IWorker businessWorker)
        {
            _pumpReservationProvider = ParameterHelper.ThrowIfNull(pumpReservationProvider, "pumpReservationProvider");
            _pumpService = ParameterHelper.ThrowIfNull(pumpService, "pumpService");
            _businessWorker = ParameterHelper.ThrowIfNull(businessWorker, "businessWorker");
        }

        #region Implementation of IStep<out DosingProcessAbortReason,out _>

        public DosingProcessAbortReason? AbortReason
        {
            get
            {
                lock (_lock)
                {
                    return _abortReason;
                }
            }
            private set
            {
                lock (_lock)
                {
                    _abortReason = value;
                }
            }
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

        /// <summary>
        /// The outcome is fixed before the callback is queued, so AbortReason or Exception is
        /// already set when the callback reads it.
        /// </summary>
        public void Execute(Action<ProcessOutcome> onExecutionFinished)
        {
            ProcessOutcome finalOutcome;

            try
            {
                _pumpService.ResumeAutomaticPressureRelease(_pumpReservationProvider.Reservation);
                finalOutcome = ProcessOutcome.Success;
            }
            catch (SpectraOperationFailedException)
            {
                // A failed pump operation counts as a process abort, not an exception, so callers
                // can tell a pump fault apart from other framework errors.
                finalOutcome = ProcessOutcome.Abort;

                AbortReason = DosingProcessAbortReason.PumpError;
            }
            catch (SpectraException e)
            {
                finalOutcome = ProcessOutcome.Exception;

                Exception = e;
            }

            // The captured finalOutcome goes to the worker via DoTask; the callback itself is not
            // invoked on the calling thread.
            _businessWorker.DoTask(() => onExecutionFinished(finalOutcome));
        }

        /// <summary>
        /// Nothing to cancel: the pump call has already returned by the time Execute exits.
        /// </summary>
        public void Cancel()
        {
        }

        #endregion
    }
}
