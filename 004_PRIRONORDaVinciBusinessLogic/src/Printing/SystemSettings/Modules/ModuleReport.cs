/*
 * Builds the printed section for one optional module: a header line with the module name, then
 * version and hardware id lines held in a sub-report gated on the adapter's device flag. All text
 * comes already formatted from a ModuleReportDataAdapter.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using PRIRONOR.DaVinci.BusinessLogic.Printing.ReportEngine;

namespace PRIRONOR.DaVinci.BusinessLogic.Printing.SystemSettings.Modules
{
    public class ModuleReport : Report
    {
        [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic")]
        public IReportPart GetReportBody(ModuleReportDataAdapter adapter)
        {
            // The header part comes first and the detail part second, so the module name always
            // precedes its device lines.
            return new Report
            {
                ReportParts = new List<IReportPart>
                {
                    CreateHeaderReportPart(adapter),
                    CreateReportPart(adapter)
                }
            };
        }

        private static IReportPart CreateReportPart(ModuleReportDataAdapter adapter)
        {
            // Both detail lines sit in one Report built with IsDeviceInfoAvailable, so a single
            // flag governs the version and the hardware id together.
            return new Report(adapter.IsDeviceInfoAvailable)
            {
                ReportParts = new[]
                {
                    new ReportLine(Outline.Body2,
                                  "{StripPrintoutModuleVersion}",
                                  adapter.Version),
                    new ReportLine(Outline.Body2,
                                  "{StripPrintoutModuleHardwareId}",
                                  adapter.HardwareId)
                }
            };
        }

        private static IReportPart CreateHeaderReportPart(ModuleReportDataAdapter adapter)
        {
            return new Report
            {
                ReportParts = new[]
                {
                    new ReportLine(Outline.Header2,
                                   adapter.HeaderLabel)
                }
            };
        }
    }
}
