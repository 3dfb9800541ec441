/*
 * Lays out the wired network section of the system settings printout. For each
 * WiredNetworkAdapterReportDataAdapter it builds one Report with a Header2 title followed by Body2
 * lines for the MAC address, host name, DHCP state, IP address, subnet mask, both DNS servers and
 * the default gateway. The adapter supplies all values already formatted as strings.
 */
using PRIRONOR.DaVinci.BusinessLogic.Printing.ReportEngine;

namespace PRIRONOR.DaVinci.BusinessLogic.Printing.SystemSettings
{
    public class WiredNetworkAdapterReport : Report
    {
        /// <summary>
        /// Reads only WiredNetworkAdapterReportDataAdapters from the system settings adapter and
        /// returns the single list part made by ReportList.Create.
        /// </summary>
        public static IReportPart GetReportBody(SystemSettingsReportDataAdapter adapter)
        {
            // The lambda creates a separate Report for each adapter, so several adapters would
            // each get their own header and lines.
            return ReportList.Create(adapter.WiredNetworkAdapterReportDataAdapters,
                wiredNetworkAdapterReportDataAdapter => new Report
                {
                    ReportParts = new IReportPart[]
                    {
                        new ReportLine(Outline.Header2, "{StripPrintoutWiredNetworkAdapterHeader}"),
                        new ReportLine(Outline.Body2, "{StripPrintoutWiredNetworkAdapterMacAddress}", wiredNetworkAdapterReportDataAdapter.MacAddress),
                        new ReportLine(Outline.Body2, "{StripPrintoutWiredNetworkAdapterHostName}", wiredNetworkAdapterReportDataAdapter.HostName),
                        new ReportLine(Outline.Body2, "{StripPrintoutWiredNetworkAdapterDhcpEnabled}", wiredNetworkAdapterReportDataAdapter.DhcpEnabled),
                        new ReportLine(Outline.Body2, "{StripPrintoutWiredNetworkAdapterIpAddress}", wiredNetworkAdapterReportDataAdapter.IpAddress),
                        new ReportLine(Outline.Body2, "{StripPrintoutWiredNetworkAdapterSubnetMask}", wiredNetworkAdapterReportDataAdapter.SubnetMask),
                        new ReportLine(Outline.Body2, "{StripPrintoutWiredNetworkAdapterPrimaryDns}", wiredNetworkAdapterReportDataAdapter.PrimaryDns),
                        new ReportLine(Outline.Body2, "{StripPrintoutWiredNetworkAdapterSecondaryDns}", wiredNetworkAdapterReportDataAdapter.SecondaryDns),
                        new ReportLine(Outline.Body2, "{StripPrintoutWiredNetworkAdapterDefaultGateway}", wiredNetworkAdapterReportDataAdapter.DefaultGateway)
                    }
                });
        }
    }
}
