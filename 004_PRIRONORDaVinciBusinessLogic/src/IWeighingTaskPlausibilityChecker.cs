namespace PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals
{
    /// <summary>
    /// Defines a plausibility checker for a single weighing task;
    /// </summary>
    public interface IWeighingTaskPlausibilityChecker
    {
        /// <summary>
        /// Checks if a result for a given item is plausible;
        /// </summary>
        /// <param name="item">
        /// Weighing result item to which the result would be added, if the plausibility criteria were met;
        /// </param>
        /// <param name="result">Result which is checked for plausibility;</param>
        /// <returns>
        /// True, if the result is plausible, false otherwise;
        /// </returns>
        bool CheckPlausibility(IWeighingResultItem item, IWeighingResult result);
    }
}
