/*
 * Base class that lays out the printed section for one peripheral: header, type-specific lines,
 * then network and RS232 settings. Subclasses supply only CreateReportPart; the other parts read
 * the shared members of PeripheralReportDataAdapter. Each settings section is wrapped in a Report
 * built with the adapter's IsNetworkPeripheral or IsRs232Peripheral flag. The adapter sets at most
 * one of its connection fields, so at most one of those flags is true.
 */
using System.Collections.Generic;
using PRIRONOR.DaVinci.BusinessLogic.Helpers;
using PRIRONOR.DaVinci.BusinessLogic.Printing.ReportEngine;

namespace PRIRONOR.DaVinci.BusinessLogic.Printing.SystemSettings.Peripherals
{
    public abstract class PeripheralReport : Report
    {
        public IReportPart GetReportBody(PeripheralReportDataAdapter adapter)
        {
            // The order is fixed as header, subclass part, network, then RS232; a subclass cannot
            // reorder these and only fills the second slot.
            return new Report
            {
                ReportParts = new List<IReportPart>
                {
                    CreateHeaderReportPart(adapter),
                    CreateReportPart(adapter),
                    CreateNetworkSettingsReportPart(adapter),
                    CreateRs232SettingsReportPart(adapter)
                }
            };
        }

        private static IReportPart CreateHeaderReportPart(PeripheralReportDataAdapter adapter)
        {
            // The header line pairs HeaderLabel with Name. The model line sits in its own Report
            // built with IsModelAvailable, so a subclass that reports false gates that line
            // without affecting the type and connection lines.
            return new Report
            {
                ReportParts = new IReportPart[]
                {
                    new ReportLine(Outline.Header2,
                                   adapter.HeaderLabel,
                                   adapter.Name),
                    new ReportLine(Outline.Body2,
                                   "{StripPrintoutPeripheralType}",
                                   adapter.PeripheralType),
                    new Report(adapter.IsModelAvailable)
                    {
                        ReportParts = new[]
                        {
                            new ReportLine(Outline.Body2,
                                           "{StripPrintoutPeripheralModel}",
                                           adapter.Model)
                        }
                    },
                    new ReportLine(Outline.Body2,
                                   "{StripPrintoutPeripheralConnectionType}",
                                   adapter.ConnectionType)
                }
            };
        }

        private static IReportPart CreateNetworkSettingsReportPart(PeripheralReportDataAdapter adapter)
        {
            // The section header and both lines share the IsNetworkPeripheral flag; for a non-LAN
            // peripheral, HostName and NetworkPort are empty strings.
            return new Report(adapter.IsNetworkPeripheral)
            {
                ReportParts = new[]
                {
                    new ReportLine(Outline.Header3,
                                   "{StripPrintoutPeripheralNetworkSettings}"),
                    new ReportLine(Outline.Body3,
                                   "{StripPrintoutPeripheralHostname}",
                                   adapter.HostName),
                    new ReportLine(Outline.Body3,
                                   "{StripPrintoutPeripheralNetworkPort}",
                                   adapter.NetworkPort)
                }
            };
        }

        private static IReportPart CreateRs232SettingsReportPart(PeripheralReportDataAdapter adapter)
        {
            // The four RS232 lines and their header share the IsRs232Peripheral flag; each getter
            // returns an empty string when no RS232 interface was resolved.
            return new Report(adapter.IsRs232Peripheral)
            {
                ReportParts = new[]
                {
                    new ReportLine(Outline.Header3,
                                   "{StripPrintoutPeripheralRs232Settings}"),
                    new ReportLine(Outline.Body3,
                                   "{StripPrintoutPeripheralBaudrate}",
                                   adapter.Baudrate),
                    new ReportLine(Outline.Body3,
                                   "{StripPrintoutPeripheralMode}",
                                   adapter.Mode),
                    new ReportLine(Outline.Body3,
                                   "{StripPrintoutPeripheralStopBits}",
                                   adapter.StopBits),
                    new ReportLine(Outline.Body3,
                                   "{StripPrintoutPeripheralHandshake}",
                                   adapter.Handshake)
                }
            };
        }

        /// <summary>
        /// GetReportBody calls this for the type-specific slot; the implementations here either
        /// cast the adapter to their own adapter type or return a Report built with false.
        /// </summary>
        protected abstract IReportPart CreateReportPart(PeripheralReportDataAdapter adapter);
    }
}
