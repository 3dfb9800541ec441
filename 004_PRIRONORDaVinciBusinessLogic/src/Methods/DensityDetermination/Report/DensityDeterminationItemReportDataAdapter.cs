/*
 * Builds the printed protocol body for one density determination item, choosing one of three
 * layouts (pycnometer, sinker or solid) from the method's determination type. Each layout first
 * assembles an item section whose lines appear only when the matching item part is switched on in
 * the protocol configuration. It then appends one result block per weighing step: two for Solid
 * and one each for Sinker and Pycno. Every result block is a title with an optional timestamp, the
 * weights with an optional alibi id, and the state lines, each finalized with a separating line.
 * Item values that are missing print as ValueNotDefined.
 */
using System;
using System.Collections.Generic;
using PRIRONOR.DaVinci.Base.Helpers;
using PRIRONOR.DaVinci.Base.Localization;
using PRIRONOR.DaVinci.BusinessLogic.AlibiMemory;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Printing.Task;
using PRIRONOR.DaVinci.BusinessLogic.Printing.ReportEngine;
using PRIRONOR.DaVinci.BusinessLogic.ReportConfiguration;
using PRIRONOR.DaVinci.BusinessLogic.Weighing;
using PRIRONOR.DaVinci.Devices.Loadcell;
using Ioc = PRIRONOR.DaVinci.Base.Ioc;
using StringHelper = PRIRONOR.Spectra.BaseFramework.StringHelper;

namespace PRIRONOR.DaVinci.BusinessLogic.Methods.DensityDetermination.Report
{
    using Report = PRIRONOR.DaVinci.BusinessLogic.Printing.ReportEngine.Report;

    /// <summary>
    /// Adds density-specific item lines on top of the weighing result adapter, reusing its
    /// FirstResult, IsPreTared and GetConfiguration members for the step blocks.
    /// </summary>
    public class DensityDeterminationItemReportDataAdapter : WeighingResultItemReportDataAdapter
    {
        /// <summary>
        /// Holds the same item that is passed to the base constructor, typed so that density,
        /// liquid, sinker and pycnometer properties can be read directly.
        /// </summary>
        private readonly IDensityDeterminationItem _item;
        /// <summary>
        /// Optional service: when it is not resolved the field stays null, and GetResultWeights
        /// checks for null before reading IsEnabled.
        /// </summary>
        private readonly IAlibiMemoryService _alibiMemoryService;
        private readonly ILoadcellSettings _loadcellSettings;

        public DensityDeterminationItemReportDataAdapter(IDensityDeterminationItem item) : base(item)
        {
            _item = item;
            // Resolved once per adapter and passed to every weight section, so all steps of one
            // item format their weights with the same loadcell settings.
            _loadcellSettings = Ioc.ServiceLocator.Default.GetInstance<ILoadcellSettings>();
            Ioc.ServiceLocator.Default.TryGetInstance(out _alibiMemoryService);
        }

        public override IReportPart GetItemSpecificBody(IEnumerable<IProtocolSectionConfiguration<MethodProtocolSection>> configurations)
        {
            // The cast requires Method to implement IDensityDeterminationMethod; any other method
            // type makes the cast throw before the switch is reached.
            var determinationType = ((IDensityDeterminationMethod) Method).DeterminationType;
            switch (determinationType)
            {
                case DensityDeterminationType.Pycno:
                    return GetItemSpecifiBodyForPycno(configurations);
                case DensityDeterminationType.Sinker:
                    return GetItemSpecificBodyForSinker(configurations);
                case DensityDeterminationType.Solid:
                    return GetItemSpecificBodyForSolid(configurations);
                default:
                    // Any enum value outside the three handled layouts ends report generation with
                    // an exception rather than printing an empty body.
                    throw new ArgumentException("Invalid determination type" + determinationType);
            }
        }

        private string GetTemperature()
        {
            // The unit is always Celsius. If the number converts to an empty string,
            // FormatValueWithUnit prints ValueNotDefined and leaves out the unit.
            return FormatValueWithUnit(NumberHelper.ToString(_item.Temperature), LocalizationHelper.Translate("{GlobalTemperatureUnitCelsius}"));
        }

