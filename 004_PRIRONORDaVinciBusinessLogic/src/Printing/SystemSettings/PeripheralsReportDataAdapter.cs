/*
 * Creates one report data adapter per peripheral, choosing the subclass from the peripheral type,
 * and keeps them in input order for PeripheralsReport. None and StatusLight are kept as null
 * entries rather than skipped, so the list has one entry for every input peripheral.
 */
using System;
using System.Collections.Generic;
using PRIRONOR.DaVinci.BusinessLogic.Peripherals;
using PRIRONOR.DaVinci.BusinessLogic.Printing.ReportEngine;
using PRIRONOR.DaVinci.BusinessLogic.Printing.SystemSettings.Peripherals;
using PRIRONOR.DaVinci.Database;

namespace PRIRONOR.DaVinci.BusinessLogic.Printing.SystemSettings
{
    public class PeripheralsReportDataAdapter : ReportDataAdapter
    {
        public PeripheralsReportDataAdapter(IEnumerable<IPeripheral> peripherals)
        {
            _reportDataAdapters = new List<PeripheralReportDataAdapter>();

            // A null peripherals sequence throws at this foreach.
            foreach (var peripheral in peripherals)
            {
                // Subclass constructors cast the peripheral to their own interface and pass the
                // result to ParameterHelper.ThrowIfNull, so a Feeder-typed peripheral that is not
                // an IFeeder is checked there.
                _reportDataAdapters.Add(CreateAdapter(peripheral));
            }
        }

        public IEnumerable<PeripheralReportDataAdapter> PeripheralReportDataAdapters
        {
            get { return _reportDataAdapters; }
        }

        private static PeripheralReportDataAdapter CreateAdapter(IPeripheral peripheral)
        {
            // The cases match those in PeripheralsReport.GetPeripheralReport, so a new peripheral
            // type needs an entry in both switches; unlisted types throw
            // ArgumentOutOfRangeException.
            switch (peripheral.PeripheralType)
            {
                case PeripheralType.None:
                    return null;
                case PeripheralType.MtSicsClient:
                    return new MtSicsClientReportDataAdapter(peripheral);
                case PeripheralType.PassThrough:
                    return new PassThroughReportDataAdapter(peripheral);
                case PeripheralType.Printer:
                    return new PrinterReportDataAdapter(peripheral);
                case PeripheralType.BarcodeScanner:
                    return new BarcodeScannerReportDataAdapter(peripheral);
                case PeripheralType.Relay:
                case PeripheralType.DoorSwitch:
                case PeripheralType.OperatingMode:
                    return new SwitchReportDataAdapter(peripheral);
                case PeripheralType.AntiStaticKit:
                    return new AntistaticKitReportDataAdapter(peripheral);
                case PeripheralType.Feeder:
                    return new FeederReportDataAdapter(peripheral);
                case PeripheralType.RfidReader:
                    return new RfidReaderReportDataAdapter(peripheral);
                case PeripheralType.Pump:
                    return new PumpModuleReportDataAdapter(peripheral);
                case PeripheralType.StatusLight:
                    return null;
                default:
                    throw new ArgumentOutOfRangeException("No report data adapter implemented for peripheral type " + peripheral.PeripheralType);
            }
        }

        /// <summary>
        /// Only the constructor fills this list; it is exposed through PeripheralReportDataAdapters
        /// as an IEnumerable.
        /// </summary>
        private readonly List<PeripheralReportDataAdapter> _reportDataAdapters;
    }
}
