using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using log4net;
using PRIRONOR.DaVinci.Base;
using PRIRONOR.DaVinci.Base.Collections;
using PRIRONOR.DaVinci.Base.Exceptions;
using PRIRONOR.DaVinci.Base.Ioc;
using PRIRONOR.DaVinci.Base.ResourceManagement;
using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.DaVinci.BusinessLogic.Antistatic;
using PRIRONOR.DaVinci.BusinessLogic.Application;
using PRIRONOR.DaVinci.BusinessLogic.Helpers;
using PRIRONOR.DaVinci.BusinessLogic.UserManagement;
using PRIRONOR.DaVinci.BusinessLogic.Weighing;
using PRIRONOR.DaVinci.Database;
using PRIRONOR.DaVinci.Devices.Loadcell;
using PRIRONOR.DaVinci.Devices.MtRpc.DosingModule;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Exceptions;
using PRIRONOR.Spectra.BaseFramework.Ioc;
using PRIRONOR.Spectra.BaseFramework.Threading;
using AsyncCallback = PRIRONOR.DaVinci.Base.Threading.AsyncCallback;


namespace PRIRONOR.DaVinci.BusinessLogic.QualityManagement.RoutineTest
{
    public class RoutineTestService : IRoutineTestService
    {
        #region fields

        private static readonly ILog Log = LogManager.GetLogger(typeof(RoutineTestService));
        private readonly object _syncLock = new object();
        private readonly IWorker _businessWorker;
        /// <summary>
        /// Loaded lazily by EnsureRoutineTests and guarded by _syncLock. Null until first use and
        /// again after Dispose.
        /// </summary>
        private IList<BaseRoutineTest> _routineTests;
        /// <summary>
        /// Tests waiting to run after the current one, without duplicates. Guarded by _syncLock.
        /// </summary>
        private readonly IList<BaseRoutineTest> _queuedRoutineTests;
        private BaseRoutineTest _executingTest;
        /// <summary>
        /// Set only during ImportRoutineTests so that AllowDelete ignores the block state.
        /// </summary>
        private bool _isImporting;
        private bool _canConfigureRoutineTest;
        private bool _canExecuteRoutineTest;
        private readonly IDaVinciApplication _application;
        private readonly IResourceManager<IAntistaticService> _antistaticServiceResourceManager;
        private readonly Func<IRoutineTestExecutionSupport> _createRoutineTestExecutionSupport;
        private readonly IPermissionService _permissionService;
        private readonly ILoadcellSettings _loadcellSettings;

        #endregion


        #region events

        /// <summary>
        ///     Fires an event when a test has been added to the queue.
        /// </summary>
        public event EventHandler<QueuedRoutineTestEventArgs> RoutineTestQueued;

        /// <summary>
        ///     Fires an event when a test has been removed from queue.
        /// </summary>
        public event EventHandler<QueuedRoutineTestEventArgs> QueuedRoutineTestRemoved;

        /// <summary>
        ///     Occurs when the value of a property has changed.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        #endregion


        #region constructors

        /// <summary>
        ///     Create a new routine test service.
        /// </summary>
        /// <param name="businessWorker">The business worker.</param>
        /// <param name="application">An instance of <see cref="IDaVinciApplication" />.</param>
        /// <param name="antistaticServiceResourceManager">An instance of <see cref="IResourceManager{IAntistaticService}" />.</param>
        public RoutineTestService(IWorker businessWorker, IDaVinciApplication application,
            IResourceManager<IAntistaticService> antistaticServiceResourceManager,
            IPermissionService permissionService, Func<IRoutineTestExecutionSupport> createRoutineTestExecutionSupport,
            ILoadcellSettings loadcellSettings)
        {
            // ThrowIfNull returns its argument, so each dependency is checked and stored in one
            // step.
            _businessWorker = businessWorker.ThrowIfNull("businessWorker");
            _application = application.ThrowIfNull("application");
            _antistaticServiceResourceManager = antistaticServiceResourceManager.ThrowIfNull("antistaticServiceResourceManager");
            _createRoutineTestExecutionSupport = createRoutineTestExecutionSupport.ThrowIfNull("createRoutineTestExecutionSupport");
            _permissionService = permissionService.ThrowIfNull("permissionService");
            _loadcellSettings = loadcellSettings.ThrowIfNull("loadcellSettings");
            // The subscription is made before the initial permissions are read, so a change in
            // between still reaches the handler.
            _permissionService.CurrentPermissionsChanged += OnPermissionServiceOnCurrentPermissionsChanged;
            CanConfigureRoutineTest =
                _permissionService.IsPermitted(Operation.ConfigureRoutineTests);
            CanExecuteRoutineTest = _permissionService.IsPermitted(Operation.ExecuteRoutineTests);

            // init collections
            _queuedRoutineTests = new List<BaseRoutineTest>();
        }

        #endregion


        #region properties

        private bool IsQ3ModuleMountable { get; set; }

