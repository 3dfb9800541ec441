/*
 * Base adapter that turns an IPeripheral into printable strings for PeripheralReport. The
 * constructor resolves the connection interface once, from the connection type; every other
 * property reads the peripheral on each access. Subclasses add the model and any type-specific
 * values.
 */
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using PRIRONOR.DaVinci.Base.Localization;
using PRIRONOR.DaVinci.BusinessLogic.Helpers;
using PRIRONOR.DaVinci.BusinessLogic.Peripherals;
using PRIRONOR.DaVinci.BusinessLogic.Printing.ReportEngine;
using PRIRONOR.Spectra.BaseFramework;

namespace PRIRONOR.DaVinci.BusinessLogic.Printing.SystemSettings.Peripherals
{
    public abstract class PeripheralReportDataAdapter : ReportDataAdapter
    {
        protected PeripheralReportDataAdapter(IPeripheral peripheral)
        {
            Peripheral = peripheral;

            // Only LAN and RS232 resolve an interface; any other connection type leaves both
            // fields null. A LAN peripheral that is not an INetworkPeripheral also leaves its
            // field null, so its network section reads as absent.
            switch (peripheral.ConnectionType)
            {
                case PRIRONOR.DaVinci.Database.ConnectionType.LAN:
                    _networkPeripheral = peripheral as INetworkPeripheral;
                    break;
                case PRIRONOR.DaVinci.Database.ConnectionType.RS232:
                    _rs232Peripheral = peripheral as IRs232Peripheral;
                    break;
            }
        }

        public abstract bool IsModelAvailable { get; }
        public abstract string Model { get; }

        public IPeripheral Peripheral { get; private set; }
        /// <summary>
        /// The peripheral type is placed inside escaped braces, so with string.Format-style
        /// escaping a Printer peripheral yields the translation key
        /// {StripPrintoutPeripheralHeaderPrinter}.
        /// </summary>
        public string HeaderLabel { get { return LocalizationHelper.Translate(StringHelper.Format("{{StripPrintoutPeripheralHeader{0}}}", Peripheral.PeripheralType)); } }
        public string Name { get { return FormatString(Peripheral.Name); } }
        public string PeripheralType { get { return ValueTranslator.TranslateEnum(Peripheral.PeripheralType); } }
        public string ConnectionType { get { return ValueTranslator.TranslateEnum(Peripheral.ConnectionType); } }
        /// <summary>
        /// This is true only when the constructor resolved an INetworkPeripheral, and false for
        /// RS232 and all other connection types.
        /// </summary>
        public bool IsNetworkPeripheral { get { return _networkPeripheral != null; } }
        public string HostName
        {
            get
            {
                return _networkPeripheral != null ? _networkPeripheral.HostName : string.Empty;
            }
        }
        public string NetworkPort
        {
            get
            {
                // Invariant culture keeps the port digits independent of the current culture; the
                // value is empty when no network interface was resolved.
                return _networkPeripheral != null
                           ? _networkPeripheral.Port.ToString(CultureInfo.InvariantCulture)
                           : string.Empty;
            }
        }

        /// <summary>
        /// This is true only for RS232 connections whose peripheral implements IRs232Peripheral.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "Rs")]
        public bool IsRs232Peripheral { get { return _rs232Peripheral != null; } }

        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Baudrate", Justification = "Reference property with the same spelling.")]
        public string Baudrate
        {
            get
            {
                // The numeric baud rate is formatted in invariant culture; it is an empty string
                // for non-RS232 peripherals, like the other RS232 getters.
                return _rs232Peripheral != null
                           ? _rs232Peripheral.Baudrate.ToString(CultureInfo.InvariantCulture)
                           : string.Empty;
            }
        }
        public string Mode
        {
            get
            {
                // Enum values go through ValueTranslator.TranslateEnum, as in StopBits and
                // Handshake below; all three are empty when no RS232 interface exists.
                return _rs232Peripheral != null
                           ? ValueTranslator.TranslateEnum(_rs232Peripheral.Mode)
                           : string.Empty;
            }
        }
        public string StopBits
        {
            get
            {
                return _rs232Peripheral != null
                           ? ValueTranslator.TranslateEnum(_rs232Peripheral.StopBits)
                           : string.Empty;
            }
        }
        public string Handshake
        {
            get
            {
                return _rs232Peripheral != null
                           ? ValueTranslator.TranslateEnum(_rs232Peripheral.Handshake)
                           : string.Empty;
            }
        }

        /// <summary>
        /// The constructor sets at most one of these two fields. Both are readonly, so the
        /// connection kind stays fixed for the adapter's lifetime.
        /// </summary>
        private readonly INetworkPeripheral _networkPeripheral;
        private readonly IRs232Peripheral _rs232Peripheral;
    }
}
