/*
 * Shared logic for SICS commands that query or set the system date and time. Derived classes
 * supply Execute, Descriptor and Logger, and call the protected helpers. A set request passes
 * string fields to SetDateTimeAndRespond, which fills missing parts from DateTimeAccess.Now,
 * answers unchanged or unparsable values early and checks permission. It then hands the old and
 * new values to the private overload, which checks the monitor's error limit, writes an audit
 * entry, sets the local time and starts synchronisation, in that order.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using log4net;
using PRIRONOR.DaVinci.Base;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.AuditTrail;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.QualityStates;
using PRIRONOR.DaVinci.BusinessLogic.Time;
using PRIRONOR.DaVinci.BusinessLogic.UserManagement;
using PRIRONOR.DaVinci.BusinessLogic.Utilities.QualityManagement.AuditTrail;
using PRIRONOR.DaVinci.Database;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.MtSics.Core;
using PRIRONOR.Spectra.MtSics.Server;

namespace PRIRONOR.DaVinci.BusinessLogic.MtSicsServer.CommandActions
{
    public abstract class DateTimeActionBase : ISicsCommandAction
    {
        private readonly IDateTimeService _dateTimeService;
        private readonly IDateTimeMonitor _dateTimeMonitor;
        private readonly IAuditTrailService _auditTrailService;
        private readonly IPermissionService _permissionService;

        public abstract SicsCommandDescriptor Descriptor { get; }

        protected abstract ILog Logger { get; }

        public abstract void Execute(SicsCommand command, CommandSender responseSender);

        /// <summary>
        /// dateTimeAccess and auditTrailService are checked with ThrowIfNull. The date time
        /// service, monitor and permission service are stored as given and may be null:
        /// SetDateTimeAndRespond answers "I" or skips the permission check in that case.
        /// </summary>
        protected DateTimeActionBase(
            IDateTimeService dateTimeService,
            IDateTimeMonitor dateTimeMonitor,
            IDateTimeAccess dateTimeAccess,
            IAuditTrailService auditTrailService,
            IPermissionService permissionService)
        {
            _dateTimeService = dateTimeService;
            _dateTimeMonitor = dateTimeMonitor;
            DateTimeAccess = ParameterHelper.ThrowIfNull(dateTimeAccess, "dateTimeAccess");
            _auditTrailService = ParameterHelper.ThrowIfNull(auditTrailService, "auditTrailService");
            _permissionService = permissionService;
        }

        /// <summary>
        /// Exposed to derived classes so that query commands read the time from the same source
        /// that set requests use as their base.
        /// </summary>
        protected IDateTimeAccess DateTimeAccess { get; private set; }

        protected void SetDateTimeAndRespond(string newYear, string newMonth, string newDay, string newHour, string newMinute, string newSecond, CommandSender responseSender)
        {
            // Without the monitor or the service the time can neither be checked nor set, so the
            // request is answered with "I" before any parsing.
            if (_dateTimeMonitor == null || _dateTimeService == null)
            {
                responseSender.Invoke(Descriptor.CommandName, "I");
                return;
            }
            try
            {
                var oldDateTime = DateTimeAccess.Now;
                // A null field keeps the current component. For example, if only hour "9" and
                // minute "5" are given, the year, month, day and second come from Now and only the
                // hour and minute change.
                var year = newYear == null ? oldDateTime.Year : int.Parse(newYear, CultureInfo.InvariantCulture);
                var month = newMonth == null ? oldDateTime.Month : int.Parse(newMonth, CultureInfo.InvariantCulture);
                var day = newDay == null ? oldDateTime.Day : int.Parse(newDay, CultureInfo.InvariantCulture);
                var hour = newHour == null ? oldDateTime.Hour : int.Parse(newHour, CultureInfo.InvariantCulture);
                var minute = newMinute == null ? oldDateTime.Minute : int.Parse(newMinute, CultureInfo.InvariantCulture);
                var second = newSecond == null ? oldDateTime.Second : int.Parse(newSecond, CultureInfo.InvariantCulture);
                // For impossible combinations, such as month "13" or day "31" in a 30-day month,
                // the constructor throws ArgumentOutOfRangeException, which is an
                // ArgumentException. It is caught below and answered through
                // RespondParameterNotAccepted.
                var newDateTime = new DateTime(year, month, day, hour, minute, second);
                // Components are compared rather than the two DateTime values, because Now carries
                // milliseconds that the parsed value lacks. A request for the current second is
                // answered "A" without a permission check or an audit entry.
                if (year == oldDateTime.Year && month == oldDateTime.Month && day == oldDateTime.Day && hour == oldDateTime.Hour && minute == oldDateTime.Minute && second == oldDateTime.Second)
                {
                    responseSender.Invoke(Descriptor.CommandName, "A");
                    return;
                }
                // A null permission service means no permission check is made.
                if (_permissionService != null && !_permissionService.IsPermitted(Operation.ConfigureSystem))
                {
                    responseSender.Invoke(Descriptor.CommandName, "I");
                    return;
                }

                SetDateTimeAndRespond(oldDateTime, newDateTime, responseSender);
            }
            catch (FormatException e)
            {
                Logger.Error("Format exception: ", e);
                RespondParameterNotAccepted(responseSender);
            }
            catch (ArgumentException e)
            {
                Logger.Error("Argument exception: ", e);
                RespondParameterNotAccepted(responseSender);
            }
        }

        protected void RespondParameterNotAccepted(CommandSender responseSender)
        {
            responseSender.Invoke(Descriptor.CommandName, "L");
        }

        /// <summary>
        /// Builds a two-argument reply, the Ok code followed by contentArgument, for derived
        /// commands that return a value.
        /// </summary>
        protected void RespondAccepted(string contentArgument, CommandSender responseSender)
        {
            var responseArguments = new SicsCommandBuilder()
                .AddArgument(SicsErrorCodes.Ok)
                .AddArgument(contentArgument)
                .BuildArguments();
            responseSender.Invoke(Descriptor.CommandName, responseArguments);
        }
        #region private methods

        /// <summary>
        /// The new value is applied only when it is at or after the monitor's DateTimeErrorLimit.
        /// An earlier value is logged and refused with ParameterNotAccepted, and the clock is not
        /// touched.
        /// </summary>
        private void SetDateTimeAndRespond(DateTime oldDateTime, DateTime newDateTime, CommandSender responseSender)
        {
            if (newDateTime >= _dateTimeMonitor.DateTimeErrorLimit)
            {
                // The audit entry is written before SetLocalTime, and StartSync runs only after
                // the clock has been changed.
                CreateAudit(oldDateTime, newDateTime);
                _dateTimeService.SetLocalTime(newDateTime);
                _dateTimeService.StartSync();
                responseSender.Invoke(Descriptor.CommandName, SicsErrorCodes.Ok);
                return;
            }
            Logger.Error("New DateTime is greater then DateTimeErrorLimit");
            responseSender.Invoke(Descriptor.CommandName, SicsErrorCodes.ParameterNotAccepted);
        }

        /// <summary>
        /// Adds at most two parameters, one for the date part and one for the time of day. A change
        /// that keeps the same day therefore records only the time.
        /// </summary>
        private void CreateAudit(DateTime oldDateTime, DateTime newDateTime)
        {
            var auditTrailParameters = new List<AuditTrailParameter>();
            if (oldDateTime.Date != newDateTime.Date)
            {
                var datePropertyName = "{SystemSettingsRegionDateLabel}";
                var auditTrailParameter = new AuditTrailParameter(datePropertyName, oldDateTime.ToDateString(), newDateTime.ToDateString());
                auditTrailParameters.Add(auditTrailParameter);
            }

            // TimesAreEqual ignores milliseconds, so an old time of 10:15:30.420 and a new time of
            // 10:15:30 count as equal and no time parameter is added.
            if (!TimesAreEqual(oldDateTime.TimeOfDay, newDateTime.TimeOfDay))
            {
                var timePropertyName = "{SystemSettingsRegionTimeLabel}";
                var auditTrailParameter = new AuditTrailParameter(timePropertyName, oldDateTime.ToTimeString(), newDateTime.ToTimeString());
                auditTrailParameters.Add(auditTrailParameter);
            }

            if (auditTrailParameters.Count == 0)
            {
                return;
            }

            using (new ServiceAuditTrailUserScope())
            {
                _auditTrailService.AddEntry(new AuditTrailEntry("{SystemSettingsAuditTrailActionDateTime}", ActionType.Change, auditTrailParameters));
            }
        }

        private static bool TimesAreEqual(TimeSpan time1, TimeSpan time2)
        {
            return time1.Hours == time2.Hours && time1.Minutes == time2.Minutes && time1.Seconds == time2.Seconds;
        }

        #endregion
    }
}
