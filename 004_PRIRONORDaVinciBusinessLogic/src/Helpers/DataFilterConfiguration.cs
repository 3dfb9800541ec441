/*
 * Holds the settings of one active record filter: a date range, a set of user names, or an id
 * range. Each Define method clears the fields of the other two kinds before setting its own fields
 * and FilterType, so a caller can read FilterType and trust only the matching fields. The
 * constructor starts as a date filter for the current day. The DefaultMinDate and DefaultMaxDate
 * values are never touched by the Define methods. Clone copies every property into a new instance,
 * with its own copy of the user name list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PRIRONOR.DaVinci.Base.Localization;


namespace PRIRONOR.DaVinci.BusinessLogic.Helpers
{
    public class DataFilterConfiguration
    {
        public DataFilterConfiguration()
        {
            DefineDateFilter(DateTime.Now, null);
        }
        public DataFilterConfigurationType FilterType { get; private set; }
        public DateTime? MinDate { get; private set; }
        public DateTime? DefaultMinDate { get; set; }
        public DateTime? MaxDate { get; private set; }
        public DateTime? DefaultMaxDate { get; set; }
        public IEnumerable<string> UserNames { get; private set; }
        public uint? FromId { get; private set; }
        public uint? ToId { get; private set; }

        public void DefineDateFilter(DateTime dateFrom, DateTime? dateTo)
        {
            UserNames = null;
            FromId = ToId = null;

            MinDate = dateFrom.Date;
            // Both bounds are cut to midnight. A dateFrom of 10:30 with no dateTo gives MinDate at
            // midnight of that day and MaxDate at midnight of the following day.
            MaxDate = (dateTo ?? dateFrom.AddDays(1)).Date;
            FilterType = DataFilterConfigurationType.DateFilter;
        }

        public void DefineUsersFilter(IList<string> userNames)
        {
            // Any() is only reached for a non-null list, so both the null and the empty case raise
            // the same ArgumentException.
            if (userNames == null || !userNames.Any())
            {
                throw new ArgumentException("List is not allowed to be null or empty", "userNames");
            }
            MinDate = MaxDate = null;
            FromId = ToId = null;
            var localized = userNames.ToList();
            // ToArray builds the translations before AddRange runs, because AddRange would
            // otherwise insert into the list it is still reading through Select and fail. The list
            // ends up with each given name followed by its translation.
            localized.AddRange(localized.Select(s => LocalizationHelper.Translate(s)).ToArray());

            // Distinct removes a translation that is the same as its input or as another listed
            // name, so ["a"] stays ["a"] if "a" translates to itself.
            UserNames = localized.Distinct().ToList();
            FilterType = DataFilterConfigurationType.UsersFilter;
        }

        /// <summary>
        /// Either bound may be null, and no check is made that fromId is not greater than toId.
        /// </summary>
        public void DefineIdRangeFilter(uint? fromId, uint? toId)
        {
            MinDate = MaxDate = null;
            UserNames = null;
            FromId = fromId;
            ToId = toId;
            FilterType = DataFilterConfigurationType.IdRangeFilter;
        }

        public DataFilterConfiguration Clone()
        {
            return new DataFilterConfiguration
            {
                MinDate = MinDate,
                DefaultMinDate = DefaultMinDate,
                MaxDate = MaxDate,
                DefaultMaxDate = DefaultMaxDate,
                UserNames = UserNames != null ? UserNames.ToList() : null,
                FromId = FromId,
                ToId = ToId,
                FilterType = FilterType
            };
        }
    }
}