        private string GetDensity()
        {
            // Unlike the auxiliary liquid density, which is always printed in g/cm³, this line
            // uses the unit stored on the item, translated for display.
            return FormatValueWithUnit(NumberHelper.ToString(_item.Density), MethodsValueTranslator.Translate(_item.DensityUnit));
        }
    
        private WeighingResultReportDataAdapter GetSecondResult()
        {
            // Used only by the Solid layout. The item must implement
            // IWeighingResultItemWithSecondStep or the cast throws; the second step is wrapped in
            // its own adapter so it can reuse the same title, weight and state builders as
            // FirstResult.
            return new WeighingResultReportDataAdapter(((IWeighingResultItemWithSecondStep)_item).ResultOfSecondWeighingStep, Method);
        }

        /// <summary>
        /// Produces one step block in a fixed order: title and timestamp, then weights and alibi
        /// id, then states. Each of the three parts adds its own separating line.
        /// </summary>
        private IReport GetResult(IEnumerable<IProtocolSectionConfiguration<MethodProtocolSection>> configurations, string resultTitleKey, WeighingResultReportDataAdapter result)
        {
            return new Report
            {
                ReportParts = new IReportPart[]
                {
                    GetResultTitle(configurations, LocalizationHelper.Translate(resultTitleKey), result.ResultTimestamp),
                    GetResultWeights(configurations, result),
                    GetResultStates(configurations, result)
                }
            };
        }

        private static IReportPart GetResultTitle(
            IEnumerable<IProtocolSectionConfiguration<MethodProtocolSection>> configurations,
            string titleText, string timestamp)
        {
            // The title and the timestamp are controlled by two different configuration sections:
            // the title by HeaderFooter/GroupTitles and the timestamp by
            // Result/ResultCreationTimestamp. Either line can be printed without the other.
            var headerFooterConfiguration = GetConfiguration<MethodProtocolPart>(configurations, MethodProtocolSection.HeaderFooter);
            var resultConfiguration = GetConfiguration<MethodProtocolPart>(configurations, MethodProtocolSection.Result);
            var report = new Report
            {
                ReportParts = new IReportPart[]
                {
                    new Report(
                        headerFooterConfiguration.IsPartActive(MethodProtocolPart.GroupTitles)) {ReportParts = new IReportPart[]
                        {
                            new ReportLine(Outline.ReportHeader1, titleText),
                        }
                    },
                    new Report(
                        resultConfiguration.IsPartActive(MethodProtocolPart.ResultCreationTimestamp)) {ReportParts = new IReportPart[]
                        {
                            new ReportLine(Outline.Body1, timestamp),
                        }
                    },
                }
            };
            // Closes the title block with a separating line so that it is visually set apart from
            // the weight lines that follow.
            var resultTitleReport = Report.FinalizeBodyWithSeparatingLine(report);
            return resultTitleReport;
        }

