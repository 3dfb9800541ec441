namespace PRIRONOR.DaVinci.BusinessLogic.Loadcell
{
  /// <summary>
  /// Defines the different states of the TareActionStateChangedEventArgs.
  /// </summary>
  public enum TareActionState
  {
    // The user selected to restart the taring process.
    Requested,

    // The tare action was not possible as the load was not in standstill.
    NotExecuted,

    // The tare action was succesful.
    Succeeded,

    // The tare action was started but did not end with ACCEPTED (any other adjustment state): it
    // was not executed.
    Aborted = NotExecuted
  }
}
