/*
 * Lays out the whole system-settings printout as one tree of report parts, in fixed order. The
 * order is: header with balance info, modules (grouped under the Modulus-bridge flag), balance
 * settings, dosing settings, interfaces (wired, Bluetooth or a none line), devices and printers
 * (peripherals or a none line), LabX services, then the footer. All content and flags come from a
 * SystemSettingsReportDataAdapter, and the sub-reports' static GetReportBody builders supply the
 * sections.
 */
using PRIRONOR.DaVinci.Base;
using PRIRONOR.DaVinci.BusinessLogic.Printing.ReportEngine;
using PRIRONOR.DaVinci.BusinessLogic.StaticDetect;
using PRIRONOR.DaVinci.Devices.Bridge;

namespace PRIRONOR.DaVinci.BusinessLogic.Printing.SystemSettings
{
    /// <summary>
    /// The report is built entirely in the constructor, with no later state.
    /// </summary>
    public class SystemSettingsReport : Report
    {
        /// <summary>
        /// Balance settings receive readOnlyStaticDetectionService in addition to the adapter.
        /// Every other section is built from the adapter or one of its child adapters.
        /// </summary>
        public SystemSettingsReport(SystemSettingsReportDataAdapter adapter, IStaticDetectionService readOnlyStaticDetectionService)
        {
            // Each Are/AreNo pair is a flag and its negation, so exactly one of the two sibling
            // Reports receives true. The network and Bluetooth Reports each take their own flag,
            // so both, either or neither can be true.
            ReportParts = new IReportPart[]
            {
                ReportTemplate.GetReportHeaderWithBalanceInfo("{StripPrintoutSystemSettings}", adapter),
                new Report(adapter.IsModulusBridge)
                {
                    ReportParts = new IReportPart[]
                    {
                        new ReportLine(Outline.Header1, "{StripPrintoutSystemSettingsModules}"),
                        new Report(adapter.AreModulesAvailable)
                        {
                            ReportParts = new[]
                            {
                                ModulesReport.GetReportBody(adapter.ModulesReportDataAdapter.ModuleReportDataAdapters)
                            }
                        },
                        new Report(adapter.AreNoModulesAvailable)
                        {
                            ReportParts = new[]
                            {
                                new ReportLine(Outline.Body1, "{StripPrintoutSystemSettingsNoModules}")
                            }
                        }
                    }
                },
                BalanceSettingsReport.GetReportBody(adapter, readOnlyStaticDetectionService),
                ModulesDosingSettingsReport.GetReportBody(adapter.ModulesDosingSettingsReportDataAdapter),
                new ReportLine(Outline.Header1, "{StripPrintoutSystemSettingsInterfaces}"),
                new Report(adapter.IsNetworkAdapterAvailable)
                {
                    ReportParts = new[]
                    {
                        WiredNetworkAdapterReport.GetReportBody(adapter)
                    }
                },
                new Report(adapter.IsBluetoothAdapterAvailable)
                {
                    ReportParts = new[]
                    {
                        BluetoothAdapterReport.GetReportBody(adapter)
                    }
                },
                new Report(adapter.AreNoInterfacesAvailable)
                {
                    ReportParts = new[]
                    {
                        new ReportLine(Outline.Body1, "{StripPrintoutSystemSettingsNoInterfaces}")
                    }
                },
                new ReportLine(Outline.Header1, "{StripPrintoutSystemSettingsDevicesPrinters}"),
                new Report(adapter.ArePeripheralsAvailable)
                {
                    ReportParts = new[]
                    {
                        PeripheralsReport.GetReportBody(adapter.PeripheralReportDataAdapter.PeripheralReportDataAdapters)
                    }
                },
                new Report(adapter.AreNoPeripheralsAvailable)

                {
                    ReportParts = new[]
                    {
                        new ReportLine(Outline.Body1, "{StripPrintoutSystemSettingsNoPeripherals}")
                    }
                },
                new ReportLine(Outline.Header1, "{StripPrintoutSystemSettingsLabXServices}"),
                CommunicationSettingsReport.GetReportBody(adapter),
                ReportTemplate.GetReportFooter()
            };
        }
    }
}
