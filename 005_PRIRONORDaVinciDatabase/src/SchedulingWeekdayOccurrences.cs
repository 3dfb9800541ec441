/*
 * Flags the weekday occurrences a schedule selects; the values can be combined by bitwise OR.
 */
using System;

namespace PRIRONOR.DaVinci.Database
{
   /// <summary>
   /// Enumeration for SchedulingWeekdayOccurrences
   /// </summary>
   [Flags]
   public enum SchedulingWeekdayOccurrences
   {
      None = 0, 
      First = 1, 
      Second = 2, 
      Third = 4, 
      Fourth = 8,
      /// <summary>
      /// All is 15, with all four bits set.
      /// </summary>
      All = First | Second | Third | Fourth
   }
}
