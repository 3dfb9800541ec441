/*
 * Holds a shared SICS port limit, a maximum command length of 1024.
 */
namespace PRIRONOR.DaVinci.Base.Communication
{
   public static class SicsPortConstants
   {
      public const int MaxAllowedCommandLength = 1024;
   }
}
