/*
 * Describes a simulated XSR204/M balance by running the XSR204 mock's constructor first and then
 * overwriting part of the settings object it created. The DLC device and the internal device from
 * the base stay as built. Here the identity strings, adjustment and FACT flags, ranges, units,
 * readabilities, leveling and LFT mode change.
 */
namespace PRIRONOR.DaVinci.Devices.Loadcell.Mocks
{
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Linq;
    using PRIRONOR.DaVinci.Base;
    using PRIRONOR.DaVinci.Devices.Bridge;
    using PRIRONOR.DaVinci.Devices.Helpers;
    using PRIRONOR.DaVinci.Devices.Loadcell.Generated;
    using PRIRONOR.DaVinci.Devices.MtRpc.Weighing;

    /// <summary>
    /// Implementation of the Xsr204MSettingsMock.
    /// </summary>
    public class Xsr204MSettingsMock : Xsr204SettingsMock
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="Xsr204MSettingsMock"/> class.
        /// </summary>
        /// <param name="softwareInfo">The software info.</param>
        /// <param name="customUnitValidator">The custom unit validator.</param>
        /// <param name="mockSettings">The mock settings.</param>
        [SuppressMessage(
            "Microsoft.Usage",
            "CA1801:ReviewUnusedParameters",
            MessageId = "mockSettings",
            Justification = "Needed to have same constructor signature.")]
        public Xsr204MSettingsMock(IEnumerable<DeviceSoftwareInfo> softwareInfo, ICustomUnitValidator customUnitValidator, IMockSettings mockSettings)
            : base(softwareInfo, customUnitValidator, mockSettings)
        {
            // The layout and the balance type repeat the base values, and the subtype below is
            // also the same RL02. Only the designation, bridge type and TDNR strings differ.
            this.TerminalLayout = TerminalLayoutVariant.StandardWithDoorKeys;
            this.LoadcellSettings.BalanceType = BridgeType.Modulus;
            this.LoadcellSettings.BalanceModelDesignation = "XSR204/M";

            this.LoadcellSettings.BridgeType = "XR204B/M";
            this.LoadcellSettings.BridgeSubtype = "RL02";
            this.LoadcellSettings.BridgeTdnr = "58.106.3.4425.1887";

            this.LoadcellSettings.IsInternalAdjustmentAllowed = true;
            // External adjustment is turned off here even though the base allows it; internal
            // adjustment stays allowed.
            this.LoadcellSettings.IsExternalAdjustmentAllowed = false;
            // IsFactAllowed and IsFactEnabled keep their base value of true, so FACT stays on but
            // cannot be switched.
            this.LoadcellSettings.IsFactSwitchable = false;

            // Min moves from the base's -220.009 to -0.02; Max, anchor, decimal places and step
            // match the base.
            this.LoadcellSettings.TotalRange = new BalanceRange(
                new RangeData
                    {
                        Anchor = 2,
                        DecimalPlaces = 4,
                        Min = "-0.02",
                        Max = "220.009",
                        Step = 10
                    });
            // The values match the base fine range, but this is a new array holding a new
            // BalanceRange instance.
            this.LoadcellSettings.FineRanges = new[]
                                              {
                                                  new BalanceRange(
                                                      new RangeData
                                                          {
                                                              Anchor = 2,
                                                              DecimalPlaces = 4,
                                                              Min = "-999",
                                                              Max = "999",
                                                              Step = 1
                                                          })
                                              };
            // FinestRange still points to the base's BalanceRange until this line runs. Without
            // it, FinestRange would not be an element of the new FineRanges.
            this.LoadcellSettings.FinestRange = this.LoadcellSettings.FineRanges.First();
            // The zero range shrinks from -5..999 in the base to -5..28.
            this.LoadcellSettings.ZeroRange = new Range { Min = -5, Max = 28 };

            // Four units instead of the base's twelve, and four readabilities instead of six, with
            // 100d and 1000d dropped. The mode lists and their defaults are not reassigned.
            this.LoadcellSettings.AvailableDisplayUnits = new[] { WeightUnit.Gram, WeightUnit.Milligram, WeightUnit.Carat, WeightUnit.Custom1 };
            this.LoadcellSettings.AvailableReadabilities = new[]
                                                          {
                                                              Readability.Readability1d, Readability.Readability10d, Readability.Readability2d,
                                                              Readability.Readability5d
                                                          };
            // The base uses OptionalLeveling, so leveling becomes forced only in this variant.
            this.LoadcellSettings.InclinationControlBehavior = InclinationControlBehavior.ForcedLeveling;
            // Configured and current LFT mode both become Approved10d. The base sets neither of
            // them, nor the temperature trigger below.
            this.LoadcellSettings.ConfiguredLftMode = LftMode.Approved10d;
            this.LoadcellSettings.CurrentLftMode = LftMode.Approved10d;
            this.LoadcellSettings.IsFactTemperatureTriggerEnabled = true;
        }
    }
}
