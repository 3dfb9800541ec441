/*
 * Builds the printed list of all peripherals by choosing a PeripheralReport subclass from each
 * adapter's peripheral type and wrapping its body. The choice mirrors the type switch in
 * PeripheralsReportDataAdapter, so each report receives the adapter type that its CreateReportPart
 * casts to.
 */
using System;
using System.Collections.Generic;
using PRIRONOR.DaVinci.BusinessLogic.Peripherals;
using PRIRONOR.DaVinci.BusinessLogic.Printing.ReportEngine;
using PRIRONOR.DaVinci.BusinessLogic.Printing.SystemSettings.Peripherals;
using PRIRONOR.DaVinci.Database;

namespace PRIRONOR.DaVinci.BusinessLogic.Printing.SystemSettings
{
    public class PeripheralsReport : Report
    {
        public static IReportPart GetReportBody(IEnumerable<PeripheralReportDataAdapter> adapters)
        {
            // ReportList.Create receives the adapters and this factory, and each adapter's body is
            // wrapped in a Report of its own.
            return ReportList.Create(adapters,
                                     peripheralAdapter =>
                                         {
                                             // PeripheralsReportDataAdapter produces null adapters
                                             // for None and StatusLight peripherals; these become
                                             // a Report built with false.
                                             if (peripheralAdapter == null)
                                             {
                                                 return new Report(false);
                                             }

                                             // GetPeripheralReport returns null for None and
                                             // StatusLight; adapters from
                                             // PeripheralsReportDataAdapter for those types are
                                             // themselves null and stop at the check above.
                                             var report = GetPeripheralReport(peripheralAdapter);
                                             return new Report {ReportParts = new List<IReportPart> {report.GetReportBody(peripheralAdapter)}};
                                         });
        }

// ReSharper disable SuggestBaseTypeForParameter
        private static PeripheralReport GetPeripheralReport(PeripheralReportDataAdapter adapter)
// ReSharper restore SuggestBaseTypeForParameter
        {
            // Relay, DoorSwitch and OperatingMode share SwitchReport. A type not listed throws
            // ArgumentOutOfRangeException, with the type name in the string passed to it.
            switch (adapter.Peripheral.PeripheralType)
            {
                case PeripheralType.MtSicsClient:
                    return new MtSicsClientReport();
                case PeripheralType.PassThrough:
                    return new PassThroughReport();
                case PeripheralType.Printer:
                    return new PrinterReport();
                case PeripheralType.BarcodeScanner:
                    return new BarcodeScannerReport();
                case PeripheralType.Relay:
                case PeripheralType.DoorSwitch:
                case PeripheralType.OperatingMode:
                    return new SwitchReport();
                case PeripheralType.AntiStaticKit:
                    return new AntistaticKitReport();
                case PeripheralType.Feeder:
                    return new FeederReport();
                case PeripheralType.RfidReader:
                    return new RfidReaderReport();
                case PeripheralType.Pump:
                    return new PumpModuleReport();
                case PeripheralType.None:
                case PeripheralType.StatusLight:
                    return null;
                default:
                    throw new ArgumentOutOfRangeException("No report implemented for peripheral type " + adapter.Peripheral.PeripheralType);
            }
        }
    }
}
