/*
 * Lists five sensor value update modes; Off is 0, the default value.
 */
namespace PRIRONOR.DaVinci.Devices.Loadcell
{
   public enum SensorValuesUpdateMode
   {
      Off,
      Slow,
      Fast,
      Full,
      Weighing,
   }
}
