/*
 * Sets the device's local date and time from a web service request. Checks run in this order:
 * first the ConfigureSystem permission, then a lower limit from the date/time monitor, which
 * rejects any request at or before DateTimeErrorLimit. The current time is read before the clock
 * changes, so the audit trail can record old and new values. The date and the time of day are
 * compared separately. The clock is then set and synchronisation is started. An audit entry is
 * written only when at least one of the two parts differed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PRIRONOR.DaVinci.Base;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.QualityStates;
using PRIRONOR.DaVinci.BusinessLogic.Time;
using PRIRONOR.DaVinci.BusinessLogic.UserManagement;
using PRIRONOR.DaVinci.BusinessLogic.Utilities.QualityManagement.AuditTrail;
using PRIRONOR.DaVinci.BusinessLogic.WebService.CommandExecution;
using PRIRONOR.DaVinci.BusinessLogic.WebService.Validation;
using PRIRONOR.DaVinci.Database;
using PRIRONOR.DaVinci.WebServiceContracts.Basic;
using PRIRONOR.DaVinci.WebServiceContracts.Responses;
using PRIRONOR.Spectra.BaseFramework;

namespace PRIRONOR.DaVinci.BusinessLogic.WebService.Basic
{
    internal class SetDateAndTimeCommand : SyncCommand<SetDateAndTimeRequest, SetDateAndTimeResponse>
    {
        private readonly IDateTimeService _dateTimeService;
        private readonly IDateTimeMonitor _dateTimeMonitor;
        private readonly IPermissionService _permissionService;
        private readonly IAuditTrailService _auditTrailService;
        private readonly IDateTimeAccess _dateTimeAccess;

        public SetDateAndTimeCommand(IDateTimeService dateTimeService, IDateTimeMonitor dateTimeMonitor, IPermissionService permissionService,
            IAuditTrailService auditTrailService, IDateTimeAccess dateTimeAccess)
        {
            _dateTimeService = dateTimeService;
            _dateTimeMonitor = dateTimeMonitor;
            _permissionService = permissionService;
            _auditTrailService = auditTrailService;
            _dateTimeAccess = dateTimeAccess;
        }

        public override SetDateAndTimeResponse Execute(SetDateAndTimeRequest request)
        {
            // The permission check runs before any validation, so an unauthorised caller gets the
            // permission error even for an invalid date.
            if (!_permissionService.IsPermitted(Operation.ConfigureSystem))
            {
                var errorMessage = StringHelper.Format(WebServiceValidationResources.CommandExecutionMissingPermission, "SetDateAndTime", Operation.ConfigureSystem);
                return CreateResponse(Outcome.Error, errorMessage);
            }

            var dateTimeErrorLimit = _dateTimeMonitor.DateTimeErrorLimit;
            // The comparison is inclusive: a request exactly equal to the limit is rejected as
            // well.
            if (request.DateTime <= dateTimeErrorLimit)
            {
                return CreateResponse(Outcome.Error, StringHelper.Format(WebServiceValidationResources.SetDateAndTimeValidationDateSmallerThanMinimum, request.DateTime, dateTimeErrorLimit));
            }

            // Must be read before SetLocalTime so the audit trail holds the previous values.
            DateTime currentTime = _dateTimeAccess.Now;
            var auditTrailEntry = new List<AuditTrailParameter>();

            // For example, if the clock reads 10:00 on one day and the request is 10:00 on the
            // next day, only the date parameter is recorded.
            if (currentTime.Date != request.DateTime.Date)
            {
                auditTrailEntry.Add(new AuditTrailParameter("{SystemSettingsRegionDateLabel}", currentTime.ToDateString(), request.DateTime.ToDateString()));
            }

            // TimeOfDay is compared down to ticks, so a difference of even a fraction of a second
            // records a time change.
            if (currentTime.TimeOfDay != request.DateTime.TimeOfDay)
            {
                auditTrailEntry.Add(new AuditTrailParameter("{SystemSettingsRegionTimeLabel}", currentTime.ToTimeString(), request.DateTime.ToTimeString()));
            }

            // The clock is set and sync is started even when nothing differs. Only the audit entry
            // is skipped in that case.
            _dateTimeService.SetLocalTime(request.DateTime);
            _dateTimeService.StartSync();

            if (auditTrailEntry.Count > 0)
            {
                _auditTrailService.AddEntry(new AuditTrailEntry("{SystemSettingsAuditTrailActionDateTime}", ActionType.Action, auditTrailEntry.ToList()));
            }

            // On success ErrorMessage is an empty string, not null.
            return CreateResponse(Outcome.Success, string.Empty);
        }

        private static SetDateAndTimeResponse CreateResponse(Outcome outcome, string errorMessage)
        {
            return new SetDateAndTimeResponse { Outcome = outcome, ErrorMessage = errorMessage };
        }
    }
}
