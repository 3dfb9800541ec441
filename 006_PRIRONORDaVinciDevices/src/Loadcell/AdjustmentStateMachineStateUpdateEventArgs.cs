/*
 * Wraps one adjustment state machine state for event handlers; the value is set once in the
 * constructor and is read-only afterwards.
 */
namespace PRIRONOR.DaVinci.Devices.Loadcell
{
  using System;

  using PRIRONOR.DaVinci.Devices.MtRpc.Adjustment;

  public class AdjustmentStateMachineStateUpdateEventArgs : EventArgs
  {
    public AdjustmentStateMachineStateUpdateEventArgs(AdjustmentStateMachineState adjustmentStateMachineState)
    {
      AdjustmentStateMachineState = adjustmentStateMachineState;
    }

    public AdjustmentStateMachineState AdjustmentStateMachineState { get; private set; }
  }
}
