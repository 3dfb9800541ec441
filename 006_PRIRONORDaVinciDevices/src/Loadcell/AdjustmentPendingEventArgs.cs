/*
 * Carries a pending adjustment to event handlers, with the trigger that caused it and, when known,
 * the adjustment method. One constructor takes an adjustment trigger directly and leaves the
 * method undefined. The other constructor turns a device trigger value into an adjustment trigger
 * through MapTrigger, so bad input fails while the event args are being built.
 */
namespace PRIRONOR.DaVinci.Devices.Loadcell
{
  using System;
  using System.Globalization;

  using PRIRONOR.DaVinci.Database;
  using PRIRONOR.DaVinci.Devices.MtRpc.Adjustment;
  using PRIRONOR.DaVinci.Devices.Loadcell.Generated;

  public class AdjustmentPendingEventArgs : EventArgs
  {
    public AdjustmentPendingEventArgs(AdjustmentTrigger trigger)
    {
      Trigger = trigger;
      Method = AdjustmentMethod.Undefined;
    }

    public AdjustmentPendingEventArgs(FactTriggerType trigger, AdjustmentMethod method)
    {
      Trigger = MapTrigger(trigger);
      Method = method;
    }

    public AdjustmentTrigger Trigger { get; private set; }

    public AdjustmentMethod Method { get; private set; }

    private static AdjustmentTrigger MapTrigger(FactTriggerType trigger)
    {
      switch (trigger)
      {
        case FactTriggerType.Manual:
          return AdjustmentTrigger.Manual;

        case FactTriggerType.PowerOn:
          return AdjustmentTrigger.PowerOn;

        case FactTriggerType.Temperature:
          return AdjustmentTrigger.Temperature;

        // Both time-based device triggers become Timer, so handlers cannot tell them apart.
        case FactTriggerType.Time:
        case FactTriggerType.Daytime:
          return AdjustmentTrigger.Timer;

        // Any device trigger value not listed above makes construction throw
        // NotSupportedException, which names the value.
        default:
          throw new NotSupportedException(string.Format(CultureInfo.InvariantCulture, "FactTriggerType '{0}' is not supported.", trigger));
      }
    }
  }
}
