/*
 * Describes a simulated XPR6U/M balance by reusing the XPR6U mock and then changing part of its
 * loadcell settings. The base constructor runs first and creates the settings object, the DLC
 * device and the internal devices. This constructor then overwrites properties on that same
 * settings object, so any value not assigned here keeps what the base set.
 */
namespace PRIRONOR.DaVinci.Devices.Loadcell.Mocks
{
    using System.Collections.Generic;
    using PRIRONOR.DaVinci.Base;
    using PRIRONOR.DaVinci.Devices.Bridge;
    using PRIRONOR.DaVinci.Devices.Helpers;
    using PRIRONOR.DaVinci.Devices.Loadcell.Generated;
    using PRIRONOR.DaVinci.Devices.MtRpc.Weighing;

    /// <summary>
    /// Implementation of the Xpr6UMSettingsMock
    /// </summary>
    public class Xpr6UMSettingsMock : Xpr6USettingsMock
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="Xpr6UMSettingsMock"/> class.
        /// </summary>
        /// <param name="softwareInfo">The software info.</param>
        /// <param name="customUnitValidator">The custom unit validator.</param>
        /// <param name="mockSettings">The mock settings.</param>
        public Xpr6UMSettingsMock(IEnumerable<DeviceSoftwareInfo> softwareInfo, ICustomUnitValidator customUnitValidator, IMockSettings mockSettings)
            : base(softwareInfo, customUnitValidator, mockSettings)
        {
            // The layout and the balance type below repeat the base values; among these three
            // lines only the model designation differs.
            this.TerminalLayout = TerminalLayoutVariant.ProfessionalWithoutDoorKeys;
            this.LoadcellSettings.BalanceType = BridgeType.Magnus;
            this.LoadcellSettings.BalanceModelDesignation = "XPR6U/M";

            // BridgeSubtype is not reassigned, so it stays at the value the XPR6U mock gave it.
            this.LoadcellSettings.BridgeType = "XR6TU/M";
            this.LoadcellSettings.BridgeTdnr = "60.109.7.4299.1905";

            // Both kinds of adjustment stay allowed, as in the base.
            this.LoadcellSettings.IsInternalAdjustmentAllowed = true;
            this.LoadcellSettings.IsExternalAdjustmentAllowed = true;
            // IsFactAllowed and IsFactEnabled keep their base value of true, so FACT stays on but
            // can no longer be switched.
            this.LoadcellSettings.IsFactSwitchable = false;

            // Replaces the base total range, which runs from -6.109 with Anchor 2, with one
            // starting at -0.02 with Anchor 1. FineRanges is not touched, so FinestRange still
            // refers to the single fine range the base created.
            this.LoadcellSettings.TotalRange = new BalanceRange(
                new RangeData
                    {
                        Anchor = 1,
                        DecimalPlaces = 7,
                        Min = "-0.02",
                        Max = "6.109",
                        Step = 10
                    });
            // Narrows the zero range from the base's -99..99 to -0.12..0.12.
            this.LoadcellSettings.ZeroRange = new Range { Min = -0.12f, Max = 0.12f };

            // Five units instead of the base's thirteen. AvailableReadabilities and the weighing,
            // environment and value release mode lists are not reassigned and keep their base
            // values.
            this.LoadcellSettings.AvailableDisplayUnits = new[]
                                                              {
                                                                  WeightUnit.Gram, WeightUnit.Milligram, WeightUnit.Microgram, WeightUnit.Carat,
                                                                  WeightUnit.Custom1
                                                              };

            // The base uses OptionalLeveling, so leveling becomes forced only in this variant.
            this.LoadcellSettings.InclinationControlBehavior = InclinationControlBehavior.ForcedLeveling;
            // Configured and current LFT mode get the same value. The base constructor sets
            // neither of them, nor the temperature trigger below.
            this.LoadcellSettings.ConfiguredLftMode = LftMode.Approved1000d;
            this.LoadcellSettings.CurrentLftMode = LftMode.Approved1000d;
            this.LoadcellSettings.IsFactTemperatureTriggerEnabled = true;
        }
    }
}
