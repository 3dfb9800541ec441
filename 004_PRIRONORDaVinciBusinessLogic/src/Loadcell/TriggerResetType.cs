namespace PRIRONOR.DaVinci.BusinessLogic.Loadcell
{
  /// <summary>
  /// Indicates how to restart the trigger after the trigger occurs.
  /// </summary>
  public enum TriggerResetType
  {
    // The trigger will be automatically reset after the trigger occured.
    AutoReset,
    // After the trigger occured, it must manually be reset to be used again.
    ManualReset
  }
}
