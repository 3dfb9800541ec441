/*
 * Builds the quality-management section of the balance settings printout as a tree of report parts
 * filled from a BalanceSettingsQualityReportDataAdapter. Each setting becomes a ReportLine that
 * pairs a bracketed localization key with a string from the adapter. Detail lines sit inside a
 * nested Report that is built with a boolean flag from the adapter. This keeps each lead time,
 * deadline or optional setting together with the flag that governs it. The parts print in list
 * order: header, then leveling warning, electrostatic detection, GWP mode, audit trail,
 * calibration, test weight and service reminders.
 */
using System.Collections.Generic;

namespace PRIRONOR.DaVinci.BusinessLogic.Printing.SystemSettings
{
    /// <summary>
    /// Provides the quality settings report body.
    /// </summary>
    public class BalanceSettingsQualityReport : ReportEngine.Report
    {
        /// <summary>
        /// Gets the report body.
        /// </summary>
        public static ReportEngine.IReportPart GetReportBody(BalanceSettingsQualityReportDataAdapter adapter)
        {
            // The adapter properties are passed as constructor arguments, so their getters run
            // here, when GetReportBody is called, and the strings are fixed at that moment. The
            // leveling warning, GWP mode, calibration reminder, expiry action, test weight
            // reminder and service reminder lines have no guard. The electrostatic line is tied to
            // IsElectrostaticDetectionAvailable, which reads IsSupportedByBalanceModel. Audit
            // trail is tied to AuditTrailAvailable, which is false on an XSR terminal. Each lead
            // time or deadline is tied to its Is flag. For example, with calibration blocking off,
            // the action line still prints "none", while the deadline line sits under a false
            // IsCalibrationExpiryActionBlocking.
            return new ReportEngine.Report
            {
                ReportParts = new List<ReportEngine.IReportPart>
                {
                    new ReportEngine.ReportLine(ReportEngine.Outline.Header2, "{StripPrintoutWeightsQualityHeader}"),
                    new ReportEngine.ReportLine(ReportEngine.Outline.Body2, "{StripPrintoutBalanceSettingsLevelingWarning}", adapter.LevelingWarning),
                    new ReportEngine.Report(adapter.IsElectrostaticDetectionAvailable)
                    {
                        ReportParts = new ReportEngine.IReportPart[]
                        {
                            new ReportEngine.ReportLine(ReportEngine.Outline.Body2, "{StripPrintoutBalanceSettingsElectrostaticDetection}", adapter.ElectrostaticDetectionMode),
                        }
                    },
                    new ReportEngine.ReportLine(ReportEngine.Outline.Body2, "{StripPrintoutBalanceSettingsGwpApprovedModeEnabled}", adapter.GwpApprovedModeEnabled),
                    new ReportEngine.Report(adapter.AuditTrailAvailable)
                    {
                        ReportParts = new ReportEngine.IReportPart[]
                        {
                            new ReportEngine.ReportLine(ReportEngine.Outline.Body2, "{StripPrintoutBalanceSettingsAuditTrailEnabled}", adapter.AuditTrailEnabled),
                        }
                    },
                    new ReportEngine.ReportLine(ReportEngine.Outline.Body2, "{StripPrintoutBalanceSettingsCalibrationReminderEnabled}", adapter.CalibrationReminderEnabled),
                    new ReportEngine.Report(adapter.IsCalibrationReminderEnabled)
                    {
                        ReportParts = new ReportEngine.IReportPart[]
                        {
                            new ReportEngine.ReportLine(ReportEngine.Outline.Body2, "{StripPrintoutBalanceSettingsCalibrationReminderLeadTime}", adapter.CalibrationReminderLeadTime),
                        }
                    },
                    new ReportEngine.ReportLine(ReportEngine.Outline.Body2, "{StripPrintoutBalanceSettingsCalibrationExpiryAction}", adapter.CalibrationExpiryAction),
                    new ReportEngine.Report(adapter.IsCalibrationExpiryActionBlocking)
                    {
                        ReportParts = new ReportEngine.IReportPart[]
                        {
                            new ReportEngine.ReportLine(ReportEngine.Outline.Body2, "{StripPrintoutBalanceSettingsCalibrationExpiryBlockingDeadline}", adapter.CalibrationExpiryBlockingDeadline),
                        }
                    },
                    new ReportEngine.ReportLine(ReportEngine.Outline.Body2, "{StripPrintoutBalanceSettingsTestWeightReminderEnabled}", adapter.TestWeightReminderEnabled),
                    new ReportEngine.Report(adapter.IsTestWeightReminderEnabled)
                    {
                        ReportParts = new ReportEngine.IReportPart[]
                        {
                            new ReportEngine.ReportLine(ReportEngine.Outline.Body2, "{StripPrintoutBalanceSettingsTestWeightReminderLeadTime}", adapter.TestWeightReminderLeadTime),
                        }
                    },
                    new ReportEngine.ReportLine(ReportEngine.Outline.Body2, "{StripPrintoutBalanceSettingsServiceReminderEnabled}", adapter.ServiceReminderEnabled),
                    new ReportEngine.Report(adapter.IsServiceReminderEnabled)
                    {
                        ReportParts = new ReportEngine.IReportPart[]
                        {
                            new ReportEngine.ReportLine(ReportEngine.Outline.Body2, "{StripPrintoutBalanceSettingsServiceReminderLeadTime}", adapter.ServiceReminderLeadTime),
                        }
                    },
                }
            };
        }
    }
}
