/*
 * Lists three suspend reasons with implicit values 0 to 2.
 */
namespace PRIRONOR.DaVinci.Devices.Loadcell
{
   public enum SuspendReason
   {
      RoutineTest,
      Adjustment,
      UserInterface
   }
}
