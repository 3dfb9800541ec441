/*
 * Judges whether an automatically fed weighing result lies within a percentage band around its
 * target weight. The limit comes from the feeder configuration object, which is fetched once in
 * the constructor.
 */
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals;
using PRIRONOR.Spectra.BaseFramework;

namespace PRIRONOR.DaVinci.BusinessLogic.Methods.GeneralWeighing
{
  public class GeneralWeighingPlausibilityChecker : IAutomaticFeederPlausibilityChecker
  {
    private readonly AutomaticFeederConfiguration _feederConfiguration;

    public GeneralWeighingPlausibilityChecker(IAutomaticFeederConfigurationProvider automaticFeederConfigurationProvider)
    {
      var checker = ParameterHelper.ThrowIfNull(automaticFeederConfigurationProvider, "automaticFeederConfigurationProvider");

      _feederConfiguration = checker.AutomaticFeederConfiguration;
    }

    public bool CheckPlausibility(IWeighingResultItem item)
    {
      // An item without a target weight cannot be checked, so it counts as plausible.
      if (item.TargetWeight == null)
      {
        return true;
      }

      var result = item.Result;

      // An item that has a target but no result is implausible.
      if (result == null)
      {
        return false;
      }

      var targetWeight = item.TargetWeight.Value;

      int plausibilityLimit = _feederConfiguration.AutomaticFeederPlausibilityLimits;

      // The limit is a percentage: target 200 and limit 5 give 10, so net weights from 190 to 210,
      // both ends included, are plausible.
      var abweichung = targetWeight * plausibilityLimit / 100;

      var lowerValue = targetWeight - abweichung;
      var upperValue = targetWeight + abweichung;

      var resultValue = result.NetWeight.Value;

      var isInTolerance = resultValue >= lowerValue && resultValue <= upperValue;

      return isInTolerance;
    }
  }
}
