/*
 * Passes one sensor values update and its stream state to event handlers; both are fixed when the
 * event args are created.
 */
namespace PRIRONOR.DaVinci.Devices.Loadcell
{
  using System;

  using PRIRONOR.DaVinci.Devices.Loadcell.Generated;

  public class SensorValuesUpdateEventArgs : EventArgs
  {
    public StreamState StreamState { get; private set; }

    public SensorValues SensorValues { get; private set; }

    public SensorValuesUpdateEventArgs(StreamState streamState, SensorValues sensorValues)
    {
      SensorValues = sensorValues;
      this.StreamState = streamState;
    }
  }
}
