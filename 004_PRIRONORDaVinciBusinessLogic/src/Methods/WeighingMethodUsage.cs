namespace PRIRONOR.DaVinci.BusinessLogic.Methods
{
  // The usages of a weighing method.
  public enum WeighingMethodUsage
  {
    // Method is not used by any task.
    NotUsedByAnyTask,
    // Method is used by a paused task.
    UsedByAPausedTask,
    // Method is used by the current task.
    UsedByTheCurrentTask
  }
}
