/*
 * Builds the item-settings section of an SQC task printout from one SQC item template, such as
 * liquid density, packaging tare, the nominal or plausibility reference, plausibility limits and
 * tolerances. GetItemsSpecificBody first formats every template value into a string, translating
 * units and yes/no values. It then places each string in a line whose flag combines the
 * item-section configuration with the template's own settings. Finally the body is wrapped with a
 * separating line and, when requested, a group title. Template and localization are fixed at
 * construction, while the configuration and title switch are supplied per call.
 */
using PRIRONOR.DaVinci.BusinessLogic.Helpers;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Printing.Task;
using PRIRONOR.DaVinci.BusinessLogic.Printing.ReportEngine;
using PRIRONOR.DaVinci.BusinessLogic.ReportConfiguration;
using PRIRONOR.DaVinci.BusinessLogic.Weighing;
using PRIRONOR.DaVinci.Devices.Utilities;
using PRIRONOR.DaVinci.Base.Localization;
using PRIRONOR.Spectra.BaseFramework;

namespace PRIRONOR.DaVinci.BusinessLogic.Methods.Sqc.Report
{
    using Report = PRIRONOR.DaVinci.BusinessLogic.Printing.ReportEngine.Report;

    /// <summary>
    /// Has no item instance, only a template. It describes how items are configured, not a measured
    /// result.
    /// </summary>
    public class SqcWeighingItemsReportDataAdapter : ReportDataAdapter
    {
         /// <summary>
         /// Required; every value printed by GetItemsSpecificBody comes from this template.
         /// </summary>
         private readonly ISqcWeighingItemTemplate _itemTemplate;
        /// <summary>
        /// Used only to translate the density weight unit appended to the liquid density.
        /// </summary>
        private readonly ILocalization _localization;

        /// <summary>
        /// Both arguments are mandatory; a null throws through ParameterHelper before any report
        /// can be built.
        /// </summary>
        public SqcWeighingItemsReportDataAdapter(ISqcWeighingItemTemplate itemTemplate, ILocalization localization)
        {
            _itemTemplate = ParameterHelper.ThrowIfNull(itemTemplate, "itemTemplate");
            _localization = ParameterHelper.ThrowIfNull(localization, "localization");
        }