        public void SetIsQ3ModuleMountable(bool isMountable)
        {
            IsQ3ModuleMountable = isMountable;
        }

        private bool IsSampleChangerAvailable { get; set; }

        public void SetIsSampleChangerAvailable(bool isSampleChangerAvailable)
        {
            IsSampleChangerAvailable = isSampleChangerAvailable;
        }

        #endregion


        #region methods

        /// <summary>
        ///     Helper method which ensures that exactly one list of routine tests is loaded.
        /// </summary>
        private IList<BaseRoutineTest> EnsureRoutineTests()
        {
            // The list is loaded once on first use. Monitor locks are re-entrant, so callers
            // already holding _syncLock may call this.
            lock (_syncLock)
            {
                return _routineTests ?? (_routineTests = BaseRoutineTest.Load());
            }
        }

        /// <summary>
        ///     Restart the given test.
        /// </summary>
        /// <param name="test">The test which should be restarted.</param>
        /// <param name="restartDoneCallback">The callback which should be invoked when the restart is completed.</param>
        private void RestartTest(BaseRoutineTest test, AsyncCallback restartDoneCallback)
        {
            // Only the executing test can be restarted. Any other instance is rejected before it
            // is stopped.
            if (!ReferenceEquals(test, ExecutingTest))
            {
                throw new ArgumentOutOfRangeException("test", "Test is currently not being executed!");
            }
            test.Stop(result => ContinueRestartTest(test, restartDoneCallback, result));
        }

        /// <summary>
        /// The stopped instance is replaced in the list by a fresh copy loaded by TestId.
        /// TestId.Value throws if the test has no id.
        /// </summary>
        private void ContinueRestartTest(BaseRoutineTest test, AsyncCallback restartDoneCallback, AsyncResult result)
        {
            test.ThrowIfNull("test");
            var reloadedRoutineTest = BaseRoutineTest.Load(test.TestId.Value);
            lock (_syncLock)
            {
                var routineTests = EnsureRoutineTests();
                routineTests.Remove(test);
                routineTests.Add(reloadedRoutineTest);
            }
            // The return value of Start is not checked, so the reloaded test becomes ExecutingTest
            // whether or not it started.
            reloadedRoutineTest.Start(RoutineTestTrigger.Manual, _createRoutineTestExecutionSupport());
            ExecutingTest = reloadedRoutineTest;

            // Test weights chosen during the stopped run are carried over to the reloaded
            // instance.
            SynchronizeTestWeights(test, reloadedRoutineTest);

            OnPropertyChanged("RoutineTests");
            // The callback receives the result of the Stop, not of the restart.
            restartDoneCallback(result);
        }

        /// <summary>
        /// Weights are copied only between tests of the same runtime type, with steps matched by
        /// position. Steps that are not WeightTestStep on either side, or lie beyond the end of the
        /// target's steps, are skipped.
        /// </summary>
        private static void SynchronizeTestWeights(BaseRoutineTest fromTest, BaseRoutineTest toTest)
        {
            if (fromTest != null && toTest != null)
            {
                if (fromTest.GetType() == toTest.GetType())
                {
                    var testStepIndex = 0;
                    foreach (var baseTestStep in fromTest.TestSteps)
                    {
                        var fromWeightTestStep = baseTestStep as WeightTestStep;
                        var toWeightTestStep = toTest.TestSteps.Count() > testStepIndex
                            ? toTest.TestSteps.ElementAt(testStepIndex) as WeightTestStep
                            : null;

                        if (fromWeightTestStep != null && toWeightTestStep != null)
                        {
                            toWeightTestStep.TestWeight = fromWeightTestStep.TestWeight;
                        }

                        testStepIndex = ++testStepIndex;
                    }
                }
            }
        }


