/*
 * Adapts an IPump for PumpModuleReport. Model is the translated pump model enum, and the model
 * counts as available only when that translation is non-empty. The software version falls back to
 * the base class's ValueNotDefined when the device reports none.
 */
using PRIRONOR.DaVinci.BusinessLogic.Helpers;
using PRIRONOR.DaVinci.BusinessLogic.Peripherals;
using PRIRONOR.DaVinci.BusinessLogic.Peripherals.Pump;
using PRIRONOR.Spectra.BaseFramework;

namespace PRIRONOR.DaVinci.BusinessLogic.Printing.SystemSettings.Peripherals
{
    public class PumpModuleReportDataAdapter : PeripheralReportDataAdapter
    {
        private readonly IPump _pump;

        public PumpModuleReportDataAdapter(IPeripheral peripheral)
            : base(peripheral)
        {
            var pump = peripheral as IPump;
            // The value returned by ThrowIfNull is what gets stored, so the check and the
            // assignment happen in one step.
            _pump = ParameterHelper.ThrowIfNull(pump, "peripheral");
        }

        public override bool IsModelAvailable
        {
            // Derived from Model, so each read repeats the enum translation. An empty translation
            // counts as no model.
            get { return (!string.IsNullOrEmpty(Model)); }
        }

        public override string Model
        {
            get { return ValueTranslator.TranslateEnum(_pump.Model); }
        }

        public string SoftwareVersion
        {
            get
            {
                var version = _pump.DeviceVersion;
                // Null and empty versions both print as ValueNotDefined. For example, "" yields
                // ValueNotDefined, while "1.2" is passed through unchanged.
                return !string.IsNullOrEmpty(version) ? version : ValueNotDefined;
            }
        }
    }
}