        /// <summary>
        /// The Solid layout is the only one with two weighing steps: the sample is weighed in air
        /// and then in the auxiliary liquid, and each step gets its own result block.
        /// </summary>
        private IReport GetItemSpecificBodyForSolid(IEnumerable<IProtocolSectionConfiguration<MethodProtocolSection>> configurations)
        {
            var itemConfiguration = GetConfiguration<MethodProtocolPartItem>(configurations, MethodProtocolSection.Item);
            // Both weights fall back to ValueNotDefined when they cannot be formatted, so the
            // lines still print with a placeholder.
            string weightInAir = _item.SolidInAirWeight.TryFormat(ValueNotDefined);
            string weightInLiquid = _item.SolidInLiquidWeight.TryFormat(ValueNotDefined);
            string volume = FormatValueWithUnit(NumberHelper.ToString(_item.SolidVolume), LocalizationHelper.Translate("{GlobalVolumeUnitCubicCentimeter}"));
            // A null or empty liquid name prints the placeholder instead of a blank value.
            string liquidName = string.IsNullOrEmpty(_item.AuxiliaryLiquidName) ? ValueNotDefined : _item.AuxiliaryLiquidName;
            // The liquid density is always shown in g/cm³, whatever DensityUnit the item uses for
            // its own density.
            string density = FormatValueWithUnit(NumberHelper.ToString(_item.AuxiliaryLiquidDensity), LocalizationHelper.Translate("{GlobalDensityUnitGramPerCubicCentimeter}"));

            // Each inner Report receives the configuration flag for its part, so a line is printed
            // only when that part is active. The part order here is the print order.
            var itemReport = new Report
            {
                ReportParts = new IReportPart[]
                {
                    new Report(itemConfiguration.IsPartActive(MethodProtocolPartItem.Density)){ReportParts = new IReportPart[]
                    {
                        new ReportLine(Outline.Body1, "{StripPrintoutTaskDensity}", GetDensity())
                    }},
                    new Report(itemConfiguration.IsPartActive(MethodProtocolPartItem.SampleWeightInAir)){ReportParts = new IReportPart[]
                    {
                        new ReportLine(Outline.Body1, "{StripPrintoutTaskSampleWeightInAir}", weightInAir)
                    }},
                    new Report(itemConfiguration.IsPartActive(MethodProtocolPartItem.SampleWeightInLiquid)){ReportParts = new IReportPart[]
                    {
                        new ReportLine(Outline.Body1, "{StripPrintoutTaskSampleWeightInLiquid}", weightInLiquid)
                    }},
                    new Report(itemConfiguration.IsPartActive(MethodProtocolPartItem.SampleVolume)){ReportParts = new IReportPart[]
                    {
                        new ReportLine(Outline.Body1, "{StripPrintoutTaskSampleVolume}", volume)
                    }},
                    new Report(itemConfiguration.IsPartActive(MethodProtocolPartItem.Temperature)){ReportParts = new IReportPart[]
                    {
                        new ReportLine(Outline.Body1, "{StripPrintoutTaskTemperature}", GetTemperature())
                    }},
                     new Report(itemConfiguration.IsPartActive(MethodProtocolPartItem.AuxiliaryLiquidNameAndDensity))
                    { ReportParts = new IReportPart[]
                    {
                        new ReportLine(Outline.Body1, "{StripPrintoutTaskAuxiliaryLiquidName}", liquidName),
                        new ReportLine(Outline.Body1, "{StripPrintoutTaskAuxiliaryLiquidDensity}", density)
                    }}
                }
            };
            // The item section ends with a separating line before the step blocks are appended.
            var itemReportFinalized = Report.FinalizeBodyWithSeparatingLine(itemReport);

            // The step titles use Solid-specific keys. The first step comes from the base adapter
            // and the second from the item's second-step result.
            var firstResult = GetResult(configurations, "{StripPrintoutTaskFirstStepTitleSolid}", FirstResult);
            var secondResult = GetResult(configurations, "{StripPrintoutTaskSecondStepTitleSolid}", GetSecondResult());
            var protocolBody = new Report
            {
                ReportParts = new IReportPart[]
                {
                    itemReportFinalized,
                    firstResult,
                    secondResult
                }
            };
            return protocolBody;
        }

        private static string FormatValueWithUnit(string value, string unit)
        {
            // An empty or null value returns the placeholder without the unit. For example, value
            // "0.998" with unit "g/cm³" gives "0.998 g/cm³", while value "" gives ValueNotDefined.
            if (string.IsNullOrEmpty(value))
                return ValueNotDefined;

            string formattedValue = StringHelper.Format("{0} {1}", value, unit);
            return formattedValue;
        }