        /// <summary>
        ///     Stops the current executing test for the given action. If the action is <see cref="RoutineTestStopAction.Cancel"/>
        ///     then the cancel callback is invoked.
        /// </summary>
        /// <param name="action">The action that should be used to stop the current executing test.</param>
        /// <param name="stopDoneCallback">The callback that is invoked when the stop operation is completed.</param>
        public void StopTest(RoutineTestStopAction action, AsyncCallback stopDoneCallback)
        {
            // Every stop runs on the business worker. Calls from other threads are re-queued and
            // return at once, so the callback runs later on the worker.
            if (!_businessWorker.CheckAccess())
            {
                _businessWorker.DoTask(() => StopTest(action, stopDoneCallback));
                return;
            }

            var test = ExecutingTest;
            if (test == null)
            {
                // Without an executing test, Block and Cancel complete normally. Every other
                // action throws.
                if (action == RoutineTestStopAction.Block || action == RoutineTestStopAction.Cancel)
                {
                    // test can already be blocked and the user can click on abort, which is okay
                    // so notify completed of the result passed in
                    AsyncResult.NotifyCompleted(stopDoneCallback);
                    return;
                }
                throw new InvalidOperationException("No test currently executing!");
            }

            // simple complete or non completed case
            if (test.ExecutionState == RoutineTestExecutionState.Executing)
            {
                // in this case only cancel or block is allowed
                if (action != RoutineTestStopAction.Block && action != RoutineTestStopAction.Cancel)
                {
                    throw new InvalidOperationException("The current test is not completed yet.");
                }
                test.Cancel(result =>
                {
                    try
                    {
                        // A SpectraOperationCanceledException is the expected outcome of Cancel
                        // and is not logged. Any other SpectraException is logged. In both cases
                        // EvaluateStopAction still runs.
                        result.RethrowException();
                    }
                    catch (SpectraException exception)
                    {
                        if (!(exception is SpectraOperationCanceledException))
                        {
                            Log.Warn("StopTest(). A spectra exception has occurred.", exception);
                        }
                    }
                    EvaluateStopAction(action, test, stopDoneCallback);
                });
                return;
            }
            // For an already cancelled test a repeated Cancel ends it. Retry or Block still
            // go through EvaluateStopAction.
            if (test.ExecutionState == RoutineTestExecutionState.Canceled)
            {
                // test was already canceled
                if (action == RoutineTestStopAction.Cancel)
                {
                    test.Stop(result => HandleStopDoneCallback(result, test, stopDoneCallback));
                }
                else
                {
                    EvaluateStopAction(action, test, stopDoneCallback);
                }
                return;
            }
            // complete case
            EvaluateStopAction(action, test, stopDoneCallback);
        }

        private void EvaluateStopAction(RoutineTestStopAction action, BaseRoutineTest test,
            AsyncCallback stopDoneCallback)
        {
            switch (action)
            {
                // ShouldEnforceBlock is asked before the remaining count is reset, so a cancel
                // during a retry still blocks. BlockState is set only when ShouldEnforceBlock
                // returns true. The test is always stopped and the callback passed on.
                case RoutineTestStopAction.Block:
                    var enforceBlock = ShouldEnforceBlock(test, action);
                    test.ResetRemainingExecutionCount();
                    if (enforceBlock)
                    {
                        ServiceLocator.Default.GetInstance<IDaVinciApplication>().BlockState = BlockState.BlockedTestFailed;
                    }
                    test.Stop(result => HandleStopDoneCallback(result, test, stopDoneCallback));
                    break;
                // Retry restarts only while executions remain. Otherwise it turns into a Block.
                case RoutineTestStopAction.Retry:
                    if (test.RemainingExecutionCount > 0)
                    {
                        RestartTest(test, stopDoneCallback);
                    }
                    else
                    {
                        StopTest(RoutineTestStopAction.Block, stopDoneCallback);
                    }
                    break;
                // A cancel of an already cancelled or completed test either turns into a Block or
                // stops the test and reloads it from the database.
                case RoutineTestStopAction.Cancel:
                    if (ShouldEnforceBlock(test, action))
                    {
                        StopTest(RoutineTestStopAction.Block, stopDoneCallback);
                    }
                    else
                    {
                        test.Stop(result => HandleStopDoneCallback(result, test, stopDoneCallback));
                    }
                    break;
                // Any other action on a cancelled or completed test either turns into a Block or
                // stops the test and reloads it from the database.
                default:
                    if (ShouldEnforceBlock(test, action))
                    {
                        StopTest(RoutineTestStopAction.Block, stopDoneCallback);
                    }
                    else
                    {
                        test.Stop(result => HandleStopDoneCallback(result, test, stopDoneCallback));
                    }
                    break;
            }
        }

        private void HandleStopDoneCallback(AsyncResult result, BaseRoutineTest test,
            AsyncCallback stopDoneCallback)
        {
            Log.DebugFormat(CultureInfo.InvariantCulture, "Routine test '{0}' of type {1} finished.", test.Name,
                test.TestType);
            try
            {
                // ExecutingTest is cleared first because ReloadTest throws for the executing test.
                // Permission is ignored so the reload also happens for users who may execute but
                // not configure tests.
                ExecutingTest = null;
                ReloadTest(test, ignorePermission: true);
            }
            catch (SpectraException exception)
            {
                // If the stop had completed, the reload error is reported as a fault. Otherwise it
                // is only logged and the original stop result is passed on.
                result.HandleWithNotCompleted(
                    completedResult => AsyncResult.NotifyFaulted(stopDoneCallback, exception),
                    notCompletedResult =>
                    {
                        Log.Error("HandleStopDoneCallback() failed.", exception);
                        stopDoneCallback(result);
                    });
                return;
            }
            stopDoneCallback(result);
        }

