/*
 * Reports a state change to event handlers with the new and the previous operating and adjustment
 * states. Handlers can therefore compare before and after without keeping their own history. The
 * constructor takes the current pair first and the previous pair second, so swapped arguments
 * would silently reverse the change. All four values are set once and are read-only afterwards.
 */
namespace PRIRONOR.DaVinci.Devices.Loadcell
{
  using System;

  using PRIRONOR.DaVinci.Devices.MtRpc.Adjustment;
  using PRIRONOR.DaVinci.Devices.Loadcell.Generated;

  public class StateChangedEventArgs : EventArgs
  {
    public OperatingState OperatingState { get; private set; }

    public AdjustmentState AdjustmentState { get; private set; }

    public OperatingState PreviousOperatingState { get; private set; }

    public AdjustmentState PreviousAdjustmentState { get; private set; }

    public StateChangedEventArgs(
      OperatingState operatingState, 
      AdjustmentState adjustmentState,
      OperatingState previousOperatingState,
      AdjustmentState previousAdjustmentState
      )
    {
      OperatingState = operatingState;
      AdjustmentState = adjustmentState;
      PreviousOperatingState = previousOperatingState;
      PreviousAdjustmentState = previousAdjustmentState;
    }
  }
}
