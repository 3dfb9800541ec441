namespace PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals
{
    /// <summary>
    /// Defines an object that creates plausibility checker for a weighing task, that is defined for a single weighing task;
    /// </summary>  
    public interface IWeighingTaskPlausibilityCheckerFactory
    {
        /// <summary>
        /// Creates a plausibility checker for a weighing task, that is defined for a single weighing task;
        /// </summary>
        /// <returns>New instance of the plausibility checker;</returns>
        IWeighingTaskPlausibilityChecker CreatePlausibilityCheckerForWeighingTask();
    }
}