        /// <summary>
        ///     Checks if the error should be enforced to be handled as a failure.
        /// </summary>
        /// <param name="test">The routine test to check.</param>
        /// <param name="action">The stop action.</param>
        /// <returns>True if the error should be handled as failure, otherwise false.</returns>
        private static bool ShouldEnforceBlock(BaseRoutineTest test, RoutineTestStopAction action)
        {
            var isInLabXMode = ServiceLocator.Default.GetInstance<IDaVinciApplication>().OperationState ==
                               OperationState.LabX;
            // Blocking needs result data, BlockOnError, and either a final failure or a cancel
            // during a retry. In LabX mode the next line always returns false.
            var shouldBlockInStandAlone = test != null && test.ResultData != null && test.BlockOnError &&
                                          (IsTestFailedWithNoRemainingExecutionsLeft(test, action) ||
                                           IsTestCanceledWhileRetrying(test));
            return !isInLabXMode && shouldBlockInStandAlone;
        }

        /// <summary>
        ///     Checks if the test has failed with no remaining executions left.
        /// </summary>
        /// <param name="test">The routine test to check.</param>
        /// <param name="action">The stop action.</param>
        /// <returns>True if the no more execution counts are left, otherwise false.</returns>
        private static bool IsTestFailedWithNoRemainingExecutionsLeft(BaseRoutineTest test,
            RoutineTestStopAction action)
        {
            // Counts as a final failure when no retries remain or when the stop action is anything
            // but Retry. For example, a failed test with 2 remaining executions still blocks when
            // the user cancels instead of retrying.
            return test.ResultData.Result == RoutineTestResult.Failed &&
                   (test.RemainingExecutionCount <= 0 || !(action == RoutineTestStopAction.Retry));
        }

        /// <summary>
        ///     Checks if the test result has been cancelled while retrying test.
        /// </summary>
        /// <param name="test">The routine test to check.</param>
        /// <returns>True if the test result has been cancelled while retrying test, otherwise false.</returns>
        private static bool IsTestCanceledWhileRetrying(BaseRoutineTest test)
        {
            // With RetryCount 2, a remaining count of 3 gives false and a remaining count of 2 or
            // less gives true. So a cancel only counts here once the count has dropped to
            // RetryCount or below.
            return test.GetCancelResult() == RoutineTestResult.Canceled &&
                   !(test.RemainingExecutionCount > test.RetryCount);
        }

        /// <summary>
        ///     Adds a test to QueuedRoutineTests which is a List containing all tests the user wants to
        ///     execute as soon as the current test has finished.
        /// </summary>
        /// <param name="test">Test which should be queued.</param>
        public void QueueTest(BaseRoutineTest test)
        {
            test.ThrowIfNull("test");
            lock (_syncLock)
            {
                // A duplicate is ignored and raises no event.
                if (_queuedRoutineTests.Contains(test)) return;
                _queuedRoutineTests.Add(test);
            }
            // The event is raised outside the lock so handlers can call back into the service.
            OnRoutineTestQueued(new QueuedRoutineTestEventArgs(test));
        }

        /// <summary>
        ///     Removes the given routine test from the routine test queue.
        /// </summary>
        /// <param name="test">The routine test to remove.</param>
        /// <returns>True if the item is successfully removed; otherwise, false.</returns>
        public bool RemoveQueuedTest(BaseRoutineTest test)
        {
            test.ThrowIfNull("test");
            var removed = false;
            lock (_syncLock)
            {
                removed = _queuedRoutineTests.Remove(test);
            }
            // The event is raised only when the test was actually in the queue.
            if (removed)
            {
                OnQueuedRoutineTestRemoved(new QueuedRoutineTestEventArgs(test));
            }
            return removed;
        }

        /// <summary>
        ///     Returns a copy of the routine tests that are currently in the routine test queue.
        /// </summary>
        /// <returns>Enumerable for the queued tests.</returns>
        public IEnumerable<BaseRoutineTest> QueuedTests
        {
            get
            {
                // Returns a snapshot array. Changing it does not change the queue.
                lock (_syncLock) return _queuedRoutineTests.ToArray();
            }
        }

        /// <summary>
        ///     Starts the given <paramref name="test" /> using the given <paramref name="trigger" />.
        /// </summary>
        /// <param name="test">The test to start.</param>
        /// <param name="trigger">The trigger which initiates the start.</param>
        public bool StartTest(BaseRoutineTest test, RoutineTestTrigger trigger)
        {
            test.ThrowIfNull("test");

            Log.DebugFormat(CultureInfo.InvariantCulture, "Try to start routine test '{0}' of type {1}.", test.Name,
                test.TestType);

            test.CheckExecutionPermission();

            // Only one test can run at a time.
            if (ExecutingTest != null)
            {
                throw new InvalidOperationException("Another test is already running!");
            }

            bool containsRoutineTest;
            lock (_syncLock)
            {
                containsRoutineTest = EnsureRoutineTests().Contains(test);
            }
            // Transient tests may be started without being part of the loaded list.
            if (!test.IsTransient && !containsRoutineTest)
            {
                throw new ArgumentOutOfRangeException("test", "Test configuration is not part of the known routine tests.");
            }
            if (!test.IsConfigured)
            {
                throw new ArgumentOutOfRangeException("test",
                    "Test configuration is not complete and therefore test cannot be started!");
            }
            if (!test.IsEnabled)
            {
                throw new ArgumentOutOfRangeException("test", "Disabled tests cannot be started!");
            }
            if (test is RepeatabilityTestWithDosingAutomation && !IsRepeatabilityTestWithDosingAutomationExecutable)
            {
                throw new ArgumentOutOfRangeException("test", "RepeatabilityTestWithDosingAutomation is not executable.");
            }
            // The ionizer is stopped before the test starts.
            StopIonizerDischarging();
            // as only one test can be run generally at one time, we remove the test from the queue anyways.
            RemoveQueuedTest(test);

            Log.DebugFormat(CultureInfo.InvariantCulture, "Start routine test '{0}' of type {1}.", test.Name,
                test.TestType);

            // The test has already left the queue even if Start returns false. ExecutingTest is
            // set only when it did start.
            var isTestStarted = test.Start(trigger, _createRoutineTestExecutionSupport());
            if (isTestStarted)
            {
                ExecutingTest = test;
            }

            return isTestStarted;
        }

