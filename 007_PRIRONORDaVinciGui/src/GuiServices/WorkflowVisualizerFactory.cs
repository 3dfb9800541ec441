namespace PRIRONOR.DaVinci.Gui.GuiServices {
    using System;
    using PRIRONOR.DaVinci.Base.Localization;
    using PRIRONOR.DaVinci.Base.Threading;
    using PRIRONOR.DaVinci.BusinessLogic.Application;
    using PRIRONOR.DaVinci.BusinessLogic.Methods;
    using PRIRONOR.DaVinci.BusinessLogic.Methods.DensityDetermination;
    using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals.Dosing;
    using PRIRONOR.DaVinci.BusinessLogic.Methods.Solution;
    using PRIRONOR.DaVinci.BusinessLogic.Methods.Titration;
    using PRIRONOR.DaVinci.BusinessLogic.UserManagement;
    using PRIRONOR.DaVinci.Gui.GuiServices.Rfid;
    using PRIRONOR.Spectra.BaseFramework.Threading;
    using PRIRONOR.Spectra.GuiFramework.Navigation;

    /// <summary>
    /// Builds the visualizers for an item workflow according to its kind: solution, dosing,
    /// titration or density determination. Plain weighing workflows need none, so null is
    /// returned for them.
    /// </summary>
    public class WorkflowVisualizerFactory : IWorkflowVisualizerFactory {
        private readonly IAccessRfidTagGuiService _accessRfidTagGuiService;
        private readonly ISyncWorker _guiWorker;
        private readonly IWeighingTaskApplicationFacade _weighingTaskApplicationFacade;
        private readonly IPermissionService _permissionService;
        private readonly IStatusBarService _statusBarService;
        private readonly IMessageBoxGuiService _messageBoxGuiService;
        private readonly ITimerFactory _timerFactory;
        private readonly INavigationRoot _navigationRoot;
        private readonly ILocalization _localization;
        private readonly IDosingProcessFailureVisualizer _dosingProcessFailureVisualizer;
        private readonly IDaVinciApplication _daVinciApplication;

        public WorkflowVisualizerFactory(
            IAccessRfidTagGuiService accessRfidTagGuiService,
            ISyncWorker guiWorker,
            IWeighingTaskApplicationFacade weighingTaskApplicationFacade,
            IPermissionService permissionService,
            IStatusBarService statusBarService,
            IMessageBoxGuiService messageBoxGuiService,
            ITimerFactory timerFactory,
            INavigationRoot navigationRoot,
            ILocalization localization,
            IDosingProcessFailureVisualizer dosingProcessFailureVisualizer,
            IDaVinciApplication daVinciApplication) {
            _accessRfidTagGuiService = accessRfidTagGuiService;
            _guiWorker = guiWorker;
            _weighingTaskApplicationFacade = weighingTaskApplicationFacade;
            _permissionService = permissionService;
            _statusBarService = statusBarService;
            _messageBoxGuiService = messageBoxGuiService;
            _timerFactory = timerFactory;
            _navigationRoot = navigationRoot;
            _localization = localization;
            _dosingProcessFailureVisualizer = dosingProcessFailureVisualizer;
            _daVinciApplication = daVinciApplication;
        }

        public IDisposable CreateWeighingItemWorkflowVisualizer(IWeighingItemWorkflow weighingItemWorkflow) {
            var dosingWorkflow = weighingItemWorkflow as IDosingWeighingItemWorkflow;
            return dosingWorkflow != null
                ? new DosingWeighingItemWorkflowVisualizer(_guiWorker, _navigationRoot, dosingWorkflow)
                : null;
        }

        public IWeighingItemWorkflowStateVisualizer CreateItemWorkflowStateVisualizer(IWeighingItemWorkflow weighingItemWorkflow) {
            var solutionWorkflow = weighingItemWorkflow as ISolutionWeighingItemWorkflow;
            if (solutionWorkflow != null) {
                return new SolutionWeighingItemWorkflowStateVisualizer(solutionWorkflow, _guiWorker, _weighingTaskApplicationFacade, _statusBarService,
                    _messageBoxGuiService, _timerFactory, _localization, _dosingProcessFailureVisualizer, _daVinciApplication);
            }

            var dosingWorkflow = weighingItemWorkflow as IDosingWeighingItemWorkflow;
            if (dosingWorkflow != null) {
                return new DosingWeighingItemWorkflowStateVisualizer(dosingWorkflow, _guiWorker, _weighingTaskApplicationFacade, _statusBarService,
                    _messageBoxGuiService, _timerFactory, _localization, _dosingProcessFailureVisualizer, _daVinciApplication);
            }

            var titrationWorkflow = weighingItemWorkflow as ITitrationWeighingItemWorkflow;
            if (titrationWorkflow != null) {
                return new TitrationWeighingItemWorkflowStateVisualizer(titrationWorkflow, _accessRfidTagGuiService, _guiWorker, _permissionService,
                    _statusBarService, _messageBoxGuiService);
            }

            var densityWorkflow = weighingItemWorkflow as IDensityDeterminationWeighingItemWorkflow;
            if (densityWorkflow != null) {
                return new DensityDeterminationWeighingItemWorkflowStateVisualizer(densityWorkflow, _guiWorker, _statusBarService,
                    _messageBoxGuiService, _localization);
            }

            return null;
        }
    }
}
