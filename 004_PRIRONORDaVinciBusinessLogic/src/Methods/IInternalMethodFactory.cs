using System.Collections.Generic;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals;
using PRIRONOR.DaVinci.Database;

namespace PRIRONOR.DaVinci.BusinessLogic.Methods
{
  // Defines a method factory which is responsible for instantiating methods.
  internal interface IInternalMethodFactory : IMethodFactory
  {
    // Creates a method for the specifid entity.
    // entity: The method entity.
    // templates: the templates of the method type. Only needed for this specific method types.
    // Returns: The method.
    IWeighingMethod CreateMethodFromEntity(MethodEntity entity, IEnumerable<ItemTemplateEntity> templates);
  }
}
