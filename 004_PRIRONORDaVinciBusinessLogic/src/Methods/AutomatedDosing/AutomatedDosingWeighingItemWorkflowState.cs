using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals.SampleChanger;
using PRIRONOR.DaVinci.BusinessLogic.Methods.GeneralWeighing;

namespace PRIRONOR.DaVinci.BusinessLogic.Methods.AutomatedDosing
{
  /// <summary>
  /// Provides the states of the AutomatedDosingWeighingItemWorkflow.
  /// </summary>
  // Abstract states: NotReady, NotStarted, Started
  public enum AutomatedDosingWeighingItemWorkflowState
  {
    // workflow isn't ready
    NotReady,

    // workflow is ready but not started
    NotStarted,

    // workflow is started
    Started
  }
}
