/*
 * Builds plausibility checkers: the automatic-feeder checker is bound to one given template, while
 * the weighing-task checker holds none.
 */
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals;

namespace PRIRONOR.DaVinci.BusinessLogic.Methods.Sqc
{
    public class SqcWeighingPlausibilityCheckerFactory : ISqcWeighingTaskPlausibilityCheckerFactory, IWeighingTaskPlausibilityCheckerFactory
    {
        public IAutomaticFeederPlausibilityChecker CreatePlausibilityCheckerForAutomaticFeeder(ISqcWeighingItemTemplate itemTemplate)
        {
            return new SqcWeighingPlausibilityChecker(itemTemplate);
        }

        /// <summary>
        /// The checker returned here relies on each item's own template.
        /// </summary>
        public IWeighingTaskPlausibilityChecker CreatePlausibilityCheckerForWeighingTask()
        {
            return new SqcWeighingPlausibilityChecker();
        }
    }
}
