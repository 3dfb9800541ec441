/*
 * Builds the item-specific body of a piece-counting printout as a tree of Report nodes. Each node
 * carries its own active flag, computed when the tree is built from the item-section or
 * result-section protocol configuration. Lines show the item's reference values and its first
 * result's data, with optional target and tolerance lines at the end. Loadcell settings and an
 * optional alibi memory service are fetched from the service locator once in the constructor and
 * read later when the body is built. The task adapter creates one instance per listed item.
 */
using System.Collections.Generic;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Printing.Task;
using PRIRONOR.DaVinci.BusinessLogic.Printing.ReportEngine;
using PRIRONOR.DaVinci.BusinessLogic.ReportConfiguration;
using PRIRONOR.DaVinci.BusinessLogic.Weighing;
using PRIRONOR.DaVinci.Devices.Loadcell;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.DaVinci.Base.Ioc;
using PRIRONOR.DaVinci.BusinessLogic.AlibiMemory;

namespace PRIRONOR.DaVinci.BusinessLogic.Methods.PieceCounting.Report
{
    using Report = PRIRONOR.DaVinci.BusinessLogic.Printing.ReportEngine.Report;

    /// <summary>
    /// Per-item report adapter for piece counting; the base class supplies FirstResult, the target
    /// and tolerance flags and values, and the configuration lookup used here.
    /// </summary>
    public class PieceCountingItemReportDataAdapter : WeighingResultItemReportDataAdapter
    {
        /// <summary>
        /// Stays null when the locator has no alibi service registered; the body checks for null
        /// before reading IsEnabled.
        /// </summary>
        private readonly IAlibiMemoryService _alibiMemoryService;
        /// <summary>
        /// Handed to FirstResult.GetWeightReportParts when the weight lines are built.
        /// </summary>
        private readonly ILoadcellSettings _loadcellSettings;

        /// <summary>
        /// Takes the piece-counting item type, which GetItemSpecificBody casts Item back to in
        /// order to read the reference average weight and reference piece count.
        /// </summary>
        public PieceCountingItemReportDataAdapter(IPieceCountingItem item)
            : base(item)
        {
            // Resolved with GetInstance, so the adapter expects a registration; the alibi service
            // below is resolved with TryGetInstance instead and may be absent.
            _loadcellSettings = ServiceLocator.Default.GetInstance<ILoadcellSettings>();
            // TryGetInstance leaves the field null on failure, so an alibi ID line can only appear
            // when a service exists and reports IsEnabled.
            ServiceLocator.Default.TryGetInstance(out _alibiMemoryService);
        }

