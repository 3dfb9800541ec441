using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals;

namespace PRIRONOR.DaVinci.BusinessLogic.Methods
{
  // Provides the functionality to create weighing methods.
  internal interface IWeighingTaskProcessFactory
  {
    // Creates a new weighing method.
    // weighingTaskProcessType: The type of weighing task process.
    // weighingTask: Weighing task from which the process gets started.
    // Returns: Specialized weighing task process depending on the method type.
    IWeighingTaskProcess CreateWeighingTaskProcess(WeighingTaskProcessType weighingTaskProcessType, IWeighingTask relatedWeighingTask);
  }
}
