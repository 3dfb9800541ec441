/*
 * Adapter for the antistatic kit that accepts any IPeripheral without a type cast and reports no
 * model, so the model line's sub-report is gated off.
 */
using PRIRONOR.DaVinci.BusinessLogic.Peripherals;

namespace PRIRONOR.DaVinci.BusinessLogic.Printing.SystemSettings.Peripherals
{
    public class AntistaticKitReportDataAdapter : PeripheralReportDataAdapter
    {
        public AntistaticKitReportDataAdapter(IPeripheral peripheral)
            : base(peripheral)
        {
        }

        public override bool IsModelAvailable
        {
            get { return false; }
        }
        public override string Model
        {
            get { return string.Empty; }
        }
    }
}
