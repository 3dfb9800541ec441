/*
 * Runs the purge of a liquid dosing head as one asynchronous step in three stages: read the head's
 * liquid algorithm parameters through the data service, write them to the dosing module, then
 * start a timed module purge whose result decides the outcome. OnExecute only starts the chain and
 * each stage continues from the previous stage's callback, so execution returns before the step
 * finishes. OnCancel and the callbacks share two flags under LockObject: a cancel request is
 * checked between stages, and one arriving while the purge runs is forwarded to the module's
 * CancelPurge.
 */
using PRIRONOR.DaVinci.Base.Progress;
using PRIRONOR.DaVinci.Base.ResourceManagement;
using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.DaVinci.BusinessLogic.Dosing.DosingHead;
using PRIRONOR.DaVinci.BusinessLogic.Rfid.TagData;
using PRIRONOR.DaVinci.Devices.MtRpc.DosingModule;
using PRIRONOR.DaVinci.Devices.MtRpc.DosingModule.Generated;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Exceptions;
using log4net;
using System;
using System.Threading;
using PurgeStatus = PRIRONOR.DaVinci.Devices.MtRpc.DosingModule.PurgeStatus;

namespace PRIRONOR.DaVinci.BusinessLogic.Dosing.PurgeProcess
{
    public class PurgeStep : Base.Process.StepBase<PurgeProcessAbortReason>
    {
        private readonly IReservationProvider<Guid> _dosingHeadReservationProvider;
        private readonly IReservationProvider<Guid> _dosingModuleReservationProvider;
        private readonly IDosingModuleService _dosingModuleService;
        private readonly ILiquidDosingHeadDataService _liquidDosingHeadDataService;
        private readonly uint _durationInMilliseconds;
        /// <summary>
        /// Set only in Purge and read by OnCancel to decide whether the module must be told to
        /// cancel; it is never reset in this class.
        /// </summary>
        private bool _isPurgeInProgress;
        /// <summary>
        /// Set by OnCancel and polled before writing parameters and before purging, so a cancel
        /// becomes an Abort outcome at the next stage boundary.
        /// </summary>
        private bool _isCancelRequested;

        private static readonly ILog Logger = LogManager.GetLogger(typeof(PurgeStep));

        public PurgeStep(
            IReservationProvider<Guid> dosingHeadReservationProvider,
            IReservationProvider<Guid> dosingModuleReservationProvider,
            ILiquidDosingHeadDataService liquidDosingHeadDataService,
            IDosingModuleService dosingModuleService,
            uint durationInMilliseconds)
            : base(Logger)
        {
            _dosingHeadReservationProvider = ParameterHelper.ThrowIfNull(dosingHeadReservationProvider, "dosingHeadReservationProvider");
            _dosingModuleReservationProvider = ParameterHelper.ThrowIfNull(dosingModuleReservationProvider, "dosingModuleReservationProvider");
            _liquidDosingHeadDataService = ParameterHelper.ThrowIfNull(liquidDosingHeadDataService, "liquidDosingHeadDataService");
            _dosingModuleService = ParameterHelper.ThrowIfNull(dosingModuleService, "dosingModuleService");
            _durationInMilliseconds = durationInMilliseconds;
        }

        protected override void OnExecute()
        {
            ReadLiquidDosingAlgorithmData();
        }

        private void ReadLiquidDosingAlgorithmData()
        {
            // The read uses the head reservation, while the later write and purge use the module
            // reservation.
            _liquidDosingHeadDataService.ReadLiquidDosingAlgorithmData(
                _dosingHeadReservationProvider.Reservation,
                result => result.HandleWithNotCompleted(
                    completed => OnReadLiquidDosingAlgorithmDataFinished(completed.Result),
                    failed =>
                        {
                            // A failed read ends the step with RfidTagError only when the failure
                            // is a SpectraException; any other exception escapes the rethrow and
                            // is not turned into an outcome here.
                            try
                            {
                                failed.RethrowException();
                            }
                            catch (SpectraException)
                            {
                                CallOnExecutionFinishedAction(PurgeProcessAbortReason.RfidTagError);
                            }
                        }));
        }

        private void OnReadLiquidDosingAlgorithmDataFinished(LiquidAlgorithmParameterData algorithmParameterData)
        {
            bool isCancelRequested;
            // The flag is copied under the lock and acted on outside it, so the finishing callback
            // here runs without holding LockObject.
            lock (LockObject)
            {
                isCancelRequested = _isCancelRequested;
            }

            if (isCancelRequested)
            {
                CallOnExecutionFinishedAction(ProcessOutcome.Abort);
                return;
            }

            try
            {
                // The write is synchronous; a SpectraException from it or from starting the purge
                // becomes the step's failure outcome through the catch below.
                _dosingModuleService.WriteParamAlgoLiquid(
                    _dosingModuleReservationProvider.Reservation,
                    (ParamAlgorithmLiquid)algorithmParameterData);

                // Second check: a cancel that arrived during the write is honored here, before any
                // purge is started.
                lock (LockObject)
                {
                    isCancelRequested = _isCancelRequested;
                }

                if (isCancelRequested)
                {
                    CallOnExecutionFinishedAction(ProcessOutcome.Abort);
                    return;
                }

                Purge();
            }
            catch (SpectraException exception)
            {
                CallOnExecutionFinishedAction(exception);
            }
        }

        private void Purge()
        {
            // Setting the flag and issuing the purge under one lock means OnCancel either runs
            // first and sees no purge in progress, or runs after the purge request is issued, so
            // CancelPurge is not sent for a purge that has not yet been requested.
            lock (LockObject)
            {
                _isPurgeInProgress = true;
                // A completed call is mapped by HandleCompletedPurge, a canceled call ends as
                // Abort, and a failed call goes to HandleFailed.
                _dosingModuleService.Purge(
                    _dosingModuleReservationProvider.Reservation,
                    _durationInMilliseconds,
                    purgeResult => purgeResult.Handle(
                        HandleCompletedPurge,
                        canceledResult => CallOnExecutionFinishedAction(ProcessOutcome.Abort),
                        HandleFailed));
            }
        }

        /// <summary>
        /// Unless a purge is already running this only records the request; the earlier stages pick
        /// up the flag themselves at their next check.
        /// </summary>
        protected override void OnCancel()
        {
            bool isPurgeInProgress;
            lock (LockObject)
            {
                _isCancelRequested = true;
                isPurgeInProgress = _isPurgeInProgress;
            }

            if (isPurgeInProgress)
            {
                _dosingModuleService.CancelPurge(_dosingModuleReservationProvider.Reservation);
            }
        }

        private void HandleCompletedPurge(AsyncResult<PurgeStatus> completedResult)
        {
            // Only Completed counts as success; Timeout from the module ends as Abort, and any
            // other status ends the step with an InvalidOperationException naming that status.
            switch (completedResult.Result)
            {
                case PurgeStatus.Completed:
                    CallOnExecutionFinishedAction(ProcessOutcome.Success);
                    break;

                case PurgeStatus.Timeout:
                    CallOnExecutionFinishedAction(ProcessOutcome.Abort);
                    break;

                default:
                    CallOnExecutionFinishedAction(new InvalidOperationException("Unexpected purge status:" + completedResult.Result));
                    break;
            }
        }
    }
}
