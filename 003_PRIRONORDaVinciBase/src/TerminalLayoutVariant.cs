namespace PRIRONOR.DaVinci.Base
{
   public enum TerminalLayoutVariant
   {
      ProfessionalWithDoorKeys,
      ProfessionalWithoutDoorKeys,
      StandardWithDoorKeys,
      StandardWithoutDoorKeys,

      // Display and key layout: Portrait has no door keys, PassPort is the small display.
      Portrait = ProfessionalWithoutDoorKeys,
      PassPort = StandardWithDoorKeys,
      PassPortPortrait = StandardWithoutDoorKeys
   }
}
