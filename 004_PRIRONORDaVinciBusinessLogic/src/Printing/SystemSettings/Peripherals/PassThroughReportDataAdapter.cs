/*
 * Turns a pass-through device's settings into translated display strings for PassThroughReport. It
 * reports no model: IsModelAvailable is fixed to false and Model is always an empty string.
 */
using PRIRONOR.DaVinci.BusinessLogic.Helpers;
using PRIRONOR.DaVinci.BusinessLogic.Peripherals;
using PRIRONOR.DaVinci.BusinessLogic.Peripherals.PassThrough;

namespace PRIRONOR.DaVinci.BusinessLogic.Printing.SystemSettings.Peripherals
{
    public class PassThroughReportDataAdapter : PeripheralReportDataAdapter
    {
        private readonly IPassThroughDevice _passThrough;

        public PassThroughReportDataAdapter(IPeripheral peripheral)
            : base(peripheral)
        {
            _passThrough = peripheral as IPassThroughDevice;
        }

        /// <summary>
        /// Fixed to false, matching the empty Model below.
        /// </summary>
        public override bool IsModelAvailable
        {
            get { return false; }
        }

        public override string Model
        {
            get { return string.Empty; }
        }

        public string IsEnabled
        {
            get { return ValueTranslator.TranslateActivatedDeactivated(_passThrough.IsEnabled); }
        }

        public string EndOfLine
        {
            // The explicit cast reaches EndOfLine through IEndOfLineConfiguration. It throws
            // InvalidCastException at read time if the device does not implement that interface.
            get { return ValueTranslator.TranslateEnum(((IEndOfLineConfiguration)_passThrough).EndOfLine); }
        }

        public string CharacterSet
        {
            get { return ValueTranslator.TranslateEnum(_passThrough.CharacterSet); }
        }
    }
}