        /// <summary>
        ///     Stops the discharging using the ionizer if it is used, otherwise does
        ///     nothing.
        /// </summary>
        private void StopIonizerDischarging()
        {
            IAntistaticService antistaticService;
            // If the antistatic service cannot be acquired, nothing is done. A failure to stop it
            // is logged and does not prevent the test from starting. The shared lease is always
            // released.
            if (_antistaticServiceResourceManager.TryAcquireShared(out antistaticService))
            {
                try
                {
                    antistaticService.StopDischarging();
                }
                catch (SpectraException exception)
                {
                    Log.Error("Stopping ionzer has failed.", exception);
                }
                finally
                {
                    _antistaticServiceResourceManager.Release(antistaticService);
                }
            }
        }

        /// <summary>
        ///     Adds a new test to the QualityManagement.
        /// </summary>
        public void AddTest(BaseRoutineTest test)
        {
            BaseRoutineTest routineTest;

            // Only unsaved tests can be added. Names must be unique in the database.
            if (!test.ThrowIfNull("test").IsNew)
            {
                throw new ArgumentOutOfRangeException("test");
            }
            test.CheckConfigurationPermission();
            var dal = ServiceLocator.Default.GetInstance<DaVinciDatabase>().QualityManagementDal;
            var result = dal.RoutineTestEntityRepository.SelectByName(test.Name);
            var existingEntity = result.FirstOrDefault();
            if (existingEntity != null)
                throw new ArgumentOutOfRangeException("test", "A test with the given name already exists!");

            if (!IsRepeatabilityTestWithDosingAutomationConfigurable && test is RepeatabilityTestWithDosingAutomation)
            {
                throw new ArgumentOutOfRangeException("test", "RepeatabilityTestWithDosingAutomation not supported.");
            }

            // The test joins the list before it is saved.
            lock (_syncLock)
            {
                EnsureRoutineTests().Add(test);
            }
            test.Save(saveHistory: false);
            OnPropertyChanged("RoutineTests");
        }

        /// <summary>
        ///     Deletes the given <paramref name="test" />.
        /// </summary>
        /// <param name="test">The test to delete.</param>
        public void DeleteTest(BaseRoutineTest test)
        {
            // AllowDelete also covers null, new, executing and GWP-locked tests.
            if (!AllowDelete(test))
            {
                throw new InvalidOperationException("Test cannot be deleted.");
            }
            IList<BaseRoutineTest> routineTests;
            lock (_syncLock)
            {
                routineTests = EnsureRoutineTests();
                // Only the instance held in the list is accepted. It is removed from the list
                // before its database record is deleted.
                if (!routineTests.Contains(test))
                {
                    throw new ArgumentOutOfRangeException("test", "Old tests cannot be deleted! Use current instance!");
                }
                routineTests.Remove(test);
            }

            test.Delete();
            OnPropertyChanged("RoutineTests");
        }

        public BaseRoutineTest ReloadTest(BaseRoutineTest test)
        {
            return ReloadTest(test, ignorePermission: false);
        }

        private BaseRoutineTest ReloadTest(BaseRoutineTest test, bool ignorePermission)
        {
            BaseRoutineTest reloadedRoutineTest;
            IList<BaseRoutineTest> routineTests;
            BaseRoutineTest existingRoutineTest;

            test.ThrowIfNull("test");
            // Transient tests are not stored in the database and are returned unchanged.
            if (test.IsTransient)
            {
                return test;
            }
            if (test.IsNew)
            {
                throw new ArgumentOutOfRangeException("test", "A new test cannot be reloaded!");
            }
            if (!ignorePermission)
            {
                test.CheckConfigurationPermission();
            }
            // The running instance must not be replaced under its own execution.
            if (ReferenceEquals(test, ExecutingTest))
            {
                throw new ArgumentOutOfRangeException("test", "Executing test cannot be reloaded!");
            }
            lock (_syncLock)
            {
                routineTests = EnsureRoutineTests();
                reloadedRoutineTest = BaseRoutineTest.Load(test.TestId.Value);
                if (reloadedRoutineTest == null)
                {
                    throw new ArgumentOutOfRangeException("test", "The test does not belong to this service!");
                }
                // The list entry is found by TestId, not by reference, so a stale copy can also be
                // reloaded. SingleOrDefault throws if two entries share an id.
                existingRoutineTest =
                    routineTests.SingleOrDefault(testInList => testInList.TestId == test.TestId);
                if (existingRoutineTest != null)
                {
                    routineTests.Remove(existingRoutineTest);
                }
                routineTests.Add(reloadedRoutineTest);
            }
            OnPropertyChanged("RoutineTests");
            return reloadedRoutineTest;
        }

