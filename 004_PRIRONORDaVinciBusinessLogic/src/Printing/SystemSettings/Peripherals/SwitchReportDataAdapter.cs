/*
 * Adapts a peripheral that must implement ISwitch for SwitchReport. The only setting exposed is
 * its action, translated from the enum. The model is reported as unavailable, and Model is an
 * empty string.
 */
using PRIRONOR.DaVinci.BusinessLogic.Helpers;
using PRIRONOR.DaVinci.BusinessLogic.Peripherals;
using PRIRONOR.DaVinci.BusinessLogic.Peripherals.Switches;
using PRIRONOR.Spectra.BaseFramework;

namespace PRIRONOR.DaVinci.BusinessLogic.Printing.SystemSettings.Peripherals
{
    public class SwitchReportDataAdapter : PeripheralReportDataAdapter
    {
        private readonly ISwitch _switch;

        public SwitchReportDataAdapter(IPeripheral peripheral)
            : base(peripheral)
        {
            _switch = peripheral as ISwitch;
            ParameterHelper.ThrowIfNull(_switch, "peripheral");
        }

        public override bool IsModelAvailable
        {
            // Always false, in step with the empty Model.
            get { return false; }
        }

        public override string Model
        {
            get { return string.Empty; }
        }

        public string SwitchAction
        {
            // The raw action enum is turned into display text by ValueTranslator.
            get { return ValueTranslator.TranslateEnum(_switch.Action); }
        }
    }
}
