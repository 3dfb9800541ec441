/*
 * Builds the SQC part of a method-settings printout, turning one SQC item template's settings into
 * labelled report lines. The method-level adapter finds the method's single item template and
 * wraps it in the template-level adapter, which does the real work. The template adapter formats
 * each optional weight up front and runs it through the not-available check. It then nests each
 * dependent line in a child Report that takes the flag it depends on. At method level the adapter
 * only contributes an empty Report flagged false, so every SQC setting reaches the printout
 * through the template adapter.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using PRIRONOR.DaVinci.BusinessLogic.Helpers;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Printing.Settings;
using PRIRONOR.DaVinci.BusinessLogic.Printing.ReportEngine;
using PRIRONOR.DaVinci.Base;
using PRIRONOR.DaVinci.Base.Localization;
using PRIRONOR.DaVinci.Devices.Helpers;
using PRIRONOR.DaVinci.Devices.Utilities;

namespace PRIRONOR.DaVinci.BusinessLogic.Methods.Sqc.Report
{
    using Report = PRIRONOR.DaVinci.BusinessLogic.Printing.ReportEngine.Report;

    /// <summary>
    /// Adds the SQC-specific lines to the template section that the base adapter already prints.
    /// The base adapter also supplies TargetWeight, LowerTolerance, UpperTolerance and
    /// ValueNotDefined.
    /// </summary>
    public class SqcWeighingItemTemplateReportDataAdapter : WeighingItemTemplateReportDataAdapter
    {
        /// <summary>
        /// Held as the SQC interface rather than through the base class, so the SQC-only properties
        /// read below are reachable.
        /// </summary>
        private readonly ISqcWeighingItemTemplate _itemTemplate;
        private readonly ILocalization _localization;

        public SqcWeighingItemTemplateReportDataAdapter(
            ISqcWeighingItemTemplate itemTemplate, ILocalization localization)
            : base(itemTemplate)
        {
            _itemTemplate = itemTemplate;
            _localization = localization;
        }

        /// <summary>
        /// Every weight and unit string below is formatted with this custom unit, so a template
        /// with its own unit prints consistently throughout.
        /// </summary>
        protected override CustomUnitDefinition CustomUnitDefinition
        {
            get { return _itemTemplate.CustomUnit; }
        }

        /// <summary>
        /// Built fresh on every read from the template's current values, so the result is not
        /// cached and reflects later edits.
        /// </summary>
        public override IReportPart MethodSpecificTemplateParts
        {
            get
            {
                // The display unit goes through the same not-available check as the weights below,
                // so a unit that cannot be named prints the same way as a missing value.
                string displayUnit = _itemTemplate.DisplayUnit.GetStringValue(CustomUnitDefinition).GetNotAvailableCheckedString();
                // A null PackagingTare yields an empty string here instead of a formatted weight.
                // The next line then treats it like any other value, so the report never has to
                // handle null itself.
                string packTare = _itemTemplate.PackagingTare != null
                    ? ReportDataAdapter.FormatWeight(
                        _itemTemplate.PackagingTare.Value,
                        _itemTemplate.PackagingTare.Unit,
                        CustomUnitDefinition)
                    : string.Empty;
                packTare = packTare.GetNotAvailableCheckedString();
                // The two second-tolerance bounds are formatted independently because either one
                // may be set without the other.
                string lowerTolerance = _itemTemplate.SecondLowerTolerance != null
                    ? ReportDataAdapter.FormatWeight(
                        _itemTemplate.SecondLowerTolerance.Value,
                        _itemTemplate.SecondLowerTolerance.Unit,
                        CustomUnitDefinition)
                    : string.Empty;
                lowerTolerance = lowerTolerance.GetNotAvailableCheckedString();
                string upperTolerance = _itemTemplate.SecondUpperTolerance != null
                    ? ReportDataAdapter.FormatWeight(
                        _itemTemplate.SecondUpperTolerance.Value,
                        _itemTemplate.SecondUpperTolerance.Unit,
                        CustomUnitDefinition)
                    : string.Empty;
                upperTolerance = upperTolerance.GetNotAvailableCheckedString();
                // The second-tolerance feature counts as enabled when at least one bound exists.
                // For example, with only the lower bound set, this is true, so both bound lines
                // are listed. The upper one then carries the not-available-checked empty string.
                bool isSecondToleranceEnabled = _itemTemplate.SecondLowerTolerance != null ||
                                                _itemTemplate.SecondUpperTolerance != null;

                // Each yes/no line is followed by a child Report built with that same condition,
                // so a detail line is tied to its switch. Nominal and plausibility reference use
                // opposite conditions on UsesAverageAsNominal and print the same TargetWeight
                // under different labels. Plausibility limits use the invariant culture, so a
                // value of 2.5 prints as "2.5 %" whatever the device's locale.
                return new Report
                {
                    ReportParts = new IReportPart[]
                    {
                        new ReportLine(
                            Outline.Body4,
                            "{StripPrintoutMethodSettingsSqciquidSampleEnabledLabel}",
                            ValueTranslator.TranslateYesNo(_itemTemplate.IsLiquidSampleEnabled)),

                        new ReportLine(
                            Outline.Body4,
                            "{StripPrintoutMethodSettingsDisplayUnit}",
                            displayUnit),

                        new Report(_itemTemplate.IsLiquidSampleEnabled)
                        {
                            ReportParts = new IReportPart[]
                            {
                                new ReportLine(
                                    Outline.Body4,
                                    "{StripPrintoutMethodSettingsSqcLiquidDensityLabel}",
                                    _itemTemplate.LiquidDensity.Format(ValueNotDefined) + " " + _localization.Translate(_itemTemplate.DensityWeightUnit))
                            }
                        },

                        new ReportLine(
                            Outline.Body4,
                            "{StripPrintoutMethodSettingsSqcUsePackagingTareLabel}",
                            ValueTranslator.TranslateYesNo(_itemTemplate.PackagingTare != null)),
                        new Report(_itemTemplate.PackagingTare != null)
                        {
                            ReportParts = new IReportPart[]
                            {
                                new ReportLine(
                                    Outline.Body4,
                                    "{StripPrintoutMethodSettingsSqcPackagingTareLabel}",
                                    packTare)
                            }
                        },

                        new ReportLine(
                            Outline.Body4,
                            "{StripPrintoutMethodSettingsSqcUseAverageAsNominalLabel}",
                            ValueTranslator.TranslateYesNo(_itemTemplate.UsesAverageAsNominal)),
                        new Report(_itemTemplate.UsesAverageAsNominal)
                        {
                            ReportParts = new IReportPart[]
                            {
                                new ReportLine(
                                    Outline.Body4,
                                    "{StripPrintoutMethodSettingsSqcPlausibilityReferenceLabel}",
                                    TargetWeight)
                            }
                        },
                        new Report(!_itemTemplate.UsesAverageAsNominal)
                        {
                            ReportParts = new IReportPart[]
                            {
                                new ReportLine(
                                    Outline.Body4,
                                    "{StripPrintoutMethodSettingsSqcNominalLabel}",
                                    TargetWeight)
                            }
                        },

                        new ReportLine(
                            Outline.Body4,
                            "{StripPrintoutMethodSettingsSqcPlausibilityLimitsLabel}",
                            _itemTemplate.PlausibilityLimits.ToString(CultureInfo.InvariantCulture) + " %"),
                        new ReportLine(
                            Outline.Body4, "{StripPrintoutMethodSettingsToleranceMinLabel}",
                            LowerTolerance),
                        new ReportLine(
                            Outline.Body4, "{StripPrintoutMethodSettingsToleranceMaxLabel}",
                            UpperTolerance),

                        new ReportLine(
                            Outline.Body4,
                            "{StripPrintoutMethodSettingsSqcSecondToleranceEnabledLabel}",
                            ValueTranslator.TranslateYesNo(isSecondToleranceEnabled)),
                        new Report(isSecondToleranceEnabled)
                        {
                            ReportParts = new IReportPart[]
                            {
                                new ReportLine(
                                    Outline.Body4,
                                    "{StripPrintoutMethodSettingsSqcSecondLowerToleranceLabel}",
                                    lowerTolerance),
                                new ReportLine(
                                    Outline.Body4,
                                    "{StripPrintoutMethodSettingsSqcSecondUpperToleranceLabel}",
                                    upperTolerance)
                            }
                        }
                    }
                };
            }
        }
    }

    /// <summary>
    /// Entry point for SQC methods in the method-settings report. It reports the method type and
    /// hands out the adapter for the single item template.
    /// </summary>
    public class SqcWeighingMethodSettingsReportDataAdapter : IMethodSettingsReportDataAdapter
    {
        private readonly ISqcWeighingMethod _method;
        private readonly ILocalization _localization;

        public SqcWeighingMethodSettingsReportDataAdapter(ISqcWeighingMethod method, ILocalization localization)
        {
            _method = method;
            _localization = localization;
        }

        public SelectableMethodType SelectableMethodType
        {
            get { return SelectableMethodType.Sqc; }
        }

        /// <summary>
        /// Builds a new one-element sequence on each read and does not reuse an earlier adapter.
        /// </summary>
        public IEnumerable<WeighingItemTemplateReportDataAdapter> WeighingItemTemplateReportDataAdapters
        {
            get
            {
                // Single throws if the method has no template or more than one. The cast throws if
                // that template is not an SQC template, so an SQC method is expected to carry
                // exactly one.
                var itemTemplate = (ISqcWeighingItemTemplate)_method.ItemTemplates.Single();
                return new[] { new SqcWeighingItemTemplateReportDataAdapter(itemTemplate, _localization) };
            }
        }

        /// <summary>
        /// Returns a fresh empty Report flagged false, because all SQC settings are printed through
        /// the item template adapter.
        /// </summary>
        public IReportPart MethodSpecificParts
        {
            get { return new Report(false); }
        }
    }
}