        /// <summary>
        ///     Returns a copy of the list of <see cref="BaseRoutineTest" />.
        /// </summary>
        public IEnumerable<BaseRoutineTest> RoutineTests
        {
            get
            {
                IEnumerable<BaseRoutineTest> result;
                lock (_syncLock)
                {
                    // return a copy of the private list, so changes on the collection
                    // do not modify the service state
                    result = EnsureRoutineTests().ToArray();
                }
                return result;
            }
        }

        /// <summary>
        ///     Gets the currently executing routine test or null if no test is currently executing.
        /// </summary>
        public BaseRoutineTest ExecutingTest
        {
            get
            {
                BaseRoutineTest routineTest;
                lock (_syncLock)
                {
                    routineTest = _executingTest;
                }
                return routineTest;
            }
            // The event is raised only on a real change, and outside the lock.
            private set
            {
                lock (_syncLock)
                {
                    if (ReferenceEquals(value, _executingTest)) return;
                    _executingTest = value;
                }
                OnPropertyChanged("ExecutingTest");
            }
        }

        /// <summary>
        ///     Imports and saves the tests in the given <paramref name="tests" />.
        /// </summary>
        /// <param name="tests">The routine tests to import.</param>
        public void ImportRoutineTests(IEnumerable<BaseRoutineTest> tests)
        {
            // While _isImporting is set, AllowDelete ignores the block state, so tests can be
            // replaced on a blocked instrument. The flag is cleared in finally even if the import
            // throws.
            try
            {
                lock (_syncLock)
                {
                    _isImporting = true;
                }
                // Every known test is deleted first, and then each imported test goes through
                // AddTest. Each imported test must therefore be new and have a unique name.
                Delete(RoutineTests);
                // The input is materialized once so it is not enumerated again.
                var transferList = tests as IList<BaseRoutineTest> ?? tests.ToList();
                Import(transferList);
            }
            finally
            {
                lock (_syncLock)
                {
                    _isImporting = false;
                }
            }
        }

        /// <summary>
        ///     Checks if the given routine test can be deleted.
        /// </summary>
        /// <param name="routineTest">The routine test to check.</param>
        /// <returns>True if the given routine test can be deleted, otherwise false.</returns>
        public bool AllowDelete(BaseRoutineTest routineTest)
        {
            bool canDeleteTest;
            lock (_syncLock)
            {
                // Deletion requires a saved test that is not executing and not GWP-locked, plus
                // configure permission. It also requires a clear block state, unless an import is
                // running.
                canDeleteTest = routineTest != null && !routineTest.IsNew && !ReferenceEquals(routineTest, ExecutingTest) &&
                                _application != null &&
                                (_application.BlockState == BlockState.Unblocked || _isImporting) &&
                                CanConfigureRoutineTest && !routineTest.IsGwpLocked;
            }
            return canDeleteTest;
        }

        /// <summary>
        ///     Indicates if the current user can configure routine tests.
        /// </summary>
        public bool CanConfigureRoutineTest
        {
            get
            {
                bool canConfigureRoutineTest;
                lock (_syncLock)
                {
                    canConfigureRoutineTest = _canConfigureRoutineTest;
                }
                return canConfigureRoutineTest;
            }
            // Change notification happens outside the lock, and only when the value differs.
            private set
            {
                lock (_syncLock)
                {
                    if (_canConfigureRoutineTest == value) return;
                    _canConfigureRoutineTest = value;
                }
                OnPropertyChanged("CanConfigureRoutineTest");
            }
        }

        /// <summary>
        ///     Indicates if the current user can execute routine tests.
        /// </summary>
        public bool CanExecuteRoutineTest
        {
            get
            {
                bool canExecuteRoutineTest;
                lock (_syncLock)
                {
                    canExecuteRoutineTest = _canExecuteRoutineTest;
                }
                return canExecuteRoutineTest;
            }
            private set
            {
                lock (_syncLock)
                {
                    if (_canExecuteRoutineTest == value) return;
                    _canExecuteRoutineTest = value;
                }
                OnPropertyChanged("CanExecuteRoutineTest");
            }
        }

