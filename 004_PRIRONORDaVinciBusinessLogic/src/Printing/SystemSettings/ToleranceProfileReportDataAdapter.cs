/*
 * Converts one tolerance profile into display strings for the printed report. The constructor
 * stores the profile, gets the loadcell settings from the service locator, and builds the list of
 * minimum weighing limits once. All other properties read the profile each time they are accessed.
 * Optional data falls back to the inherited ValueNotDefined text, and the Has and IsIndicatorSet
 * flags let the report group optional lines.
 */
using System.Collections.Generic;
using System.Linq;
using PRIRONOR.DaVinci.BusinessLogic.Printing.ReportEngine;
using PRIRONOR.DaVinci.Devices.Utilities;
using PRIRONOR.DaVinci.Devices.MtRpc.Weighing;
using PRIRONOR.DaVinci.Base.Localization;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement;
using PRIRONOR.DaVinci.BusinessLogic.Time;
using PRIRONOR.DaVinci.BusinessLogic.Helpers;
using PRIRONOR.DaVinci.Devices.Loadcell;
using PRIRONOR.DaVinci.Base.Ioc;
using PRIRONOR.Spectra.BaseFramework;

namespace PRIRONOR.DaVinci.BusinessLogic.Printing.SystemSettings
{
    public class ToleranceProfileReportDataAdapter : ReportDataAdapter
    {
        /// <summary>
        /// Used only by AllowedUnits, to limit the printed units to the display units the loadcell
        /// offers.
        /// </summary>
        private readonly ILoadcellSettings _loadcellSettings;

        /// <summary>
        /// The profile must be assigned before GetMinWeighAdapters runs, because that method reads
        /// HasMinWeigh and MinWeigh from it.
        /// </summary>
        public ToleranceProfileReportDataAdapter(IToleranceProfile toleranceProfile)
        {
            ToleranceProfile = toleranceProfile;
            _loadcellSettings = ServiceLocator.Default.GetInstance<ILoadcellSettings>();
            // Built once here, so later changes to the profile's limits are not reflected in this
            // list.
            MinWeighLimitReportAdapters = GetMinWeighAdapters();
        }

        public IEnumerable<MinWeighLimitReportAdapter> MinWeighLimitReportAdapters { get; private set; }
        /// <summary>
        /// Checks the three tare/smallest-net-weight slots in order 1, 2, 3. It adds an adapter
        /// only for each slot that MinWeighLimits.IsMinWeighComplete accepts, so the result holds
        /// zero to three entries. Note that the constructor takes the smallest net weight first and
        /// the tare second.
        /// </summary>
        private IEnumerable<MinWeighLimitReportAdapter> GetMinWeighAdapters()
        {
            // Returns an empty array rather than null when the profile has no defined minimum
            // weighing, so the report can iterate it safely.
            if (!HasMinWeigh)
            {
                return new MinWeighLimitReportAdapter[0];
            }

            var adapters = new List<MinWeighLimitReportAdapter>();

            if (MinWeighLimits.IsMinWeighComplete(ToleranceProfile.MinWeigh.TareWeight1, ToleranceProfile.MinWeigh.SmallestNetWeight1))
            {
                adapters.Add(new MinWeighLimitReportAdapter(ToleranceProfile.MinWeigh.SmallestNetWeight1, ToleranceProfile.MinWeigh.TareWeight1));
            }

            if (MinWeighLimits.IsMinWeighComplete(ToleranceProfile.MinWeigh.TareWeight2, ToleranceProfile.MinWeigh.SmallestNetWeight2))
            {
                adapters.Add(new MinWeighLimitReportAdapter(ToleranceProfile.MinWeigh.SmallestNetWeight2, ToleranceProfile.MinWeigh.TareWeight2));
            }

            if (MinWeighLimits.IsMinWeighComplete(ToleranceProfile.MinWeigh.TareWeight3, ToleranceProfile.MinWeigh.SmallestNetWeight3))
            {
                adapters.Add(new MinWeighLimitReportAdapter(ToleranceProfile.MinWeigh.SmallestNetWeight3, ToleranceProfile.MinWeigh.TareWeight3));
            }

            return adapters;
        }

        private IToleranceProfile ToleranceProfile { get; set; }

        /// <summary>
        /// A non-default profile prints its translated name. The default profile inserts the
        /// translated name into the StripPrintoutToleranceProfileDefaultWithName template.
        /// </summary>
        public string Name
        {
            get
            {
                if (!ToleranceProfile.IsDefault)
                {
                    return LocalizationHelper.Translate(ToleranceProfile.Name);
                }
                return LocalizationHelper.Translate("{StripPrintoutToleranceProfileDefaultWithName}", new object[] { LocalizationHelper.Translate(ToleranceProfile.Name) });
            }
        }
        public string EnvironmentMode { get { return ValueTranslator.TranslateEnum(ToleranceProfile.WeighingSettings.EnvironmentMode); } }
        public string WeighingMode { get { return ValueTranslator.TranslateEnum(ToleranceProfile.WeighingSettings.WeighingMode); } }
        public string ValueReleaseMode { get { return ValueTranslator.TranslateEnum(ToleranceProfile.WeighingSettings.ValueReleaseMode); } }
        public string Readability { get { return ValueTranslator.TranslateReadability(ToleranceProfile.WeighingSettings.Readability); } }
        public string AutomaticZeroDriftCompensation { get { return ValueTranslator.Translate(ToleranceProfile.WeighingSettings.AutomaticZeroDriftCompensation); } }
        public string AllowedUnits
        {
            get
            {
                // Intersect removes duplicates and drops any allowed unit the loadcell cannot
                // display. For example, if a profile allows three units and the loadcell offers
                // two of them, only those two are printed. An empty intersection gives an empty
                // string.
                var units = ToleranceProfile.AllowedUnits.Intersect(_loadcellSettings.AvailableDisplayUnits).ToList();
                // Sorts by the enum's underlying values, so the printed order does not depend on
                // how the profile stores its units.
                units.Sort();

                var unitNames = units.Select(GetUnitAsStringValue).ToArray();

                return string.Join(", ", unitNames);
            }
        }

