/*
 * Builds the method-specific settings lines of a printed report for a density determination item
 * template. The determination type of the template's method selects one of three builders. Each
 * builder starts with a shared temperature line and then adds lines for its own settings, each
 * pairing a label resource key with a value. A setting that is not set prints ValueNotDefined. A
 * setting that is set is joined with its translated unit by GetFormattedValueWithUnitResource.
 */
namespace PRIRONOR.DaVinci.BusinessLogic.Methods.DensityDetermination.Report
{
    using System.Globalization;

    using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals;
    using PRIRONOR.DaVinci.BusinessLogic.Methods.Printing.Settings;
    using PRIRONOR.DaVinci.BusinessLogic.Printing.ReportEngine;
    using PRIRONOR.DaVinci.Base.Localization;
    using PRIRONOR.DaVinci.Base.Helpers;

    public class DensityDeterminationWeighingItemTemplateReportDataAdapter : WeighingItemTemplateReportDataAdapter
    {
        #region Construction and Destruction

        public DensityDeterminationWeighingItemTemplateReportDataAdapter(IDensityDeterminationItemTemplate itemTemplate) : base(itemTemplate)
        {
            // Keeps the template under its density-specific interface, because the builders read
            // properties that the base adapter's view of the template does not expose.
            _densityDeterminationItemTemplate = itemTemplate;
        }

        #endregion // Construction and Destruction

        public override IReportPart MethodSpecificTemplateParts
        {
            get
            {
                // The explicit cast throws InvalidCastException if Method is not an
                // IDensityDeterminationMethod. If Method is null, reading DeterminationType throws
                // NullReferenceException.
                switch (((IDensityDeterminationMethod)_densityDeterminationItemTemplate.Method).DeterminationType)
                {
                    case DensityDeterminationType.Sinker:
                        return CreateSinkerTemplateParts();
                    case DensityDeterminationType.Solid:
                        return CreateSolidTemplateParts();
                    case DensityDeterminationType.Pycno:
                        return CreatePycnoTemplateParts();
                    default:
                        // Any other determination type yields an empty report instead of throwing.
                        return new Report(false, new IReportPart[0]);
                }
            }
        }

        private Report CreateSinkerTemplateParts()
        {
            // The volume is printed with its own ToString, and the untranslated unit key is passed
            // on so that GetFormattedValueWithUnitResource translates it.
            var sinkerVolume = (_densityDeterminationItemTemplate.SinkerVolume != null)
                                   ? GetFormattedValueWithUnitResource(_densityDeterminationItemTemplate.SinkerVolume.ToString(), "{StripPrintoutMethodSettingsSinkerVolumeUnit}")
                                   : ValueNotDefined;

            var report = new Report
            {
                ReportParts = new[]
                    {
                        CreateTemperatureLine(),
                        new ReportLine(Outline.Body4, "{StripPrintoutMethodSettingsSinkerVolume}", sinkerVolume)
                    }
            };

            return report;
        }

        private Report CreateSolidTemplateParts()
        {
            // A null or empty liquid name prints ValueNotDefined, just like a missing numeric
            // setting.
            var liquidName = !string.IsNullOrEmpty(_densityDeterminationItemTemplate.AuxiliaryLiquidName) ? _densityDeterminationItemTemplate.AuxiliaryLiquidName : ValueNotDefined;
            // The density goes through NumberHelper.ToString, unlike the sinker and pycnometer
            // volumes, which use plain ToString.
            var liquidDensity = (_densityDeterminationItemTemplate.AuxiliaryLiquidDensity != null)
                                    ? GetFormattedValueWithUnitResource(NumberHelper.ToString(_densityDeterminationItemTemplate.AuxiliaryLiquidDensity), LocalizationHelper.Translate("{StripPrintoutMethodSettingsAuxiliaryLiquidDensityUnit}"))
                                    : ValueNotDefined;

            var report = new Report
                {
                    ReportParts = new[]
                        {
                            CreateTemperatureLine(),
                            new ReportLine(Outline.Body4, "{StripPrintoutMethodSettingsAuxiliaryLiquid}", MethodsValueTranslator.Translate(_densityDeterminationItemTemplate.AuxiliaryLiquid.Value)),
                            new ReportLine(Outline.Body4, "{StripPrintoutMethodSettingsAuxiliaryLiquidName}", liquidName),
                            new ReportLine(Outline.Body4, "{StripPrintoutMethodSettingsAuxiliaryLiquidDensity}", liquidDensity)
                        }
                };

            return report;
        }

        private Report CreatePycnoTemplateParts()
        {
            var volume = _densityDeterminationItemTemplate.PycnometerVolume != null
                             ? GetFormattedValueWithUnitResource(_densityDeterminationItemTemplate.PycnometerVolume.ToString(), LocalizationHelper.Translate("{StripPrintoutMethodSettingsPycnometerVolumeUnit}"))
                             : ValueNotDefined;
            // The weight is printed without a unit, while the volume on the line above gets one.
            var weight = _densityDeterminationItemTemplate.PycnometerWeight != null
                             ? _densityDeterminationItemTemplate.PycnometerWeight.ToString()
                             : ValueNotDefined;

            var report = new Report
                {
                    ReportParts = new[]
                        {
                            CreateTemperatureLine(),
                            new ReportLine(Outline.Body4, "{StripPrintoutMethodSettingsPycnometerVolume}", volume),
                            new ReportLine(Outline.Body4, "{StripPrintoutMethodSettingsPycnometerWeight}", weight)
                        }
                };

            return report;
        }

        private ReportLine CreateTemperatureLine()
        {
            // Temperature is nullable, so HasValue tells a missing temperature apart from a real
            // reading of zero.
            var temperature = _densityDeterminationItemTemplate.Temperature.HasValue
                                  ? GetFormattedValueWithUnitResource(NumberHelper.ToString(_densityDeterminationItemTemplate.Temperature), "{StripPrintoutMethodSettingsTemperatureUnit}")
                                  : ValueNotDefined;
            var reportLine = new ReportLine(Outline.Body4, "{StripPrintoutMethodSettingsTemperature}", temperature);

            return reportLine;
        }

        /// <summary>
        /// Joins an already formatted value string and the translated unit with one space. For
        /// example, "12.5" and a key that translates to "ml" give "12.5 ml". Both arguments are
        /// strings, so the invariant culture does not change how the number looks.
        /// </summary>
        static string GetFormattedValueWithUnitResource(string value, string unitResource)
        {
            var formattedValueWithUnit = string.Format(
                CultureInfo.InvariantCulture,
                "{0} {1}",
                value,
                LocalizationHelper.Translate(unitResource));

            return formattedValueWithUnit;
        }

        #region Fields

        /// <summary>
        /// Holds the same template object the base class receives, used for every line this adapter
        /// builds.
        /// </summary>
        readonly IDensityDeterminationItemTemplate _densityDeterminationItemTemplate;

        #endregion // Fields
    }
}
