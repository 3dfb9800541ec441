/*
 * Lists stream states: Error through Stopped are 0 to 3, Ok aliases Running and Active aliases
 * Starting.
 */
namespace PRIRONOR.DaVinci.Devices.Loadcell
{
   public enum StreamState
   {
      Error,
      Starting,
      Running,
      Stopped,
      // values read by 004 BusinessLogic
      BufferFilling = 5,
      WeightStableUpdate,
      Suspended,
      Ignore = 9,
      Ok = Running,
      Active = Starting,
      Invalid = 10,
      Undefined = 11,
   }
}