        /// <summary>
        ///     Indicates if configuration of RepeatabilityTestWithDosingAutomation is available.
        /// </summary>
        public bool IsRepeatabilityTestWithDosingAutomationConfigurable
        {
            get
            {
                // Both the dosing feature flag and a mountable Q3 module are required.
                return FeatureFlags.IsDosingAvailable && IsQ3ModuleMountable;
            }
        }

        /// <summary>
        ///     Indicates if execution of RepeatabilityTestWithDosingAutomation is available.
        /// </summary>
        public bool IsRepeatabilityTestWithDosingAutomationExecutable
        {
            get
            {
                // A new execution support is created on every read to query the mounted dosing
                // module type.
                return IsRepeatabilityTestWithDosingAutomationConfigurable && _createRoutineTestExecutionSupport().DosingModuleType == DosingModuleType.Q3;
            }
        }

        /// <summary>
        ///     Indicates if execution of EccentricityTest is available.
        /// </summary>
        public bool IsEccentricityTestExecutable
        {
            get
            {
                // Eccentricity tests cannot run while a sample changer is available.
                return !IsSampleChangerAvailable;
            }
        }

        /// <summary>
        ///     Indicates if configuration of SensitivityTestWithBuiltInWeight is available.
        /// </summary>
        public bool IsSensitivityTestWithBuiltInWeightAvailable
        {
            get
            {
                if (!_loadcellSettings.TotalRange.IsValid) { return false; }
                var internalWeights = _loadcellSettings.GetInternalWeightsValue();
                if (!internalWeights.Unit.IsPhysicalUnit()) { return false; }
                // The internal weight must lie between one resolution step and the maximum range,
                // both converted between the definition unit and the weight's unit. If the
                // resolution cannot be converted, -0.1 is used, which always passes that lower
                // check. Example: resolution 0.0001, weight 200 and maximum 220 give true.
                var currentBalanceResolution = internalWeights.Unit.ConvertTo(_loadcellSettings.DefinitionUnit, _loadcellSettings.BalanceResolution, round: true) ?? -.1m;
                var maxRange = internalWeights.Unit.ConvertTo(_loadcellSettings.DefinitionUnit, _loadcellSettings.TotalRange.Range.Maximum);
                var internalWeightValue = Convert.ToDecimal(internalWeights.Weight);
                return currentBalanceResolution <= internalWeightValue && maxRange >= internalWeightValue;
            }
        }

        /// <summary>
        /// Aborts the running dosing automation test on head removal.
        /// </summary>
        public void AbortPowderDosingTestDueToHeadRemove()
        {
            // Like StopTest, this always runs on the business worker.
            if (!_businessWorker.CheckAccess())
            {
                _businessWorker.DoTask(AbortPowderDosingTestDueToHeadRemove);
                return;
            }

            PowderDosingTest powderDosingTest;

            lock (_syncLock)
            {
                powderDosingTest = _executingTest as PowderDosingTest;
            }

            if (powderDosingTest != null)
            {
                // IsAbortedDueToHeadRemove is set before Stop. A completed powder dosing test is
                // left alone.
                if (powderDosingTest.IsUncompleted())
                {
                    powderDosingTest.IsAbortedDueToHeadRemove = true;

                    powderDosingTest.Stop(stopDoneCallback =>
                    {
                        try
                        {
                            stopDoneCallback.RethrowException();
                        }
                        catch (SpectraException exception)
                        {
                            if (!(exception is SpectraOperationCanceledException))
                            {
                                Log.Warn("AbortPowderDosingTestDueToHeadRemove(). A spectra exception has occurred.", exception);
                            }
                        }
                    }
                    );
                }
            }
            else
            {
                // With no powder dosing test executing, only the first queued one is removed.
                var powderDosingTestQueued = QueuedTests.OfType<PowderDosingTest>().FirstOrDefault();

                if (powderDosingTestQueued != null)
                {
                    RemoveQueuedTest(powderDosingTestQueued);
                }
            }
        }

        /// <summary>
        ///     Queries the history for all tests with the given user id.
        /// </summary>
        /// <param name="userIds">The list of user ids.</param>
        /// <returns>The routine test data, associated with the given user id.</returns>
        private static IEnumerable<IRoutineTestData> FindByUserId(IEnumerable<string> userIds)
        {
            var dal = ServiceLocator.Default.GetInstance<DaVinciDatabase>().QualityManagementDal;
            var results = dal.RoutineTestHistoryRepository.SelectByUserNameList(userIds);

            // Materialized so the query runs once, here.
            return results.Select(e => (IRoutineTestData) new RoutineTestData(e)).ToList();
        }

        /// <summary>
        /// Queries the database for routine test history data with the given date range.
        /// </summary>
        /// <param name="minDate">The start of the date range.</param>
        /// <param name="maxDate">The end of the date range.</param>
        /// <returns>The routine test data, associated with the given test timestamp range.</returns>
        private static IEnumerable<IRoutineTestData> FindByTimestamp(DateTime? minDate, DateTime? maxDate)
        {
            // A missing start date means no lower bound, and a missing end date means now in local
            // time. Both are converted to UTC before querying.
            minDate = minDate ?? DateTime.MinValue;
            maxDate = maxDate ?? DateTime.Now;
            var dal = ServiceLocator.Default.GetInstance<DaVinciDatabase>().QualityManagementDal;
            var results = dal.RoutineTestHistoryRepository.SelectRangeByStartDate(minDate.Value.ToUniversalTime(), maxDate.Value.ToUniversalTime());

            return results.Select(e => (IRoutineTestData) new RoutineTestData(e)).ToList();
        }

