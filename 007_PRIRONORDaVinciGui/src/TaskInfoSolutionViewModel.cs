/*
 * Solution weighing task info panel that shows the dosing head status only in certain workflow
 * states. Each time the base class recomputes the dosing head flags, this type first sets
 * IsInfoVisible from the state of the current item workflow or, if that is not a solution item
 * workflow, the sample changer workflow.
 */
namespace PRIRONOR.DaVinci.Gui
{
    using PRIRONOR.DaVinci.Base.Threading;
    using PRIRONOR.DaVinci.BusinessLogic.Methods;
    using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals.SampleChanger;
    using PRIRONOR.DaVinci.BusinessLogic.Methods.Solution;
    using PRIRONOR.DaVinci.Gui.GuiServices.Dosing;
    using PRIRONOR.Spectra.BaseFramework.Threading;
    using PRIRONOR.Spectra.XamlBridge.Framework.Base;
    using PRIRONOR.Spectra.XamlBridge.Framework.Mvvm;

    public class TaskInfoSolutionViewModel : TaskInfoDosingViewModel
    {
        private static readonly ITypeDescriptor<TaskInfoSolutionViewModel> TypeDescriptor;

        static TaskInfoSolutionViewModel()
        {
            TypeDescriptor = GetTypeDescriptor<TaskInfoSolutionViewModel>();
            MapProperties(TypeDescriptor);
        }

        public TaskInfoSolutionViewModel(IWorker guiWorker, IMessageBoxGuiService messageBoxGuiService, IWeighingTaskApplicationFacade weighingTaskApplicationFacade, IManageDosingHeadDataGuiService manageDosingHeadDataGuiService)
            : base(guiWorker, messageBoxGuiService, weighingTaskApplicationFacade, manageDosingHeadDataGuiService, TypeDescriptor)
        {
        }

        /// <summary>
        /// Runs on every provider or status change handled by the base class, including during base
        /// construction. Visibility is decided under ServiceLock, before the dosing head flags are
        /// set.
        /// </summary>
        protected override void UpdateProperties()
        {
            using (new LockScope(ServiceLock.Instance))
            {
                DecideIfInfoIsVisible();
                base.UpdateProperties();
            }
        }

        /// <summary>
        /// A current solution item workflow hides the panel in Idle and DosingCompleted. Otherwise,
        /// a solution sample changer workflow hides it only while target data is being entered.
        /// With neither workflow, IsInfoVisible keeps its last value, which starts as false.
        /// </summary>
        private void DecideIfInfoIsVisible()
        {
            var solutionWeighingItemWorkflow = WeighingTaskApplicationFacade.CurrentItemWorkflow as ISolutionWeighingItemWorkflow;
            if (solutionWeighingItemWorkflow != null)
            {
                IsInfoVisible = solutionWeighingItemWorkflow.State != SolutionWeighingItemWorkflowState.Idle && solutionWeighingItemWorkflow.State != SolutionWeighingItemWorkflowState.DosingCompleted;
            }
            else
            {
                var solutionWorkflow = WeighingTaskApplicationFacade.CurrentSampleChangerWorkflow as ISampleChangerWorkflow<SolutionWorkflowState>;
                if (solutionWorkflow != null)
                {
                    IsInfoVisible = solutionWorkflow.WorkflowState.WorkflowState != SolutionWorkflowState.EnteringTargetData;
                }
            }
        }
    }
}
