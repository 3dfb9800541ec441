/*
 * Coordinates the hardware side of a routine test: it reserves the dosing lift, dosing module and
 * sample changer, returns them to default positions before and after the test, and runs single
 * test actions against those reservations. The test actions are vial detection with repeatability
 * positioning, head coupling, pin moves, a powder dosing test and vial moves. Every public
 * asynchronous entry point reports through an AsyncCallback, and most queue their work on the
 * injected worker. A SpectraException is mostly turned into a false, canceled or failure-bearing
 * result rather than a fault. PrepareTestExecution has to run first so the reservations exist;
 * CleanupAfterTestExecution moves the devices back and releases the reservations. Between calls,
 * fields hold the running processes, pending cancel callbacks, the counters for the
 * default-position moves and the cleanup flag.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using log4net;
using log4net.Core;
using PRIRONOR.DaVinci.Base.Exceptions;
using PRIRONOR.DaVinci.Base.Helpers;
using PRIRONOR.DaVinci.Base.Process;
using PRIRONOR.DaVinci.Base.Progress;
using PRIRONOR.DaVinci.Base.ResourceManagement;
using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.DaVinci.BusinessLogic.Dosing.Configuration;
using PRIRONOR.DaVinci.BusinessLogic.Dosing.DosingHead;
using PRIRONOR.DaVinci.BusinessLogic.Dosing.DosingProcess;
using PRIRONOR.DaVinci.BusinessLogic.Dosing.DosingProcess.Configuration;
using PRIRONOR.DaVinci.BusinessLogic.Dosing.SampleChanger;
using PRIRONOR.DaVinci.BusinessLogic.Door;
using PRIRONOR.DaVinci.BusinessLogic.Peripherals;
using PRIRONOR.DaVinci.BusinessLogic.ResourceAccess.SampleChanger;
using PRIRONOR.DaVinci.BusinessLogic.Settings;
using PRIRONOR.DaVinci.Devices.MtRpc.DosingLift;
using PRIRONOR.DaVinci.Devices.MtRpc.DosingModule;
using PRIRONOR.DaVinci.Devices.SampleChanger;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Exceptions;
using PRIRONOR.Spectra.BaseFramework.Threading;
using PRIRONOR.Spectra.Communication.Concepts.Usb.Rpc.DataPackages;
using AsyncCallback = PRIRONOR.DaVinci.Base.Threading.AsyncCallback;
using VialDetectionResult = PRIRONOR.DaVinci.Devices.MtRpc.DosingLift.VialDetectionResult;

namespace PRIRONOR.DaVinci.BusinessLogic.QualityManagement.RoutineTest
{
    /// <summary>
    /// One instance holds all state of a test run in fields, so preparation, the test actions and
    /// cleanup of the same test must go through the same object.
    /// </summary>
    public class RoutineTestExecutionSupport : IRoutineTestExecutionSupport
    {
        /// <summary>
        /// 5000 ms, used for each of the three resource reservations in Reserve; the powder test
        /// head reservation passes -1 instead.
        /// </summary>
        private const int ReservationTimeout = 1000 * 5;        // Timeout for reservation in milliSec
        /// <summary>
        /// Added to the detected vial position in CheckPositionAndAddMinWeighTestHeadOffset, and
        /// the sum is capped at the lift's maximum position.
        /// </summary>
        private static readonly decimal MinWeighTestHeadOffset = 12.5m; // in mm

        private static readonly ILog Log = LogManager.GetLogger(typeof(RoutineTestExecutionSupport));

        private readonly IWorker _worker;
        private readonly IDoorAutomationService _doorAutomationService;
        private readonly IDosingLiftService _dosingLiftService;
        private readonly IDosingModuleService _dosingModuleService;
        private readonly IDosingProcessFactory _dosingProcessFactory;
        private readonly IDosingHeadReserverFactory _dosingHeadReserverFactory;
        private readonly IMinWeighTestHeadDataService _minWeighTestHeadDataService;
        /// <summary>
        /// Release treats a Reservation of default(Guid) as nothing held; the same Reservation
        /// value is passed into every lift, module and sample changer command below.
        /// </summary>
        private readonly ReservableResourceReserver<Guid> _dosingLiftReserver;
        private readonly ReservableResourceReserver<Guid> _dosingModuleReserver;
        private readonly ReservableResourceReserver<Guid> _sampleChangerReserver;
        private readonly ISampleChangerService _sampleChangerService;
        private readonly IDosingProcessBuilderFactory _dosingProcessBuilderFactory;
        private readonly IModulesDosingSettings _modulesDosingSettings;

        /// <summary>
        /// Set while a powder dosing test runs so PerformCancelPowderTest can reach it, and cleared
        /// in OnPowderDosingProcessFinished.
        /// </summary>
        private IProcess<DosingProcessAbortReason, DosingProcessStepIdentifier> _powderDosingTestProcess;
        /// <summary>
        /// Set while a vial move runs so PerformCancelMoveVialOneToPosition can reach it, and
        /// cleared in OnSampleChangerProcessFinished.
        /// </summary>
        private IProcess<SampleChangerMoveAbortReason, SingleStepProcessIdentifier> _sampleChangerMoveVialOneToPositionProcess;
        /// <summary>
        /// Created by the first DosePowderTest and reused by later ones until Release drops it.
        /// </summary>
        private IDosingHeadReserver _powderDosingTestHeadReserver;
        /// <summary>
        /// MoveToDefaultPositions counts one expected report per resource it starts;
        /// EvaluateMoveResult counts arrivals and finishes only when the two are equal.
        /// </summary>
        private int _expectedMoveToDefaultPositionsResults;
        private int _receivedMoveToDefaultPositionsResults;
        /// <summary>
        /// True from the start of CleanupAfterTestExecution until Release. While it is set,
        /// repeatability positioning answers false instead of moving the lift.
        /// </summary>
        private bool _cleaningUp;

        /// <summary>
        /// Stored by the cancel requests and completed only when the matching process finishes with
        /// ProcessOutcome.Canceled.
        /// </summary>
        private AsyncCallback _cancelPowderTestDoneCallback;
        private AsyncCallback _cancelSampleChangerMoveDoneCallback;

        public RoutineTestExecutionSupport(
            IWorker worker,
            IDoorAutomationService doorAutomationService,
            IDosingLiftService dosingLiftService,
            IDosingModuleService dosingModuleService, 
            IDosingProcessFactory dosingProcessFactory,
            IDosingHeadReserverFactory dosingHeadReserverFactory,
            IMinWeighTestHeadDataService minWeighTestHeadDataService,
            ISampleChangerService sampleChangerService,
            IDosingProcessBuilderFactory dosingProcessBuilderFactory,
            IModulesDosingSettings modulesDosingSettings)
        {
            // The assignment shows ThrowIfNull returns the checked argument, so each dependency is
            // checked and stored in one step.
            _worker = ParameterHelper.ThrowIfNull(worker, "worker");
            _doorAutomationService = ParameterHelper.ThrowIfNull(doorAutomationService, "doorAutomationService");
            _dosingLiftService = ParameterHelper.ThrowIfNull(dosingLiftService, "dosingLiftService");
            _dosingModuleService = ParameterHelper.ThrowIfNull(dosingModuleService, "dosingModuleService");
            _dosingProcessFactory = ParameterHelper.ThrowIfNull(dosingProcessFactory, "dosingProcessFactory");
            _dosingHeadReserverFactory = ParameterHelper.ThrowIfNull(dosingHeadReserverFactory, "dosingHeadReserverFactory");
            _minWeighTestHeadDataService = ParameterHelper.ThrowIfNull(minWeighTestHeadDataService, "minWeighTestDataService");
            _sampleChangerService = ParameterHelper.ThrowIfNull(sampleChangerService, "sampleChangerService");
            _dosingProcessBuilderFactory = ParameterHelper.ThrowIfNull(dosingProcessBuilderFactory, "dosingProcessBuilderFactory");
            _modulesDosingSettings = ParameterHelper.ThrowIfNull(modulesDosingSettings, "modulesDosingSettings");

            // The reservers are built here, one per service, rather than injected; the string only
            // names the service for the reserver.
            _dosingLiftReserver = new ReservableResourceReserver<Guid>(_dosingLiftService, "Dosing lift service (Routine Test)");
            _dosingModuleReserver = new ReservableResourceReserver<Guid>(_dosingModuleService, "Dosing module service (Routine Test)");
            _sampleChangerReserver = new ReservableResourceReserver<Guid>(_sampleChangerService, "Sample changer service (Routine Test)");
        }

        /// <summary>
        /// The worker on which the public asynchronous methods queue their work; EvaluateMoveResult
        /// also uses its thread check to get back onto it.
        /// </summary>
        public IWorker ExecutionWorker
        {
            get { return _worker; }
        }
        
        /// <summary>
        /// Reserves in a fixed chain: dosing lift, then dosing module, then sample changer. Each
        /// step starts only after the previous reservation has completed. If the lift is not
        /// available, the chain ends at once with a completed result, so neither the module nor the
        /// sample changer is reserved in that case. A canceled or faulted reservation at any step
        /// goes to onReserved unchanged and stops the chain.
        /// </summary>
        private void Reserve(AsyncCallback onReserved)
        {
            if (_dosingLiftService.IsAvailable)
            {
                _dosingLiftReserver.Reserve(
                    ReservationTimeout,
                    reservationResult =>
                        reservationResult.HandleWithNotCompleted(
                            completedResult => ReserveDosingModule(onReserved),
                            onReserved));
            }
            else
            {
                AsyncResult.NotifyCompleted(onReserved);
            }
        }

        /// <summary>
        /// Second link of the chain. An unavailable module completes the chain without trying the
        /// sample changer.
        /// </summary>
        private void ReserveDosingModule(AsyncCallback onReserved)
        {
            if (_dosingModuleService.IsAvailable)
            {
                _dosingModuleReserver.Reserve(
                    ReservationTimeout,
                    result => result.HandleWithNotCompleted(
                        completedResult => ReserveSampleChangerIfAvailable(onReserved),
                        onReserved));
            }
            else
            {
                AsyncResult.NotifyCompleted(onReserved);
            }
        }

        /// <summary>
        /// Last link. A completed and a not-completed sample changer reservation both go straight
        /// to onReserved, and an absent sample changer still yields a completed result.
        /// </summary>
        private void ReserveSampleChangerIfAvailable(AsyncCallback onReserved)
        {
            if (_sampleChangerService.IsSampleChangerAvailable)
            {
                _sampleChangerReserver.Reserve(
                    ReservationTimeout,
                    result => result.HandleWithNotCompleted(
                        onReserved,
                        onReserved));
            }
            else
            {
                AsyncResult.NotifyCompleted(onReserved);
            }
        }

        /// <summary>
        /// Undoes the reservations made by Reserve and the powder test head reservation. It also
        /// clears the cleanup flag, so repeatability positioning moves the lift again. A reserver
        /// whose Reservation is still default(Guid) is skipped.
        /// </summary>
        private void Release()
        {
            _cleaningUp = false;
            ReleasePowderDosingTestHeadReserver();

            if (_dosingLiftReserver.Reservation != default(Guid))
            {
                _dosingLiftReserver.Release();
            }

            if (_dosingModuleReserver.Reservation != default(Guid))
            {
                _dosingModuleReserver.Release();
            }

            if (_sampleChangerReserver.Reservation != default(Guid))
            {
                _sampleChangerReserver.Release();
            }
        }

        /// <summary>
        /// The head reserver is released if it holds a reservation, and dropped in any case, so the
        /// next powder test reserves its own head again.
        /// </summary>
        private void ReleasePowderDosingTestHeadReserver()
        {
            if (_powderDosingTestHeadReserver != null)
            {
                if (_powderDosingTestHeadReserver.Reservation != default(Guid))
                {
                    _powderDosingTestHeadReserver.Release();
                }
                _powderDosingTestHeadReserver = null;
            }
        }

        /// <summary>
        /// Prepares the test execution environment.
        /// </summary>
        /// <param name="onPreparationDone" />
        /// <exception cref="System.ArgumentNullException"><paramref name="onPreparationDone"/> is null.</exception>
        public void PrepareTestExecution(AsyncCallback<IPrepareCleanupTestExecutionResult> onPreparationDone)
        {
            ParameterHelper.ThrowIfNull(onPreparationDone, "onPreparationDone");

            // The whole preparation runs as a worker task, so the method returns before any
            // reservation is made.
            _worker.DoTask(
                delegate
                {
                    Reserve(
                        reservationResult =>
                            reservationResult.Handle(                        
                                completedResult => MoveToDefaultPositions(onPreparationDone, cleanup: false),
                                canceledResult => AsyncResult<IPrepareCleanupTestExecutionResult>.NotifyCanceled(onPreparationDone),
                                faultedResult =>
                                    {
                                        // A SpectraException during reservation is reported as a
                                        // completed result that carries the exception, not as a
                                        // fault. An exception of any other type is rethrown out of
                                        // this handler.
                                        try
                                        {
                                            faultedResult.RethrowException();
                                        }
                                        catch (SpectraException spectraException)
                                        {
                                            Log.Warn("Resources not available", faultedResult.Exception);
                                            var result = PrepareCleanupTestExecutionResult.CreateWithSpectraException(spectraException);                                            
                                            AsyncResult<IPrepareCleanupTestExecutionResult>.NotifyCompleted(onPreparationDone, result);
                                        }
                                    }));                                        
                });
        }

        /// <summary>
        /// Cleans up the environment after the test execution.
        /// </summary>
        /// <param name="onCleanupDone" />
        /// <exception cref="System.ArgumentNullException"><paramref name="onCleanupDone"/> is null.</exception>
        public void CleanupAfterTestExecution(AsyncCallback<IPrepareCleanupTestExecutionResult> onCleanupDone)
        {
            ParameterHelper.ThrowIfNull(onCleanupDone, "onCleanupDone");

            _worker.DoTask(
                delegate
                {
                    // Set before the moves begin so a pending repeatability move answers false.
                    // Release resets it on the completed and SpectraException paths.
                    _cleaningUp = true;

                    // cleanup: true keeps EvaluateMoveDosingLiftResultAndMoveSampleChanger from
                    // moving the sample changer home.
                    MoveToDefaultPositions(
                        result =>
                            result.HandleWithNotCompleted(
                                hasCompleted =>
                                    {
                                        // Reservations are released before the caller's callback
                                        // runs, and the frozen move result is passed on unchanged.
                                        Release();
                                        AsyncResult<IPrepareCleanupTestExecutionResult>.NotifyCompleted(onCleanupDone, hasCompleted.Result);
                                    },
                                notCompleted =>
                                    {
                                        try
                                        {
                                            notCompleted.RethrowException();
                                        }
                                        catch (SpectraException)
                                        {
                                            // When the exception is a
                                            // SpectraOperationCanceledException the warning is
                                            // skipped. Release and the canceled report happen
                                            // either way.
                                            if (!(notCompleted.Exception is SpectraOperationCanceledException))
                                            {
                                                Log.Warn("A spectra exception in CleanupAfterTestExecution occurred.", notCompleted.Exception);
                                            }

                                            Release();
                                            AsyncResult<IPrepareCleanupTestExecutionResult>.NotifyCanceled(onCleanupDone);
                                        }
                                        catch (Exception)
                                        {
                                            // Any other exception faults the caller and is
                                            // rethrown. Release is not called on this path, so the
                                            // reservations and the cleanup flag stay as they were.
                                            AsyncResult<IPrepareCleanupTestExecutionResult>.NotifyFaulted(onCleanupDone, notCompleted.Exception);
                                            throw;
                                        }
                                    }),
                        cleanup: true);                    
                });            
        }

        /// <summary>
        /// Starts one return-to-default action per available resource and gathers their reports
        /// into one PrepareCleanupTestExecutionResult. The counters are reset here and shared, so
        /// only one such run may be in flight at a time. Example: an available lift plus a liquid
        /// dosing module gives an expected count of 2, and the result is frozen and reported when
        /// the second EvaluateMoveResult call arrives.
        /// </summary>
        private void MoveToDefaultPositions(AsyncCallback<IPrepareCleanupTestExecutionResult> onMoveToDefaultPositionsDone, bool cleanup)
        {
            ParameterHelper.ThrowIfNull(onMoveToDefaultPositionsDone, "onMoveToDefaultPositionsDone");

            _expectedMoveToDefaultPositionsResults = 0;
            _receivedMoveToDefaultPositionsResults = 0;
            var prepareCleanupResult = new PrepareCleanupTestExecutionResult();

            if (_dosingLiftService.IsAvailable)
            {
                _expectedMoveToDefaultPositionsResults++;
                // Any running lift movement is canceled first; CancelDosingLiftMovementCallback
                // then sends the lift home and may move the sample changer.
                _dosingLiftService.Cancel(
                    _dosingLiftReserver.Reservation,
                    result => CancelDosingLiftMovementCallback(result, onMoveToDefaultPositionsDone, prepareCleanupResult, cleanup));
            }

            // Only a liquid dosing module has its head decoupled; other module types add nothing
            // to the expected count.
            if (_dosingModuleService.IsAvailable && _dosingModuleService.ModuleType == DosingModuleType.LiquidDosingModule)
            {
                _expectedMoveToDefaultPositionsResults++;
                _dosingModuleService.DecoupleHead(
                    _dosingModuleReserver.Reservation,
                    result => EvaluateCouplingResult(result, onMoveToDefaultPositionsDone, prepareCleanupResult));
            }

            // Other available resources:
            // - Anti static
            // - Pan cover sensor (Nothing to do here! The door is locked and the users are not able to open it)
            // - Vial bell jar cover sensor & Vial bell jar sensibility sensor which are only used by the OptimamC

            // Skip waiting for the sample changer only if there are no other resources to wait for.
            if (_expectedMoveToDefaultPositionsResults == 0)
            {
                // With nothing started, no report would ever arrive, so the empty result is frozen
                // and reported here directly.
                prepareCleanupResult.Freeze();
                AsyncResult<IPrepareCleanupTestExecutionResult>.NotifyCompleted(onMoveToDefaultPositionsDone, prepareCleanupResult);
            }
        }

        /// <summary>
        /// Turns a completed, canceled or SpectraException-faulted lift cancel into exactly one
        /// call of EvaluateMoveDosingLiftResultAndMoveSampleChanger. This keeps the lift branch at
        /// one report toward the expected count.
        /// </summary>
        private void CancelDosingLiftMovementCallback(
            AsyncResult asyncResult,
            AsyncCallback<IPrepareCleanupTestExecutionResult> onMovesDone,
            PrepareCleanupTestExecutionResult prepareCleanupResult,
            bool cleanup)
        {
            asyncResult.Handle(
                completedResult =>
                    {
                        // For safety reasons once more the eject to home position command.
                        // Due to aborting this works only in conjunction with the powder dosing process moving the powder pan out.
                        _dosingLiftService.GoToHomePosition(
                            _dosingLiftReserver.Reservation,
                            result => EvaluateMoveDosingLiftResultAndMoveSampleChanger(result, onMovesDone, prepareCleanupResult, cleanup));
                    },
                canceledResult =>
                    {
                        Log.Error("Cancel dosing lift movement with result canceled.");
                        // A canceled cancel is mapped to a completed DosingLiftResult.Error. That
                        // result goes to UpdateDosingLiftFailure and, because it is not
                        // Positioned, keeps the sample changer still. The synthetic result is
                        // disposed when the evaluation call returns.
                        using (var result = AsyncResult<DosingLiftResult>.CreateCompleted(DosingLiftResult.Error))
                        {
                            EvaluateMoveDosingLiftResultAndMoveSampleChanger(result, onMovesDone, prepareCleanupResult, cleanup);
                        }
                    },
                faultedResult =>
                    {
                        // This error is logged for every fault. Only a SpectraException is then
                        // mapped to DosingLiftResult.Error; any other exception leaves the
                        // handler.
                        Log.Error("Cancel dosing lift movement failed with a exception.", faultedResult.Exception);
                        try
                        {
                            faultedResult.RethrowException();
                        }
                        catch (SpectraException spectraException)
                        {
                            Log.Error("Cancel dosing lift movement failed with a spectra exception.", spectraException);
                            using (var result = AsyncResult<DosingLiftResult>.CreateCompleted(DosingLiftResult.Error))
                            {
                                EvaluateMoveDosingLiftResultAndMoveSampleChanger(result, onMovesDone, prepareCleanupResult, cleanup);
                            }
                        }
                    });
        }

        /// <summary>
        /// Moves the sample changer to vial position 0, the value PerformMoveVialOneToPosition uses
        /// for Home. The outcome of this move is counted in place of the dosing lift report.
        /// </summary>
        private void MoveSampleChangerToHome(
            AsyncCallback<IPrepareCleanupTestExecutionResult> onMovesDone,
            PrepareCleanupTestExecutionResult prepareCleanupResult,
            string source)
        {
            _sampleChangerService.MoveToVialPosition(
                _sampleChangerReserver.Reservation,
                0,
                moveResult => EvaluateMoveResult(moveResult, onMovesDone, prepareCleanupResult, source));
        }

        /// <summary>
        /// A completed move passes its result to UpdateSampleChangerMoveFailure, a canceled one
        /// marks the whole result canceled, and a SpectraException fault is forwarded. Each of
        /// these ends in the counting overload of EvaluateMoveResult, labelled with source.
        /// </summary>
        private void EvaluateMoveResult(
            AsyncResult<SampleChangerMoveResult> moveResult,
            AsyncCallback<IPrepareCleanupTestExecutionResult> onMovesDone,
            PrepareCleanupTestExecutionResult prepareCleanupResult,
            string source)
        {
            HandleAsyncResult(
                moveResult,
                notFailedResult =>
                    {
                        if (notFailedResult.Status == AsyncResultStatus.Completed)
                        {
                            prepareCleanupResult.UpdateSampleChangerMoveFailure(notFailedResult.Result);
                        }
                        else if (notFailedResult.Status == AsyncResultStatus.Canceled)
                        {
                            prepareCleanupResult.SetCanceled();
                        }

                        // Do not raise warning or error for sample changer move or door blocked. The skip
                        // action will be displayed in the routine test window and causes to tests failures.
                        EvaluateMoveResult(onMovesDone, null, prepareCleanupResult, source);
                    },
                failedResult =>
                    {
                        try
                        {
                            failedResult.RethrowException();
                        }
                        catch (SpectraException spectraException)
                        {
                            // FailureMapper: This should expose a specific warning message but the user cannot react on them. There is no text available too (and does not make sense).
                            EvaluateMoveResult(onMovesDone, spectraException, prepareCleanupResult, source);
                        }
                    });
        }

        /// <summary>
        /// homePositionReached needs both a completed result and DosingLiftResult.Positioned. A
        /// canceled result, or any other lift result, counts as not reached.
        /// </summary>
        private void EvaluateMoveDosingLiftResultAndMoveSampleChanger(
            AsyncResult<DosingLiftResult> moveDosingLiftResult,
            AsyncCallback<IPrepareCleanupTestExecutionResult> onMovesDone,
            PrepareCleanupTestExecutionResult prepareCleanupResult,
            bool cleanup)
        {
            HandleAsyncResult(
                moveDosingLiftResult,
                notFailedResult =>
                    {
                        var homePositionReached = notFailedResult.Status == AsyncResultStatus.Completed &&
                                          notFailedResult.Result == DosingLiftResult.Positioned;

                        if (notFailedResult.Status == AsyncResultStatus.Completed)
                        {
                            prepareCleanupResult.UpdateDosingLiftFailure(notFailedResult.Result);

                            // Do not raise warning or error for door blocked. The skip
                            // action will be displayed in the routine test window and causes to tests failures.
                        }
                        else if (notFailedResult.Status == AsyncResultStatus.Canceled)
                        {
                            prepareCleanupResult.SetCanceled();
                        }

                        // The sample changer status is read whenever the changer is connected, in
                        // preparation and cleanup alike.
                        var isSampleChangerConnected = _sampleChangerService.ConnectionState == UsbRpcPeripheralConnectionState.Connected;
                        if (isSampleChangerConnected)
                        {
                            prepareCleanupResult.UpdateSampleChangerStatusFailure(_sampleChangerService.GetStatus());
                        }

                        // Only preparation moves the sample changer, and only when the lift is
                        // home, the changer is connected and no status failure was recorded.
                        // Example: during cleanup, or with the lift result Error, the branch
                        // reports as Dosing Lift at once. The return prevents a second report,
                        // because the sample changer evaluation counts for this branch.
                        if (!cleanup && homePositionReached && isSampleChangerConnected && !prepareCleanupResult.SampleChangerStatusFailure.HasValue)
                        {
                            MoveSampleChangerToHome(onMovesDone, prepareCleanupResult, "Sample Changer");
                            return;
                        }

                        // Reached in cleanup and whenever the sample changer is not moved; this is
                        // the lift branch's single report.
                        EvaluateMoveResult(onMovesDone, null, prepareCleanupResult, "Dosing Lift");
                    },
                failedResult =>
                    {
                        try
                        {
                            failedResult.RethrowException();
                        }
                        catch (SpectraException spectraException)
                        {
                            // FailureMapper: This should expose a specific warning message but the user cannot react on them. There is no text available too (and does not make sense).
                            EvaluateMoveResult(onMovesDone, spectraException, prepareCleanupResult, "Dosing Lift");
                        }
                    });
        }

        /// <summary>
        /// Records the head decoupling outcome of a liquid dosing module and reports it as the
        /// module's single count.
        /// </summary>
        private void EvaluateCouplingResult(
            AsyncResult<CouplingResult> couplingResult,
            AsyncCallback<IPrepareCleanupTestExecutionResult> onMovesDone,
            PrepareCleanupTestExecutionResult prepareCleanupResult)
        {
            HandleAsyncResult(
                couplingResult,
                notFailedResult =>
                    {
                        if (notFailedResult.Status == AsyncResultStatus.Completed)
                        {
                            prepareCleanupResult.UpdateHeadCouplingFailure(notFailedResult.Result);

                            // Do not raise warning or error for coupling error. The skip
                            // action will be displayed in the routine test window and causes to tests failures.
                        }
                        else if (notFailedResult.Status == AsyncResultStatus.Canceled)
                        {
                            prepareCleanupResult.SetCanceled();
                        }

                        // A canceled decoupling has already marked the whole result canceled, so
                        // the final report to the caller will be canceled.
                        EvaluateMoveResult(onMovesDone, null, prepareCleanupResult, "Dosing Module");
                    },
                failedResult =>
                    {
                        try
                        {
                            failedResult.RethrowException();
                        }
                        catch (SpectraException spectraException)
                        {
                            // FailureMapper: This should expose a specific warning message but the user cannot react on them. There is no text available too (and does not make sense).
                            EvaluateMoveResult(onMovesDone, spectraException, prepareCleanupResult, "Dosing Module");
                        }
                    });
        }

        /// <summary>
        /// Completed and canceled results share notFailedCallback, which checks Status itself; only
        /// faulted results reach failedCallback.
        /// </summary>
        private static void HandleAsyncResult<TResult>(AsyncResult<TResult> asyncResult, Action<AsyncResult<TResult>> notFailedCallback, Action<AsyncResult<TResult>> failedCallback)
        {
            asyncResult.Handle(
                completedResult => notFailedCallback(completedResult),
                canceledResult => notFailedCallback(canceledResult),
                failedResult => failedCallback(failedResult));
        }

        /// <summary>
        /// Counting end point of MoveToDefaultPositions. A call made off the worker thread is
        /// queued again on the worker, so the counters and the shared result are only updated
        /// there. Reports before the last one only add their exception. The last one freezes the
        /// result and then notifies either canceled or completed.
        /// </summary>
        private void EvaluateMoveResult(
            AsyncCallback<IPrepareCleanupTestExecutionResult> onMovesDone,
            SpectraException spectraException,
            PrepareCleanupTestExecutionResult prepareCleanupResult,
            string source)
        {
            if (!_worker.CheckAccess())
            {
                _worker.DoTask(() => EvaluateMoveResult(onMovesDone, spectraException, prepareCleanupResult, source));
                return;
            }

            _receivedMoveToDefaultPositionsResults++;
            if (spectraException != null)
            {
                Log.Warn("{0}. A spectra exception has occurred. Result is set to failed.".FormatInvariant(source), spectraException);
                // The source string only labels the log message; the exception itself goes to the
                // result through UpdateFirstSpectraException.
                prepareCleanupResult.UpdateFirstSpectraException(spectraException);
            }

            if (_receivedMoveToDefaultPositionsResults < _expectedMoveToDefaultPositionsResults)
            {
                return;
            }

            prepareCleanupResult.Freeze();
            // One canceled part is enough for a canceled notification. That notification does not
            // carry the result, so failures recorded in it are not passed on.
            if (prepareCleanupResult.IsAnyCanceled)
            {
                AsyncResult<IPrepareCleanupTestExecutionResult>.NotifyCanceled(onMovesDone);
            }
            else
            {
                AsyncResult<IPrepareCleanupTestExecutionResult>.NotifyCompleted(onMovesDone, prepareCleanupResult);
            }
        }

        /// <summary>
        /// This method close all doors the doors are controlled by the door automation service
        /// </summary>
        public void CloseAutoDoors(AsyncCallback<bool> onAutoDoorsClosed)
        {
            // The service's bool is wrapped into a completed result. The method neither queues on
            // the worker nor applies a timeout.
            ParameterHelper.ThrowIfNull(onAutoDoorsClosed, "onAutoDoorsClosed");

            // These actions triggers only device commands and the devices have to response. => no timeout.
            _doorAutomationService.CloseAutoDoors(success => AsyncResult<bool>.NotifyCompleted(onAutoDoorsClosed, success));
        }

        /// <summary>
        /// This method opens all doors, the doors are controlled by the door automation service
        /// => This is an asynchronous action.
        /// </summary>
        public void OpenAutoDoors()
        {
            // These actions triggers only device commands and the devices have to response. => no timeout.
            _doorAutomationService.OpenAutoDoors();
        }

        /// <summary>
        /// Gets the dosing module type.
        /// </summary>
        public DosingModuleType DosingModuleType
        {
            // Read from the service on each access; MoveToDefaultPositions uses the same value to
            // decide on head decoupling.
            get { return _dosingModuleService.ModuleType; }
        }

        /// <summary>
        /// Indicates if a min weigh test head is attached to the dosing module.
        /// </summary>
        public bool IsMinWeighTestHeadAttached
        {
            get
            {
                // The head counts as attached when the service returns any Guid other than
                // default(Guid).
                var attachedId = _minWeighTestHeadDataService.GetAttachedCompatibleDosingHeadId(
                    DosingHeadLocation.DosingModule);

                return attachedId != default(Guid);
            }
        }

        /// <summary>
        /// Gets the dosing head data.
        /// </summary>
        /// <returns>The dosing head data if a attached head is available; else null.</returns>
        public CommonDosingHeadData GetMinWeighTestHeadData()
        {
            // Guid.Empty equals default(Guid), so this matches the IsMinWeighTestHeadAttached
            // test. The head id is queried again here rather than cached.
            var headId = _minWeighTestHeadDataService.GetAttachedCompatibleDosingHeadId(DosingHeadLocation.DosingModule);
            if (headId == Guid.Empty)
            {
                Log.Warn("No MinWeighTestHead attached.");
                // Callers get null, not an exception, when no compatible head is attached.
                return null;
            }

            var dosingHeadData = _minWeighTestHeadDataService.GetCommonDosingHeadData(headId);
            return dosingHeadData;
        }

        /// <summary>
        /// This method detect the vial and go on Repeatability position i.e. distance between vial-top and the dosing eject ring bottom   
        /// => This is an asynchronous action.
        /// </summary>
        public void GoToRepeatabilityTestPosition(AsyncCallback<bool> onGoToRepeatabilityPositionDone)
        {
            // A null callback throws at once; the vial detection itself runs later on the worker.
            ParameterHelper.ThrowIfNull(onGoToRepeatabilityPositionDone, "onGoToRepeatabilityPositionDone");

            _worker.DoTask(
                delegate
                {
                    // Uses the lift reservation made by PrepareTestExecution; OnDetectVialDone
                    // turns the detection into a target height.
                    _dosingLiftService.DetectVial(
                        _dosingLiftReserver.Reservation,
                        result => OnDetectVialDone(onGoToRepeatabilityPositionDone, result));
                });
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "These methoid is used to bridge the internal (possibly delayed) code to the application thread.")]
        private void OnDetectVialDone(
            AsyncCallback<bool> onGoToRepeatabilityPositionDone,
            AsyncResult<VialDetectionResult> detectVialResult)
        {
            // Every outcome is queued on the worker before the caller is notified. A detected vial
            // position is used directly; without one, the lift's maximum position is the starting
            // point. If even that cannot be read because of a SpectraException, the result is
            // false.
            detectVialResult.Handle(
                completed =>
                    {
                        _worker.DoTask(() =>
                            {
                                decimal position;
                                if (completed.Result.VialDetectPosition != null)
                                {
                                    position = completed.Result.VialDetectPosition.Value;
                                    CheckPositionAndAddMinWeighTestHeadOffset(onGoToRepeatabilityPositionDone, position);
                                    return;
                                }

                                try
                                {
                                    position = _dosingLiftService.GetMaximumPosition();
                                }
                                catch (SpectraException ex)
                                {
                                    Log4NetExtensions.LogSpectraException(Log, Level.Warn, "A spectra exception has occurred. Result is set to false", ex);
                                    // The false result is queued once more on the worker rather
                                    // than notified inside this task.
                                    _worker.DoTask(() => AsyncResult<bool>.NotifyCompleted(onGoToRepeatabilityPositionDone, false));
                                    return;
                                }
                                
                                Log.DebugFormat("DetectVialPosition: No vial detected. Move to maximum postion {0}.", position);
                                // Example: no vial and a maximum of 50 mm gives 50 + 12.5 = 62.5,
                                // which CheckPositionAndAddMinWeighTestHeadOffset caps back to 50.
                                CheckPositionAndAddMinWeighTestHeadOffset(onGoToRepeatabilityPositionDone, position);
                            });
                    },
                canceled =>
                    {
                        // Cancellation of the detection reaches the caller as canceled.
                        _worker.DoTask(() => AsyncResult<bool>.NotifyCanceled(onGoToRepeatabilityPositionDone));
                    },
                faulted =>
                    {
                        try
                        {
                            faulted.RethrowException();
                        }
                        catch (SpectraException)
                        {
                            // A SpectraException from detection becomes a false result; any other
                            // exception becomes a faulted one.
                            Log.Warn("A spectra exception has occurred. Result is set to false.", faulted.Exception);
                            _worker.DoTask(() => AsyncResult<bool>.NotifyCompleted(onGoToRepeatabilityPositionDone, false));
                        }
                        catch (Exception)
                        {
                            _worker.DoTask(() => AsyncResult<bool>.NotifyFaulted(onGoToRepeatabilityPositionDone, faulted.Exception));
                        }
                    });
        }

        /// <summary>
        /// CheckPositionAndAddMinWeighTestHeadOffset
        ///     Methode is checking, that the position is in the dosing lifting range(white/red children lock area) 
        ///     and add with the min weigh test head offset the dosing values together.
        ///     input: 
        ///        position     ----- Position in mm (dosing postion)                                 
        ///        asynccallback ----- Call back function is calling with a result(true or false)
        ///     return: 
        ///         nothing
        /// </summary>
        /// <param name="onGoToRepeatabilityPositionDone"></param>
        /// <param name="position"></param>
        private void CheckPositionAndAddMinWeighTestHeadOffset(AsyncCallback<bool> onGoToRepeatabilityPositionDone, decimal position)
        {
            // During cleanup the lift is not moved and false is reported at once. This path
            // notifies on the current thread, not through DoTask.
            if (_cleaningUp)
            {
                Log.Info("Call to CheckPositionAndAddMinWeighTestHeadOffset during cleanup.");
                AsyncResult<bool>.NotifyCompleted(onGoToRepeatabilityPositionDone, false);
                return;
            }

            try
            {
                // Example: a vial at 40 mm with a maximum of 60 mm gives min(52.5, 60) = 52.5, and
                // a vial at 55 mm gives min(67.5, 60) = 60. A SpectraException from
                // GetMaximumPosition or GoToPosition is caught below and turned into false.
                var toPosition = Math.Min(position + MinWeighTestHeadOffset, _dosingLiftService.GetMaximumPosition());
                Log.DebugFormat("DetectVialPosition: {0}. Moving to {1}.", position, toPosition);
                _dosingLiftService.GoToPosition(
                    _dosingLiftReserver.Reservation,
                    toPosition,
                    r => OnGoToPositionFinished(r, onGoToRepeatabilityPositionDone));
            }
            catch (SpectraException ex)
            {
                Log4NetExtensions.LogSpectraException(Log, Level.Warn, "A spectra exception has occurred. Result is set to false", ex);
                _worker.DoTask(() => AsyncResult<bool>.NotifyCompleted(onGoToRepeatabilityPositionDone, false));
            }
        }

        /// <summary>
        /// Maps the lift move to the caller's bool, which is true only for a completed
        /// DosingLiftResult.Positioned. Unlike OnDetectVialDone, it notifies on whichever thread
        /// delivers the lift result.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "These methoid is used to bridge the internal (possibly delayed) code to the application thread.")]
        private static void OnGoToPositionFinished(AsyncResult<DosingLiftResult> gotoPositionResult, AsyncCallback<bool> onGoToRepeatabilityPositionDone)
        {
            gotoPositionResult.Handle(
                completed => AsyncResult<bool>.NotifyCompleted(onGoToRepeatabilityPositionDone, completed.Result == DosingLiftResult.Positioned),
                canceled => AsyncResult<bool>.NotifyCanceled(onGoToRepeatabilityPositionDone),
                faulted =>
                {
                    try
                    {
                        faulted.RethrowException();
                    }
                    catch (SpectraException ex)
                    {
                        Log.Warn("A spectra exception has occurred. Result is set to false.", ex);
                        AsyncResult<bool>.NotifyCompleted(onGoToRepeatabilityPositionDone, false);
                    }
                    catch (Exception)
                    {
                        AsyncResult<bool>.NotifyFaulted(onGoToRepeatabilityPositionDone, faulted.Exception);
                    }
                });
        }

        /// <summary>
        /// This method couple the dosing dosing module head i.e. attach the head to dosing module
        /// => This is an asynchronous action.
      /// </summary>
        public void CoupleHead(AsyncCallback<CouplingResult> asyncCallback)
        {
            // The caller's callback is passed to the module service unchanged, together with
            // whatever module reservation PrepareTestExecution obtained.
            _worker.DoTask(() => _dosingModuleService.CoupleHead(_dosingModuleReserver.Reservation, asyncCallback));
        }

        /// <summary>
        /// This method moves the pin down. This is required to measure the distance between pin top and dosing head bottom which is 35.30 mm.
        /// => This is an asynchronous action.
        /// </summary>
        public void MovePinDown(AsyncCallback<MovePinResult> asyncCallback)
        {
            // As with CoupleHead, the callback goes straight to the module service with the
            // current module reservation.
            _worker.DoTask(() => _dosingModuleService.MovePinDown(_dosingModuleReserver.Reservation, asyncCallback));
        }

        /// <summary>
        /// This method moves the pin up. This has to be executed after the measurement of distance between pin top and dosing head bottom
        /// => This is an asynchronous action.
        /// </summary>
        public void MovePinUp(AsyncCallback<MovePinResult> asyncCallback)
        {
            _worker.DoTask(() => _dosingModuleService.MovePinUp(_dosingModuleReserver.Reservation, asyncCallback));
        }

        /// <summary>
        /// Dose powder test with the specified dosing head.
        /// => This is an asynchronous action.
        /// </summary>
        /// <param name="dosingHeadId"></param>
        /// <param name="asyncCallback"></param>
        public void DosePowderTest(Guid dosingHeadId, AsyncCallback<DosePowderTestResult> asyncCallback)
        {
            // An empty head id fails with ArgumentOutOfRangeException before the callback's null
            // check; both checks run synchronously.
            if (dosingHeadId == Guid.Empty)
            {
                throw new ArgumentOutOfRangeException("dosingHeadId", "Expecting non empty Guid.");
            }

            ParameterHelper.ThrowIfNull(asyncCallback, "asyncCallback");

            // Head reservation and process start both happen on the worker.
            _worker.DoTask(() => PerformDosePowderTestWithHeadReservationOnDemand(dosingHeadId, asyncCallback));
        }

        /// <summary>
        /// Cancels the powder test triggering by "DosePowderTest".
        /// => This is an asynchronous action.
        /// </summary>
        /// <param name="cancelDoneCallback"></param>
        public void CancelPowderTest(AsyncCallback cancelDoneCallback)
        {
            ParameterHelper.ThrowIfNull(cancelDoneCallback, "cancelDoneCallback");

            // The cancel is queued like DosePowderTest; PerformCancelPowderTest looks for the
            // running process in the shared field.
            _worker.DoTask(() => PerformCancelPowderTest(cancelDoneCallback));
        }

        /// <summary>
        /// Moves vial one to the specified position.
        /// => This is an asynchronous action.
        /// </summary>
        /// <param name="predefinedPosition"></param>
        /// <param name="onMoveFinished"></param>
        public void MoveVialOneToPosition(SampleChangerPredefinedPosition predefinedPosition, AsyncCallback<SampleChangerMoveAbortReason?> onMoveFinished)
        {
            ParameterHelper.ThrowIfNull(onMoveFinished, "onMoveFinished");

            // An unsupported predefined position throws inside the worker task, not at this call.
            _worker.DoTask(() => PerformMoveVialOneToPosition(predefinedPosition, onMoveFinished));
        }

        /// <summary>
        /// Cancels the moving of vial one to a position.
        /// => This is an asynchronous action.
        /// </summary>
        /// <param name="cancelDoneCallback"></param>
        public void CancelMoveVialOneToPosition(AsyncCallback cancelDoneCallback)
        {
            ParameterHelper.ThrowIfNull(cancelDoneCallback, "cancelDoneCallback");

            _worker.DoTask(() => PerformCancelMoveVialOneToPosition(cancelDoneCallback));
        }

        /// <summary>
        /// With no running process, the cancel completes at once. Otherwise the callback is stored
        /// and completed by OnPowderDosingProcessFinished, in its Canceled branch only. A second
        /// cancel before that replaces the stored callback.
        /// </summary>
        private void PerformCancelPowderTest(AsyncCallback cancelDoneCallback)
        {
            if (_powderDosingTestProcess == null)
            {
                AsyncResult.NotifyCompleted(cancelDoneCallback);
                return;
            }

            _cancelPowderTestDoneCallback = cancelDoneCallback;
            _powderDosingTestProcess.Cancel();
        }

        /// <summary>
        /// Same pattern as PerformCancelPowderTest, using the vial move process and its own stored
        /// callback.
        /// </summary>
        private void PerformCancelMoveVialOneToPosition(AsyncCallback cancelDoneCallback)
        {
            if (_sampleChangerMoveVialOneToPositionProcess == null)
            {
                AsyncResult.NotifyCompleted(cancelDoneCallback);
                return;
            }

            _cancelSampleChangerMoveDoneCallback = cancelDoneCallback;
            _sampleChangerMoveVialOneToPositionProcess.Cancel();
        }

        /// <summary>
        /// The first test creates a PowderTest head reserver for this head id and reserves it;
        /// later tests skip reservation and reuse it until Release. This reservation gets -1 as its
        /// timeout instead of ReservationTimeout. A SpectraException here ends the test as a
        /// completed DosePowderTestResult with no process result and DosingHeadReservationFailed.
        /// </summary>
        private void PerformDosePowderTestWithHeadReservationOnDemand(Guid dosingHeadId, AsyncCallback<DosePowderTestResult> asyncCallback)
        {
            // The check is on the field, not on dosingHeadId, so a later call with another head id
            // reuses the existing reserver.
            if (_powderDosingTestHeadReserver == null)
            {
                _powderDosingTestHeadReserver = _dosingHeadReserverFactory.CreateDosingHeadReserver(DosingHeadType.PowderTest, dosingHeadId);
                _powderDosingTestHeadReserver.Reserve(
                    -1,
                    onReserved =>
                        {
                            try
                            {
                                onReserved.RethrowException();
                                PerformDosePowderTest(dosingHeadId, asyncCallback);
                            }
                            catch (SpectraException spectraException)
                            {
                                Log.Warn("Failed to reserve dosing head (PerformDosePowderTestWithHeadReservationOnDemand).", spectraException);
                                AsyncResult<DosePowderTestResult>.NotifyCompleted(
                                    asyncCallback,
                                    new DosePowderTestResult(null, PowderDosingTestProcessAbortReason.DosingHeadReservationFailed));

                            }
                        });
            }
            else
            {
                PerformDosePowderTest(dosingHeadId, asyncCallback);
            }
        }

        private void PerformDosePowderTest(Guid dosingHeadId, AsyncCallback<DosePowderTestResult> asyncCallback)
        {
            // The process gets the lift and module reservers held by this class plus the head
            // reserver, so it runs under reservations that are already held.
            _powderDosingTestProcess = CreatePowderDosingTestProcess(
                _dosingProcessFactory,
                dosingHeadId,
                _dosingLiftReserver,
                _dosingModuleReserver,
                _powderDosingTestHeadReserver);
            // The lambda reads the field when the outcome arrives, so the field must still refer
            // to this process then; OnPowderDosingProcessFinished clears it in its finally block.
            _powderDosingTestProcess.Execute(
                processOutcome => OnPowderDosingProcessFinished(_powderDosingTestProcess, processOutcome, asyncCallback));
        }

        /// <summary>
        /// Maps the predefined position to a sample changer target: Home is 0, and TakeOut comes
        /// from GetTakeOutPosition.
        /// </summary>
        private void PerformMoveVialOneToPosition(SampleChangerPredefinedPosition predefinedPosition, AsyncCallback<SampleChangerMoveAbortReason?> onMoveFinished)
        {
            int targetPosition;
            switch (predefinedPosition)
            {
                case SampleChangerPredefinedPosition.Home:
                    targetPosition = 0;
                    break;
                case SampleChangerPredefinedPosition.TakeOut:
                    targetPosition = GetTakeOutPosition();
                    break;
                default:
                    throw new InvalidOperationException("Unexpected predefined position: " + predefinedPosition);
            }

            // Built on the sample changer reservation from PrepareTestExecution instead of
            // reserving anew.
            _sampleChangerMoveVialOneToPositionProcess = CreateSampleChangerMoveVialOneToPositionProcess(_dosingProcessBuilderFactory, targetPosition, _sampleChangerReserver.Reservation);
            _sampleChangerMoveVialOneToPositionProcess.Execute(
                processOutcome => OnSampleChangerProcessFinished(_sampleChangerMoveVialOneToPositionProcess, processOutcome, onMoveFinished));
        }

        /// <summary>
        /// Turns the process outcome into the caller's result. Success and Abort both complete,
        /// with the dosing result and the abort reason. Canceled first completes a pending cancel
        /// callback, then reports canceled. Exception faults with the process exception. The
        /// finally block clears the running process even when an unknown outcome throws.
        /// </summary>
        private void OnPowderDosingProcessFinished(
            IProcess<DosingProcessAbortReason, DosingProcessStepIdentifier> process,
            ProcessOutcome processOutcome,
            AsyncCallback<DosePowderTestResult> asyncCallback)
        {
            try
            {
                Exception processException = process.Exception;
                // SingleOrDefault gives null when there is no DosingProcessResult and throws if
                // there are several.
                var dosingProcessResult = process.GetResults(typeof(DosingProcessResult)).SingleOrDefault() as DosingProcessResult;
                switch (processOutcome)
                {
                    case ProcessOutcome.Success:
                    case ProcessOutcome.Abort:
                        {
                            var result = new DosePowderTestResult(dosingProcessResult, process.AbortReason);
                            AsyncResult<DosePowderTestResult>.NotifyCompleted(asyncCallback, result);
                            break;
                        }

                    case ProcessOutcome.Canceled:
                        {
                            if (_cancelPowderTestDoneCallback != null)
                            {
                                // The pending cancel callback is completed before the dosing
                                // caller learns of the cancellation.
                                AsyncResult.NotifyCompleted(_cancelPowderTestDoneCallback);
                                _cancelPowderTestDoneCallback = null;
                            }

                            AsyncResult<DosePowderTestResult>.NotifyCanceled(asyncCallback);
                            break;
                        }

                    case ProcessOutcome.Exception:
                        {
                            AsyncResult<DosePowderTestResult>.NotifyFaulted(asyncCallback, processException);
                            break;
                        }

                    default:
                        {
                            string message = string.Format(CultureInfo.InvariantCulture, "ProcessOutcome {0} is not supported.", processOutcome);
                            throw new ArgumentOutOfRangeException(message);
                        }
                }
            }
            finally
            {
                // With the field cleared, a later CancelPowderTest completes at once instead of
                // storing its callback.
                _powderDosingTestProcess = null;
            }
        }

        /// <summary>
        /// Same outcome mapping for the vial move; for Success and Abort the caller gets the
        /// nullable abort reason.
        /// </summary>
        private void OnSampleChangerProcessFinished(
            IProcess<SampleChangerMoveAbortReason, SingleStepProcessIdentifier> process,
            ProcessOutcome processOutcome,
            AsyncCallback<SampleChangerMoveAbortReason?> asyncCallback)
        {
            try
            {
                Exception processException = process.Exception;
                SampleChangerMoveAbortReason? abortReason = process.AbortReason;

                switch (processOutcome)
                {
                    case ProcessOutcome.Success:
                    case ProcessOutcome.Abort:
                        {
                            AsyncResult<SampleChangerMoveAbortReason?>.NotifyCompleted(asyncCallback, abortReason);
                            break;
                        }

                    case ProcessOutcome.Canceled:
                        {
                            if (_cancelSampleChangerMoveDoneCallback != null)
                            {
                                AsyncResult.NotifyCompleted(_cancelSampleChangerMoveDoneCallback);
                                _cancelSampleChangerMoveDoneCallback = null;
                            }

                            AsyncResult<SampleChangerMoveAbortReason?>.NotifyCanceled(asyncCallback);
                            break;
                        }

                    case ProcessOutcome.Exception:
                        {
                            AsyncResult<SampleChangerMoveAbortReason?>.NotifyFaulted(asyncCallback, processException);
                            break;
                        }

                    default:
                        {
                            string message = string.Format(CultureInfo.InvariantCulture, "ProcessOutcome {0} is not supported.", processOutcome);
                            throw new ArgumentOutOfRangeException(message);
                        }
                }
            }
            finally
            {
                _sampleChangerMoveVialOneToPositionProcess = null;
            }
        }

        /// <summary>
        /// Builds a powder dosing process for the test with head coupling forced, no decoupling and
        /// the pan moved out before dosing. Reservation handlers are filled only for the dosing
        /// module, the dosing lift and the head; the antistatic, static detection and pump
        /// reservers are null.
        /// </summary>
        private static IProcess<DosingProcessAbortReason, DosingProcessStepIdentifier> CreatePowderDosingTestProcess(
            IDosingProcessFactory dosingProcessFactory,
            Guid dosingHeadId,
            IReservableResourceReserver<Guid> dosingLiftReserver, 
            IReservableResourceReserver<Guid> dosingModuleReserver,
            IDosingHeadReserver dosingHeadReserver)
        {
            var sampleChangerPositionConfigurationDefaultsProvider = new DosingPositionConfigurationDefaultsProvider();
            const bool forceHeadCoupling = true;
            const bool forceHeadDecoupling = false;
            const bool movePanOut = true; // MovePanOutBeforeDosing!
            var dosingPositionConfiguration = new DosingPositionConfiguration(sampleChangerPositionConfigurationDefaultsProvider, forceHeadCoupling, forceHeadDecoupling, movePanOut, null, null);

            var antistaticConfiguration = new AntistaticConfiguration(true, false, null, 60);

            var reservationHandlers = new ReservationHandlers(antistaticReserver: null, staticDetectionReserver: null, dosingModuleReserver: dosingModuleReserver, dosingLiftReserver: dosingLiftReserver, pumpReserver: null, dosingHeadReserver: dosingHeadReserver);
            // The test judges the dosed weights against its own limits, so the process gets no
            // tolerance; the lift stays at its last valid position (no concluding home) and the
            // repeatability lift speed is not used.
            var dosingProcessParameters = new DosingProcessParameters(
                processType: DosingProcessType.Powder,
                targetWeightInG: 0.05m,    // 50 milligram
                lowerToleranceInPercent: 0m,
                upperToleranceInPercent: 0m,
                concludingHome: false,
                abortDosingLiftAction: DosingLiftAction.MoveToLastValidPosition,
                dosingPositionConfiguration: dosingPositionConfiguration,
                antistaticConfiguration: antistaticConfiguration,
                dosingHeadType: DosingHeadType.PowderTest,
                dosingHeadId: dosingHeadId,
                reservationHandlers: reservationHandlers,
                suppressAlibiId: true);

            IProcess<DosingProcessAbortReason, DosingProcessStepIdentifier> testProcess = dosingProcessFactory.CreateDosingProcess(dosingProcessParameters);
            return testProcess;
        }

        /// <summary>
        /// Builds a single-step process that moves vial 1 to targetPosition under an existing
        /// sample changer reservation, with no abort reason mapper.
        /// </summary>
        private static IProcess<SampleChangerMoveAbortReason, SingleStepProcessIdentifier> CreateSampleChangerMoveVialOneToPositionProcess(
            IDosingProcessBuilderFactory dosingProcessBuilderFactory, 
            int targetPosition,
            Guid sampleChangerReservationId)
        {
            var testProcess = dosingProcessBuilderFactory
                .CreateBuilder<SampleChangerMoveAbortReason, SingleStepProcessIdentifier>()
                    .WithExistingSampleChangerReservation(sampleChangerReservationId)
                    .AddSampleChangerMoveVialToPositionStep(
                        SingleStepProcessIdentifier.SingleStep,
                        vialPosition: 1, 
                        targetPosition: targetPosition, 
                        abortReasonMapper: null)
                .Build();

            return testProcess;
        }

        /// <summary>
        /// Reads the take-out side from the dosing settings on each call. Left gives target 4,
        /// Right gives 27, and any other value throws InvalidOperationException.
        /// </summary>
        private int GetTakeOutPosition()
        {
            // DosingModuleService DP uses "Left" or "Right" in contrast to the BL Enum "TakeOutSide"...
            var takeOutSide = _modulesDosingSettings.TakeOutSide;
            switch (takeOutSide)
            {
                case TakeOutSide.Left:
                    return 4;
                case TakeOutSide.Right:
                    return 27;
                default:
                    throw new InvalidOperationException("Unexpected take out side " + takeOutSide);
            }
        }
    }
}
