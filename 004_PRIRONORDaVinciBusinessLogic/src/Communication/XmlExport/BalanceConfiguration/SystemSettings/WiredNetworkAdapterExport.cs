/*
 * Exports the wired network adapter settings as one group and accepts at most one adapter. More
 * than one throws, none yields a header group flagged false with no items, and exactly one yields
 * a group flagged true with eight addressing and naming items.
 */
using System;
using PRIRONOR.DaVinci.BusinessLogic.Printing.SystemSettings;
using System.Linq;

namespace PRIRONOR.DaVinci.BusinessLogic.Communication.XmlExport.BalanceConfiguration.SystemSettings
{
    public static class WiredNetworkAdapterExport
    {
        public static Group CreateGroup(SystemSettingsReportDataAdapter systemSettingsReportDataAdapter)
        {
            // The count is checked before reading, so a second adapter raises
            // InvalidOperationException rather than being dropped silently by FirstOrDefault.
            if (systemSettingsReportDataAdapter.WiredNetworkAdapterReportDataAdapters.Count() > 1)
            {
                throw new InvalidOperationException("Unexpected number of network adapters.");
            }

            var wiredNetworkAdapterDataAdapter = systemSettingsReportDataAdapter.WiredNetworkAdapterReportDataAdapters.FirstOrDefault();
            
            // With no adapter, the group keeps its key, header and a false flag, but no items are
            // assigned and no address fields are read.
            if (wiredNetworkAdapterDataAdapter == null)
            {
                return new Group("WiredNetworkAdapter", Strip.Printout.WiredNetworkAdapterHeader, false);
            }

            // The item list runs from MAC address to default gateway; this order fixes the order
            // of the group's items.
            return new Group("WiredNetworkAdapter", Strip.Printout.WiredNetworkAdapterHeader, true)
            {
                ActiveItems = new System.Collections.Generic.List<Item>
                {
                    new Item("WiredNetworkAdapterMacAddress", Strip.Printout.WiredNetworkAdapterMacAddress, wiredNetworkAdapterDataAdapter.MacAddress),
                    new Item("WiredNetworkAdapterHostName", Strip.Printout.WiredNetworkAdapterHostName, wiredNetworkAdapterDataAdapter.HostName),
                    new Item("WiredNetworkAdapterDhcpEnabled", Strip.Printout.WiredNetworkAdapterDhcpEnabled, wiredNetworkAdapterDataAdapter.DhcpEnabled),
                    new Item("WiredNetworkAdapterIpAddress", Strip.Printout.WiredNetworkAdapterIpAddress, wiredNetworkAdapterDataAdapter.IpAddress),
                    new Item("WiredNetworkAdapterSubnetMask", Strip.Printout.WiredNetworkAdapterSubnetMask, wiredNetworkAdapterDataAdapter.SubnetMask),
                    new Item("WiredNetworkAdapterPrimaryDns", Strip.Printout.WiredNetworkAdapterPrimaryDns, wiredNetworkAdapterDataAdapter.PrimaryDns),
                    new Item("WiredNetworkAdapterSecondaryDns", Strip.Printout.WiredNetworkAdapterSecondaryDns, wiredNetworkAdapterDataAdapter.SecondaryDns),
                    new Item("WiredNetworkAdapterDefaultGateway", Strip.Printout.WiredNetworkAdapterDefaultGateway, wiredNetworkAdapterDataAdapter.DefaultGateway)
                }
            };
        }
    }
}
