/*
 * Delivers one host weight update to event handlers: the stream state, the net weight sample and
 * the custom unit definition. Equality compares all three values, so two separately created events
 * with equal data are equal.
 */
namespace PRIRONOR.DaVinci.Devices.Loadcell
{
  using System;

  using PRIRONOR.DaVinci.Devices.Helpers;
  using PRIRONOR.DaVinci.Devices.Loadcell.Generated;

  public class HostWeightUpdateEventArgs : EventArgs
  {
    public HostWeightUpdateEventArgs(StreamState streamState, NetWeightSample hostWeight, CustomUnitDefinition customUnit)
    {
      this.StreamState = streamState;
      HostWeight = hostWeight;
      CustomUnit = customUnit;
    }

    public StreamState StreamState { get; private set; }

    public NetWeightSample HostWeight { get; private set; }

    public CustomUnitDefinition CustomUnit { get; private set; }

    protected bool Equals(HostWeightUpdateEventArgs other)
    {
      return StreamState == other.StreamState
        && Equals(HostWeight, other.HostWeight)
        && Equals(CustomUnit, other.CustomUnit);
    }

    public override bool Equals(object obj)
    {
      if (ReferenceEquals(null, obj)) return false;
      if (ReferenceEquals(this, obj)) return true;
      // The exact runtime type must match, so an instance of a derived type never equals an
      // instance of this type.
      if (obj.GetType() != GetType()) return false;
      return Equals((HostWeightUpdateEventArgs)obj);
    }

    public override int GetHashCode()
    {
      // The enum value seeds the hash, and each member is mixed in with multiplier 397; a null
      // member adds zero, which agrees with Equals treating two nulls as equal.
      int hashCode = (int)StreamState;
      hashCode = (hashCode * 397) ^ (HostWeight != null ? HostWeight.GetHashCode() : 0);
      hashCode = (hashCode * 397) ^ (CustomUnit != null ? CustomUnit.GetHashCode() : 0);
      return hashCode;
    }
  }
}
