namespace PRIRONOR.DaVinci.BusinessLogic.Dosing.DosingProcess
{
  using System;
  using System.Globalization;
  using PRIRONOR.DaVinci.Devices.MtRpc.DosingLift;

  /// <summary>
  /// Converts <see cref="DosingLiftResult"/> to other lift results.
  /// </summary>
  internal static class DosingLiftResultConverter
  {
    /// <summary>
    /// Returns the <see cref="DosingProcessAbortReason"/> for given <see cref="DosingLiftResult"/> or <c>null</c> if
    /// the <see cref="DosingLiftResult"/> is <see cref="DosingLiftResult.Positioned"/> or <see cref="DosingLiftResult.Canceled"/>.
    /// </summary>
    public static DosingProcessAbortReason? GetAbortReasonIfAny(DosingLiftResult result)
    {
      // Success and Canceled give no abort reason; other results outside the listed cases throw,
      // so new lift results must be mapped here.
      switch (result)
      {
        case DosingLiftResult.Positioned:
        case DosingLiftResult.Canceled:
          return null;
        case DosingLiftResult.NoVialDetected:
          return DosingProcessAbortReason.NoVialDetected;
        case DosingLiftResult.PositionedDueToBlocking:
          return DosingProcessAbortReason.DosingLiftBlocked;
        case DosingLiftResult.PositionedDueToOverload:
          return DosingProcessAbortReason.DosingLiftOverload;
        default:
          // The invariant culture keeps the message the same whatever the thread culture.
          string exceptionMessage = string.Format(CultureInfo.InvariantCulture, "Dosing lift result {0} is not supported.", result);
          throw new NotSupportedException(exceptionMessage);
      }
    }

    public static bool IsDosingLiftBlocked(DosingLiftResult result)
    {
      bool isBlocked = result == DosingLiftResult.PositionedDueToBlocking;
      return isBlocked;
    }
  }
}
