namespace PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals
{
    /// <summary>
    /// Configuration of providing automatic task completion settings.
    /// </summary> 
    public interface IAutomaticTaskCompletionConfigurationProvider
    {
        /// <summary>
        /// Settings for completing a task automatically.
        /// </summary>
        AutomaticTaskCompletionConfiguration AutomaticTaskCompletionConfiguration { get; set; }
    }
}
