using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals;
using PRIRONOR.DaVinci.Database;

namespace PRIRONOR.DaVinci.BusinessLogic.Methods
{
  // Defines a method factory which is responsible for instantiating weighing tasks.
  internal interface ITaskFactory
  {
    // Creates a new weighing task for the specified weighing method.
    // weighingMethod: Method to work with.
    // Returns: A new weighing task.
    IInternalWeighingTask CreateTask(IInternalWeighingMethod weighingMethod, IItemChangeFinishedHandler itemChangeFinishedHandler);

    // Creates a new weighing task from the specified task entity.
    // weighingMethod: Method to work with.
    // taskEntity: Database entity to reproduce the task.
    // Returns: A new weighing task.
    IInternalWeighingTask CreateTaskFromEntity(IInternalWeighingMethod weighingMethod, TaskEntity taskEntity, IItemChangeFinishedHandler itemChangeFinishedHandler);
  }
}
