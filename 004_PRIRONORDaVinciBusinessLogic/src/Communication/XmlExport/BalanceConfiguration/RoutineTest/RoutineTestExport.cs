/*
 * Converts the routine test configuration into a nested tree of export groups and items, with one
 * subtree per configured test. CreateGroup walks the list adapter and, for each test adapter,
 * builds sub-sections for identity, specification, test weights, error management, planning and
 * protocol printing. GetTestSteps supplies the step groups of the specification section.
 * GetOptionalItem builds protocol items that carry an availability flag. Many items and groups
 * also receive a boolean from the adapter as an extra argument. This ties them to conditions such
 * as planning being configured, a weekly or monthly frequency, or a protocol part being available
 * for the test.
 */
using System.Collections.Generic;
using PRIRONOR.DaVinci.BusinessLogic.Printing.RoutineTest;
using PRIRONOR.DaVinci.BusinessLogic.Printing.TestWeights;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.RoutineTest;

namespace PRIRONOR.DaVinci.BusinessLogic.Communication.XmlExport.BalanceConfiguration.RoutineTest
{
	#region	Classes

	/// <summary>
	/// Stateless: the whole tree is built inside one call to CreateGroup from what the list adapter
	/// exposes.
	/// </summary>
	public static class RoutineTestExport
	{
		#region	Methods

