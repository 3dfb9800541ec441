/*
 * Treats the raw net weight as the deviation for eccentricity weight test steps.
 */
namespace PRIRONOR.DaVinci.BusinessLogic.QualityManagement.RoutineTest
{
  public class EccentricityWeightTestStep : WeightTestStep
  {

    protected override decimal? CalculateWeightDeviation(RoutineTestStepData data)
    {
      return data.NetWeightValue;
    }

  }
}
