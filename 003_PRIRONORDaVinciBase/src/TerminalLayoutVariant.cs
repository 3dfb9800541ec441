namespace PRIRONOR.DaVinci.Base
{
   public enum TerminalLayoutVariant
   {
      ProfessionalWithDoorKeys,
      ProfessionalWithoutDoorKeys,
      StandardWithDoorKeys,
      StandardWithoutDoorKeys
   }
}