		/// <summary>
		/// Returns a single root group. Its only item reports whether no tests are configured, and
		/// its child groups come from passing each RoutineTestReportDataAdapter of the list through
		/// the lambda. So every configured test contributes one child group, and an empty list
		/// leaves only the no-tests item.
		/// </summary>
		public static Group CreateGroup(RoutineTestListReportDataAdapter routineTestListReportDataAdapter)
		{
			var group = new Group("RoutineTestHeader", "{StripPrintoutTestListHeader}")
			{
				ActiveItems = new List<Item>
				{
					new Item("TestNoTestsAvailable", "{StripPrintoutTestNoTestsAvailable}", routineTestListReportDataAdapter.AreNoTestsConfigured)
				},
				ActiveGroups = Group.CreateList(routineTestListReportDataAdapter.RoutineTestReportDataAdapters, adapter =>
				{
					// Read once per test and captured by the printing section below, which queries
					// it for many protocol parts. The whole printing section is flagged by
					// IsProtocolPrintingAvailable. The tare specification section inside it is
					// flagged by a section-level IsConfigurationAvailable check instead of a
					// part-level one.
					var protocolConfigurationAdapter = adapter.ProtocolConfigurationReportDataAdapter;

					// Each test's group is keyed by its qualified test type, labelled with its
					// title, and given the test name as a third argument. The sections inside it
					// use fixed keys, so they look the same for every test.
					return new Group(adapter.QualifiedTestType, adapter.TestTitle, adapter.Name)
					{
						ActiveGroups = new List<Group>
						{
							new Group("RoutineTestTypeAndName", "{StripPrintoutRoutineTestTypeAndNameHeader}")
							{
								// Identity items carry no condition flag. Conditional items appear
								// further down: the repetition count is flagged by
								// IsRepeatabilityTest and the retry count by IsBlockOnErrorActive.
								// In the test weights section, one item flags that no weight is
								// selected, and Group.CreateList adds one name-and-id group per
								// selected test weight adapter.
								ActiveItems = new List<Item>
								{
									new Item("RoutineTestTestType", "{StripPrintoutRoutineTestTestType}", adapter.TestType),
									new Item("RoutineTestName", "{StripPrintoutRoutineTestName}", adapter.Name),
									new Item("RoutineTestIsEnabled", "{StripPrintoutRoutineTestIsEnabled}", adapter.IsEnabled),
									new Item("RoutineTestShowInstructionBefore", "{StripPrintoutRoutineTestShowInstructionBefore}", adapter.ShowInstructionBefore),
									new Item("RoutineTestShouldPrintToStrip", "{StripPrintoutRoutineTestShouldPrintToStrip}", adapter.ShouldPrintToStrip),
								}
							},
							new Group("RoutineTestSpecification", "{StripPrintoutRoutineTestSpecificationHeader}")
							{
								ActiveItems = new List<Item>
								{
									new Item("RoutineTestResultCalculation", "{StripPrintoutRoutineTestResultCalculation}", adapter.ResultCalculation),
									new Item("RoutineRepetitionCount", "{StripPrintoutRoutineRepetitionCount}", adapter.RepetitionCount, adapter.IsRepeatabilityTest),
								},
								ActiveGroups = GetTestSteps(adapter),
							},
							new Group("RoutineTestWeightsHeader", "{StripPrintoutRoutineTestWeightsHeader}")
							{
								ActiveItems = new List<Item>
								{
									new Item("RoutineTestNoTestWeightSelected", "{StripPrintoutRoutineTestNoTestWeightSelected}", adapter.IsNoTestWeightSelected),
								},
								ActiveGroups = Group.CreateList<TestWeightReportDataAdapter>(adapter.TestWeightReportDataAdapters,
	                                                                                         testWeightAdapters => new Group("RoutineTestTestWeightHeader", "{StripPrintoutRoutineTestTestWeightHeader}")
	                                                                                         {
	                                                                                         	ActiveItems = new List<Item>
	                                                                                         	{
	                                                                                         		new Item("RoutineTestTestWeightName", "{StripPrintoutRoutineTestTestWeightName}", testWeightAdapters.Name),
	                                                                                         		new Item("RoutineTestTestWeightId", "{StripPrintoutRoutineTestTestWeightId}", testWeightAdapters.WeightId),
	                                                                                         	},
	                                                                                         })
							},
							new Group("RoutineTestErrorManagementHeader", "{StripPrintoutRoutineTestErrorManagementHeader}")
							{
								ActiveItems = new List<Item>
								{
									new Item("RoutineTestBlockOnError", "{StripPrintoutRoutineTestBlockOnError}", adapter.BlockOnError),
									new Item("RoutineTestRetryCount", "{StripPrintoutRoutineTestRetryCount}", adapter.RetryCount, adapter.IsBlockOnErrorActive),
								}
							},
							new Group("RoutineTestPlanningHeader", "{StripPrintoutRoutineTestPlanningHeader}")
							{
								ActiveItems = new List<Item>
								{
									new Item("RoutineTestSchedulingFrequency", "{StripPrintoutRoutineTestSchedulingFrequency}", adapter.SchedulingFrequency),
									new Item("RoutineTestStartTime", "{StripPrintoutRoutineTestStartTime}", adapter.StartTime, adapter.HasPlanningInformation),
									new Item("RoutineTestNotificationTime", "{StripPrintoutRoutineTestNotificationTime}", adapter.NotificationTime, adapter.HasPlanningInformation),
									new Item("RoutineTestNotificationInterval", "{StripPrintoutRoutineTestNotificationInterval}", adapter.NotificationInterval, adapter.HasPlanningInformation),
								},
								ActiveGroups = new List<Group>
								{
									new Group("RoutineTestPreferredWeekdays", "{StripPrintoutRoutineTestPreferredWeekdays}", adapter.HasPlanningInformation && adapter.IsFrequencyWeekly)
									{
										// For weekly planning all seven weekday flags are exported
										// as separate items. The enclosing group is flagged by
										// HasPlanningInformation together with IsFrequencyWeekly.
										// Its monthly sibling, flagged by HasPlanningInformation
										// together with IsFrequencyMonthly, instead carries one
										// preferred weekday plus its occurrence, and the
										// occurrence is flagged by IsPreferredWeekdaySet.
										ActiveItems = new List<Item>
										{
											new Item("SchedulingWeekdaysMonday", "{GlobalSchedulingWeekdaysMonday}", adapter.IsMondayPreferred),
											new Item("SchedulingWeekdaysTuesday", "{GlobalSchedulingWeekdaysTuesday}", adapter.IsTuesdayPreferred),
											new Item("SchedulingWeekdaysWednesday", "{GlobalSchedulingWeekdaysWednesday}", adapter.IsWednesdayPreferred),
											new Item("SchedulingWeekdaysThursday", "{GlobalSchedulingWeekdaysThursday}", adapter.IsThursdayPreferred),
											new Item("SchedulingWeekdaysFriday", "{GlobalSchedulingWeekdaysFriday}", adapter.IsFridayPreferred),
											new Item("SchedulingWeekdaysSaturday", "{GlobalSchedulingWeekdaysSaturday}", adapter.IsSaturdayPreferred),
											new Item("SchedulingWeekdaysSunday", "{GlobalSchedulingWeekdaysSunday}", adapter.IsSundayPreferred),
										}
									},
									new Group("RoutineTestPreferredWeekday", "{StripPrintoutRoutineTestPreferredWeekday}", adapter.HasPlanningInformation && adapter.IsFrequencyMonthly)
									{
										ActiveItems = new List<Item>
										{
											new Item("AdjustmentSettingsPreferredWeekday", "{StripPrintoutAdjustmentSettingsPreferredWeekday}", adapter.PreferredWeekday),
											new Item("AdjustmentSettingsWeekdayOccurrence", "{StripPrintoutAdjustmentSettingsWeekdayOccurrence}", adapter.WeekdayOccurrence, adapter.IsPreferredWeekdaySet),
										}
									},
								}
							},
							new Group("RoutineTestPrintingHeader", "{StripPrintoutRoutineTestPrintingHeader}", adapter.IsProtocolPrintingAvailable)
							{
								ActiveGroups = new List<Group>
								{
									new Group("RoutineTestPrintingHeaderFooterSectionHeader", "{StripPrintoutRoutineTestProtocolSectionHeaderFooter}")
									{
										// Each item's value is GetConfiguration for one protocol
										// part. The title text is flagged by
										// IsProtocolPartActive(Title), so it follows whether the
										// title part itself is active. The GetOptionalItem entries
										// in later sections are flagged by
										// IsConfigurationAvailable for their own part.
										ActiveItems = new List<Item>
										{
											new Item("RoutineTestPrintingTitle", "{StripPrintoutRoutineTestProtocolPartTitle}", protocolConfigurationAdapter.GetConfiguration(RoutineTestProtocolPart.Title)),
											new Item("RoutineTestPrintingTitleText", "{StripPrintoutRoutineTestProtocolTitleText}", protocolConfigurationAdapter.TitleText, protocolConfigurationAdapter.IsProtocolPartActive(RoutineTestProtocolPart.Title)),
											new Item("RoutineTestPrintingHeaderDateTime", "{StripPrintoutRoutineTestProtocolPartHeaderDateTime}", protocolConfigurationAdapter.GetConfiguration(RoutineTestProtocolPart.HeaderDateTime)),
											new Item("RoutineTestPrintingCurrentUserId", "{StripPrintoutRoutineTestProtocolPartCurrentUserId}", protocolConfigurationAdapter.GetConfiguration(RoutineTestProtocolPart.CurrentUserId)),
											new Item("RoutineTestPrintingSignature", "{StripPrintoutRoutineTestProtocolPartSignature}", protocolConfigurationAdapter.GetConfiguration(RoutineTestProtocolPart.Signature)),
											new Item("RoutineTestPrintingSeparatingLines", "{StripPrintoutRoutineTestProtocolPartSeparatingLines}", protocolConfigurationAdapter.GetConfiguration(RoutineTestProtocolPart.SeparatingLines)),
											new Item("RoutineTestPrintingGroupTitles", "{StripPrintoutRoutineTestProtocolPartGroupTitles}", protocolConfigurationAdapter.GetConfiguration(RoutineTestProtocolPart.GroupTitles)),
										}
									},
									new Group("RoutineTestPrintingBalanceSectionHeader", "{StripPrintoutRoutineTestProtocolSectionBalance}")
									{
										ActiveItems = new List<Item>
										{
											new Item("RoutineTestPrintingBalanceType", "{StripPrintoutRoutineTestProtocolPartBalanceType}", protocolConfigurationAdapter.GetConfiguration(RoutineTestProtocolPart.BalanceType)),
											new Item("RoutineTestPrintingHeaderBalanceId", "{StripPrintoutRoutineTestProtocolPartBalanceId}", protocolConfigurationAdapter.GetConfiguration(RoutineTestProtocolPart.BalanceId)),
											new Item("RoutineTestPrintingBalanceSerialNumber", "{StripPrintoutRoutineTestProtocolPartBalanceSerialNumber}", protocolConfigurationAdapter.GetConfiguration(RoutineTestProtocolPart.BalanceSerialNumber)),
											new Item("RoutineTestPrintingSoftwareVersion", "{StripPrintoutRoutineTestProtocolPartSoftwareVersion}", protocolConfigurationAdapter.GetConfiguration(RoutineTestProtocolPart.SoftwareVersion)),
										}
									},
									new Group("RoutineTestPrintingSummarySectionHeader", "{StripPrintoutRoutineTestProtocolSectionTestSummary}")
									{
										ActiveItems = new List<Item>
										{
											new Item("RoutineTestPrintingTestType", "{StripPrintoutRoutineTestProtocolPartTestType}", protocolConfigurationAdapter.GetConfiguration(RoutineTestProtocolPart.TestType)),
											new Item("RoutineTestPrintingTestName", "{StripPrintoutRoutineTestProtocolPartTestName}", protocolConfigurationAdapter.GetConfiguration(RoutineTestProtocolPart.TestName)),
											new Item("RoutineTestPrintingTestResult", "{StripPrintoutRoutineTestProtocolPartTestResult}", protocolConfigurationAdapter.GetConfiguration(RoutineTestProtocolPart.TestResult)),
											GetOptionalItem(protocolConfigurationAdapter, "RoutineTestPrintingStandardDeviation", "{StripPrintoutRoutineTestProtocolPartStandardDeviation}", RoutineTestProtocolPart.StandardDeviation),
										}
									},
									new Group("RoutineTestPrintingDetailsSectionHeader", "{StripPrintoutRoutineTestProtocolSectionTestDetails}")
									{
										ActiveItems = new List<Item>
										{
											new Item("RoutineTestPrintingTestTrigger", "{StripPrintoutRoutineTestProtocolPartTestTrigger}", protocolConfigurationAdapter.GetConfiguration(RoutineTestProtocolPart.TestTrigger)),
											new Item("RoutineTestPrintingLevelingAtStart", "{StripPrintoutRoutineTestProtocolPartLevelingAtStart}", protocolConfigurationAdapter.GetConfiguration(RoutineTestProtocolPart.LevelingAtStart)),
											new Item("RoutineTestPrintingTemperature", "{StripPrintoutRoutineTestProtocolPartTemperature}", protocolConfigurationAdapter.GetConfiguration(RoutineTestProtocolPart.Temperature)),
											GetOptionalItem(protocolConfigurationAdapter, "RoutineTestPrintingPreparationInstructions", "{StripPrintoutRoutineTestProtocolPartPreparationInstructions}", RoutineTestProtocolPart.PreparationInstructions),
											new Item("RoutineTestPrintingTestStartDateTime", "{StripPrintoutRoutineTestProtocolPartTestStartDateTime}", protocolConfigurationAdapter.GetConfiguration(RoutineTestProtocolPart.TestStartDateTime)),
											new Item("RoutineTestPrintingTestEndDateTime", "{StripPrintoutRoutineTestProtocolPartTestEndDateTime}", protocolConfigurationAdapter.GetConfiguration(RoutineTestProtocolPart.TestEndDateTime)),
											new Item("RoutineTestPrintingTestExecutorUserId", "{StripPrintoutRoutineTestProtocolPartTestExecutorUserId}", protocolConfigurationAdapter.GetConfiguration(RoutineTestProtocolPart.TestExecutorUserId)),
										}
									},
									new Group("RoutineTestPrintingTareSpecificationSectionHeader", "{StripPrintoutRoutineTestProtocolSectionTareSpecification}", protocolConfigurationAdapter.IsConfigurationAvailable(RoutineTestProtocolSection.TareSpecification))
									{
										ActiveItems = new List<Item>
										{
											new Item("RoutineTestPrintingTareName", "{StripPrintoutRoutineTestProtocolPartTareName}", protocolConfigurationAdapter.GetConfiguration(RoutineTestProtocolPart.TareName)),
											new Item("RoutineTestPrintingMinTareWeight", "{StripPrintoutRoutineTestProtocolPartMinTareWeight}", protocolConfigurationAdapter.GetConfiguration(RoutineTestProtocolPart.MinTareWeight)),
										}
									},
									new Group("RoutineTestPrintingWeightSectionHeader", "{StripPrintoutRoutineTestProtocolSectionTestWeight}")
									{
										ActiveItems = new List<Item>
										{
											GetOptionalItem(protocolConfigurationAdapter, "RoutineTestPrintingTestWeightId", "{StripPrintoutRoutineTestProtocolPartTestWeightId}", RoutineTestProtocolPart.TestWeightId),
											GetOptionalItem(protocolConfigurationAdapter, "RoutineTestPrintingWeightClass", "{StripPrintoutRoutineTestProtocolPartWeightClass}", RoutineTestProtocolPart.WeightClass),
											new Item("RoutineTestPrintingNominalWeight", "{StripPrintoutRoutineTestProtocolPartNominalWeight}", protocolConfigurationAdapter.GetConfiguration(RoutineTestProtocolPart.NominalWeight)),
											GetOptionalItem(protocolConfigurationAdapter, "RoutineTestPrintingDosingHeadType", "{StripPrintoutRoutineTestProtocolPartDosingHeadType}", RoutineTestProtocolPart.DosingHeadType),
											GetOptionalItem(protocolConfigurationAdapter, "RoutineTestPrintingDosingHeadId", "{StripPrintoutRoutineTestProtocolPartDosingHeadId}", RoutineTestProtocolPart.DosingHeadId),
											GetOptionalItem(protocolConfigurationAdapter, "RoutineTestPrintingActualWeight", "{StripPrintoutRoutineTestProtocolPartActualWeight}", RoutineTestProtocolPart.ActualWeight),
											GetOptionalItem(protocolConfigurationAdapter, "RoutineTestPrintingWeightSetId", "{StripPrintoutRoutineTestProtocolPartWeightSetId}", RoutineTestProtocolPart.WeightSetId),
											GetOptionalItem(protocolConfigurationAdapter, "RoutineTestPrintingCertificateId", "{StripPrintoutRoutineTestProtocolPartCertificateId}", RoutineTestProtocolPart.CertificateId),
											GetOptionalItem(protocolConfigurationAdapter, "RoutineTestPrintingCertificateDate", "{StripPrintoutRoutineTestProtocolPartCertificateDate}", RoutineTestProtocolPart.CertificateDate),
											GetOptionalItem(protocolConfigurationAdapter, "RoutineTestPrintingNextCalibrationDate", "{StripPrintoutRoutineTestProtocolPartNextCalibrationDate}", RoutineTestProtocolPart.NextCalibrationDate),
											GetOptionalItem(protocolConfigurationAdapter, "RoutineTestPrintingWeightType", "{StripPrintoutRoutineTestProtocolPartWeightType}", RoutineTestProtocolPart.WeightType),
											GetOptionalItem(protocolConfigurationAdapter, "RoutineTestPrintingCombinedMinimumWeightClass", "{StripPrintoutRoutineTestProtocolPartCombinedMinimumWeightClass}", RoutineTestProtocolPart.CombinedMinimumWeightClass),
											GetOptionalItem(protocolConfigurationAdapter, "RoutineTestPrintingCombinedUsedNominalWeights", "{StripPrintoutRoutineTestProtocolPartCombinedUsedNominalWeights}", RoutineTestProtocolPart.CombinedUsedNominalWeights),
											GetOptionalItem(protocolConfigurationAdapter, "RoutineTestPrintingCombinedUsedActualWeights", "{StripPrintoutRoutineTestProtocolPartCombinedUsedActualWeights}", RoutineTestProtocolPart.CombinedUsedActualWeights),
										}
									},
									new Group("RoutineTestPrintingLimitsSectionHeader", "{StripPrintoutRoutineTestProtocolSectionTestLimits}")
									{
										ActiveItems = new List<Item>
										{
											GetOptionalItem(protocolConfigurationAdapter, "RoutineTestPrintingWarningLimit", "{StripPrintoutRoutineTestProtocolPartWarningLimit}", RoutineTestProtocolPart.WarningLimit),
											GetOptionalItem(protocolConfigurationAdapter, "RoutineTestPrintingControlLimit", "{StripPrintoutRoutineTestProtocolPartControlLimit}", RoutineTestProtocolPart.ControlLimit),
										}
									},
									new Group("RoutineTestPrintingResultsSectionHeader", "{StripPrintoutRoutineTestProtocolSectionResults}")
									{
										ActiveItems = new List<Item>
										{
											new Item("RoutineTestPrintingWeight", "{StripPrintoutRoutineTestProtocolPartWeight}", protocolConfigurationAdapter.GetConfiguration(RoutineTestProtocolPart.Weight)),
											GetOptionalItem(protocolConfigurationAdapter, "RoutineTestPrintingDeviation", "{StripPrintoutRoutineTestProtocolPartDeviation}", RoutineTestProtocolPart.Deviation),
											new Item("RoutineTestPrintingState", "{StripPrintoutRoutineTestProtocolPartState}", protocolConfigurationAdapter.GetConfiguration(RoutineTestProtocolPart.State)),
											new Item("RoutineTestPrintingLevelState", "{StripPrintoutRoutineTestProtocolPartLevelState}", protocolConfigurationAdapter.GetConfiguration(RoutineTestProtocolPart.LevelState)),
											new Item("RoutineTestPrintingZeroTare", "{StripPrintoutRoutineTestProtocolPartZeroTare}", protocolConfigurationAdapter.GetConfiguration(RoutineTestProtocolPart.ZeroTare)),
											GetOptionalItem(protocolConfigurationAdapter, "RoutineTestPrintingCenterDeviation", "{StripPrintoutRoutineTestProtocolPartCenterDeviation}", RoutineTestProtocolPart.CenterDeviation),
										}
									},
								}
							},
						}
					};
				}),
			};

			// C# evaluates every argument when each Item or Group is constructed. So adapter
			// values and protocol queries are read at that moment, not when the returned tree is
			// later consumed.
			return group;
		}