        private IReport GetItemSpecificBodyForSinker(IEnumerable<IProtocolSectionConfiguration<MethodProtocolSection>> configurations)
        {
            var itemConfiguration = GetConfiguration<MethodProtocolPartItem>(configurations, MethodProtocolSection.Item);
            string displacedLiquidWeight = _item.LiquidDisplacedBySinkerWeight.TryFormat(ValueNotDefined);
            // A null sinker volume prints the placeholder; otherwise the value's own ToString
            // output is paired with the cubic centimeter unit.
            string volume = _item.SinkerVolume != null
                ? FormatValueWithUnit(_item.SinkerVolume.ToString(), LocalizationHelper.Translate("{GlobalVolumeUnitCubicCentimeter}"))
                : ValueNotDefined;

            // Same gating pattern as the Solid layout: density, displaced liquid weight,
            // temperature and sinker volume are each switched by their own item part.
            var itemReport = new Report
            {
                ReportParts = new IReportPart[]
                {
                    new Report(itemConfiguration.IsPartActive(MethodProtocolPartItem.Density)){ReportParts = new IReportPart[]
                    {
                        new ReportLine(Outline.Body1, "{StripPrintoutTaskDensity}", GetDensity())
                    }},
                    new Report(itemConfiguration.IsPartActive(MethodProtocolPartItem.DisplacedLiquidWeight)){ReportParts = new IReportPart[]
                    {
                        new ReportLine(Outline.Body1, "{StripPrintoutTaskDisplacedLiquidWeight}", displacedLiquidWeight)
                    }},
                    new Report(itemConfiguration.IsPartActive(MethodProtocolPartItem.Temperature)){ReportParts = new IReportPart[]
                    {
                        new ReportLine(Outline.Body1, "{StripPrintoutTaskTemperature}", GetTemperature())
                    }},
                    new Report(itemConfiguration.IsPartActive(MethodProtocolPartItem.SinkerVolume)){ReportParts = new IReportPart[]
                    {
                        new ReportLine(Outline.Body1, "{StripPrintoutTaskSinkerVolume}", volume)
                    }}
                }
            };
            var itemReportFinalized = Report.FinalizeBodyWithSeparatingLine(itemReport);

            // The Sinker layout has a single weighing step, so only FirstResult is appended after
            // the item section.
            var firstResult = GetResult(configurations, "{StripPrintoutTaskFirstStepTitleSinker}", FirstResult);
            var protocolBody = new Report
            {
                ReportParts = new IReportPart[]
                {
                    itemReportFinalized,
                    firstResult
                }
            };
            return protocolBody;
        }

        private IReport GetItemSpecifiBodyForPycno(IEnumerable<IProtocolSectionConfiguration<MethodProtocolSection>> configurations)
        {
            var itemConfiguration = GetConfiguration<MethodProtocolPartItem>(configurations, MethodProtocolSection.Item);
            // Format with a fallback string: the content weight prints ValueNotDefined when it has
            // no value.
            string contentWeight = _item.PycnometerContentWeight.Format(ValueNotDefined);
            // A null pycnometer volume prints the placeholder, the same way as the sinker volume.
            string pycnometerVolume = _item.PycnometerVolume != null
                ? FormatValueWithUnit(_item.PycnometerVolume.ToString(), LocalizationHelper.Translate("{GlobalVolumeUnitCubicCentimeter}"))
                : ValueNotDefined;
            string pycnometerWeight = _item.PycnometerWeight.Format(ValueNotDefined);

            var itemReport = new Report
            {
                ReportParts = new IReportPart[]
                {
                    new Report(itemConfiguration.IsPartActive(MethodProtocolPartItem.Density)){ReportParts = new IReportPart[]
                    {
                        new ReportLine(Outline.Body1, "{StripPrintoutTaskDensity}", GetDensity())
                    }},
                    new Report(itemConfiguration.IsPartActive(MethodProtocolPartItem.PycnometerContentWeight)){ReportParts = new IReportPart[]
                    {
                        new ReportLine(Outline.Body1, "{StripPrintoutTaskPycnometerContentWeight}", contentWeight)
                    }},
                    new Report(itemConfiguration.IsPartActive(MethodProtocolPartItem.Temperature)){ReportParts = new IReportPart[]
                    {
                        new ReportLine(Outline.Body1, "{StripPrintoutTaskTemperature}", GetTemperature())
                    }},
                    new Report(itemConfiguration.IsPartActive(MethodProtocolPartItem.PycnometerVolume)){ReportParts = new IReportPart[]
                    {
                        new ReportLine(Outline.Body1, "{StripPrintoutTaskPycnometerVolume}", pycnometerVolume)
                    }},
                    new Report(itemConfiguration.IsPartActive(MethodProtocolPartItem.PycnometerWeight)){ReportParts = new IReportPart[]
                    {
                        new ReportLine(Outline.Body1, "{StripPrintoutTaskPycnometerWeight}", pycnometerWeight)
                    }}
                }
            };
            // The finalized item section and the single step block make up the whole Pycno body.
            var itemSpecificReportFinalized = Report.FinalizeBodyWithSeparatingLine(itemReport);
            var firstResult = GetResult(configurations, "{StripPrintoutTaskFirstStepTitlePycno}", FirstResult);
            var protocolBody = new Report
            {
                ReportParts = new IReportPart[]
                {
                    itemSpecificReportFinalized,
                    firstResult
                }
            };
            return protocolBody;
        }

