namespace PRIRONOR.DaVinci.BusinessLogic.Loadcell
{
  /// <summary>
  /// Defines the different states of the InitialZeroActionStateChangedEventArgs.
  /// </summary>
  public enum InitialZeroActionState
  {
    /// <summary>
    /// The user selected to restart the initial zero calibration.
    /// </summary>
    Requested,

    // The initial zero action was not possible as no initial zero exists.
    NotExecuted,

    // The initial zero action was succesful.
    Succeeded,

    // The initial zero action was started but did not end with ACCEPTED (any other adjustment state).
    Aborted
  }
}
