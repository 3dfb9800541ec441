/*
 * Turns each tolerance profile adapter into a group named after the profile, holding nine setting
 * items plus calibration and minimum-weighing subgroups. It returns an IEnumerable from
 * Group.CreateEnumerable rather than a list. GetMinWeighItems fills the minimum-weighing subgroup,
 * expanding the adapter's limit collection into extra items.
 */
using System.Collections.Generic;
using PRIRONOR.DaVinci.BusinessLogic.Printing.SystemSettings;

namespace PRIRONOR.DaVinci.BusinessLogic.Communication.XmlExport.BalanceConfiguration.SystemSettings
{
    public static class ToleranceProfileExport
    {
        public static IEnumerable<Group> CreateGroups(BalanceSettingsReportDataAdapter balanceSettingsReportDataAdapter)
        {
            // Both subgroups are always present. HasCalibration and HasMinWeigh set only their
            // flags, and the subgroup items are read from the adapter either way.
            return Group.CreateEnumerable(balanceSettingsReportDataAdapter.ToleranceProfileReportDataAdapters, adapter => new Group("ToleranceProfile", Strip.Printout.ToleranceProfileHeader, adapter.Name)
            {
                ActiveItems = new List<Item>
                {
                    new Item("ToleranceProfileIndicatorColor", Strip.Printout.ToleranceProfileIndicatorColor, adapter.IndicatorColor),
                    new Item("ToleranceProfileIndicatorText", Strip.Printout.ToleranceProfileIndicatorText, adapter.IndicatorText),
                    new Item("ToleranceProfileEnvironmentMode", Strip.Printout.ToleranceProfileEnvironmentMode, adapter.EnvironmentMode),
                    new Item("ToleranceProfileWeighingMode", Strip.Printout.ToleranceProfileWeighingMode, adapter.WeighingMode),
                    new Item("ToleranceProfileValueReleaseMode", Strip.Printout.ToleranceProfileValueReleaseMode, adapter.ValueReleaseMode),
                    new Item("ToleranceProfileReadability", Strip.Printout.ToleranceProfileReadability, adapter.Readability),
                    new Item("ToleranceProfileAutomaticZeroDriftCompensation", Strip.Printout.ToleranceProfileAutomaticZeroDriftCompensation, adapter.AutomaticZeroDriftCompensation),
                    new Item("ToleranceProfileAllowedUnits", Strip.Printout.ToleranceProfileAllowedUnits, adapter.AllowedUnits),
                    new Item("ToleranceProfileCalibrationCertificateId", Strip.Printout.ToleranceProfileCalibrationCertificateId, adapter.CalibrationCertificateId)
                },
                ActiveGroups = new List<Group>
                {
                    new Group("ToleranceProfileCalibration", Strip.Printout.ToleranceProfileCalibrationHeader, adapter.HasCalibration)
                    {
                        ActiveItems = new List<Item>
                        {
                            new Item("ToleranceProfileCalibrationDate", Strip.Printout.ToleranceProfileCalibrationDate, adapter.CalibrationDate),
                            new Item("ToleranceProfileCalibrationNextDate", Strip.Printout.ToleranceProfileCalibrationNextDate, adapter.CalibrationNextDate)
                        }
                    },
                    new Group("ToleranceProfileMinWeigh", Strip.Printout.ToleranceProfileMinWeighHeader, adapter.HasMinWeigh)
                    {
                        ActiveItems = GetMinWeighItems(adapter)
                    }
                }
            });
        }

        /// <summary>
        /// Starts with five fixed items, then appends a tare item and a minimum item for each
        /// limit, in enumeration order. For example, two limits give 5 + 2 × 2 = 9 items, and no
        /// limits leave just the five.
        /// </summary>
        private static List<Item> GetMinWeighItems(ToleranceProfileReportDataAdapter adapter)
        {
            var minWeighItems = new List<Item>
            {
                new Item("ToleranceProfileMinWeighCertificateId", Strip.Printout.ToleranceProfileMinWeighCertificateId, adapter.MinWeighCertificateId),
                new Item("ToleranceProfileMinWeighType", Strip.Printout.ToleranceProfileMinWeighType, adapter.MinWeighType),
                new Item("ToleranceProfileWeighingTolerance", Strip.Printout.ToleranceProfileWeighingTolerance, adapter.WeighingTolerance),
                new Item("ToleranceProfileSafetyFactor", Strip.Printout.ToleranceProfileSafetyFactor, adapter.SafetyFactor),
                new Item("ToleranceProfileExpansionFactor", Strip.Printout.ToleranceProfileExpansionFactor, adapter.ExpansionFactor)
            };

            foreach (var limit in adapter.MinWeighLimitReportAdapters)
            {
                // Keys repeat for every limit, so a tare is tied to its smallest net weight only
                // by their adjacent positions in the list.
                minWeighItems.Add(new Item("StripPrintoutToleranceProfileMinWeighTare", Strip.Printout.ToleranceProfileMinWeighTare, limit.Tare));
                minWeighItems.Add(new Item("StripPrintoutToleranceProfileMinWeighMinimum", Strip.Printout.ToleranceProfileMinWeighMinimum, limit.SmallestNetWeight));
            }

            return minWeighItems;
        }
    }
}
