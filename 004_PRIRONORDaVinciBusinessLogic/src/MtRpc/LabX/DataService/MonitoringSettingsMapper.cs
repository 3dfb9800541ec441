/*
 * Applies incoming MonitoringSettings values to the global SystemSettings and records each change
 * in the audit trail inside a lock transaction scope. SetLevelingWarningMode handles the leveling
 * warning on its own and refuses the change under three instrument conditions. SetQualitySettings
 * runs three private setters that compare current and new values and write only the differences.
 * For each difference they add an old-to-new audit parameter to a list held by the instance. The
 * collected parameters then go into one audit entry before the transaction completes.
 */
namespace PRIRONOR.DaVinci.BusinessLogic.MtRpc.LabX.DataService
{
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Linq;

    using log4net;

    using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.AuditTrail;
    using PRIRONOR.DaVinci.BusinessLogic.Settings;
    using PRIRONOR.DaVinci.BusinessLogic.Utilities.QualityManagement.AuditTrail;
    using PRIRONOR.DaVinci.Database;
    using PRIRONOR.DaVinci.Devices.Loadcell;
    using PRIRONOR.DaVinci.LabXContracts.Midl;

    internal class MonitoringSettingsMapper
    {
        private static readonly ILog Log = LogManager.GetLogger(typeof(MonitoringSettingsMapper));

        /// <summary>
        /// Filled by the three private setters and read back through AuditTrailParameters. It is
        /// never cleared, so on a reused instance it also holds parameters from earlier
        /// SetQualitySettings calls.
        /// </summary>
        private readonly List<AuditTrailParameter> _auditTrailParameters = new List<AuditTrailParameter>();

        public IEnumerable<AuditTrailParameter> AuditTrailParameters
        {
            get
            {
                return _auditTrailParameters;
            }
        }

