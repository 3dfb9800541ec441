using System.Diagnostics.CodeAnalysis;

namespace PRIRONOR.DaVinci.BusinessLogic.Methods
{
  // Provides functionality to get workflow states.
  public interface IWorkflowState<TState>: IWorkflowState
  {
    // Gets the state value.
    // Returns: The value of the state.
    [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate")]
    TState GetState();
  }
}
