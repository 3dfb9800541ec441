namespace PRIRONOR.DaVinci.BusinessLogic.Loadcell
{
  /// <summary>
  /// Defines the different states of the ZeroActionStateChangedEventArgs.
  /// </summary>
  public enum ZeroActionState
  {
    // The user selected to restart the zeroing process.
    Requested,

    // The zero action was not possible as the load was not in standstill.
    NotExecuted,

    // The zero action was succesful.
    Succeeded,

    // The zero action was started but did not end with ACCEPTED (any other adjustment state): it
    // was not executed.
    Aborted = NotExecuted
  }
}
