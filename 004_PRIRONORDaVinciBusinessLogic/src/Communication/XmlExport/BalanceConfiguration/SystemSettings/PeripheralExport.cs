/*
 * Builds the peripherals part of the system settings export: a "no peripherals" item, then one
 * group per peripheral adapter, keyed by the peripheral type name and titled with HeaderLabel and
 * Name. Every peripheral group gets the same seven items and three subgroups in a fixed order.
 * Type-specific items come from helpers that try an as-cast to the matching adapter subtype. On a
 * mismatch they still return an item with the same key and caption but false in place of data, so
 * the group's shape does not depend on the peripheral type.
 */
using PRIRONOR.DaVinci.BusinessLogic.Printing.SystemSettings;
using PRIRONOR.DaVinci.BusinessLogic.Printing.SystemSettings.Peripherals;

namespace PRIRONOR.DaVinci.BusinessLogic.Communication.XmlExport.BalanceConfiguration.SystemSettings
{
    public static class PeripheralExport
    {
        /// <summary>
        /// All peripheral groups share the outer ArePeripheralsAvailable flag. The key comes from
        /// PeripheralType.ToString(), so two peripherals of one type produce sibling groups with
        /// the same key.
        /// </summary>
        public static Group CreateGroup(SystemSettingsReportDataAdapter systemSettingsReportDataAdapter)
        {
            return new Group("SystemSettingsDevicesPrinters", Strip.Printout.SystemSettingsDevicesPrinters)
            {
                ActiveItems = new System.Collections.Generic.List<Item>
                {
                    new Item("SystemSettingsNoPeripherals", Strip.Printout.SystemSettingsNoPeripherals, systemSettingsReportDataAdapter.AreNoPeripheralsAvailable)
                },
                ActiveGroups = Group.CreateList(systemSettingsReportDataAdapter.PeripheralReportDataAdapter.PeripheralReportDataAdapters, adapter => new Group(adapter.Peripheral.PeripheralType.ToString(), adapter.HeaderLabel, adapter.Name, systemSettingsReportDataAdapter.ArePeripheralsAvailable)
                {
                    ActiveItems = new System.Collections.Generic.List<Item>
                    {
                        new Item("PeripheralType", Strip.Printout.PeripheralType, adapter.PeripheralType),
                        new Item("PeripheralModel", Strip.Printout.PeripheralModel, adapter.Model, adapter.IsModelAvailable),
                        new Item("PeripheralConnectionType", Strip.Printout.PeripheralConnectionType, adapter.ConnectionType),
                        GetSwitchActionItem(adapter),
                        GetFeederItem(adapter),
                        GetRfidReaderItem(adapter),
                        GetMtSicsClientItem(adapter)
                    },
                    ActiveGroups = new System.Collections.Generic.List<Group>
                    {
                        GetPrinterSettingsGroup(adapter),
                        GetNetworkSettingsGroup(adapter),
                        GetRs232SettingsGroup(adapter)
                    }
                })
            };
        }

        /// <summary>
        /// An RFID reader adapter contributes its software version, and any other type gets the
        /// same key and caption with false instead. The caption here is a literal braced string
        /// rather than a Strip.Printout member.
        /// </summary>
        private static Item GetRfidReaderItem(PeripheralReportDataAdapter adapter)
        {
            var rfidReaderReportDataAdapter = adapter as RfidReaderReportDataAdapter;
            if (rfidReaderReportDataAdapter != null)
            {
                return new Item("RfidReaderSoftwareVersion", "{RfidReaderPeripheralSoftwareVersion}", rfidReaderReportDataAdapter.SoftwareVersion);
            }
            return new Item("RfidReaderSoftwareVersion", "{RfidReaderPeripheralSoftwareVersion}", false);
        }

        /// <summary>
        /// Only a switch adapter supplies SwitchAction; every other peripheral gets the same key
        /// with false.
        /// </summary>
        private static Item GetSwitchActionItem(PeripheralReportDataAdapter adapter)
        {
            var switchReportDataAdapter = adapter as SwitchReportDataAdapter;
            if (switchReportDataAdapter != null)
            {
                return new Item("PeripheralSwitchAction", Strip.Printout.PeripheralSwitchAction, switchReportDataAdapter.SwitchAction);
            }
            return new Item("PeripheralSwitchAction", Strip.Printout.PeripheralSwitchAction, false);
        }

