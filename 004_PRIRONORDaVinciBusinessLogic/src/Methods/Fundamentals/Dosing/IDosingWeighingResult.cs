namespace PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals.Dosing
{
    /// <summary>
    /// Interface for the result of a weighing item which is part of a dosing workflow.
    /// </summary>
    public interface IDosingWeighingResult : IDosingHeadResultProvider
    {
        /// <summary>
        /// Gets or sets the dosing duration of the weighing result item in seconds.
        /// </summary>
        int DosingDurationInS { get; set; }
    }
}
