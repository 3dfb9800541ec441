/*
 * Delivers one interval weighing sample to event handlers: its index, the net weight sample, and a
 * flag for lost samples. All three values are fixed at construction, and equality compares only
 * the net weight.
 */
namespace PRIRONOR.DaVinci.Devices.Loadcell
{
  using System;

  using PRIRONOR.DaVinci.Devices.Loadcell.Generated;

  public class IntervalWeighingUpdateEventArgs:EventArgs
  {
    public uint SampleIndex { get; private set; }

    public NetWeightSample NetWeight { get; private set; }

    public bool AreSamplesLost { get; private set; }

    public IntervalWeighingUpdateEventArgs(uint sampleIndex, NetWeightSample netWeight, bool areSamplesLost)
    {
      SampleIndex = sampleIndex;
      NetWeight = netWeight;
      AreSamplesLost = areSamplesLost;
    }

    /// <summary>
    /// SampleIndex and AreSamplesLost are not compared, so events with equal net weights but
    /// different indices or lost-sample flags are equal.
    /// </summary>
    protected bool Equals(IntervalWeighingUpdateEventArgs other)
    {
      return Equals(NetWeight, other.NetWeight);
    }

    public override bool Equals(object obj)
    {
      if (ReferenceEquals(null, obj)) return false;
      if (ReferenceEquals(this, obj)) return true;
      if (obj.GetType() != GetType()) return false;
      return Equals((IntervalWeighingUpdateEventArgs)obj);
    }

    public override int GetHashCode()
    {
      // A uint above int.MaxValue turns negative when cast, for example 4294967295 becomes -1.
      int hashCode = (int) SampleIndex;
      hashCode = (hashCode * 397) ^ (NetWeight != null ? NetWeight.GetHashCode() : 0);
      return hashCode;
    }
  }
}
