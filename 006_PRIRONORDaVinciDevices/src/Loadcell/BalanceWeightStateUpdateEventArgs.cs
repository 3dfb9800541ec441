/*
 * Hands one balance weight state to event handlers as a value fixed at construction and read-only
 * afterwards.
 */
namespace PRIRONOR.DaVinci.Devices.Loadcell
{
  using System;

  using PRIRONOR.DaVinci.Devices.Loadcell.Generated;

  public class BalanceWeightStateUpdateEventArgs : EventArgs
  {
    public BalanceWeightStateUpdateEventArgs(BalanceWeightState balanceWeightState)
    {
      BalanceWeightState = balanceWeightState;
    }

    public BalanceWeightState BalanceWeightState { get; private set; }
  }
}
