using System;
using log4net;
using PRIRONOR.DaVinci.Base.Ioc;
using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.DaVinci.BusinessLogic.Loadcell;
using PRIRONOR.DaVinci.BusinessLogic.Methods;
using PRIRONOR.DaVinci.BusinessLogic.OperationController;
using PRIRONOR.DaVinci.Database;
using PRIRONOR.DaVinci.Devices.Loadcell;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Exceptions;
using AsyncCallback = PRIRONOR.DaVinci.Base.Threading.AsyncCallback;

namespace PRIRONOR.DaVinci.BusinessLogic.QualityManagement.RoutineTest
{
    /// <summary>
    /// The operation a routine test runs as under the operation controller: it holds the weighing task while the test runs.
    /// </summary>
    public class RoutineTestOperation : IRoutineTestOperation
    {
        private static readonly ILog Logger = LogManager.GetLogger(typeof(RoutineTestOperation));

        private readonly BaseRoutineTest _routineTest;
        private readonly RoutineTestTrigger _trigger;
        private readonly CancelRoutineTestHandler _cancelRoutineTestHandler;
        private readonly IRoutineTestService _routineTestService;
        private readonly IWeighingTaskApplicationFacade _weighingTaskApplicationFacade;
        private Guid _suspendId;
        private AdjustmentAndRoutineTestEnvironment _environment;

        public RoutineTestOperation(BaseRoutineTest routineTest, RoutineTestTrigger trigger, CancelRoutineTestHandler cancelRoutineTestHandler,
            IRoutineTestService routineTestService, IWeighingTaskApplicationFacade weighingTaskApplicationFacade)
        {
            _routineTest = routineTest.ThrowIfNull("routineTest");
            _trigger = trigger;
            _cancelRoutineTestHandler = cancelRoutineTestHandler.ThrowIfNull("cancelRoutineTestHandler");
            _routineTestService = routineTestService.ThrowIfNull("routineTestService");
            _weighingTaskApplicationFacade = weighingTaskApplicationFacade.ThrowIfNull("weighingTaskApplicationFacade");
        }

        public event EventHandler<EventArgs> Finished;

        /// <summary>
        /// Suspends the weighing task, prepares the test's environment and starts the test; if either
        /// fails, the environment is restored, the task is resumed and the operation ends without starting.
        /// </summary>
        public void Start(OperationStartCallback startCallback)
        {
            Logger.Debug("Start operation.");
            startCallback.ThrowIfNull("startCallback");

            if (!SuspendTaskExecution())
            {
                OnFinished();
                startCallback(false);
                return;
            }

            _environment = AdjustmentAndRoutineTestEnvironment.Prepare(ServiceLocator.Default.GetInstance<ILoadcell>(),
                ServiceLocator.Default.GetInstance<ILoadcellSettings>(), ServiceLocator.Default.GetInstance<IAutomaticWeighingService>(),
                ServiceLocator.Default.GetInstance<IDaVinciWeighingService>(), ServiceLocator.Default.GetInstance<IToleranceProfileService>(), Logger);
            if (!_routineTestService.StartTest(_routineTest, _trigger))
            {
                _environment.Restore();
                ResumeTaskExecution();
                OnFinished();
                startCallback(false);
                return;
            }

            startCallback(true);
        }

        /// <summary>
        /// The running test decides through the cancel handler how to stop; no stop action means it
        /// refuses to be cancelled.
        /// </summary>
        public void Cancel(OperationCancelCallback cancelCallback, bool forceCancel)
        {
            Logger.Debug("Cancel operation.");
            _cancelRoutineTestHandler(forceCancel, stopAction =>
            {
                if (stopAction.HasValue)
                {
                    Stop(stopAction.Value, result =>
                    {
                        // The operation ends whatever the outcome of the stop; a stop that did not
                        // complete is only logged.
                        try
                        {
                            result.RethrowException();
                        }
                        catch (SpectraException exception)
                        {
                            Logger.Warn("Routine test stop did not complete.", exception);
                        }

                        if (cancelCallback != null)
                        {
                            cancelCallback(true, true);
                        }
                    });
                }
                else if (cancelCallback != null)
                {
                    cancelCallback(false, false);
                }
            });
        }

        /// <summary>
        /// Stops the test with <paramref name="stopAction"/>; once the service has stopped it the
        /// environment is restored, the weighing task is resumed and the operation ends.
        /// </summary>
        public void Stop(RoutineTestStopAction stopAction, AsyncCallback onStopCallback)
        {
            Logger.Debug("Stop operation.");
            _routineTestService.StopTest(stopAction, result =>
            {
                using (result)
                {
                    _environment.Restore();
                    ResumeTaskExecution();
                    OnFinished();
                    result.NotifyInherit(onStopCallback ?? (stopResult => { }));
                }
            });
        }

        private bool SuspendTaskExecution()
        {
            using (new LockScope(ServiceLock.Instance))
            {
                if (!_weighingTaskApplicationFacade.TrySuspendExecution(out _suspendId))
                {
                    Logger.Warn("Could not suspend task execution.");
                    return false;
                }

                return true;
            }
        }

        private void ResumeTaskExecution()
        {
            using (new LockScope(ServiceLock.Instance))
            {
                if (_suspendId != Guid.Empty)
                {
                    _weighingTaskApplicationFacade.ResumeExecution(_suspendId);
                    _suspendId = Guid.Empty;
                }
            }
        }

        private void OnFinished()
        {
            var handler = Finished;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }
    }
}
