namespace PRIRONOR.DaVinci.Gui.GuiServices
{
  using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals.Dosing;

  public partial class WeighingItemWorkflowGuiService
  {
    /// <summary>
    ///   Replaces the visualizers for the current item workflow: the old ones are released, new
    ///   ones are created when a workflow is set. A dosing workflow additionally gets a process
    ///   state visualizer whose cancel button cancels the item workflow and whose static charge
    ///   answers go to the workflow's dosing process state provider.
    /// </summary>
    private void UpdateVisualizers()
    {
      ReleaseVisualizers();

      var workflow = _currentItemWorkflow;
      if (workflow == null)
      {
        return;
      }

      _currentWorkflowStateVisualizer = _weighingItemWorkflowVisualizerFactory.CreateItemWorkflowStateVisualizer(workflow);
      if (_currentWorkflowStateVisualizer != null)
      {
        _currentWorkflowStateVisualizer.RefreshRequired += OnWorkflowStateVisualizerRefreshRequired;
      }

      _weighingItemWorkflowVisualizer = _weighingItemWorkflowVisualizerFactory.CreateWeighingItemWorkflowVisualizer(workflow);

      var dosingWorkflow = workflow as IDosingWeighingItemWorkflow;
      if (dosingWorkflow != null && dosingWorkflow.DosingProcessStateProvider != null)
      {
        var provider = dosingWorkflow.DosingProcessStateProvider;
        _processStateVisualizer = _processStateVisualizerFactory.Create(
          provider,
          workflow.CancelAsync,
          provider.ContinueDosingProcessWithDetectedStaticCharge,
          provider.CancelDosingProcessAfterStaticChargeDetected);
      }
    }
  }
}
