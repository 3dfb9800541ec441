/*
 * Delivers one main weight update to event handlers with five values: the stream state, the full
 * display weight sample, the net info weight sample, the custom unit definition and the weight in
 * grams. All five are fixed at construction. Equality and hashing cover all five and require the
 * exact same runtime type.
 */
namespace PRIRONOR.DaVinci.Devices.Loadcell
{
  using System;

  using PRIRONOR.DaVinci.Devices.Helpers;
  using PRIRONOR.DaVinci.Devices.Loadcell.Generated;

  public class MainWeightUpdateEventArgs : EventArgs
  {
    public StreamState StreamState { get; private set; }

    public FullWeightSample DisplayWeight { get; private set; }

    public NetWeightSample InfoWeight { get; private set; }

    public CustomUnitDefinition CustomUnit { get; private set; }

    public GramWeightSample WeightInGram { get; private set; }

    public MainWeightUpdateEventArgs(StreamState streamState, FullWeightSample displayWeight, NetWeightSample infoWeight, CustomUnitDefinition customUnit, GramWeightSample weightInGram)
    {
      this.StreamState = streamState;
      DisplayWeight = displayWeight;
      InfoWeight = infoWeight;
      CustomUnit = customUnit;
      WeightInGram = weightInGram;
    }

    protected bool Equals(MainWeightUpdateEventArgs other)
    {
      // The static Equals returns true when both members are null, false when only one is null,
      // and otherwise uses the sample type's own Equals.
      return this.StreamState == other.StreamState && Equals(DisplayWeight, other.DisplayWeight) && Equals(InfoWeight, other.InfoWeight) && Equals(CustomUnit, other.CustomUnit) && Equals(WeightInGram, other.WeightInGram);
    }

    public override bool Equals(object obj)
    {
      if (ReferenceEquals(null, obj)) return false;
      if (ReferenceEquals(this, obj)) return true;
      if (obj.GetType() != GetType()) return false;
      return Equals((MainWeightUpdateEventArgs) obj);
    }

    public override int GetHashCode()
    {
      // The hash starts from the stream state and then applies hash = hash * 397 ^ memberHash once
      // per member, with null giving 0. With state 1 and every member null, the value grows by
      // powers of 397, which passes the int range by the fourth step, so the code depends on
      // wrapping overflow.
      int hashCode = (int) this.StreamState;
      hashCode = (hashCode*397) ^ (DisplayWeight != null ? DisplayWeight.GetHashCode() : 0);
      hashCode = (hashCode*397) ^ (InfoWeight != null ? InfoWeight.GetHashCode() : 0);
      hashCode = (hashCode*397) ^ (CustomUnit != null ? CustomUnit.GetHashCode() : 0);
      hashCode = (hashCode*397) ^ (WeightInGram != null ? WeightInGram.GetHashCode() : 0);
      return hashCode;
    }
  }
}
