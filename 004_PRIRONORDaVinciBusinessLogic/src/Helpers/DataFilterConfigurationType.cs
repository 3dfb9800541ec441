/*
 * Distinguishes three filter configurations: date, user and id range filters.
 */
namespace PRIRONOR.DaVinci.BusinessLogic.Helpers
{
  public enum DataFilterConfigurationType
  {
    DateFilter, 
    UsersFilter,
    IdRangeFilter,
  }
}
