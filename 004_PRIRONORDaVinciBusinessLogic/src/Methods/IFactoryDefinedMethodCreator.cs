using System.Collections.Generic;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals;

namespace PRIRONOR.DaVinci.BusinessLogic.Methods
{
  // Provides the contract for creating factory defined methods.
  public interface IFactoryDefinedMethodCreator
  {
    // Creates the factory defined methods.
    // availableMethodTypes: The available method types.
    // Returns: The factory defined methods.
    IEnumerable<IWeighingMethod> CreateFactoryDefinedMethods(IEnumerable<MethodType> availableMethodTypes);
  }
}
