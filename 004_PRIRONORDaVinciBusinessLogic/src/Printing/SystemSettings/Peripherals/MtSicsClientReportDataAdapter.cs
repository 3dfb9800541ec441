/*
 * Supplies the EndOfLine value of an IMtSicsClient and reports no model, so the header's model
 * sub-report is gated off for this type.
 */
using PRIRONOR.DaVinci.BusinessLogic.Helpers;
using PRIRONOR.DaVinci.BusinessLogic.Peripherals;
using PRIRONOR.Spectra.BaseFramework;

namespace PRIRONOR.DaVinci.BusinessLogic.Printing.SystemSettings.Peripherals
{
    public class MtSicsClientReportDataAdapter : PeripheralReportDataAdapter
    {
        private readonly IMtSicsClient _mtSicsClient;

        public MtSicsClientReportDataAdapter(IPeripheral peripheral)
            : base(peripheral)
        {
            // The cast gives null when the peripheral does not implement IMtSicsClient, and that
            // value is then checked by ParameterHelper.ThrowIfNull.
            _mtSicsClient = peripheral as IMtSicsClient;
            ParameterHelper.ThrowIfNull(_mtSicsClient, "peripheral");
        }

        public override bool IsModelAvailable
        {
            get { return false; }
        }
        public override string Model
        {
            get { return string.Empty; }
        }
        public string EndOfLine
        {
            get { return ValueTranslator.TranslateEnum(_mtSicsClient.EndOfLine); }
        }
    }
}
