namespace PRIRONOR.DaVinci.BusinessLogic.Methods
{
  // Defines a method that gets called when the weighing task process operation user canceling is requested.
  // This delegate is called only when the weighing task process does not permit to cancel at current state.
  // Parameters:
  // forceCancel: Indicates whether the weighing task process operation shall be abort for sure, if <c>True</c>.
  // cancelWeighingTaskOperationCallback: holds a reference to the calling operation responsible to stop the weighing task process.
  public delegate void CancelWeighingTaskOperationHandler(bool forceCancel, CancelWeighingTaskOperationCallback cancelWeighingTaskOperationCallback);
}