        /// <summary>
        /// Builds the weight section of one step. The weight lines themselves come from the step's
        /// own adapter and use the shared loadcell settings and the pre-tare state.
        /// </summary>
        private IReport GetResultWeights(IEnumerable<IProtocolSectionConfiguration<MethodProtocolSection>> configurations, WeighingResultReportDataAdapter result)
        { 
            var resultConfiguration = GetConfiguration<MethodProtocolPart>(configurations, MethodProtocolSection.Result);
            var weightsReport = new Report
            {
                ReportParts = new IReportPart[]
                {
                    result.GetWeightReportParts(resultConfiguration, _loadcellSettings, IsPreTared),
                    new Report( _alibiMemoryService != null && _alibiMemoryService.IsEnabled)
                    {
                        ReportParts = new IReportPart[]
                        {
                            new ReportLine(Outline.Body1, "{StripPrintoutTaskResultAlibiId}", result.AlibiId)
                        }
                    }
                }
            };
            // The separating line after the weights divides them from the state lines that
            // GetResultStates adds next.
            var weightsReportFinalzed = Report.FinalizeBodyWithSeparatingLine(weightsReport);
            return weightsReportFinalzed;
        }

        /// <summary>
        /// The state lines read flags from two configuration sections: GWP approval, leveling and
        /// min-weigh states come from the Item section, while stability comes from the Result
        /// section. The same configuration therefore applies to every step block.
        /// </summary>
        private static IReportPart GetResultStates(
            IEnumerable<IProtocolSectionConfiguration<MethodProtocolSection>> configurations,
            WeighingResultReportDataAdapter result)
        {
            var itemConfiguration = GetConfiguration<MethodProtocolPartItem>(configurations, MethodProtocolSection.Item);
            var resultConfiguration = GetConfiguration<MethodProtocolPart>(configurations, MethodProtocolSection.Result);
            var statesReport = new Report
            {
                ReportParts = new IReportPart[]
                {
                    new Report(itemConfiguration.IsPartActive(MethodProtocolPartItem.GwpApprovedMode)){ReportParts = new IReportPart[]
                    {
                        new ReportLine(Outline.Body1, "{StripPrintoutTaskItemGwpApprovedState}", result.GwpApproved)
                    }},

                    new Report(resultConfiguration.IsPartActive(MethodProtocolPart.StabilityIndicator)){ReportParts = new IReportPart[]
                    {
                        new ReportLine(Outline.Body1, "{StripPrintoutTaskResultStability}", result.Stability)
                    }},
                    new Report(itemConfiguration.IsPartActive(MethodProtocolPartItem.LevelingState)){ReportParts = new IReportPart[]
                    {
                        new ReportLine(Outline.Body1, "{StripPrintoutTaskItemLevelingState}", result.LevelingState)
                    }},
                    new Report(itemConfiguration.IsPartActive(MethodProtocolPartItem.MinWeighState)){ReportParts = new IReportPart[]
                    {
                        new ReportLine(Outline.Body1, "{StripPrintoutTaskItemMinWeighState}", result.MinWeigh)
                    }}
                }
            };
            // The separating line closes the step block, so consecutive steps in the Solid layout
            // are divided from each other.
            var statesReportFinalized = Report.FinalizeBodyWithSeparatingLine(statesReport);
            return statesReportFinalized;
        }
    }
}
