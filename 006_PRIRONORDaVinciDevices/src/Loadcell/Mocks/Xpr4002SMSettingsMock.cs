/*
 * Derives a variant by letting the Xpr4002SSettingsMock constructor build the full configuration
 * and then overwriting part of it. It replaces the model and bridge identifiers, the adjustment
 * and trade flags, the weighing and zero ranges, the display units, the readabilities, the
 * inclination behavior and the LFT modes. Anything not reassigned here keeps the base value, for
 * example the signal processing blocks and weighing modes.
 */
using System.Collections.Generic;
using PRIRONOR.DaVinci.Base;
using PRIRONOR.DaVinci.Devices.Bridge;
using PRIRONOR.DaVinci.Devices.Helpers;
using PRIRONOR.DaVinci.Devices.Loadcell.Generated;
using PRIRONOR.DaVinci.Devices.MtRpc.Weighing;

namespace PRIRONOR.DaVinci.Devices.Loadcell.Mocks
{
    public class Xpr4002SMSettingsMock : Xpr4002SSettingsMock
    {
        public Xpr4002SMSettingsMock(IEnumerable<DeviceSoftwareInfo> softwareInfo, ICustomUnitValidator customUnitValidator, IMockSettings mockSettings)
            : base(softwareInfo, customUnitValidator, mockSettings)
        {
            TerminalLayout = TerminalLayoutVariant.ProfessionalWithDoorKeys;
            LoadcellSettings.BalanceType = BridgeType.Precious;
            LoadcellSettings.BalanceModelDesignation = "XPR4002S/M";
            LoadcellSettings.BridgeType = "XR4002S/M01";
            LoadcellSettings.BridgeTdnr = "57.99.5.3974.1809";
            LoadcellSettings.IsInternalAdjustmentAllowed = true;
            LoadcellSettings.IsExternalAdjustmentAllowed = false;
            LoadcellSettings.IsLegalForTrade = true;
            LoadcellSettings.IsFactSwitchable = false;
            // Only Min changes from the base range, from -4100.9 to -2; Max stays 4100.9 with two
            // decimal places.
            LoadcellSettings.TotalRange = new BalanceRange(new RangeData {Anchor = 2, DecimalPlaces = 2, Min = "-2", Max = "4100.9", Step = 1});
            // FineRanges and FinestRange still reference the base's old TotalRange object, so both
            // are reset here; without this they would keep -4100.9 to 4100.9.
            LoadcellSettings.FineRanges = new[] {LoadcellSettings.TotalRange};
            LoadcellSettings.FinestRange = LoadcellSettings.TotalRange;
            // Replaces the base zero range of -999999 to 999999 with -350 to 470.
            LoadcellSettings.ZeroRange = new Range { Min = -350.0f, Max = 470.0f };
            // Narrows the base's sixteen display units down to four.
            LoadcellSettings.AvailableDisplayUnits = new[]
            {
                WeightUnit.Milligram,
                WeightUnit.Kilogram,
                WeightUnit.Carat,
                WeightUnit.Custom1,
            };
            // Keeps four of the base's six readabilities, dropping 100d and 1000d.
            LoadcellSettings.AvailableReadabilities = new[]
            {
                Readability.Readability1d,
                Readability.Readability10d,
                Readability.Readability2d,
                Readability.Readability5d,
            };
            LoadcellSettings.InclinationControlBehavior = InclinationControlBehavior.ForcedLeveling;
            LoadcellSettings.ConfiguredLftMode = LftMode.Approved10d;
            LoadcellSettings.CurrentLftMode = LftMode.Approved10d;
            LoadcellSettings.IsFactTemperatureTriggerEnabled = true;
        }
    }
}