		/// <summary>
		/// Builds the step groups for the specification section. Tare steps are added first and
		/// weight steps second, so the returned list holds all tare step groups before any weight
		/// step group.
		/// </summary>
		private static List<Group> GetTestSteps(RoutineTestReportDataAdapter adapter)
		{
			// Starts empty. A test with neither kind of step therefore gives the specification
			// section no step groups, only its calculation and repetition items.
			var items = new List<Group>();

			// Tare step groups all share one fixed key and label and differ only in their name and
			// weight values.
			items.AddRange(Group.CreateList(adapter.TareTestStepReportDataAdapters, tareStepAdapter => new Group("RoutineTestTareTestStepHeader", "{StripPrintoutRoutineTestTareTestStepHeader}")
			{
				ActiveItems = new List<Item>
				{
					new Item("RoutineTestTareTestStepName", "{StripPrintoutRoutineTestTareTestStepName}", tareStepAdapter.TareName),
					new Item("RoutineTestTareTestStepWeight", "{StripPrintoutRoutineTestTareTestStepWeight}", tareStepAdapter.TareWeight)
				}
			}));

			// Weight step groups take their label from the step adapter's TestStepHeader instead
			// of a fixed braced label, so each step carries its own heading. Their warning and
			// error tolerances are exported under the WarningLimit and ErrorLimit keys.
			items.AddRange(Group.CreateList(adapter.WeightTestStepReportDataAdapters, weightStepAdapter => new Group("RoutineTestWeightTestStepHeader", weightStepAdapter.TestStepHeader)
			{
				ActiveItems = new List<Item>
				{
					new Item("RoutineTestTestWeightNominalWeight", "{StripPrintoutRoutineTestTestWeightNominalWeight}", weightStepAdapter.NominalWeight),
					new Item("RoutineTestTestWeightWeightClass", "{StripPrintoutRoutineTestTestWeightWeightClass}", weightStepAdapter.WeightClass),
					new Item("RoutineTestTestWeightWarningLimit", "{StripPrintoutRoutineTestTestWeightWarningLimit}", weightStepAdapter.WarningTolerance),
					new Item("RoutineTestTestWeightErrorLimit", "{StripPrintoutRoutineTestTestWeightErrorLimit}", weightStepAdapter.ErrorTolerance)
				}
			}));

			// The combined list becomes the ActiveGroups of the specification section, after its
			// two fixed items.
			return items;
		}

		/// <summary>
		/// Builds items for protocol parts that may not exist for every test. The value is
		/// GetConfiguration(part) and the flag is IsConfigurationAvailable(part), both queried with
		/// the same part so the two stay in step. For example, StandardDeviation yields an item
		/// keyed RoutineTestPrintingStandardDeviation, flagged by whether that part is available
		/// for this test.
		/// </summary>
		private static Item GetOptionalItem(RoutineTestProtocolConfigurationReportDataAdapter protocolConfigurationAdapter, string key, string label, RoutineTestProtocolPart protocolPart)
		{
			// GetConfiguration is called even when the part is not available, so it has to return
			// a value for such parts rather than fail. Otherwise the whole routine test export
			// would fail.
			return new Item(key, label, protocolConfigurationAdapter.GetConfiguration(protocolPart), protocolConfigurationAdapter.IsConfigurationAvailable(protocolPart));
		}
		#endregion
	}

	#endregion
}