        private static string GetUnitAsStringValue(WeightUnit unit)
        {
            // Custom1 has no fixed symbol, so it uses a localization key; every other unit goes
            // through WeightUnitStringMapper.
            return unit != WeightUnit.Custom1 ? WeightUnitStringMapper.GetStringValue(unit) : LocalizationHelper.Translate("{SystemSettingsToleranceProfileUnitCustom1}");
        }

        public bool HasCalibration
        {
            get
            {
                return ToleranceProfile.Calibration != null;
            }
        }
        public string CalibrationCertificateId
        {
            get
            {
                // The short-circuit keeps Calibration from being dereferenced when it is null, and
                // an empty certificate ID is treated the same as a missing one.
                if (!HasCalibration || string.IsNullOrEmpty(ToleranceProfile.Calibration.CertificateId))
                {
                    return ValueNotDefined;
                }
                return ToleranceProfile.Calibration.CertificateId;
            }
        }
        public string CalibrationDate
        {
            get
            {
                // Both dates are nullable; a missing date, or a missing calibration, prints
                // ValueNotDefined instead of a date string.
                if (!HasCalibration || !ToleranceProfile.Calibration.CalibrationDate.HasValue)
                {
                    return ValueNotDefined;
                }
                return ToleranceProfile.Calibration.CalibrationDate.Value.ToDateString();
            }
        }
        public string CalibrationNextDate
        {
            get
            {
                if (!HasCalibration || !ToleranceProfile.Calibration.NextCalibration.HasValue)
                {
                    return ValueNotDefined;
                }
                return ToleranceProfile.Calibration.NextCalibration.Value.ToDateString();
            }
        }

        /// <summary>
        /// A MinWeigh object that is present but not IsDefined counts as absent, and in that case
        /// the list built in the constructor is empty.
        /// </summary>
        public bool HasMinWeigh { get { return ToleranceProfile.MinWeigh != null && ToleranceProfile.MinWeigh.IsDefined; } }
        public string MinWeighCertificateId
        {
            get
            {
                if (!HasMinWeigh || string.IsNullOrEmpty(ToleranceProfile.MinWeigh.CertificateId))
                {
                    return ValueNotDefined;
                }
                return ToleranceProfile.MinWeigh.CertificateId;
            }
        }
        public string MinWeighType
        {
            get
            {
                if (!HasMinWeigh)
                {
                    return ValueNotDefined;
                }
                // The doubled braces produce literal braces around the key, so the MinWeighType
                // value becomes the end of a localization key, which is then translated.
                return LocalizationHelper.Translate(StringHelper.Format("{{StripPrintoutToleranceProfileMinWeighType{0}}}", new object[] { ToleranceProfile.MinWeigh.MinWeighType }));
            }
        }
        public string WeighingTolerance
        {
            get
            {
                // Casting null to ValueWithPrecision makes the comparison use that type's
                // equality. A present value is printed with " %" appended.
                if (!HasMinWeigh || ToleranceProfile.MinWeigh.WeighingTolerance == (ValueWithPrecision)null)
                {
                    return ValueNotDefined;
                }
                return StringHelper.Format("{0} %", new object[] { ToleranceProfile.MinWeigh.WeighingTolerance.GetFormattedValue() });
            }
        }
        public string SafetyFactor
        {
            get
            {
                if (!HasMinWeigh || ToleranceProfile.MinWeigh.SafetyFactor == (ValueWithPrecision)null)
                {
                    return ValueNotDefined;
                }
                return ToleranceProfile.MinWeigh.SafetyFactor.GetFormattedValue();
            }
        }
        public string ExpansionFactor
        {
            get
            {
                if (!HasMinWeigh || !ToleranceProfile.MinWeigh.ExpansionFactor.HasValue)
                {
                    return ValueNotDefined;
                }
                // The "0" format prints a whole number, so a fractional factor such as 2.6 would
                // appear as 3.
                return StringHelper.Format("{0:0}", new object[] { ToleranceProfile.MinWeigh.ExpansionFactor });
            }
        }

        public string IndicatorColor
        {
            get
            {
                // IndicatorColor.None counts as no indicator, the same condition that
                // IsIndicatorSet tests, so the color line and the indicator text group agree.
                if (ToleranceProfile.IndicatorColor == PRIRONOR.DaVinci.BusinessLogic.QualityManagement.IndicatorColor.None)
                {
                    return ValueNotDefined;
                }
                return ToleranceProfileValueTranslator.Translate(ToleranceProfile.IndicatorColor);
            }
        }
        public bool IsIndicatorSet { get { return ToleranceProfile.IndicatorColor != PRIRONOR.DaVinci.BusinessLogic.QualityManagement.IndicatorColor.None; } }
        public string IndicatorText
        {
            // A null text becomes an empty string, so the report line always gets a string value.
            get { return ToleranceProfile.IndicatorText ?? string.Empty; }
        }
    }
}
