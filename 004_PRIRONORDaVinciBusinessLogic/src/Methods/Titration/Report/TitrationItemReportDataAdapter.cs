/*
 * Builds the titration-specific body of an item's printed report. It prints density and factor
 * from the method's settings first, then the first result's timestamp, weights, alibi id and
 * balance states, and finally the tolerance verdict and the target and tolerance values. Each
 * block is wrapped in a Report that is given the condition gating it, which is mostly whether its
 * part is active in the item or result protocol configuration. Loadcell settings and the optional
 * alibi memory service are resolved once in the constructor and read when the body is built.
 */
using System.Globalization;
using PRIRONOR.DaVinci.Base.Helpers;
using PRIRONOR.DaVinci.Base.Ioc;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Printing.Task;
using PRIRONOR.DaVinci.BusinessLogic.Printing.ReportEngine;
using PRIRONOR.DaVinci.Devices.Loadcell;
using PRIRONOR.Spectra.BaseFramework.Ioc;
using System.Collections.Generic;
using PRIRONOR.DaVinci.BusinessLogic.ReportConfiguration;
using PRIRONOR.DaVinci.BusinessLogic.AlibiMemory;
using PRIRONOR.Spectra.BaseFramework;

namespace PRIRONOR.DaVinci.BusinessLogic.Methods.Titration.Report
{
    using Report = PRIRONOR.DaVinci.BusinessLogic.Printing.ReportEngine.Report;

    public class TitrationItemReportDataAdapter : WeighingResultItemReportDataAdapter
    {
        private readonly IAlibiMemoryService _alibiMemoryService;
        private readonly ILoadcellSettings _loadcellSettings;

        public TitrationItemReportDataAdapter(ITitrationItem item)
            : base(item)
        {
            // The loadcell settings are needed for every weight line, so they are required here.
            // The alibi service is fetched with TryGetInstance and stays null where none is
            // registered, which the alibi line checks.
            _loadcellSettings = ServiceLocator.Default.GetInstance<ILoadcellSettings>();
            ServiceLocator.Default.TryGetInstance(out _alibiMemoryService);
        }

        public override IReportPart GetItemSpecificBody(IEnumerable<IProtocolSectionConfiguration<MethodProtocolSection>> configurations)
        {
            // Item parts and result parts live in separate sections of the protocol configuration,
            // so each section is looked up on its own.
            var itemConfiguration = GetConfiguration<MethodProtocolPartItem>(configurations, MethodProtocolSection.Item);
            var resultConfiguration = GetConfiguration<MethodProtocolPart>(configurations, MethodProtocolSection.Result);

            // Both casts throw InvalidCastException if the base exposes an item or a method that
            // is not a titration type.
            var item = (ITitrationItem)Item;
            var method = (ITitrationMethod)Method;
            var isDensityMandatory = method.IsDensityMandatory;
            // Density and factor are only formatted when the method makes them mandatory, and
            // otherwise ValueNotDefined is used. Density uses the invariant culture, so 1.05
            // prints as "1.05 g/ml" whatever the device language.
            var density = method.IsDensityMandatory ? string.Format(CultureInfo.InvariantCulture, "{0} {1}", item.Density, "g/ml") : ValueNotDefined;
            var isFactorMandatory = method.IsFactorMandatory;
            var factor = method.IsFactorMandatory ? NumberHelper.ToString(item.Factor) : ValueNotDefined;

            // The density and factor lines need both an active part and the method's mandatory
            // flag. The alibi line ignores the configuration and shows whenever an alibi service
            // is registered and enabled. The tolerance verdict needs a target weight plus at least
            // one tolerance. The target and tolerance block needs any one of the three values and
            // then shows only those that are set. For example, a target with only an upper
            // tolerance prints the verdict, the target line and the upper tolerance line.
            return new Report
            {
                ReportParts = new IReportPart[]
                {
                    new Report(itemConfiguration.IsPartActive(MethodProtocolPartItem.Density) && isDensityMandatory) { ReportParts = new IReportPart[] { new ReportLine(Outline.Body1, "{StripPrintoutTaskItemDensity}", density) } },
                    new Report(itemConfiguration.IsPartActive(MethodProtocolPartItem.Factor) && isFactorMandatory) { ReportParts = new IReportPart[] { new ReportLine(Outline.Body1, "{StripPrintoutTaskItemFactor}", factor) } },

                    new Report(resultConfiguration.IsPartActive(MethodProtocolPart.ResultCreationTimestamp)) { ReportParts = new IReportPart[] { new ReportLine(Outline.Body1, FirstResult.ResultTimestamp) } },
                    FirstResult.GetWeightReportParts(resultConfiguration, _loadcellSettings, IsPreTared),

                    new Report(_alibiMemoryService != null && _alibiMemoryService.IsEnabled) { ReportParts = new IReportPart[] { new ReportLine(Outline.Body1, "{StripPrintoutTaskResultAlibiId}", FirstResult.AlibiId) } },
                    new Report(itemConfiguration.IsPartActive(MethodProtocolPartItem.GwpApprovedMode)) { ReportParts = new IReportPart[] { new ReportLine(Outline.Body1, "{StripPrintoutTaskItemGwpApprovedState}", FirstResult.GwpApproved) } },
                    new Report(resultConfiguration.IsPartActive(MethodProtocolPart.StabilityIndicator)) { ReportParts = new IReportPart[] { new ReportLine(Outline.Body1, "{StripPrintoutTaskResultStability}", FirstResult.Stability) } },
                    new Report(itemConfiguration.IsPartActive(MethodProtocolPartItem.StaticDetectionState)) { ReportParts = new IReportPart[] { new ReportLine(Outline.Body1, "{StripPrintoutTaskItemStaticDetectionState}", FirstResult.StaticDetectionState) } },
                    new Report(itemConfiguration.IsPartActive(MethodProtocolPartItem.LevelingState)) { ReportParts = new IReportPart[] { new ReportLine(Outline.Body1, "{StripPrintoutTaskItemLevelingState}", FirstResult.LevelingState) } },
                    new Report(itemConfiguration.IsPartActive(MethodProtocolPartItem.MinWeighState)) { ReportParts = new IReportPart[] { new ReportLine(Outline.Body1, "{StripPrintoutTaskItemMinWeighState}", FirstResult.MinWeigh) } },
                    new Report(itemConfiguration.IsPartActive(MethodProtocolPartItem.ToleranceState) && IsTargetWeightSet && (IsLowerToleranceSet || IsUpperToleranceSet)) { ReportParts = new IReportPart[] { new ReportLine(Outline.Body1, "{StripPrintoutTaskItemToleranceState}", ToleranceState) } },

                    new Report(itemConfiguration.IsPartActive(MethodProtocolPartItem.TargetTolerances) && (IsTargetWeightSet || IsUpperToleranceSet || IsLowerToleranceSet)) { ReportParts = new IReportPart[] {
                        new Report(IsTargetWeightSet) { ReportParts = new IReportPart[] { new ReportLineAlignedWeight(Outline.Body1, "{StripPrintoutTaskItemTargetWeight}", TargetWeight)}},
                        new Report(IsUpperToleranceSet) { ReportParts = new IReportPart[] { new ReportLine(Outline.Body1, "{StripPrintoutTaskItemUpperTolerance}", UpperTolerance)}},
                        new Report(IsLowerToleranceSet) { ReportParts = new IReportPart[] { new ReportLine(Outline.Body1, "{StripPrintoutTaskItemLowerTolerance}", LowerTolerance)}},
                    }},
                }
            };
        }
    }
}