        /// <summary>
        /// Returns an always-active root whose children print in array order; a child is skipped at
        /// render time when its own flag is false.
        /// </summary>
        public override IReportPart GetItemSpecificBody(IEnumerable<IProtocolSectionConfiguration<MethodProtocolSection>> configurations)
        {
            // Item-section parts decide the reference, GWP, static detection, leveling, min-weigh,
            // tolerance-state and target/tolerance lines.
            var itemConfiguration = GetConfiguration<MethodProtocolPartItem>(configurations, MethodProtocolSection.Item);
            // Result-section parts decide the timestamp and stability lines, and are passed on to
            // GetWeightReportParts.
            var resultConfiguration = GetConfiguration<MethodProtocolPart>(configurations, MethodProtocolSection.Result);

            // Relies on Item being the piece-counting item given to the constructor; the cast
            // fails for any other item type.
            var item = (IPieceCountingItem)Item;
            // The average weight is formatted with the base class's ValueNotDefined passed to
            // Format.
            var averageWeightForOnePiece = item.AverageWeightForOnePiece.Format(ValueNotDefined);
            // The reference piece count becomes a plain string because ReportLine takes string
            // values.
            var numberOfPiecesRef = StringHelper.Format("{0}", item.ReferenceNumberOfPieces);

            // Most flags come from configuration, but the alibi line depends only on the service
            // state, and the tolerance lines also depend on which target and tolerance values are
            // set.
            return new Report
                       {
                           ReportParts = new IReportPart[]
                               {
                                   new Report(itemConfiguration.IsPartActive(MethodProtocolPartItem.ReferenceAverageWeightForOnePiece))
                                       {
                                           // The object initializer runs after the constructor. It
                                           // replaces the empty list that Report(bool) builds from
                                           // its empty params array.
                                           ReportParts = new[]
                                                             {
                                                                 new ReportLine(Outline.Body1,
                                                                                "{StripPrintoutWeighingItemReferenceAverageWeightForOnePiece}",
                                                                                averageWeightForOnePiece),
                                                             },
                                       },
                                   new Report(itemConfiguration.IsPartActive(MethodProtocolPartItem.ReferenceNumberOfPieces))
                                       {
                                           ReportParts = new[]
                                                             {
                                                                 new ReportLine(Outline.Body1,
                                                                                "{StripPrintoutWeighingItemReferenceNumberOfPieces}",
                                                                                numberOfPiecesRef),
                                                             },
                                       },
                                   new Report(resultConfiguration.IsPartActive(MethodProtocolPart.ResultCreationTimestamp))
                                        {
                                            ReportParts = new[]
                                                             {
                                                                 new ReportLine(Outline.Body1, FirstResult.ResultTimestamp)
                                                             },
                                        },
                                   FirstResult.GetWeightReportParts(resultConfiguration, _loadcellSettings, IsPreTared),
                                   new Report(_alibiMemoryService != null && _alibiMemoryService.IsEnabled)
                                        {
                                            ReportParts = new[]
                                                              {
                                                                  new ReportLine(Outline.Body1, "{StripPrintoutTaskResultAlibiId}", FirstResult.AlibiId)
                                                              },
                                        },
                                   new Report(itemConfiguration.IsPartActive(MethodProtocolPartItem.GwpApprovedMode))
                                        {
                                            ReportParts = new[]
                                                              {
                                                                  new ReportLine(Outline.Body1, "{StripPrintoutTaskItemGwpApprovedState}", FirstResult.GwpApproved)
                                                              },
                                        },
                                   new Report(resultConfiguration.IsPartActive(MethodProtocolPart.StabilityIndicator))
                                        {
                                            ReportParts = new[]
                                                              {
                                                                  new ReportLine(Outline.Body1, "{StripPrintoutTaskResultStability}", FirstResult.Stability)
                                                              },
                                        },
                                   new Report(itemConfiguration.IsPartActive(MethodProtocolPartItem.StaticDetectionState))
                                        {
                                            ReportParts = new[]
                                                              {
                                                                  new ReportLine(Outline.Body1, "{StripPrintoutTaskItemStaticDetectionState}", FirstResult.StaticDetectionState)
                                                              },
                                        },
                                   new Report(itemConfiguration.IsPartActive(MethodProtocolPartItem.LevelingState))
                                        {
                                            ReportParts = new[]
                                                              {
                                                                  new ReportLine(Outline.Body1, "{StripPrintoutTaskItemLevelingState}", FirstResult.LevelingState)
                                                              },
                                        },
                                   new Report(itemConfiguration.IsPartActive(MethodProtocolPartItem.MinWeighState))
                                        {
                                            ReportParts = new[]
                                                              {
                                                                  new ReportLine(Outline.Body1, "{StripPrintoutTaskItemMinWeighState}", FirstResult.MinWeigh)
                                                              },
                                        },
                                   new Report(itemConfiguration.IsPartActive(MethodProtocolPartItem.ToleranceState) &&
                                              IsTargetWeightSet && (IsLowerToleranceSet || IsUpperToleranceSet))
                                        {
                                            ReportParts = new[]
                                                              {
                                                                  new ReportLine(Outline.Body1, "{StripPrintoutTaskItemToleranceState}", ToleranceState)
                                                              }
                                        },
                                   new Report(itemConfiguration.IsPartActive(MethodProtocolPartItem.TargetTolerances) &&
                                              (IsTargetWeightSet || IsUpperToleranceSet || IsLowerToleranceSet))
                                        {
                                            ReportParts = new[]
                                                              {
                                                                  new Report(IsTargetWeightSet)
                                                                      {
                                                                          // The outer group needs the TargetTolerances part
                                                                          // plus at least one set value, and each inner line
                                                                          // has its own flag. With only an upper tolerance
                                                                          // set, only that line prints. The tolerance-state
                                                                          // line above needs a target and at least one
                                                                          // tolerance. So a target with no tolerances prints
                                                                          // the target line here but no tolerance state.
                                                                          ReportParts = new[]
                                                                                            {
                                                                                                new ReportLineAlignedWeight(Outline.Body1,
                                                                                                                            "{StripPrintoutTaskItemTargetWeight}",
                                                                                                                            TargetWeight),
                                                                                            },
                                                                      },
                                                                  new Report(IsUpperToleranceSet)
                                                                      {
                                                                          ReportParts = new[]
                                                                                            {
                                                                                                new ReportLine(Outline.Body1,
                                                                                                               "{StripPrintoutTaskItemUpperTolerance}",
                                                                                                               UpperTolerance),
                                                                                            },
                                                                      },
                                                                  new Report(IsLowerToleranceSet)
                                                                      {
                                                                          ReportParts = new[]
                                                                                            {
                                                                                                new ReportLine(Outline.Body1,
                                                                                                               "{StripPrintoutTaskItemLowerTolerance}",
                                                                                                               LowerTolerance),
                                                                                            },
                                                                      },
                                                              }
                                        }
                               }
                       };
        }
    }
}