        /// <summary>
        /// Only a feeder adapter supplies its software version; the fallback keeps the same key and
        /// braced caption with false.
        /// </summary>
        private static Item GetFeederItem(PeripheralReportDataAdapter adapter)
        {
            var feederReportDataAdapter = adapter as FeederReportDataAdapter;
            if (feederReportDataAdapter != null)
            {
                return new Item("FeederSoftwareVersion", "{FeederPeripheralSoftwareVersion}", feederReportDataAdapter.SoftwareVersion);
            }
            return new Item("FeederSoftwareVersion", "{FeederPeripheralSoftwareVersion}", false);
        }
        
        /// <summary>
        /// Uses the key PeripheralEndOfLine, which the printer settings subgroup also uses. The two
        /// items sit in different containers: the peripheral's own item list and the printer
        /// subgroup.
        /// </summary>
        private static Item GetMtSicsClientItem(PeripheralReportDataAdapter adapter)
        {
            var sicsClientReportDataAdapter = adapter as MtSicsClientReportDataAdapter;
            if (sicsClientReportDataAdapter != null)
            {
                return new Item("PeripheralEndOfLine", Strip.Printout.PeripheralSicsClientLineEndLabel, sicsClientReportDataAdapter.EndOfLine);
            }
            return new Item("PeripheralEndOfLine", Strip.Printout.PeripheralSicsClientLineEndLabel, false);
        }

        /// <summary>
        /// Unlike the item helpers, this always creates the group and flags it by whether the
        /// printer cast succeeded. Items are assigned only for printers, and EndOfLine and
        /// CharacterSet are further limited by IsStripPrinterPeripheral.
        /// </summary>
        private static Group GetPrinterSettingsGroup(PeripheralReportDataAdapter adapter)
        {
            var printerReportDataAdapter = adapter as PrinterReportDataAdapter;
            var group = new Group("PeripheralPrinterSettings", Strip.Printout.PeripheralPrinterSettings, printerReportDataAdapter != null);
            if (printerReportDataAdapter != null)
            {
                group.ActiveItems = new System.Collections.Generic.List<Item>
                {
                    new Item("PeripheralPrinterEnabled", Strip.Printout.PeripheralPrinterDevice, printerReportDataAdapter.ActivationState),
                    new Item("PeripheralPrinterCategory", Strip.Printout.PeripheralPrinterCategory, printerReportDataAdapter.PrinterCategory),
                    new Item("PeripheralEndOfLine", Strip.Printout.PeripheralEndOfLine, printerReportDataAdapter.EndOfLine, printerReportDataAdapter.IsStripPrinterPeripheral),
                    new Item("PeripheralCharacterSet", Strip.Printout.PeripheralCharacterSet, printerReportDataAdapter.CharacterSet, printerReportDataAdapter.IsStripPrinterPeripheral)
                };
            }
            return group;
        }

        /// <summary>
        /// Hostname and port are read from every adapter, network or not; only IsNetworkPeripheral
        /// decides this group's flag.
        /// </summary>
        private static Group GetNetworkSettingsGroup(PeripheralReportDataAdapter adapter)
        {
            return new Group("PeripheralNetworkSettings", Strip.Printout.PeripheralNetworkSettings, adapter.IsNetworkPeripheral)
            {
                ActiveItems = new System.Collections.Generic.List<Item>
                {
                    new Item("PeripheralHostname", Strip.Printout.PeripheralHostname, adapter.HostName),
                    new Item("PeripheralNetworkPort", Strip.Printout.PeripheralNetworkPort, adapter.NetworkPort)
                }
            };
        }

        /// <summary>
        /// Applies the same approach to serial settings: the four items are read unconditionally,
        /// and IsRs232Peripheral alone sets the group's flag.
        /// </summary>
        private static Group GetRs232SettingsGroup(PeripheralReportDataAdapter adapter)
        {
            return new Group("PeripheralRs232Settings", Strip.Printout.PeripheralRs232Settings, adapter.IsRs232Peripheral)
            {
                ActiveItems = new System.Collections.Generic.List<Item>
                {
                    new Item("PeripheralBaudrate", Strip.Printout.PeripheralBaudrate, adapter.Baudrate),
                    new Item("PeripheralMode", Strip.Printout.PeripheralMode, adapter.Mode),
                    new Item("PeripheralStopBits", Strip.Printout.PeripheralStopBits, adapter.StopBits),
                    new Item("PeripheralHandshake", Strip.Printout.PeripheralHandshake, adapter.Handshake)
                }
            };
        }
    }
}
