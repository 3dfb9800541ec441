using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals;

namespace PRIRONOR.DaVinci.BusinessLogic.Methods
{
  // Defines a method that gets called when the methods of the tasks get requested.
  // Returns: The methods of the tasks.
  public delegate IWeighingMethod[] RetrieveMethodsOfTasksCallback();
}
