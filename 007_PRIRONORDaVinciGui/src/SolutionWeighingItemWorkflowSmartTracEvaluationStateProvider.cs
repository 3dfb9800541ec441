/*
 * Decides whether the dosing evaluation is shown while a solution weighing item is processed. For
 * a manually weighed solute, it shows the evaluation only in two late workflow states; otherwise
 * it uses the base dosing-process rule. The constructor subscribes to the workflow's state
 * changes. Each change is moved onto the GUI worker before visibility is recomputed, and disposal
 * unsubscribes.
 */
namespace PRIRONOR.DaVinci.Gui
{
    using System;
    using PRIRONOR.DaVinci.Base.Helpers;
    using PRIRONOR.DaVinci.Base.Threading;
    using PRIRONOR.DaVinci.BusinessLogic.Methods.Solution;
    using PRIRONOR.Spectra.BaseFramework;
    using PRIRONOR.Spectra.BaseFramework.Threading;

    public class SolutionWeighingItemWorkflowSmartTracEvaluationStateProvider : DosingProcessSmartTracEvaluationStateProvider
    {
        private readonly ISolutionWeighingItemWorkflow _solutionWeighingItemWorkflow;

        public SolutionWeighingItemWorkflowSmartTracEvaluationStateProvider(IWeightInputViewModel weightInputViewModel, ISolutionWeighingItemWorkflow solutionWeighingItemWorkflow,
            IWorker guiWorker)
            : base(weightInputViewModel, solutionWeighingItemWorkflow.WhenNotNull(x => x.DosingProcessStateProvider), guiWorker)
        {
            _solutionWeighingItemWorkflow = solutionWeighingItemWorkflow.ThrowIfNull("solutionWorkflow");
            _solutionWeighingItemWorkflow.StateChanged += OnSolutionWeighingItemWorkflowStateChanged;

            // Sets the initial visibility so it is correct before any state change arrives.
            UpdateIsEvaluationVisible();
        }

        protected override bool? DetermineIsEvaluationVisible()
        {
            // Holds the service lock while reading the workflow's part, manual flag and state
            // together.
            using (new LockScope(ServiceLock.Instance))
            {
                if (_solutionWeighingItemWorkflow.SolutionPart == SolutionPart.Solute && _solutionWeighingItemWorkflow.IsManualSolute)
                {
                    SolutionWeighingItemWorkflowState state = _solutionWeighingItemWorkflow.State;

                    return state == SolutionWeighingItemWorkflowState.WeighingItemCommonOutputSaved || state == SolutionWeighingItemWorkflowState.FinalizingByMovingBalanceToPosition;
                }
                else
                {
                    return base.DetermineIsEvaluationVisible();
                }
            }
        }

        private void OnSolutionWeighingItemWorkflowStateChanged(object sender, EventArgs e)
        {
            // State changes may be raised on another thread, so the handler re-posts itself to the
            // GUI worker, where the else branch then runs.
            if (!GuiWorker.CheckAccess())
            {
                GuiWorker.DoTask(() => OnSolutionWeighingItemWorkflowStateChanged(sender, e));
            }
            else
            {
                UpdateIsEvaluationVisible();
            }
        }

        protected override void DisposeManagedResources()
        {
            // Unsubscribes before base disposal so the workflow stops calling into this disposed
            // provider.
            _solutionWeighingItemWorkflow.StateChanged -= OnSolutionWeighingItemWorkflowStateChanged;
            base.DisposeManagedResources();
        }
    }
}
