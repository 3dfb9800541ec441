namespace PRIRONOR.DaVinci.BusinessLogic.DosingWorkflow
{
  /// <summary>
  /// Defines the outcomes of a round of the substance processor.
  /// </summary>
  public enum SubstanceProcessorRoundOutcome
  {
    /// <summary>
    /// All jobs have been completed.
    /// </summary>
    AllJobsCompleted,

    /// <summary>
    /// There were not enough vials.
    /// </summary>
    NotEnoughVials,

    /// <summary>
    /// The dosing has been aborted.
    /// </summary>
    DosingAborted
  }
}
