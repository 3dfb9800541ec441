/*
 * Builds the SQC-specific part of a strip printout for one weighing item as a tree of nested
 * Report parts. GetItemSpecificBody reads the Item and Result section configurations and assembles
 * three blocks in a fixed order: a creation timestamp, the weighing-result values and the item's
 * state flags. Each block and line is given a flag built from the configuration and from the
 * item's own state, such as whether it is tared, pre-tared or has tolerances set. Constructor
 * dependencies feed two of those flags: the loadcell's legal-for-trade setting and the optional
 * alibi memory service. The SqcToleranceState property turns the item's tolerance outcome into a
 * placeholder text for the tolerance line.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using PRIRONOR.DaVinci.BusinessLogic.AlibiMemory;
using PRIRONOR.DaVinci.BusinessLogic.Helpers;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Printing.Task;
using PRIRONOR.DaVinci.BusinessLogic.Printing.ReportEngine;
using PRIRONOR.DaVinci.BusinessLogic.ReportConfiguration;
using PRIRONOR.DaVinci.BusinessLogic.Weighing;
using PRIRONOR.DaVinci.Devices;
using PRIRONOR.DaVinci.Devices.Loadcell;
using PRIRONOR.DaVinci.Devices.Utilities;
using PRIRONOR.Spectra.BaseFramework;

namespace PRIRONOR.DaVinci.BusinessLogic.Methods.Sqc.Report
{
    using Report = PRIRONOR.DaVinci.BusinessLogic.Printing.ReportEngine.Report;

    /// <summary>
    /// Extends the generic weighing-result adapter, whose members supply the values shown here,
    /// such as FirstResult, IsTared, ValueNotDefined and the tolerance checks.
    /// </summary>
    public class SqcWeighingItemReportDataAdapter : WeighingResultItemReportDataAdapter
    {
        /// <summary>
        /// Required: consulted for IsLegalForTrade when deciding whether the tare line must be
        /// printed.
        /// </summary>
        private readonly ILoadcellSettings _loadcellSettings;
        /// <summary>
        /// Optional. When null, the alibi id line is simply left out rather than failing.
        /// </summary>
        private readonly IAlibiMemoryService _alibiMemoryService;

        public SqcWeighingItemReportDataAdapter(ISqcWeighingItem item,
            ILoadcellSettings loadcellSettings, IAlibiMemoryService alibiMemoryService) : base(item)
        {
            // Fails at construction when loadcellSettings is null, because the tare flag
            // dereferences it on every body build.
            _loadcellSettings = ParameterHelper.ThrowIfNull(loadcellSettings, "loadcellSettings");
            // Not null-checked on purpose of use: the alibi line's flag tests for null before
            // reading IsEnabled.
            _alibiMemoryService = alibiMemoryService;
        }

        /// <summary>
        /// Builds a fresh report tree on each call from the current configurations and item state,
        /// and returns it without printing anything. The tree holds, in order, the timestamp block,
        /// the finalized weighing-result block and the item-state block.
        /// </summary>
        public override IReportPart GetItemSpecificBody(IEnumerable<IProtocolSectionConfiguration<MethodProtocolSection>> configurations)
        {
            // Item-section switches drive the GWP, static detection, leveling, min-weigh and
            // tolerance-state lines; Result-section switches drive the timestamp and the weight
            // and stability lines.
            var itemConfig = GetConfiguration<MethodProtocolPartItem>(configurations, MethodProtocolSection.Item);
            var resultConfig = GetConfiguration<MethodProtocolPart>(configurations, MethodProtocolSection.Result);

            // The timestamp sits between two empty SectionBreak1 lines, and all three are
            // controlled by the single ResultCreationTimestamp switch.
            var timeStampReport = new Report(resultConfig.IsPartActive(MethodProtocolPart.ResultCreationTimestamp))
                                  {
                                      ReportParts = new[]
                                                    {
                                                        new ReportLine(Outline.SectionBreak1, String.Empty),
                                                        new ReportLine(Outline.Body1, FirstResult.ResultTimestamp),
                                                        new ReportLine(Outline.SectionBreak1, String.Empty)
                                                    }
                                  };

            // Explicit cast: an item whose template is not an ISqcWeighingItemTemplate throws
            // InvalidCastException here, before any part is built.
            var itemTemplate = (ISqcWeighingItemTemplate)Item.ItemTemplate;

            // Net excluding packaging tare only differs from net when something is subtracted.
            // That happens when liquid sampling is on or a packaging tare is set. With neither,
            // the line is suppressed even when configured.
            var isTareVisible = itemTemplate.IsLiquidSampleEnabled || itemTemplate.PackagingTare != null;
            // TryFormat is given ValueNotDefined as its fallback, so this line gets a printable
            // string even when the value is not available.
            var netExcludingPackagingTare = SqcWeighingItem.NetExcludingPackagingTare.TryFormat(ValueNotDefined);

            // Each child below is controlled by its own flag, so the block's lines can be switched
            // independently.
            var weighingResultBody = new Report
                                     {
                                         ReportParts = new IReportPart[]
                                                       {
                                                           new Report(resultConfig.IsPartActive(MethodProtocolPart.DisplayWeight))
                                                           {
                                                               // The two children have opposite flags (!IsTared and
                                                               // IsTared), so the display weight prints as exactly
                                                               // one line. An untared item shows the gross weight
                                                               // with an empty label; a tared item shows the net
                                                               // weight under the net label.
                                                               ReportParts = new[]
                                                                             {
                                                                                 new Report(!IsTared)
                                                                                 {
                                                                                     ReportParts = new[]
                                                                                                   {
                                                                                                       new
                                                                                                           ReportLineAlignedWeight(
                                                                                                           Outline.Body1,
                                                                                                           String
                                                                                                               .Empty,
                                                                                                           FirstResult
                                                                                                               .GrossWeight)
                                                                                                   }
                                                                                 },
                                                                                 new Report(IsTared)
                                                                                 {
                                                                                     ReportParts = new[]
                                                                                                   {
                                                                                                       new
                                                                                                           ReportLineAlignedWeight(
                                                                                                           Outline.Body1,
                                                                                                           "{StripPrintoutWeighingResultNetWeight_FixedText_LFT}",
                                                                                                           FirstResult.NetWeight)
                                                                                                   }
                                                                                 }
                                                                             }
                                                           },
                                                           new Report(resultConfig.IsPartActive(MethodProtocolPart.NetExcludingPackaging) && isTareVisible)
                                                           {
                                                               ReportParts = new[]
                                                                             {
                                                                                 new ReportLineAlignedWeight(Outline.Body1, "{StripPrintoutTaskItemNetExcludingPackagingTare}", netExcludingPackagingTare)
                                                                             }
                                                           },
                                                           new Report(resultConfig.IsPartActive(MethodProtocolPart.DisplayWeighTare) ||
                                                                      (resultConfig.IsPartActive(MethodProtocolPart.DisplayWeight) &&
                                                                       IsPreTared &&
                                                                       _loadcellSettings.IsLegalForTrade))
                                                           {
                                                               // Printed when DisplayWeighTare is on, and also when
                                                               // it is off but DisplayWeight is on, the item was
                                                               // pre-tared and the loadcell is legal for trade.
                                                               // Example: DisplayWeighTare off, DisplayWeight on,
                                                               // pre-tared, legal-for-trade gives a tare line; the
                                                               // same case on a non-legal-for-trade loadcell gives
                                                               // none.
                                                               ReportParts = new IReportPart[]
                                                                             {
                                                                                 new ReportLineAlignedWeight(Outline.Body1, FirstResult.TareLabel, FirstResult.TareWeight)
                                                                             }
                                                           },
                                                           new Report(resultConfig.IsPartActive(MethodProtocolPart.DisplayWeighGross))
                                                           {
                                                               ReportParts = new[]
                                                                             {
                                                                                 new ReportLineAlignedWeight(Outline.Body1, "{StripPrintoutTaskGrossWeight_FixedText_LFT}", FirstResult.GrossWeight)
                                                                             }
                                                           },
                                                           new Report(
                                                               resultConfig.IsPartActive(
                                                                                                 MethodProtocolPart
                                                                                                 .InfoWeight) &&
                                                               FirstResult.IsInfoWeightAvailable)
                                                           {
                                                               ReportParts = new IReportPart[]
                                                                             {
                                                                                 new ReportLineAlignedWeight(Outline.Body1, "{StripPrintoutTaskInfoWeight}",
                                                                                                      FirstResult.InfoWeight)
                                                                             }
                                                           },
                                                           new Report(_alibiMemoryService != null && _alibiMemoryService.IsEnabled)
                                                            {
                                                                ReportParts = new IReportPart[]
                                                                              {
                                                                                  new ReportLine(Outline.Body1, "{StripPrintoutTaskResultAlibiId}", FirstResult.AlibiId)
                                                                              }
                                                            }
                                                       }
                                     };

            // The finalized form, not the raw weighingResultBody, is what goes into the returned
            // tree.
            var weighingResultBodyFinalized = Report.FinalizeBodyWithSeparatingLine(weighingResultBody);
            // The tolerance-state line needs a target weight and at least one tolerance bound.
            // Example: target set with only an upper tolerance prints it; target set with no
            // tolerances hides it even when ToleranceState is enabled.
            var weighingResultItemBody = new Report
                                         {
                                             ReportParts = new[]
                                                           {
                                                               new Report(itemConfig.IsPartActive(MethodProtocolPartItem.GwpApprovedMode))
                                                               {
                                                                   ReportParts = new[]
                                                                                 {
                                                                                     new ReportLine(Outline.Body1, "{StripPrintoutTaskItemGwpApprovedState}", FirstResult.GwpApproved)
                                                                                 }
                                                               },
                                                               new Report(resultConfig.IsPartActive(MethodProtocolPart.StabilityIndicator))
                                                               {
                                                                   ReportParts = new[]
                                                                                 {
                                                                                     new ReportLine(Outline.Body1, "{StripPrintoutTaskResultStability}", FirstResult.Stability)
                                                                                 }
                                                               },
                                                               new Report(itemConfig.IsPartActive(MethodProtocolPartItem.StaticDetectionState))
                                                               {
                                                                   ReportParts = new[]
                                                                                 {
                                                                                     new ReportLine(Outline.Body1, "{StripPrintoutTaskItemStaticDetectionState}", FirstResult.StaticDetectionState)
                                                                                 }
                                                               },
                                                               new Report(itemConfig.IsPartActive(MethodProtocolPartItem.LevelingState))
                                                               {
                                                                   ReportParts = new[]
                                                                                 {
                                                                                     new ReportLine(Outline.Body1, "{StripPrintoutTaskItemLevelingState}", FirstResult.LevelingState)
                                                                                 }
                                                               },
                                                               new Report(itemConfig.IsPartActive(MethodProtocolPartItem.MinWeighState))
                                                               {
                                                                   ReportParts = new[]
                                                                                 {
                                                                                     new ReportLine(Outline.Body1, "{StripPrintoutTaskItemMinWeighState}", FirstResult.MinWeigh)
                                                                                 }
                                                               },
                                                               new Report(itemConfig.IsPartActive(MethodProtocolPartItem.ToleranceState) && IsTargetWeightSet && (IsLowerToleranceSet || IsUpperToleranceSet))
                                                               {
                                                                   ReportParts = new[]
                                                                                 {
                                                                                     new ReportLine(Outline.Body1, "{StripPrintoutTaskItemToleranceState}", SqcToleranceState)
                                                                                 }
                                                               }

                                                           }
                                         };

            // Timestamp first, then weighing results, then item state; reordering this array
            // reorders the printout.
            var body = new Report
                       {
                           ReportParts = new IReportPart[]
                                         {
                                             timeStampReport,
                                             weighingResultBodyFinalized,
                                             weighingResultItemBody
                                         }
                       };

            return body;
        }

        /// <summary>
        /// Always the marginal placeholder, independent of the item's actual tolerance outcome.
        /// </summary>
        protected override string ItemSpecificQuickState { get { return "{StripPrintoutTaskItemQuickStateMarginal}"; } }

        /// <summary>
        /// Picks the tolerance-state placeholder shown on the tolerance line.
        /// </summary>
        private string SqcToleranceState
        {
            get
            {
                // Marginal is tested first, so it wins over InTolerance. A marginal item prints as
                // marginal even if InTolerance is true.
                if (SqcWeighingItem.SqcToleranceState == Sqc.SqcToleranceState.Marginal)
                {
                    return "{StripPrintoutTaskItemToleranceStateMarginal}";
                }
                // A non-null InTolerance maps true to the in-tolerance text and false to the
                // out-of-tolerance text.
                if (Item.InTolerance != null)
                {
                    return Item.InTolerance.Value ? "{StripPrintoutTaskItemToleranceStateInTolerance}" : "{StripPrintoutTaskItemToleranceStateOutOfTolerance}";
                }
                // Neither marginal nor a known InTolerance value: the not-available placeholder is
                // printed.
                return ValueNotAvailable;
            }
        }

        /// <summary>
        /// The as-cast yields null for an item that is not an ISqcWeighingItem, so callers reading
        /// its members depend on the item passed to the constructor.
        /// </summary>
        private ISqcWeighingItem SqcWeighingItem { get { return Item as ISqcWeighingItem; } }
    }
}
