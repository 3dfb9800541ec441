/*
 * Builds the simulated settings for the XPR205/M variant. It lets the three-argument XPR205
 * constructor create the full default setup first, including the DLC device and the internal
 * device list, and then overwrites selected load cell values in place. The devices the base
 * creates are left untouched, so the mockSettings flags still decide which optional devices
 * appear.
 */
using System.Collections.Generic;
using System.Linq;
using PRIRONOR.DaVinci.Base;
using PRIRONOR.DaVinci.Devices.Bridge;
using PRIRONOR.DaVinci.Devices.Helpers;
using PRIRONOR.DaVinci.Devices.Loadcell.Generated;
using PRIRONOR.DaVinci.Devices.MtRpc.Weighing;

namespace PRIRONOR.DaVinci.Devices.Loadcell.Mocks
{
    public class Xpr205MSettingsMock : Xpr205SettingsMock
    {
        /// <summary>
        /// Chains to the public XPR205 constructor, so all optional-device switches are true. The
        /// base also looks up every required hardware ID in softwareInfo before any override below
        /// runs.
        /// </summary>
        public Xpr205MSettingsMock(IEnumerable<DeviceSoftwareInfo> softwareInfo, ICustomUnitValidator customUnitValidator, IMockSettings mockSettings)
            : base(softwareInfo, customUnitValidator, mockSettings)
        {
            // Assigns the same layout the base constructor already set.
            TerminalLayout = TerminalLayoutVariant.ProfessionalWithDoorKeys;

            LoadcellSettings.BalanceType = BridgeType.Modulus;
            LoadcellSettings.BalanceModelDesignation = "XPR205/M";
            LoadcellSettings.BridgeType = "XR205T/M";
            LoadcellSettings.BridgeSubtype = "RH02";
            LoadcellSettings.BridgeTdnr = "58.106.8.4470.1879";
            // Only internal adjustment stays allowed here. External adjustment and FACT switching
            // are turned off, while IsFactAllowed and IsFactEnabled keep the value true from the
            // base.
            LoadcellSettings.IsInternalAdjustmentAllowed = true;
            LoadcellSettings.IsExternalAdjustmentAllowed = false;
            LoadcellSettings.IsFactSwitchable = false;
            // Only the lower bound differs from the base: -0.02 instead of -220.009, which makes
            // the total range almost entirely non-negative. Max, Anchor, DecimalPlaces and Step
            // are the same values the base uses.
            LoadcellSettings.TotalRange = new BalanceRange(new RangeData {Anchor = 2, DecimalPlaces = 5, Min = "-0.02", Max = "220.009", Step = 10});
            LoadcellSettings.FineRanges = new BalanceRange[]
                                          {
                                              new BalanceRange(new RangeData {Anchor = 2, DecimalPlaces = 5, Min = "-999", Max = "999", Step = 1})
                                          };
            // Must be set again after FineRanges is replaced. Otherwise FinestRange would still
            // refer to the range object the base created, not to the new single entry.
            LoadcellSettings.FinestRange = LoadcellSettings.FineRanges.First();
            // The upper zero bound is 28 here, against 999 in the base; the lower bound of -5 is
            // unchanged.
            LoadcellSettings.ZeroRange = new Range {Min = -5f, Max = 28f};

            // Cuts the unit list down to five entries and keeps Custom1, so the custom unit
            // validator still applies to one unit.
            LoadcellSettings.AvailableDisplayUnits = new[]
                                                     {
                                                         WeightUnit.Gram,
                                                         WeightUnit.Milligram,
                                                         WeightUnit.Microgram,
                                                         WeightUnit.Carat,
                                                         WeightUnit.Custom1
                                                     };
            // Drops Readability1000d and the 20d, 50d, 200d and 500d entries from the base list.
            LoadcellSettings.AvailableReadabilities = new[]
                                                      {
                                                          Readability.Readability1d,
                                                          Readability.Readability10d,
                                                          Readability.Readability100d,
                                                          Readability.Readability2d,
                                                          Readability.Readability5d
                                                      };
            LoadcellSettings.InclinationControlBehavior = InclinationControlBehavior.ForcedLeveling;
            // Configured and current mode are set together so they agree from the start.
            LoadcellSettings.ConfiguredLftMode = LftMode.Approved100d;
            LoadcellSettings.CurrentLftMode = LftMode.Approved100d;
            LoadcellSettings.IsFactTemperatureTriggerEnabled = true;
        }
    }
}
