using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals;

namespace PRIRONOR.DaVinci.BusinessLogic.Methods
{
  // Defines a method that gets called if the updated method version must be established.
  // newMethod: The new weighing method.
  public delegate void SwitchCurrentTaskToNewMethodVersionCallback(IWeighingMethod newMethod);
}