        /// <summary>
        ///     Filters the routine test history for the given <paramref name="configuration" />.
        /// </summary>
        /// <param name="configuration">The configuration to filter the routine test history.</param>
        /// <returns>The filtered routine test history.</returns>
        /// <exception cref="NotImplementedException">
        ///     Thrown in case the given <paramref name="configuration" /> is not available.  This case should never occur.
        /// </exception>
        public IEnumerable<IRoutineTestData> FilterHistory(DataFilterConfiguration configuration)
        {
            switch (configuration.ThrowIfNull("configuration").FilterType)
            {
                case DataFilterConfigurationType.DateFilter:
                    return FindByTimestamp(configuration.MinDate, configuration.MaxDate);
                case DataFilterConfigurationType.UsersFilter:
                    return FindByUserId(configuration.UserNames);
                default:
                    // Filter types other than date and users throw.
                    throw new NotImplementedException(configuration.ToString());
            }
        }

        public IEnumerable<string> HistoryUserIds
        {
            get
            {
                var dal = ServiceLocator.Default.GetInstance<DaVinciDatabase>().QualityManagementDal;
                // Queried from the database on each read.
                return dal.RoutineTestHistoryRepository.SelectUserNames();
            }
        }

        #endregion


        #region Dispose Methods

        private bool _disposed;

        /// <summary>
        ///     Performs application-defined tasks associated with freeing, releasing, or
        ///     resetting unmanaged resources.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        ///     Disposes all unmanaged resources and optionally the managed resources.
        /// </summary>
        /// <param name="disposing">True to freeing managed resources.</param>
        protected virtual void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                // if the routine test class was not disposed before do it now
                if (disposing)
                {
                    lock (_syncLock)
                    {
                        // dispose all of the routine tests
                        if (_routineTests != null)
                        {
                            // Owned tests are disposed and the list is dropped. A later access
                            // would load it again.
                            _routineTests.DoForEach(test => test.Dispose());
                            _routineTests.Clear();
                            _routineTests = null;
                        }
                    }

                    // Clearing the executing test raises PropertyChanged.
                    ExecutingTest = null;
                    if (_permissionService != null)
                    {
                        _permissionService.CurrentPermissionsChanged -=
                            OnPermissionServiceOnCurrentPermissionsChanged;
                    }
                }
            }

            // Set on every call, so later calls do nothing.
            _disposed = true;
        }

        #endregion

        private void Delete(IEnumerable<BaseRoutineTest> tests)
        {
            DeleteTestsIfPresent(tests);
        }

        private void DeleteTestsIfPresent(IEnumerable<BaseRoutineTest> tests)
        {
            // Tests are matched by name, not by instance. Each match goes through DeleteTest, so
            // the first test that AllowDelete refuses throws and stops the loop.
            var testNamesToDelete = from test in tests.ToList() select test.Name;
            // RoutineTests returns a snapshot, so deleting while iterating does not alter the
            // collection being read.
            foreach (var test in RoutineTests.Where(test => testNamesToDelete.Contains(test.Name)).ToList())
            {
                DeleteTest(test);
            }
        }

        private void Import(IEnumerable<BaseRoutineTest> routineTests)
        {
            // AddTest runs one by one. A failure stops the import and leaves the tests added so
            // far in place.
            routineTests.DoForEach(AddTest);
        }

        /// <summary>
        /// Both permissions are re-read on every change. The setters raise events only for values
        /// that actually changed.
        /// </summary>
        private void OnPermissionServiceOnCurrentPermissionsChanged(object sender, EventArgs eventArgs)
        {
            CanConfigureRoutineTest =
                _permissionService.IsPermitted(Operation.ConfigureRoutineTests);
            CanExecuteRoutineTest =
                _permissionService.IsPermitted(Operation.ExecuteRoutineTests);
        }

        protected virtual void OnRoutineTestQueued(QueuedRoutineTestEventArgs e)
        {
            // The handler is copied to a local first, so a concurrent unsubscribe cannot make it
            // null between the check and the call.
            var handler = RoutineTestQueued;
            if (handler != null) handler(this, e);
        }

        protected virtual void OnQueuedRoutineTestRemoved(QueuedRoutineTestEventArgs e)
        {
            var handler = QueuedRoutineTestRemoved;
            if (handler != null) handler(this, e);
        }

        #region OnPropertyChanged

        protected void OnPropertyChanged(string propertyName)
        {
            var handler = PropertyChanged;
            if (handler != null) handler(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion
    }
}
