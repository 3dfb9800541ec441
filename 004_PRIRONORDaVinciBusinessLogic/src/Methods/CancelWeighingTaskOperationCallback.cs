namespace PRIRONOR.DaVinci.BusinessLogic.Methods
{
  // Defines a callback to forward the confirmation to stop weighing process execution.
  // Parameters:
  // isCancelConfirmed: <code>True</code> if the weighing task process is allowed to cancel in current state, <code>false</code> otherwise.
  public delegate void CancelWeighingTaskOperationCallback(bool isCancelConfirmed);
}
