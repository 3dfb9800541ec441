/*
 * Lets LabX requests start routine tests and adjustments and cancel running operations through the
 * GUI services. Each start call checks its arguments on the caller's thread. When the caller is
 * not on the GUI worker, the call re-queues itself on that worker, so the GUI service is only
 * invoked where CheckAccess succeeds. Each start callback is wrapped in a lambda that passes the
 * success flag on unchanged, and cancellation is handed to the operation controller.
 */
using PRIRONOR.DaVinci.Base.Ioc;
using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.DaVinci.BusinessLogic.MtRpc.LabX;
using PRIRONOR.DaVinci.BusinessLogic.OperationController;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.RoutineTest;
using PRIRONOR.DaVinci.Database;
using PRIRONOR.Spectra.GuiFramework.Navigation;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Threading;

namespace PRIRONOR.DaVinci.Gui
{
    public class LabXGuiOperationService : ILabXGuiOperationService
    {
        private readonly IWorker _worker;
        private readonly IRoutineTestGuiService _routineTestGuiService;
        private readonly IOperationController _operationController;
        private readonly IAdjustmentGuiService _adjustmentGuiService;

        public LabXGuiOperationService(IOperationController operationController, IRoutineTestGuiService routineTestGuiService, IAdjustmentGuiService adjustmentGuiService)
        {
            // The worker is resolved from the service locator under the name GuiWorker, not
            // injected like the other dependencies.
            _worker = ServiceLocator.Default.GetInstance<ISyncWorker>("GuiWorker");
            _operationController = ParameterHelper.ThrowIfNull(operationController, "operationController");
            _routineTestGuiService = ParameterHelper.ThrowIfNull(routineTestGuiService, "routineTestGuiService");
            _adjustmentGuiService = ParameterHelper.ThrowIfNull(adjustmentGuiService, "adjustmentGuiService");
        }

        public void StartRoutineTest(BaseRoutineTest test, RoutineTestTrigger trigger, bool suppressTestCompletionDialog, RoutineTestStartedCallback startedCallback)
        {
            ParameterHelper.ThrowIfNull(test, "test");
            ParameterHelper.ThrowIfNull(startedCallback, "startedCallback");

            // Marshaling re-enters this same method on the worker, where CheckAccess returns true
            // and the test is started, so the null checks above run a second time there.
            if (_worker.CheckAccess() == false)
            {
                _worker.DoTask(() => StartRoutineTest(test, trigger, suppressTestCompletionDialog, startedCallback));
                return;
            }

            _routineTestGuiService.StartTest(
                test,
                trigger,
                suppressTestCompletionDialog,
                (success) => startedCallback(success));
        }

		public void StartAdjustment(AdjustmentTrigger trigger, bool enforceAdjustment, bool showResult, bool autoFinish, AdjustmentStartedCallback startedCallback)
		{
			// Only the callback is null-checked before the call is marshaled; the trigger and the
			// flags are passed through as they are.
			ParameterHelper.ThrowIfNull(startedCallback, "startedCallback");

			if (_worker.CheckAccess() == false)
			{
				_worker.DoTask(() => StartAdjustment(trigger, enforceAdjustment, showResult, autoFinish, startedCallback));
				return;
			}

			_adjustmentGuiService.Start(
				trigger,
				enforceAdjustment,
				showResult,
				autoFinish,
				(success) => startedCallback(success));
		}

        /// <summary>
        /// This method does not wait for all operation to be finished. It only tells that all operations have been canceled.
        /// </summary>
        public void CancelAll(CanceledCallback canceledCallback)
        {
            // Every call requests forced cancellation; this service offers no non-forced path.
            _operationController.Cancel(
                        (result) =>
                        {
                            // The callback fires only for Executed; any other result
                            // leaves the caller uncalled.
                            if (result == RequestState.Executed)
                            {
                                canceledCallback();
                            }
                        },
						forceCancel: true);
        }
    }
}
