/*
 * Adapts an IRfidReaderPeripheral for RfidReaderReport. It exposes the translated model, treats
 * the model as available only when that text is non-empty, and returns the software version or
 * ValueNotDefined when none is reported.
 */
using PRIRONOR.DaVinci.BusinessLogic.Helpers;
using PRIRONOR.DaVinci.BusinessLogic.Peripherals;
using PRIRONOR.DaVinci.BusinessLogic.Peripherals.RfidReader;
using PRIRONOR.Spectra.BaseFramework;

namespace PRIRONOR.DaVinci.BusinessLogic.Printing.SystemSettings.Peripherals
{
    public class RfidReaderReportDataAdapter : PeripheralReportDataAdapter
    {
        private readonly IRfidReaderPeripheral _rfidReader;

        public RfidReaderReportDataAdapter(IPeripheral peripheral)
            : base(peripheral)
        {
            var rfidReader = peripheral as IRfidReaderPeripheral;
            _rfidReader = ParameterHelper.ThrowIfNull(rfidReader, "peripheral");
        }

        public override bool IsModelAvailable
        {
            // Each read translates the model again through Model.
            get { return (!string.IsNullOrEmpty(Model)); }
        }

        public override string Model
        {
            get { return ValueTranslator.TranslateEnum(_rfidReader.Model); }
        }

        public string SoftwareVersion
        {
            // A null or empty SoftwareVersion yields the base class's ValueNotDefined. Any other
            // value is returned as the device gives it.
            get { return (!string.IsNullOrEmpty(_rfidReader.SoftwareVersion)) ? _rfidReader.SoftwareVersion : ValueNotDefined; }
        }
    }
}
