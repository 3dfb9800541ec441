namespace PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals
{
    /// <summary>
    /// This interface defines the API for a weighing result item that supports a second weighing step.
    /// </summary>
    public interface IWeighingResultItemWithSecondStep : IWeighingResultItem
    {
        /// <summary>
        /// Gets the result of the second weighing step.
        /// </summary>
        IWeighingResult ResultOfSecondWeighingStep { get; }
    }
}
