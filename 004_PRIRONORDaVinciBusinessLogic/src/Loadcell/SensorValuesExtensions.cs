using System;
using System.Linq;

using PRIRONOR.DaVinci.Base.Helpers;
using PRIRONOR.DaVinci.Devices.Loadcell.Generated;

namespace PRIRONOR.DaVinci.BusinessLogic.Loadcell
{
  public static class SensorValuesExtensions
  {
    /// <summary>
    /// This returns null when sensorValues is null, when Temperature is null, or when there is no
    /// usable first element.
    /// </summary>
    public static decimal? GetFirstTemperature(this SensorValues sensorValues)
    {
      if (sensorValues == null)
      {
        return null;
      }

      if (sensorValues.Temperature == null)
      {
        return null;
      }

      // Only the first reading is used and it is rounded to one decimal with the default
      // midpoint-to-even rule. For example, 23.46 becomes 23.5 and 23.45 becomes 23.4.
      // (Temperature is float[]; WhenNotNull takes reference types only, so an empty
      // array is the case without a usable first element.)
      if (sensorValues.Temperature.Length == 0)
      {
        return null;
      }

      return Math.Round((decimal)sensorValues.Temperature[0], 1);
    }
  }
}