        /// <summary>
        /// areGroupTitlesActive is passed straight to the finalizer and decides whether the items
        /// header is added. itemConfiguration is the only source of the per-line switches.
        /// </summary>
        public IReportPart GetItemsSpecificBody(IProtocolSectionConfiguration<MethodProtocolSection, MethodProtocolPartItem> itemConfiguration,
                                                bool areGroupTitlesActive)
        {
            // Density value, one space, then the translated unit. An undefined density still gets
            // the unit appended after the ValueNotDefined text.
            var liquidDensity = _itemTemplate.LiquidDensity.Format(ValueNotDefined) + " " + _localization.Translate(_itemTemplate.DensityWeightUnit);
            // Printed as yes/no from whether a packaging tare is set, so this line can show "no"
            // while the packaging-tare value line is hidden.
            var usePackagingTare = ValueTranslator.TranslateYesNo(_itemTemplate.PackagingTare != null);
            var packagingTare = _itemTemplate.PackagingTare.Format(ValueNotDefined);
            var usesAverageAsNominal = ValueTranslator.TranslateYesNo(_itemTemplate.UsesAverageAsNominal);
            // One string serves two mutually exclusive lines, the plausibility reference and the
            // nominal; the template's UsesAverageAsNominal decides which label it appears under.
            var targetWeight = _itemTemplate.TargetWeight.Format(ValueNotDefined);
            // Invariant culture keeps the number independent of the current UI culture, so any
            // decimal separator is a period, with " %" appended.
            var plausibilityLimit = _itemTemplate.PlausibilityLimits.ToString(System.Globalization.CultureInfo.InvariantCulture) + " %";
            // The tolerance lines below compare these strings with ValueNotDefined. An unset
            // tolerance is recognised only if Format returns exactly that fallback text.
            var lowerTolerance = _itemTemplate.LowerTolerance.Format(ValueNotDefined);
            var upperTolerance = _itemTemplate.UpperTolerance.Format(ValueNotDefined);
            var secondLowerTolerance = _itemTemplate.SecondLowerTolerance.Format(ValueNotDefined);
            var secondUpperTolerance = _itemTemplate.SecondUpperTolerance.Format(ValueNotDefined);

            // Line order here is print order: density, packaging tare use and value,
            // average-as-nominal, reference or nominal, plausibility limits, then tolerances.
            var itemReportBody = new Report()
                                 {
                                     ReportParts = new IReportPart[]
                                                   {
                                                       new Report(itemConfiguration.IsPartActive(MethodProtocolPartItem.LiquidDensity) &&
                                                                  _itemTemplate.IsLiquidSampleEnabled)
                                                       {
                                                           // Shown only when the part is enabled and liquid
                                                           // sampling is on in the template. Otherwise the
                                                           // density, even if defined, is not printed.
                                                           ReportParts = new[]
                                                                         {
                                                                             new ReportLine(Outline.Body1, "{StripPrintoutTaskItemLiquidDensity}", liquidDensity)
                                                                         }
                                                       },
                                                       new Report(itemConfiguration.IsPartActive(MethodProtocolPartItem.UsePackagingTare))
                                                       {
                                                           ReportParts = new[]
                                                                         {
                                                                             new ReportLine(Outline.Body1, "{StripPrintoutTaskItemUsePackagingTare}", usePackagingTare)
                                                                         }
                                                       },
                                                       new Report(itemConfiguration.IsPartActive(MethodProtocolPartItem.PackagingTare) &&
                                                                  _itemTemplate.PackagingTare != null)
                                                       {
                                                           ReportParts = new[]
                                                                         {
                                                                             new ReportLine(Outline.Body1, "{StripPrintoutTaskItemPackagingTare}", packagingTare)
                                                                         }
                                                       },
                                                       new Report(itemConfiguration.IsPartActive(MethodProtocolPartItem.UseAverageAsNominal))
                                                       {
                                                           ReportParts = new[]
                                                                         {
                                                                             new ReportLine(Outline.Body1, "{StripPrintoutTaskItemUseAverageAsNominal}", usesAverageAsNominal)
                                                                         }
                                                       },
                                                       new Report(itemConfiguration.IsPartActive(MethodProtocolPartItem.PlausibilityReferencesAndTolerances) &&
                                                                  _itemTemplate.UsesAverageAsNominal)
                                                       {
                                                           ReportParts = new[]
                                                                         {
                                                                             new ReportLine(Outline.Body1, "{StripPrintoutTaskItemPlausibilityReference}", targetWeight)
                                                                         }
                                                       },
                                                       new Report(itemConfiguration.IsPartActive(MethodProtocolPartItem.NominalAndTolerances) &&
                                                                  !_itemTemplate.UsesAverageAsNominal)
                                                       {
                                                           ReportParts = new[]
                                                                         {
                                                                             new ReportLine(Outline.Body1, "{StripPrintoutTaskItemNominal}", targetWeight)
                                                                         }
                                                       },
                                                       new Report(itemConfiguration.IsPartActive(MethodProtocolPartItem.PlausibilityLimits))
                                                       {
                                                           ReportParts = new[]
                                                                         {
                                                                             new ReportLine(Outline.Body1, "{StripPrintoutTaskItemPlausibilityLimits}", plausibilityLimit)
                                                                         }
                                                       },
                                                       new Report(itemConfiguration.IsPartActive(MethodProtocolPartItem.PlausibilityReferencesAndTolerances) ||
                                                                  itemConfiguration.IsPartActive(MethodProtocolPartItem.NominalAndTolerances))
                                                       {
                                                           ReportParts = new[]
                                                                         {
                                                                             new Report(lowerTolerance != ValueNotDefined)
                                                                             {
                                                                                 // The tolerance block opens when either
                                                                                 // tolerance-bearing switch is on, and then each
                                                                                 // bound prints only if defined. Example:
                                                                                 // NominalAndTolerances on, lower tolerance set,
                                                                                 // others unset gives a single min-tolerance line.
                                                                                 // With UsesAverageAsNominal true, the same switch
                                                                                 // hides the nominal line but still prints that
                                                                                 // tolerance.
                                                                                 ReportParts = new[]
                                                                                               {
                                                                                                   new ReportLine(Outline.Body1, "{StripPrintoutTaskItemToleranceMin}",
                                                                                                                  lowerTolerance)
                                                                                               }
                                                                             },
                                                                             new Report(upperTolerance != ValueNotDefined)
                                                                             {
                                                                                 ReportParts = new[]
                                                                                               {
                                                                                                   new ReportLine(Outline.Body1, "{StripPrintoutTaskItemToleranceMax}",
                                                                                                                  upperTolerance)
                                                                                               }
                                                                             },
                                                                             new Report(secondLowerTolerance != ValueNotDefined)
                                                                             {
                                                                                 ReportParts = new[]
                                                                                               {
                                                                                                   new ReportLine(Outline.Body1, "{StripPrintoutTaskItemSecondLowerTolerance}",
                                                                                                                  secondLowerTolerance)
                                                                                               }
                                                                             },
                                                                             new Report(secondUpperTolerance != ValueNotDefined)
                                                                             {
                                                                                 ReportParts = new[]
                                                                                               {
                                                                                                   new ReportLine(Outline.Body1, "{StripPrintoutTaskItemSecondUpperTolerance}",
                                                                                                                  secondUpperTolerance)
                                                                                               }
                                                                             }
                                                                         }
                                                       }
                                                   }
                                 };

            // Placeholder used as the header when group titles are active; it is rendered with
            // Outline.Header1.
            const string groupTitle = "{StripPrintoutTaskItemsHeader}";
            // The raw itemReportBody is never returned directly. Only the finalized wrapper, with
            // separating line and optional title, reaches the caller.
            var fixedTexts = WeighingTaskReport.FinalizeBodyWithSeparatingLineAndGroupTitle(areGroupTitlesActive, itemReportBody, groupTitle, Outline.Header1);
            return fixedTexts;
        }
    }
}
