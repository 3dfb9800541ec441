using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals;

namespace PRIRONOR.DaVinci.BusinessLogic.Methods.Sqc
{
    /// <summary>
    /// Interface of SQC task plausibility checker factory.
    /// </summary>
    public interface ISqcWeighingTaskPlausibilityCheckerFactory : IWeighingTaskPlausibilityCheckerFactory
    {        
        /// <summary>
        /// Creates a checker that validates the automatic feeder settings against the given item
        /// template.
        /// </summary>
        IAutomaticFeederPlausibilityChecker CreatePlausibilityCheckerForAutomaticFeeder(
            ISqcWeighingItemTemplate itemTemplate);
    }
}
