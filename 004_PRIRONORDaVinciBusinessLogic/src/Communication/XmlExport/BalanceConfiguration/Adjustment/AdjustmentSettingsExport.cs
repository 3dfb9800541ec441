/*
 * Builds the adjustment-settings section of a balance configuration export as a tree of Group and
 * Item objects, which XML serialization turns into nested Group and Item elements. CreateGroup
 * reads every value from the settings adapter and from its protocol-configuration adapter while
 * the tree is built, and each node's label is translated by the Group or Item constructor. Whether
 * a node is kept depends on its active flag. The parent's ActiveGroups or ActiveItems setter drops
 * inactive children and stores null instead of an empty list when nothing is left, so that element
 * is omitted. GetOptionalItem handles protocol parts whose presence depends on the protocol
 * configuration.
 */
using System.Collections.Generic;
using PRIRONOR.DaVinci.Base.Localization;
using PRIRONOR.DaVinci.BusinessLogic.Printing.Adjustment;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.Adjustment;

namespace PRIRONOR.DaVinci.BusinessLogic.Communication.XmlExport.BalanceConfiguration.Adjustment
{
    /// <summary>
    /// Stateless holder for the export mapping. CreateGroup is its only public entry point, and it
    /// can be called any number of times because nothing is cached between calls.
    /// </summary>
    public static class AdjustmentSettingsExport
    {
        /// <summary>
        /// Returns a new tree on each call. The caller must pass a non-null adapter whose
        /// protocol-configuration adapter is also non-null. Every property and configuration lookup
        /// below is evaluated while the initializers run, including those inside groups that are
        /// later dropped as inactive. For example, the printing items still query the protocol
        /// adapter even when the printing group is filtered out.
        /// </summary>
        public static Group CreateGroup(AdjustmentSettingsReportDataAdapter adapter)
        {
            // Cached in a local so that every protocol-part lookup below goes to the same adapter
            // instance, and the property is read only once.
            AdjustmentProtocolConfigurationReportDataAdapter protocolConfigurationAdapter
                = adapter.ProtocolConfigurationReportDataAdapter;
            // The root uses the two-argument constructor, so it keeps the default active value of
            // true. Deciding whether to include the whole section is left to whoever places it in
            // a parent's ActiveGroups. Each child group is fully built, with its own active flag
            // already fixed by its constructor, before the ActiveGroups setter filters this list.
            // Order in the list is the order of the elements in the XML.
            return new Group("AdjustmentSettingsHeader", "{StripPrintoutAdjustmentSettingsReportTitle}")
            {
                ActiveGroups = new List<Group>
                    {
                        new Group("AdjustmentStrategyHeader", "{StripPrintoutAdjustmentSettingsStrategyHeader}")
                        {
                            // The strategy item uses the value-only constructor and is always
                            // kept. The automatic-print item passes IsInternalAdjustment as its
                            // active flag. For a non-internal adjustment, this group therefore
                            // serializes with the strategy item alone. The specification,
                            // error-management and planning groups use the same
                            // IsInternalAdjustment flag, so all of them disappear together when it
                            // is false.
                            ActiveItems = new List<Item>
                            {
                                new Item("AdjustmentStrategy", "{StripPrintoutAdjustmentSettingsStrategy}", adapter.AdjustmentType),
                                new Item("AdjustmentAutomaticPrint", "{StripPrintoutAdjustmentSettingsAutomaticPrint}", adapter.AutomaticPrint, adapter.IsInternalAdjustment)
                            }
                        },
                        new Group("AdjustmentSpecificationHeader", "{StripPrintoutAdjustmentSettingsSpecificationHeader}", adapter.IsInternalAdjustment)
                        {
                            ActiveItems = new List<Item>
                            {
                                new Item("AdjustmentAsFoundTest", "{StripPrintoutAdjustmentSettingsAsFoundTest}", adapter.AsFoundActive),
                                new Item("AdjustmentAsLeftTest", "{StripPrintoutAdjustmentSettingsAsLeftTest}", adapter.AsLeftActive)
                            },
                            ActiveGroups = new List<Group>
                            {
                                new Group("AdjustmentLimitsHeader", "{StripPrintoutAdjustmentSettingsLimitsHeader}", adapter.IsLimitSectionAvailable)
                                {
                                    // Nested inside the specification group, so these limit items
                                    // only appear when both that parent group and this limits
                                    // group survive filtering. If the specification group is
                                    // inactive, its parent's ActiveGroups setter drops the whole
                                    // subtree, including this group. That happens even though this
                                    // group's own flag was evaluated.
                                    ActiveItems = new List<Item>
                                    {
                                        new Item("AdjustmentWarningLimit", "{StripPrintoutAdjustmentSettingsLimitsWarning}", adapter.WarnLimit),
                                        new Item("AdjustmentControlLimit", "{StripPrintoutAdjustmentSettingsLimitsControl}", adapter.ErrorLimit)
                                    }
                                }
                            }
                        },
                        new Group("AdjustmentErrorManagementHeader", "{StripPrintoutAdjustmentSettingsErrorManagementHeader}", adapter.IsInternalAdjustment)
                        {
                            ActiveItems = new List<Item>
                            {
                                new Item("AdjustmentBlockBalance", "{StripPrintoutAdjustmentSettingsBalanceBlocking}", adapter.BlockOnError)
                            }
                        },
                        new Group("AdjustmentPlanningHeader", "{StripPrintoutAdjustmentSettingsPlanningHeader}", adapter.IsInternalAdjustment)
                        {
                            ActiveItems = new List<Item>
                            {
                                new Item("AdjustmentStartOnLeveling", "{StripPrintoutAdjustmentSettingsStartOnLeveling}", adapter.StartAfterLeveling),
                                new Item("AdjustmentStartWithTemperatureChange", "{StripPrintoutAdjustmentSettingsStartWithTemperatureChange}", adapter.StartAfterTemperatureChange)
                            },
                            ActiveGroups = new List<Group>
                            {
                                new Group("AdjustmentScheduleHeader", "{StripPrintoutAdjustmentSettingsSchedule}", adapter.ScheduleTimesInfo)
                                {
                                    // Each start-time item is labelled with the same resource key
                                    // passed to Translate together with its ordinal 1, 2 or 3.
                                    // Each item is kept only when its matching HasStartTime flag
                                    // is true. If all three flags are false, ActiveItems stores
                                    // null, and the schedule group is written without Item
                                    // children. It is not removed, because only the parent's
                                    // ActiveGroups setter decides whether a group stays, using the
                                    // group's own flag.
                                    ActiveItems = new List<Item>
                                    {
                                        new Item("AdjustmentStartTime1", LocalizationHelper.Translate("{StripPrintoutAdjustmentSettingsStartTime}", 1), adapter.StartTime1, adapter.HasStartTime1),
                                        new Item("AdjustmentStartTime2", LocalizationHelper.Translate("{StripPrintoutAdjustmentSettingsStartTime}", 2), adapter.StartTime2, adapter.HasStartTime2),
                                        new Item("AdjustmentStartTime3", LocalizationHelper.Translate("{StripPrintoutAdjustmentSettingsStartTime}", 3), adapter.StartTime3, adapter.HasStartTime3)
                                    }
                                },
                                new Group("AdjustmentPreferredDaysHeader", "{StripPrintoutAdjustmentSettingsPreferredWeekdays}")
                                {
                                    ActiveItems = new List<Item>
                                    {
                                        new Item("AdjustmentScheduleDayMonday", "{GlobalSchedulingWeekdaysMonday}", adapter.IsMondayPreferred),
                                        new Item("AdjustmentScheduleDayTuesday", "{GlobalSchedulingWeekdaysTuesday}", adapter.IsTuesdayPreferred),
                                        new Item("AdjustmentScheduleDayWednesday", "{GlobalSchedulingWeekdaysWednesday}", adapter.IsWednesdayPreferred),
                                        new Item("AdjustmentScheduleDayThursday", "{GlobalSchedulingWeekdaysThursday}", adapter.IsThursdayPreferred),
                                        new Item("AdjustmentScheduleDayFriday", "{GlobalSchedulingWeekdaysFriday}", adapter.IsFridayPreferred),
                                        new Item("AdjustmentScheduleDaySaturday", "{GlobalSchedulingWeekdaysSaturday}", adapter.IsSaturdayPreferred),
                                        new Item("AdjustmentScheduleDaySunday", "{GlobalSchedulingWeekdaysSunday}", adapter.IsSundayPreferred)
                                    }
                                }
                            }
                        },
                        new Group("AdjustmentPrintingHeader", "{StripPrintoutAdjustmentPrintingHeader}", adapter.IsProtocolPrintingAvailable)
                        {
                            ActiveGroups = new List<Group>
                            {
                                new Group("AdjustmentPrintingHeaderFooterSectionHeader", "{StripPrintoutAdjustmentProtocolSectionHeaderFooter}")
                                {
                                    // Items in this section use the value-only constructor with
                                    // GetConfiguration, so they are always kept regardless of what
                                    // the configuration says. The one exception is the title text.
                                    // It carries the free text and is kept only when
                                    // IsProtocolPartActive reports the Title part as active. So
                                    // the title's configuration entry is always exported, while
                                    // its text is exported only when the title is switched on. The
                                    // balance, summary, details and results sections below follow
                                    // the same always-kept pattern for items built directly with
                                    // new Item. The weight and limits sections instead build their
                                    // items through GetOptionalItem. Some results entries, the
                                    // as-found and as-left deviation and result parts, also go
                                    // through GetOptionalItem and can drop out individually, while
                                    // the correction entry is always kept.
                                    ActiveItems = new List<Item>
                                    {
                                        new Item("AdjustmentPrintingTitle", "{StripPrintoutAdjustmentProtocolPartTitle}", protocolConfigurationAdapter.GetConfiguration(AdjustmentProtocolPart.Title)),
                                        new Item("AdjustmentPrintingTitleText", "{StripPrintoutAdjustmentProtocolTitleText}", protocolConfigurationAdapter.TitleText, protocolConfigurationAdapter.IsProtocolPartActive(AdjustmentProtocolPart.Title)),
                                        new Item("AdjustmentPrintingHeaderDateTime", "{StripPrintoutAdjustmentProtocolPartHeaderDateTime}", protocolConfigurationAdapter.GetConfiguration(AdjustmentProtocolPart.HeaderDateTime)),
                                        new Item("AdjustmentPrintingCurrentUserId", "{StripPrintoutAdjustmentProtocolPartCurrentUserId}", protocolConfigurationAdapter.GetConfiguration(AdjustmentProtocolPart.CurrentUserId)),
                                        new Item("AdjustmentPrintingSignature", "{StripPrintoutAdjustmentProtocolPartSignature}", protocolConfigurationAdapter.GetConfiguration(AdjustmentProtocolPart.Signature)),
                                        new Item("AdjustmentPrintingSeparatingLines", "{StripPrintoutAdjustmentProtocolPartSeparatingLines}", protocolConfigurationAdapter.GetConfiguration(AdjustmentProtocolPart.SeparatingLines)),
                                        new Item("AdjustmentPrintingGroupTitles", "{StripPrintoutAdjustmentProtocolPartGroupTitles}", protocolConfigurationAdapter.GetConfiguration(AdjustmentProtocolPart.GroupTitles))
                                    }
                                },
                                new Group("AdjustmentPrintingBalanceSectionHeader", "{StripPrintoutAdjustmentProtocolSectionBalance}")
                                {
                                    ActiveItems = new List<Item>
                                    {
                                        new Item("AdjustmentPrintingBalanceType", "{StripPrintoutAdjustmentProtocolPartBalanceType}", protocolConfigurationAdapter.GetConfiguration(AdjustmentProtocolPart.BalanceType)),
                                        new Item("AdjustmentPrintingHeaderBalanceId", "{StripPrintoutAdjustmentProtocolPartBalanceId}", protocolConfigurationAdapter.GetConfiguration(AdjustmentProtocolPart.BalanceId)),
                                        new Item("AdjustmentPrintingBalanceSerialNumber", "{StripPrintoutAdjustmentProtocolPartBalanceSerialNumber}", protocolConfigurationAdapter.GetConfiguration(AdjustmentProtocolPart.BalanceSerialNumber)),
                                        new Item("AdjustmentPrintingSoftwareVersion", "{StripPrintoutAdjustmentProtocolPartSoftwareVersion}", protocolConfigurationAdapter.GetConfiguration(AdjustmentProtocolPart.SoftwareVersion))
                                    }
                                },
                                new Group("AdjustmentPrintingSummarySectionHeader", "{StripPrintoutAdjustmentProtocolSectionAdjustmentSummary}")
                                {
                                    ActiveItems = new List<Item>
                                    {
                                        new Item("AdjustmentPrintingAdjustmentType", "{StripPrintoutAdjustmentProtocolPartAdjustmentType}", protocolConfigurationAdapter.GetConfiguration(AdjustmentProtocolPart.AdjustmentType)),
                                        new Item("AdjustmentPrintingAdjustmentStatus", "{StripPrintoutAdjustmentProtocolPartAdjustmentStatus}", protocolConfigurationAdapter.GetConfiguration(AdjustmentProtocolPart.AdjustmentStatus)),
                                        new Item("AdjustmentPrintingBalanceAdjusted", "{StripPrintoutAdjustmentProtocolPartBalanceAdjusted}", protocolConfigurationAdapter.GetConfiguration(AdjustmentProtocolPart.BalanceAdjusted))
                                    }
                                },
                                new Group("AdjustmentPrintingDetailsSectionHeader", "{StripPrintoutAdjustmentProtocolSectionAdjustmentDetails}")
                                {
                                    ActiveItems = new List<Item>
                                    {
                                        new Item("AdjustmentPrintingAdjustmentTrigger", "{StripPrintoutAdjustmentProtocolPartAdjustmentTrigger}", protocolConfigurationAdapter.GetConfiguration(AdjustmentProtocolPart.AdjustmentTrigger)),
                                        new Item("AdjustmentPrintingCellTemperature", "{StripPrintoutAdjustmentProtocolPartCellTemperature}", protocolConfigurationAdapter.GetConfiguration(AdjustmentProtocolPart.CellTemperature)),
                                        new Item("AdjustmentPrintingLevelState", "{StripPrintoutAdjustmentProtocolPartLevelState}", protocolConfigurationAdapter.GetConfiguration(AdjustmentProtocolPart.LevelState)),
                                        new Item("AdjustmentPrintingTestDateAndTime", "{StripPrintoutAdjustmentProtocolPartTestDateAndTime}", protocolConfigurationAdapter.GetConfiguration(AdjustmentProtocolPart.TestDateAndTime)),
                                        new Item("AdjustmentPrintingAdjustmentExecutorUserId", "{StripPrintoutAdjustmentProtocolPartAdjustmentExecutorUserId}", protocolConfigurationAdapter.GetConfiguration(AdjustmentProtocolPart.AdjustmentExecutorUserId))
                                    }
                                },
                                new Group("AdjustmentPrintingWeightSectionHeader", "{StripPrintoutAdjustmentProtocolSectionAdjustmentWeight}", protocolConfigurationAdapter.IsConfigurationAvailable(AdjustmentProtocolSection.AdjustmentWeight))
                                {
                                    ActiveItems = new List<Item>
                                    {
                                        GetOptionalItem(protocolConfigurationAdapter, "AdjustmentPrintingTestWeightId", "{StripPrintoutAdjustmentProtocolPartTestWeightId}", AdjustmentProtocolPart.TestWeightId),
                                        GetOptionalItem(protocolConfigurationAdapter, "AdjustmentPrintingWeightClass", "{StripPrintoutAdjustmentProtocolPartWeightClass}", AdjustmentProtocolPart.WeightClass),
                                        GetOptionalItem(protocolConfigurationAdapter, "AdjustmentPrintingNominalWeight", "{StripPrintoutAdjustmentProtocolPartNominalWeight}", AdjustmentProtocolPart.NominalWeight),
                                        GetOptionalItem(protocolConfigurationAdapter, "AdjustmentPrintingActualWeight", "{StripPrintoutAdjustmentProtocolPartActualWeight}", AdjustmentProtocolPart.ActualWeight),
                                        GetOptionalItem(protocolConfigurationAdapter, "AdjustmentPrintingWeightSetId", "{StripPrintoutAdjustmentProtocolPartWeightSetId}", AdjustmentProtocolPart.WeightSetId),
                                        GetOptionalItem(protocolConfigurationAdapter, "AdjustmentPrintingCertificateId", "{StripPrintoutAdjustmentProtocolPartCertificateId}", AdjustmentProtocolPart.CertificateId),
                                        GetOptionalItem(protocolConfigurationAdapter, "AdjustmentPrintingCertificateDate", "{StripPrintoutAdjustmentProtocolPartCertificateDate}", AdjustmentProtocolPart.CertificateDate),
                                        GetOptionalItem(protocolConfigurationAdapter, "AdjustmentPrintingNextCalibrationDate", "{StripPrintoutAdjustmentProtocolPartNextCalibrationDate}", AdjustmentProtocolPart.NextCalibrationDate),
                                        GetOptionalItem(protocolConfigurationAdapter, "AdjustmentPrintingWeightType", "{StripPrintoutAdjustmentProtocolPartWeightType}", AdjustmentProtocolPart.WeightType),
                                        GetOptionalItem(protocolConfigurationAdapter, "AdjustmentPrintingCombinedMinimumWeightClass", "{StripPrintoutAdjustmentProtocolPartCombinedMinimumWeightClass}", AdjustmentProtocolPart.CombinedMinimumWeightClass),
                                        GetOptionalItem(protocolConfigurationAdapter, "AdjustmentPrintingCombinedUsedNominalWeights", "{StripPrintoutAdjustmentProtocolPartCombinedUsedNominalWeights}", AdjustmentProtocolPart.CombinedUsedNominalWeights),
                                        GetOptionalItem(protocolConfigurationAdapter, "AdjustmentPrintingCombinedUsedActualWeights", "{StripPrintoutAdjustmentProtocolPartCombinedUsedActualWeights}", AdjustmentProtocolPart.CombinedUsedActualWeights)
                                    }
                                },
                                new Group("AdjustmentPrintingLimitsSectionHeader", "{StripPrintoutAdjustmentProtocolSectionAdjustmentLimits}", protocolConfigurationAdapter.IsConfigurationAvailable(AdjustmentProtocolSection.AdjustmentLimits))
                                {
                                    ActiveItems = new List<Item>
                                    {
                                        GetOptionalItem(protocolConfigurationAdapter, "AdjustmentPrintingWarningLimit", "{StripPrintoutAdjustmentProtocolPartWarningLimit}", AdjustmentProtocolPart.WarningLimit),
                                        GetOptionalItem(protocolConfigurationAdapter, "AdjustmentPrintingControlLimit", "{StripPrintoutAdjustmentProtocolPartControlLimit}", AdjustmentProtocolPart.ControlLimit)
                                    }
                                },
                                new Group("AdjustmentPrintingResultsSectionHeader", "{StripPrintoutAdjustmentProtocolSectionResults}")
                                {
                                    ActiveItems = new List<Item>
                                    {
                                        new Item("AdjustmentPrintingCorrection", "{StripPrintoutAdjustmentProtocolPartCorrection}", protocolConfigurationAdapter.GetConfiguration(AdjustmentProtocolPart.Correction)),
                                        GetOptionalItem(protocolConfigurationAdapter, "AdjustmentPrintingDeviationAsFound", "{StripPrintoutAdjustmentProtocolPartDeviationAsFound}", AdjustmentProtocolPart.DeviationAsFound),
                                        GetOptionalItem(protocolConfigurationAdapter, "AdjustmentPrintingDeviationAsLeft", "{StripPrintoutAdjustmentProtocolPartDeviationAsLeft}", AdjustmentProtocolPart.DeviationAsLeft),
                                        GetOptionalItem(protocolConfigurationAdapter, "AdjustmentPrintingResultAsFound", "{StripPrintoutAdjustmentProtocolPartResultAsFound}", AdjustmentProtocolPart.ResultAsFound),
                                        GetOptionalItem(protocolConfigurationAdapter, "AdjustmentPrintingResultAsLeft", "{StripPrintoutAdjustmentProtocolPartResultAsLeft}", AdjustmentProtocolPart.ResultAsLeft)
                                    }
                                }
                            }
                        }
                    }
            };
        }

        /// <summary>
        /// Builds an item for a protocol part that may not apply to the current configuration. The
        /// item's value is the part's configuration, and its active flag is the part's
        /// availability, so the enclosing ActiveItems setter drops unavailable parts. For example,
        /// if only TestWeightId and NominalWeight report available in the weight section, the
        /// serialized section holds just those two Item elements, in their listed order. If none of
        /// the twelve weight parts is available, that group's Items becomes null.
        /// </summary>
        private static Item GetOptionalItem(AdjustmentProtocolConfigurationReportDataAdapter protocolConfigurationAdapter, string key, string label, AdjustmentProtocolPart protocolPart)
        {
            // Both adapter calls run on every invocation. GetConfiguration is queried even for a
            // part that will be filtered out, so it must tolerate being called for unavailable
            // parts. The value is passed through the constructor that also translates the value
            // string, as well as the label.
            return new Item(key, label, protocolConfigurationAdapter.GetConfiguration(protocolPart), protocolConfigurationAdapter.IsConfigurationAvailable(protocolPart));
        }
    }
}
