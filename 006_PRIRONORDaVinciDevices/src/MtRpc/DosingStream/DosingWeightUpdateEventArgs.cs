/*
 * Event data holding two float readings converted to decimal at construction; a NaN or infinite
 * float makes the conversion throw OverflowException.
 */
namespace PRIRONOR.DaVinci.Devices.MtRpc.DosingStream
{
  using System;

  public class DosingWeightUpdateEventArgs : EventArgs
  {
    public DosingWeightUpdateEventArgs(float dosingValue, float grossValue)
    {
      DosingValue = (decimal)dosingValue;
      GrossValue = (decimal)grossValue;
    }

    public decimal DosingValue { get; private set; }

    public decimal GrossValue { get; private set; }
  }
}
