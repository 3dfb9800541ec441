/*
 * Compares a due date with a reference date once, in the constructor, and derives every property
 * from two stored counts. One is the signed number of whole minutes left, used by IsDue, IsOverdue
 * and to pick the display unit. The other is the signed number of calendar days, used by IsToday,
 * IsTomorrow and the day value. DueDateDifferenceValue and DueDateDifferenceUnit pick the unit by
 * the same thresholds, so they should be read together as a number and its translated unit.
 */
using System;
using PRIRONOR.DaVinci.Base.Localization;


namespace PRIRONOR.DaVinci.BusinessLogic.Helpers
{
    public class DueDateHelper
    {
        private const int NumberOfMinutesPerDay = 24 * 60;
        private const int NumberOfMinutesPerHour = 60;
        private readonly DateTime _dueDate;
        private readonly DateTime _referenceDate;
        private readonly long _numberOfMinutesToDueDate;
        private readonly int _numberOfCalendarDaysToDueDate;

        public DueDateHelper(DateTime dueDate, DateTime referenceDate)
        {
            _dueDate = dueDate;
            _referenceDate = referenceDate;
            // The cast truncates toward zero, so a due date 30 seconds ahead gives 0 minutes and
            // already counts as due, while 30 seconds past also gives 0 and is not yet overdue.
            _numberOfMinutesToDueDate = (long)(_dueDate - _referenceDate).TotalMinutes;
            // Only the dates are compared, so 23:59 to 00:01 on the next day is one calendar day
            // although only two minutes apart.
            _numberOfCalendarDaysToDueDate = (int)(_dueDate.Date - _referenceDate.Date).TotalDays;
        }

        public bool IsDue
        {
            get
            {
                return _numberOfMinutesToDueDate <= 0;
            }
        }

        public bool IsOverdue
        {
            get
            {
                return _numberOfMinutesToDueDate < 0;
            }
        }

        public bool IsToday
        {
            get
            {
                return _numberOfCalendarDaysToDueDate == 0;
            }
        }

        public bool IsTomorrow
        {
            get
            {
                return _numberOfCalendarDaysToDueDate == 1;
            }
        }

        public int DueDateDifferenceInCalendarDays
        {
            get
            {
                return _numberOfCalendarDaysToDueDate;
            }
        }

        /// <summary>
        /// The unit is chosen by the absolute minutes, but the returned value keeps its sign. A due
        /// date 90 minutes past gives 90, which is under a day, so the value is -90 / 60 = -1
        /// hours. Integer division truncates toward zero. At a day or more the calendar day count
        /// is returned instead of minutes divided by 1440. So 25.5 hours from 23:00 to 00:30 two
        /// days later gives 2, not 1.
        /// </summary>
        public int DueDateDifferenceValue
        {
            get
            {
                var numberOfMinutesToDueDate = AbsNumberOfMinutesToDueDate;

                if (numberOfMinutesToDueDate < NumberOfMinutesPerHour)
                {
                    return (int)_numberOfMinutesToDueDate;
                }

                if (numberOfMinutesToDueDate < NumberOfMinutesPerDay)
                {
                    return (int)(_numberOfMinutesToDueDate / NumberOfMinutesPerHour);
                }

                return _numberOfCalendarDaysToDueDate;
            }
        }

        /// <summary>
        /// These thresholds must match those in DueDateDifferenceValue, or the number and its unit
        /// will disagree.
        /// </summary>
        public string DueDateDifferenceUnit
        {
            get
            {
                var numberOfMinutesToDueDate = AbsNumberOfMinutesToDueDate;

                if (numberOfMinutesToDueDate < NumberOfMinutesPerHour)
                {
                    return LocalizationHelper.Translate("{GlobalTimeMinutes}");
                }

                if (numberOfMinutesToDueDate < NumberOfMinutesPerDay)
                {
                    return LocalizationHelper.Translate("{GlobalTimeHours}");
                }

                return LocalizationHelper.Translate("{GlobalTimeDays}");
            }
        }

        private long AbsNumberOfMinutesToDueDate
        {
            get
            {
                return _numberOfMinutesToDueDate < 0 ? -_numberOfMinutesToDueDate : _numberOfMinutesToDueDate;
            }
        }
    }
}
