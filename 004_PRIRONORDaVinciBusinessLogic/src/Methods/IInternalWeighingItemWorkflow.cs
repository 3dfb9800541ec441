using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals;

namespace PRIRONOR.DaVinci.BusinessLogic.Methods
{
  // Provides the possibility to work internal with the weighing item workflow.
  internal interface IInternalWeighingItemWorkflow : IWeighingItemWorkflow, IWorkflowState
  {
    // Update the reference of the current weighing item. This function just replaces the internal reference without changing anything in the old weighing item or in the workflow!
    // Newly created weighing item in task will replace the old weighing item to keep memory consistent in case of SetItemTemplateAndRepeat
    // Good to know: You get a new task instance if you use ContinueTask.
    // weighingItem: new weighing item.
    void UpdateCurrentItem(IWeighingItem weighingItem);
  }
}
