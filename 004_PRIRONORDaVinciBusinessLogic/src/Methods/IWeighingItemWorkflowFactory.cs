using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals.SampleChanger;
using PRIRONOR.DaVinci.BusinessLogic.Weighing;

namespace PRIRONOR.DaVinci.BusinessLogic.Methods
{
  /// <summary>
  /// Provides the functionality to create weighing item workflow.
  /// </summary>
  internal interface IWeighingItemWorkflowFactory
  {
    /// <summary>
    /// Creates a new weighing item workflow.
    /// </summary>
    /// <param name="task">The task for the new workflow.</param>
    /// <param name="itemChangeFinishedHandler">The handler to handle when an item change was finished</param>
    /// <param name="isFirstTaskAfterStartup">flag if the StartTask() was used or the ContinueTask()</param>
    /// <returns>Specialized weighing item workflow depending on the method of the task.</returns>
    IInternalWeighingItemWorkflow CreateNewWeighingItemWorkflowIfRequired(IWeighingTask task, IItemChangeFinishedHandler itemChangeFinishedHandler, bool isFirstTaskAfterStartup);
  }
}
