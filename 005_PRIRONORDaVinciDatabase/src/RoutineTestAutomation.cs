/*
 * Numbers the routine test automation settings from 0 to 4.
 */
namespace PRIRONOR.DaVinci.Database
{

   /// <summary>
   /// Enumeration for RoutineTestAutomation
   /// </summary>
   public enum RoutineTestAutomation
   {
      None, 
      InternalWeights,
      Dosing,
      /// <summary>
      /// Both aliases below share Dosing's stored value 2.
      /// </summary>
      Manual_Robot = Dosing,
      WithDosing = Dosing,
      Complete = 3,
      Automated = 4,
   }
}
