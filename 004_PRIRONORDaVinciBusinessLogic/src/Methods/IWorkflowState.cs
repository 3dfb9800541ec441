using System;

namespace PRIRONOR.DaVinci.BusinessLogic.Methods
{
  // Provides functionality to get workflow states.
  public interface IWorkflowState
  {
    // Defines an event that is raised when state property is changed.
    event EventHandler StateChanged;

    // Gets the state value.
    // type: the type of state e.g. WeighingItemWorkflowState
    // Returns: The value of the state.
    object GetState(Type type);
  }
}
