namespace PRIRONOR.DaVinci.BusinessLogic.Methods
{
  // Reason that can prevent starting a new method.
  public enum StartMethodPreventionReason
  {
    // A quantos backend module needs to be available, but is not.
    RequiredQuantosModuleNotAvailable
  }
}
