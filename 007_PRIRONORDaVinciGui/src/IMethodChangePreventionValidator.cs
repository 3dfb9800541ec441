using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals.Statistics;

namespace PRIRONOR.DaVinci.Gui
{
    /// <summary>
    /// Defines validation methods for validating if a method has processed samples and therefore
    /// prevents changes in method.
    /// </summary>
    public interface IMethodChangePreventionValidator
    {
        /// <summary>
        /// Checks if there is any sample data for given identifier and inform user if no
        /// changes in the method are possible.
        /// </summary>
        bool CheckAndInformUserIfNotPossibleToChangeMethod(BatchStatisticsIdentifier identifier, long? methodGroup);

        /// <summary>
        /// Checks if there is any samples for given identifier and inform user if batch task
        /// has to be completed.
        /// </summary>
        bool CheckAndInformUserIfTaskHasToBeCompleted(BatchStatisticsIdentifier identifier, long? methodGroup);
    }
}
