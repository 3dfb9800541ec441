/*
 * A factory that creates a new GeneralWeighingPlausibilityChecker on each call and passes the
 * configuration provider through unchanged.
 */
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals;

namespace PRIRONOR.DaVinci.BusinessLogic.Methods.GeneralWeighing
{
  public class GeneralWeighingPlausibilityCheckerFactory : IGeneralWeighingPlausibilityCheckerFactory
  {
    public IAutomaticFeederPlausibilityChecker Create(IAutomaticFeederConfigurationProvider configurationProvider)
    {
      return new GeneralWeighingPlausibilityChecker(configurationProvider);
    }
  }
}
