/*
 * Checks whether a weighing result item passes the automatic feeder plausibility test.
 */
namespace PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals
{
    public interface IAutomaticFeederPlausibilityChecker
    {
        bool CheckPlausibility(IWeighingResultItem item);  
    }
}