        [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic")]
        public void SetLevelingWarningMode(LevellingWarningModeEnum newWarningMode, ILoadcellSettings loadcellSettings, PRIRONOR.DaVinci.Base.ILockTransactionScopeFactory transactionScopeFactory, IAuditTrailService auditTrailService)
        {
            var newLevelingMode = LabXValueConverter.ToLevelingWarningMode(newWarningMode);
            // An unchanged mode returns before any precondition check, so requesting the current
            // mode succeeds even when GWP approved mode, legal for trade or forced leveling would
            // block a change.
            if (SystemSettings.Balance.GetLevelingWarningMode() == newLevelingMode)
            {
                return;
            }

            // Each blocking condition is logged and thrown as InstrumentInvalidOperationException
            // before the transaction opens, so nothing is written or audited.
            if (SystemSettings.QualityManagement.GwpApprovedModeEnabled)
            {
                Log.Error("Could not set leveling mode because GWP Approved Mode is enabled!");
                throw new InstrumentInvalidOperationException();
            }

            if (loadcellSettings.IsLegalForTrade)
            {
                Log.Error("Could not set leveling mode because LFT is enabled!");
                throw new InstrumentInvalidOperationException();
            }

            if (loadcellSettings.InclinationControlBehavior == PRIRONOR.DaVinci.Devices.Loadcell.Generated.InclinationControlBehavior.Enabled)
            {
                Log.Error("Could not set leveling mode because control behaviour is set to forced leveling!");
                throw new InstrumentInvalidOperationException();
            }

            using (var transaction = transactionScopeFactory.CreateLockTransactionScope())
            {
                // The old value is read here, before the assignment below, so the audit parameter
                // carries both the mode being replaced and the new one.
                var auditTrailParameter = AuditTrailParameterHelper.GenerateAuditTrailParameter(nameof(SystemSettings.Balance.LevelingWarning), SystemSettings.Balance.GetLevelingWarningMode(), newLevelingMode);

                auditTrailService.AddEntry(
                    new AuditTrailEntry(
                        "{SystemSettingsAuditTrailLevelControlSettings}",
                        ActionType.Update,
                        new[] { auditTrailParameter
                        }));

                // The setting is written only after the audit entry is added; if AddEntry throws,
                // this assignment and Complete are skipped.
                SystemSettings.Balance.LevelingWarning = newLevelingMode;

                transaction.Complete();
            }
        }

        public void SetQualitySettings(MonitoringSettings newSettings, PRIRONOR.DaVinci.Base.ILockTransactionScopeFactory transactionScopeFactory, IAuditTrailService auditTrailService)
        {
            using (var transaction = transactionScopeFactory.CreateLockTransactionScope())
            {
                // The three setters run in this order, and each changes only the values that
                // differ, so with no differences nothing is written and a fresh mapper adds no
                // audit entry.
                SetServiceReminder(newSettings.ServiceReminderActive, newSettings.ServiceAdvanceNoticeDays);
                SetCalibrationReminder(newSettings.CalibrationReminderActive, newSettings.CalibrationAdvanceNoticeDays);
                SetBlockingBehaviour(newSettings.BlocksWhenCalibrationExpires, newSettings.DaysBeforeBlocking);

                // One entry holds every collected parameter. For example, on a fresh mapper,
                // changing only the service lead time from 30 to 14 days adds one parameter to one
                // entry.
                if (AuditTrailParameters.Any())
                {
                    var action = new AuditTrailEntry(
                        "{SystemSettingsAuditTrailActionReminders}",
                        ActionType.Update,
                        AuditTrailParameters);
                    auditTrailService.AddEntry(action);
                }

                // Complete is reached only if the setters and AddEntry did not throw.
                transaction.Complete();
            }
        }

        /// <summary>
        /// Each of the three setters checks the flag and the day count separately and adds one
        /// parameter per changed value, taking the old value before it is overwritten.
        /// </summary>
        private void SetServiceReminder(bool reminderActive, int leadTime)
        {
            if (SystemSettings.Service.ServiceReminderEnabled != reminderActive)
            {
                _auditTrailParameters.Add(AuditTrailParameterHelper.GenerateAuditTrailParameter(nameof(SystemSettings.Service.ServiceReminderEnabled), SystemSettings.Service.ServiceReminderEnabled, reminderActive));
                SystemSettings.Service.ServiceReminderEnabled = reminderActive;
            }

            if (SystemSettings.Service.ServiceReminderLeadTime != leadTime)
            {
                _auditTrailParameters.Add(AuditTrailParameterHelper.GenerateAuditTrailParameter(nameof(SystemSettings.Service.ServiceReminderLeadTime), SystemSettings.Service.ServiceReminderLeadTime, leadTime));
                SystemSettings.Service.ServiceReminderLeadTime = leadTime;
            }
        }

        private void SetCalibrationReminder(bool reminderActive, int leadTime)
        {
            if (SystemSettings.QualityManagement.CalibrationReminderEnabled != reminderActive)
            {
                _auditTrailParameters.Add(AuditTrailParameterHelper.GenerateAuditTrailParameter(nameof(SystemSettings.QualityManagement.CalibrationReminderEnabled), SystemSettings.QualityManagement.CalibrationReminderEnabled, reminderActive));
                SystemSettings.QualityManagement.CalibrationReminderEnabled = reminderActive;
            }

            if (SystemSettings.QualityManagement.CalibrationReminderLeadTime != leadTime)
            {
                _auditTrailParameters.Add(AuditTrailParameterHelper.GenerateAuditTrailParameter(nameof(SystemSettings.QualityManagement.CalibrationReminderLeadTime), SystemSettings.QualityManagement.CalibrationReminderLeadTime, leadTime));
                SystemSettings.QualityManagement.CalibrationReminderLeadTime = leadTime;
            }
        }

        private void SetBlockingBehaviour(bool blockWhenCalibrationExpired, int daysBeforeBlocking)
        {
            if (SystemSettings.QualityManagement.CalibrationBlockingEnabled != blockWhenCalibrationExpired)
            {
                _auditTrailParameters.Add(AuditTrailParameterHelper.GenerateAuditTrailParameter(nameof(SystemSettings.QualityManagement.CalibrationBlockingEnabled), SystemSettings.QualityManagement.CalibrationBlockingEnabled, blockWhenCalibrationExpired));
                SystemSettings.QualityManagement.CalibrationBlockingEnabled = blockWhenCalibrationExpired;
            }

            // The blocking deadline takes the days-before-blocking value as given, with no range
            // check here, so zero or negative numbers are stored unchanged.
            if (SystemSettings.QualityManagement.CalibrationBlockingDeadline != daysBeforeBlocking)
            {
                _auditTrailParameters.Add(AuditTrailParameterHelper.GenerateAuditTrailParameter(nameof(SystemSettings.QualityManagement.CalibrationBlockingDeadline), SystemSettings.QualityManagement.CalibrationBlockingDeadline, daysBeforeBlocking));
                SystemSettings.QualityManagement.CalibrationBlockingDeadline = daysBeforeBlocking;
            }
        }
    }
}
