/*
 * Passes an alibi record write error to event handlers; the value is nullable, so handlers must
 * allow for events without one.
 */
namespace PRIRONOR.DaVinci.Devices.Loadcell
{
  using System;

  using PRIRONOR.DaVinci.Devices.Loadcell.Generated;

  public class AlibiRecordWriteErrorEventArgs : EventArgs
  {
    public AlibiRecordWriteError? AlibiRecordWriteError { get; private set; }

    public AlibiRecordWriteErrorEventArgs(AlibiRecordWriteError? error)
    {
      AlibiRecordWriteError = error;
    }
  }
}
