/*
 * Exposes a feeder's translated model and its software version, with a fallback when the version
 * is missing.
 */
using PRIRONOR.DaVinci.BusinessLogic.Helpers;
using PRIRONOR.DaVinci.BusinessLogic.Peripherals;
using PRIRONOR.DaVinci.BusinessLogic.Peripherals.Feeder;
using PRIRONOR.Spectra.BaseFramework;

namespace PRIRONOR.DaVinci.BusinessLogic.Printing.SystemSettings.Peripherals
{
    public class FeederReportDataAdapter : PeripheralReportDataAdapter
    {
        private readonly IFeeder _feeder;

        public FeederReportDataAdapter(IPeripheral peripheral)
            : base(peripheral)
        {
            // The as-cast yields null for a peripheral that is not an IFeeder, and
            // ParameterHelper.ThrowIfNull receives that value.
            _feeder = peripheral as IFeeder;
            ParameterHelper.ThrowIfNull(_feeder, "peripheral");
        }
        
        public override bool IsModelAvailable
        {
            get { return true; }
        }
        public override string Model
        {
            get { return ValueTranslator.TranslateEnum(_feeder.Model); }
        }
        public string SoftwareVersion
        {
            get
            {
                // Both null and an empty string fall back to ValueNotDefined; a version such as
                // "1.2" is returned unchanged.
                if (!string.IsNullOrEmpty(_feeder.SoftwareVersion))
                {
                    return _feeder.SoftwareVersion;
                }
                return ValueNotDefined;
            }
        }
    }
}
