using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals;

namespace PRIRONOR.DaVinci.BusinessLogic.Methods
{
  // Defines a method that gets called when the usage of a method must be evaluated.
  // methodToBeEvaluated: The method whose usage is evaluated.
  // considerMethodGroup: Indicates whether the method group is taken into account.
  // Returns: The usage of the method.
  public delegate WeighingMethodUsage EvaluateMethodUsageCallback(IWeighingMethod methodToBeEvaluated, bool considerMethodGroup);
}
