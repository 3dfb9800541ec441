using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals;

namespace PRIRONOR.DaVinci.BusinessLogic.Methods
{
  // Defines a method that gets called when a method gets deleted and the deletion must be prepared.
  // methodToDelete: The method to delete.
  // Returns: The methods which has been changed.
  public delegate IWeighingMethod[] PrepareDeletionOfMethodCallback(IWeighingMethod methodToDelete);
}
