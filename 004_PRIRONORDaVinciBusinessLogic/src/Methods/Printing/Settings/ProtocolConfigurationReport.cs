/*
 * Builds a printable listing of which protocol fields a method is set to print and the configured
 * value of each one, as a tree of report parts grouped into headed sections. GetReportBody is the
 * only public entry point. It lays out every section in a fixed order and hands each row to a
 * private helper, which reads the value from the adapter it is given, plus the availability for
 * optional rows. Rows come in three families keyed by the enum type of the protocol part (general,
 * task and item). Each helper has one overload per enum type, so the compiler picks the matching
 * adapter overload. The class is static and has no fields, so every call builds a fresh tree and
 * all state lives in the adapter.
 */
namespace PRIRONOR.DaVinci.BusinessLogic.Methods.Printing.Settings
{
    using System.Collections.Generic;
    using System.Linq;

    using PRIRONOR.DaVinci.BusinessLogic.Printing.ReportEngine;
    using PRIRONOR.DaVinci.BusinessLogic.Methods;
    using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals;

    /// <summary>
    /// Stateless holder of the report layout. The private helpers are reachable only through
    /// GetReportBody, so changing the printed layout means editing the section list there.
    /// </summary>
    public static class ProtocolConfigurationReport
    {

        /// <summary>
        /// Returns either an empty report or the full settings listing, depending on the flag. The
        /// adapter is used only in the second case, so a null adapter causes no error when the flag
        /// is false but fails at the first row lookup when it is true. Rows built with GetLine are
        /// always present in the tree. Rows from GetLineIfAvailable and titles from
        /// GetTitleIfAvailable are instead wrapped in a nested Report that carries the adapter's
        /// availability answer. The array order below is the output order, so reordering entries
        /// reorders the printout.
        /// </summary>
        public static IReportPart GetReportBody(ProtocolConfigurationReportDataAdapter adapter,
                                                bool isProtocolPrintingAvailable)
        {
            // This early return runs before any adapter call, so configuration values are read
            // only when protocol printing is available.
            if (!isProtocolPrintingAvailable)
            {
                // The variable is typed IReport but returned as IReportPart, which compiles only
                // because IReport converts implicitly to IReportPart. The literal false sits in
                // the same first constructor argument that the conditional helpers fill from the
                // adapter.
                IReport emptyReport = new Report(false, new IReportPart[]
                    {
                    })
                    {
                        // The object initializer runs after the constructor, so whatever the
                        // constructor did with its own empty array, ReportParts ends up as an
                        // empty array here rather than null, and callers walking the parts see
                        // zero entries.
                        ReportParts = new IReportPart[]
                        {
                        }
                    };
                // Callers get a part with no children, and nothing else in the method runs on this
                // path.
                return emptyReport;
            }

            // The full listing is one Header2 line followed by ten sections in a fixed order.
            // Header/Footer, Balance, Quality, Task, Item and Result get their titles through
            // GetTitle, so they always appear. Task statistics, both dosing-head steps and the
            // second result measurement get theirs through GetTitleIfAvailable, which checks every
            // part listed for that section. Some label keys are reused: the GWP, leveling and
            // min-weigh labels serve a task part under Quality and an item part under Item. The
            // molar mass and purity labels serve an item part under Item and a general part under
            // Result.
            return new Report
                       {
                           ReportParts = new[]
                        {
                            GetHeader("{StripPrintoutMethodSettingsPrintExportProtocolConfigurationCategory}"),

                            // Header/Footer
                            GetTitle(
                                "{StripPrintoutMethodSettingsProtocolHeaderFooter}"),
                            GetLine(
                                adapter,
                                "{StripPrintoutMethodSettingsProtocolHeaderInfo}",
                                MethodProtocolPart.Header),
                            GetLine(
                                adapter,
                                "{StripPrintoutMethodSettingsProtocolFooterInfo}",
                                MethodProtocolPart.Footer),

                            // Balance
                            GetTitle(
                                "{StripPrintoutMethodSettingsProtocolBalance}"),
                            GetLine(
                                adapter,
                                "{StripPrintoutMethodSettingsProtocolBalanceTypeInfo}",
                                MethodProtocolPart.BalanceType),
                            GetLine(
                                adapter,
                                "{StripPrintoutMethodSettingsProtocolBalanceIdInfo}",
                                MethodProtocolPart.BalanceId),
                            GetLine(
                                adapter,
                                "{StripPrintoutMethodSettingsProtocolBalanceSnInfo}",
                                MethodProtocolPart.BalanceSerialNumber),
                            GetLine(
                                adapter,
                                "{StripPrintoutMethodSettingsProtocolSoftwareVersionInfo}",
                                MethodProtocolPart.SoftwareVersion),

                            // Quality
                            GetTitle(
                                "{StripPrintoutMethodSettingsProtocolQuality}"),
                            GetLine(
                                adapter,
                                "{StripPrintoutMethodSettingsProtocolToleranceProfilInfo}",
                                MethodProtocolPart.ToleranceProfile),                                
                            GetLineIfAvailable(
                                adapter,
                                "{StripPrintoutMethodSettingsProtocolLiquidDosingToleranceProfileInfo}",
                                MethodProtocolPart.ToleranceProfileLiquid),
                            GetLine(
                                adapter,
                                "{StripPrintoutMethodSettingsProtocolAdjustmentDateAndTimeInfo}",
                                MethodProtocolPart.AdjustmentDateAndTime),
                            GetLine(
                                adapter,
                                "{StripPrintoutMethodSettingsProtocolRoutineTestNameInfo}",
                                MethodProtocolPart.RoutineTestName),
                            GetLine(
                                adapter,
                                "{StripPrintoutMethodSettingsProtocolRoutineTestLastExecutionDateInfo}",
                                MethodProtocolPart.RoutineTestLastExecutionDate),
                            GetLine(
                                adapter,
                                "{StripPrintoutMethodSettingsProtocolRoutineTestResultInfo}",
                                MethodProtocolPart.RoutineTestResult),
                            GetLine(
                                adapter,
                                "{StripPrintoutMethodSettingsProtocolGwpApprovedStateInfo}",
                                MethodProtocolPart.TaskGwpApprovedState),
                            GetLine(
                                adapter,
                                "{StripPrintoutMethodSettingsProtocolLevelingStateInfo}",
                                MethodProtocolPart.TaskLevelingState),
                            GetLine(
                                adapter,
                                "{StripPrintoutMethodSettingsProtocolMinWeighStateInfo}",
                                MethodProtocolPart.TaskMinWeighState),

                            // Task
                            GetTitle(
                                "{StripPrintoutMethodSettingsProtocolTask}"),
                            GetLine(
                                adapter,
                                "{StripPrintoutMethodSettingsProtocolMethodNameInfo}",
                                MethodProtocolPartTask.MethodName),
                            GetLine(
                                adapter,
                                "{StripPrintoutMethodSettingsProtocolMethodCommentInfo}",
                                MethodProtocolPartTask.MethodComment),
                            GetLine(
                                adapter,
                                "{StripPrintoutMethodSettingsProtocolTaskIdentifierInfo}",
                                MethodProtocolPartTask.TaskIdentifiers),
                            GetLineIfAvailable(
                                adapter,
                                "{StripPrintoutMethodSettingsProtocolCustomUnitConfigurationInfo}",
                                MethodProtocolPartTask.CustomUnitConfiguration),
                            GetLineIfAvailable(
                                adapter,
                                "{StripPrintoutMethodSettingsProtocolAutomaticResultCreationInfo}",
                                MethodProtocolPartTask.AutomaticResultCreation),
                            GetLineIfAvailable(
                                adapter,
                                "{StripPrintoutMethodSettingsProtocolFlaskVolumeInfo}",
                                MethodProtocolPartTask.CurrentFlaskVolume),
                            GetLineIfAvailable(
                                adapter,
                                "{StripPrintoutMethodSettingsProtocolReferenceWeightInfo}",
                                MethodProtocolPartTask.CurrentReferenceWeight),
                            GetLineIfAvailable(
                                adapter,
                                "{StripPrintoutMethodSettingsProtocolExpiryDateInfo}",
                                MethodProtocolPartTask.ExpiryDate),
                            GetLineIfAvailable(
                                adapter,
                                "{StripPrintoutMethodSettingsProtocolExpiryDateInfo}",
                                MethodProtocolPartTask.SolutionExpiryDate),
                            GetLineIfAvailable(
                                adapter,
                                "{StripPrintoutMethodSettingsProtocolProductionDateInfo}",
                                MethodProtocolPartTask.ProductionDate),
                            GetLineIfAvailable(
                                adapter,
                                "{StripPrintoutMethodSettingsProtocolProductionDateInfo}",
                                MethodProtocolPartTask.SolutionProductionDate),
                            GetLineIfAvailable(
                                adapter,
                                "{StripPrintoutMethodSettingsProtocolDensityDeterminationTypeInfo}",
                                MethodProtocolPartTask.DensityDeterminationType),
                            GetLineIfAvailable(
                                adapter,
                                "{StripPrintoutMethodSettingsProtocolDensityValueDecimalPlacesInfo}",
                                MethodProtocolPartTask.DensityValueDecimalPlaces),
                            GetLineIfAvailable(
                                adapter,
                                "{StripPrintoutMethodSettingsProtocolAirDensityCompensationInfo}",
                                MethodProtocolPartTask.AirDensityCompensation),
                            GetLineIfAvailable(
                                adapter,
                                "{StripPrintoutMethodSettingsProtocolToleranceChartInfo}",
                                MethodProtocolPartTask.ToleranceChart),

                            GetTitleIfAvailable(adapter, "{StripPrintoutMethodSettingsProtocolTaskStatistics}", new List<MethodProtocolPartTask>
                            {
                                MethodProtocolPartTask.NumberOfItemsUsedForStatistics,
                                MethodProtocolPartTask.Sum,
                                MethodProtocolPartTask.Minimum,
                                MethodProtocolPartTask.Maximum,
                                MethodProtocolPartTask.Average,
                                MethodProtocolPartTask.Range,
                                MethodProtocolPartTask.StandardDeviation,
                                MethodProtocolPartTask.RelativeStandardDeviation,
                                MethodProtocolPartTask.NumberOfItemsBelowLowerTolerance,
                                MethodProtocolPartTask.NumberOfItemsAboveUpperTolerance,
                                MethodProtocolPartTask.AverageDosingTime,
                                MethodProtocolPartTask.CountAboveSecondUpperTolerance,
                                MethodProtocolPartTask.CountBetweenUpperToleranceAndSecondUpperTolerance,
                                MethodProtocolPartTask.CountBetweenLowerToleranceAndUpperTolerance,
                                MethodProtocolPartTask.CountBetweenSecondLowerToleranceAndLowerTolerance,
                                MethodProtocolPartTask.CountBelowSecondLowerTolerance
                            }),
                            GetLineIfAvailable(adapter, "{StripPrintoutMethodSettingsProtocolNumberOfItemsUsedForStatisticsInfo}", MethodProtocolPartTask.NumberOfItemsUsedForStatistics),
                            GetLineIfAvailable(adapter, "{StripPrintoutMethodSettingsProtocolSumInfo}", MethodProtocolPartTask.Sum),                                
                            GetLineIfAvailable(adapter, "{StripPrintoutMethodSettingsProtocolAverageInfo}", MethodProtocolPartTask.Average),
                            GetLineIfAvailable(adapter, "{StripPrintoutMethodSettingsProtocolMinimumInfo}", MethodProtocolPartTask.Minimum),
                            GetLineIfAvailable(adapter, "{StripPrintoutMethodSettingsProtocolMaximumInfo}", MethodProtocolPartTask.Maximum),
                            GetLineIfAvailable(adapter, "{StripPrintoutMethodSettingsProtocolRangeInfo}", MethodProtocolPartTask.Range),
                            GetLineIfAvailable(adapter, "{StripPrintoutMethodSettingsProtocolStandardDeviationInfo}", MethodProtocolPartTask.StandardDeviation),
                            GetLineIfAvailable(adapter, "{StripPrintoutMethodSettingsProtocolRelativeStandardDeviationInfo}", MethodProtocolPartTask.RelativeStandardDeviation),
                            GetLineIfAvailable(adapter, "{StripPrintoutMethodSettingsProtocolNumberOfItemsBelowLowerToleranceInfo}", MethodProtocolPartTask.NumberOfItemsBelowLowerTolerance),
                            GetLineIfAvailable(adapter, "{StripPrintoutMethodSettingsProtocolNumberOfItemsAboveUpperToleranceInfo}", MethodProtocolPartTask.NumberOfItemsAboveUpperTolerance),
                            GetLineIfAvailable(adapter, "{StripPrintoutMethodSettingsProtocolAverageDosingTimeInfo}", MethodProtocolPartTask.AverageDosingTime),
                            GetLineIfAvailable(adapter, "{StripPrintoutMethodSettingsProtocolCountAboveSecondUpperToleranceInfo}", MethodProtocolPartTask.CountAboveSecondUpperTolerance),
                            GetLineIfAvailable(adapter, "{StripPrintoutMethodSettingsProtocolCountBetweenUpperToleranceAndSecondUpperToleranceInfo}", MethodProtocolPartTask.CountBetweenUpperToleranceAndSecondUpperTolerance),
                            GetLineIfAvailable(adapter, "{StripPrintoutMethodSettingsProtocolCountBetweenLowerToleranceAndUpperToleranceInfo}", MethodProtocolPartTask.CountBetweenLowerToleranceAndUpperTolerance),
                            GetLineIfAvailable(adapter, "{StripPrintoutMethodSettingsProtocolCountBetweenSecondLowerToleranceAndLowerToleranceInfo}", MethodProtocolPartTask.CountBetweenSecondLowerToleranceAndLowerTolerance),
                            GetLineIfAvailable(adapter, "{StripPrintoutMethodSettingsProtocolCountBelowSecondLowerToleranceInfo}", MethodProtocolPartTask.CountBelowSecondLowerTolerance),

                            // Task/Dosing Head Information/First Step
                            GetTitleIfAvailable(
                                adapter,
                                "{StripPrintoutMethodSettingsProtocolDosingHeadInformation}",
                                new List<MethodProtocolPartItem>
                                                {
                                                    MethodProtocolPartItem.DosingHeadInfoSubstance,
                                                    MethodProtocolPartItem.DosingHeadInfoLotId,
                                                    MethodProtocolPartItem.DosingHeadInfoFillingDate,
                                                    MethodProtocolPartItem.DosingHeadInfoExpiryDate,
                                                    MethodProtocolPartItem.DosingHeadInfoLabelAndValue1,
                                                    MethodProtocolPartItem.DosingHeadInfoLabelAndValue2,
                                                    MethodProtocolPartItem.DosingHeadInfoLabelAndValue3,
                                                    MethodProtocolPartItem.DosingHeadInfoMolarMass,
                                                    MethodProtocolPartItem.DosingHeadInfoPurity,
                                                    MethodProtocolPartItem.DosingHeadInfoDensityOfLiquid,
                                                    MethodProtocolPartItem.DosingHeadInfoHeadType,
                                                    MethodProtocolPartItem.DosingHeadInfoHeadId
                                                }),
                            GetLineIfAvailable(
                                adapter,
                                "{StripPrintoutMethodSettingsProtocolDosingHeadInfoSubstance}",
                                MethodProtocolPartItem.DosingHeadInfoSubstance),
                            GetLineIfAvailable(
                                adapter,
                                "{StripPrintoutMethodSettingsProtocolDosingHeadInfoLotId}",
                                MethodProtocolPartItem.DosingHeadInfoLotId),
                            GetLineIfAvailable(
                                adapter,
                                "{StripPrintoutMethodSettingsProtocolDosingHeadInfoFillingDate}",
                                MethodProtocolPartItem.DosingHeadInfoFillingDate),
                            GetLineIfAvailable(
                                adapter,
                                "{StripPrintoutMethodSettingsProtocolDosingHeadInfoExpiryDate}",
                                MethodProtocolPartItem.DosingHeadInfoExpiryDate),
                            GetLineIfAvailable(
                                adapter,
                                "{StripPrintoutMethodSettingsProtocolDosingHeadInfoLabelAndValue1}",
                                MethodProtocolPartItem.DosingHeadInfoLabelAndValue1),
                            GetLineIfAvailable(
                                adapter,
                                "{StripPrintoutMethodSettingsProtocolDosingHeadInfoLabelAndValue2}",
                                MethodProtocolPartItem.DosingHeadInfoLabelAndValue2),
                            GetLineIfAvailable(
                                adapter,
                                "{StripPrintoutMethodSettingsProtocolDosingHeadInfoLabelAndValue3}",
                                MethodProtocolPartItem.DosingHeadInfoLabelAndValue3),
                            GetLineIfAvailable(
                                adapter,
                                "{StripPrintoutMethodSettingsProtocolDosingHeadInfoMolarMass}",
                                MethodProtocolPartItem.DosingHeadInfoMolarMass),
                            GetLineIfAvailable(
                                adapter,
                                "{StripPrintoutMethodSettingsProtocolDosingHeadInfoPurity}",
                                MethodProtocolPartItem.DosingHeadInfoPurity),
                            GetLineIfAvailable(
                                adapter,
                                "{StripPrintoutMethodSettingsProtocolDosingHeadInfoDensityOfLiquid}",
                                MethodProtocolPartItem.DosingHeadInfoDensityOfLiquid),
                            GetLineIfAvailable(
                                adapter,
                                "{StripPrintoutMethodSettingsProtocolDosingHeadInfoHeadType}",
                                MethodProtocolPartItem.DosingHeadInfoHeadType),
                            GetLineIfAvailable(
                                adapter,
                                "{StripPrintoutMethodSettingsProtocolDosingHeadInfoHeadId}",
                                MethodProtocolPartItem.DosingHeadInfoHeadId),

                            // Task/Dosing Head Information/Second Step
                            GetTitleIfAvailable(
                                adapter,
                                "{StripPrintoutMethodSettingsProtocolDosingHeadInformationSecondStep}",
                                new List<MethodProtocolPartItem>
                                    {
                                        MethodProtocolPartItem.SecondStepDosingHeadInfoSubstance,
                                        MethodProtocolPartItem.SecondStepDosingHeadInfoLotId,
                                        MethodProtocolPartItem.SecondStepDosingHeadInfoFillingDate,
                                        MethodProtocolPartItem.SecondStepDosingHeadInfoExpiryDate,
                                        MethodProtocolPartItem.SecondStepDosingHeadInfoLabelAndValue1,
                                        MethodProtocolPartItem.SecondStepDosingHeadInfoLabelAndValue2,
                                        MethodProtocolPartItem.SecondStepDosingHeadInfoLabelAndValue3,
                                        MethodProtocolPartItem.SecondStepDosingHeadInfoMolarMass,
                                        MethodProtocolPartItem.SecondStepDosingHeadInfoPurity,
                                        MethodProtocolPartItem.SecondStepDosingHeadInfoDensityOfLiquid,
                                        MethodProtocolPartItem.SecondStepDosingHeadInfoHeadType,
                                        MethodProtocolPartItem.SecondStepDosingHeadInfoHeadId
                                    }),
                            GetLineIfAvailable(
                                adapter,
                                "{StripPrintoutMethodSettingsProtocolDosingHeadInfoSubstance}",
                                MethodProtocolPartItem.SecondStepDosingHeadInfoSubstance),
                            GetLineIfAvailable(
                                adapter,
                                "{StripPrintoutMethodSettingsProtocolDosingHeadInfoLotId}",
                                MethodProtocolPartItem.SecondStepDosingHeadInfoLotId),
                            GetLineIfAvailable(
                                adapter,
                                "{StripPrintoutMethodSettingsProtocolDosingHeadInfoFillingDate}",
                                MethodProtocolPartItem.SecondStepDosingHeadInfoFillingDate),
                            GetLineIfAvailable(
                                adapter,
                                "{StripPrintoutMethodSettingsProtocolDosingHeadInfoExpiryDate}",
                                MethodProtocolPartItem.SecondStepDosingHeadInfoExpiryDate),
                            GetLineIfAvailable(
                                adapter,
                                "{StripPrintoutMethodSettingsProtocolDosingHeadInfoLabelAndValue1}",
                                MethodProtocolPartItem.SecondStepDosingHeadInfoLabelAndValue1),
                            GetLineIfAvailable(
                                adapter,
                                "{StripPrintoutMethodSettingsProtocolDosingHeadInfoLabelAndValue2}",
                                MethodProtocolPartItem.SecondStepDosingHeadInfoLabelAndValue2),
                            GetLineIfAvailable(
                                adapter,
                                "{StripPrintoutMethodSettingsProtocolDosingHeadInfoLabelAndValue3}",
                                MethodProtocolPartItem.SecondStepDosingHeadInfoLabelAndValue3),
                            GetLineIfAvailable(
                                adapter,
                                "{StripPrintoutMethodSettingsProtocolDosingHeadInfoMolarMass}",
                                MethodProtocolPartItem.SecondStepDosingHeadInfoMolarMass),
                            GetLineIfAvailable(
                                adapter,
                                "{StripPrintoutMethodSettingsProtocolDosingHeadInfoPurity}",
                                MethodProtocolPartItem.SecondStepDosingHeadInfoPurity),
                            GetLineIfAvailable(
                                adapter,
                                "{StripPrintoutMethodSettingsProtocolDosingHeadInfoDensityOfLiquid}",
                                MethodProtocolPartItem.SecondStepDosingHeadInfoDensityOfLiquid),
                            GetLineIfAvailable(
                                adapter,
                                "{StripPrintoutMethodSettingsProtocolDosingHeadInfoHeadType}",
                                MethodProtocolPartItem.SecondStepDosingHeadInfoHeadType),
                            GetLineIfAvailable(
                                adapter,
                                "{StripPrintoutMethodSettingsProtocolDosingHeadInfoHeadId}",
                                MethodProtocolPartItem.SecondStepDosingHeadInfoHeadId),

                            // Item
                            GetTitle(
                                "{StripPrintoutMethodSettingsProtocolItem}"),
                            GetLine(
                                adapter,
                                "{StripPrintoutMethodSettingsProtocolExcludedItemInfo}",
                                MethodProtocolPartItem.ExcludedItems),
                            GetLine(
                                adapter,
                                "{StripPrintoutMethodSettingsProtocolQuickStateInfo}",
                                MethodProtocolPartItem.QuickState),
                            GetLine(
                                adapter,
                                "{StripPrintoutMethodSettingsProtocolResultIdentifierInfo}",
                                MethodProtocolPartItem.ResultIdentifiers),
                            GetLineIfAvailable(
                                adapter,
                                "{StripPrintoutMethodSettingsProtocolMolMassInfo}",
                                MethodProtocolPartItem.MolMass),
                            GetLineIfAvailable(
                                adapter,
                                "{StripPrintoutMethodSettingsProtocolPurityInfo}",
                                MethodProtocolPartItem.Purity),
                            GetLineIfAvailable(
                                adapter,
                                "{StripPrintoutMethodSettingsProtocolSubstanceAmountInfo}",
                                MethodProtocolPartItem.SubstanceAmount),
                            GetLineIfAvailable(
                                adapter,
                                "{StripPrintoutMethodSettingsProtocolConcentrationInfo}",
                                MethodProtocolPartItem.Concentration),
                            GetLineIfAvailable(
                                adapter,
                                "{StripPrintoutMethodSettingsProtocolDensityInfo}",
                                MethodProtocolPartItem.Density),
                            GetLineIfAvailable(
                                adapter,
                                "{StripPrintoutMethodSettingsProtocolFactorInfo}",
                                MethodProtocolPartItem.Factor),
                            GetLineIfAvailable(
                                adapter,
                                "{StripPrintoutMethodSettingsProtocolTemperatureInfo}",
                                MethodProtocolPartItem.Temperature),
                            GetLineIfAvailable(
                                adapter,
                                "{StripPrintoutMethodSettingsProtocolSinkerVolumeInfo}",
                                MethodProtocolPartItem.SinkerVolume),
                            GetLineIfAvailable(
                                adapter,
                                "{StripPrintoutMethodSettingsProtocolDisplacedLiquidWeightInfo}",
                                MethodProtocolPartItem.DisplacedLiquidWeight),
                            GetLineIfAvailable(
                                adapter,
                                "{StripPrintoutMethodSettingsProtocolAuxiliaryLiquidNameAndDensityInfo}",
                                MethodProtocolPartItem.AuxiliaryLiquidNameAndDensity),
                            GetLineIfAvailable(
                                adapter,
                                "{StripPrintoutMethodSettingsProtocolSampleVolumeInfo}",
                                MethodProtocolPartItem.SampleVolume),
                            GetLineIfAvailable(
                                adapter,
                                "{StripPrintoutMethodSettingsProtocolSampleWeightInAirInfo}",
                                MethodProtocolPartItem.SampleWeightInAir),
                            GetLineIfAvailable(
                                adapter,
                                "{StripPrintoutMethodSettingsProtocolSampleWeightInLiquidInfo}",
                                MethodProtocolPartItem.SampleWeightInLiquid),
                            GetLineIfAvailable(
                                adapter,
                                "{StripPrintoutMethodSettingsProtocolPycnometerVolumeInfo}",
                                MethodProtocolPartItem.PycnometerVolume),
                            GetLineIfAvailable(
                                adapter,
                                "{StripPrintoutMethodSettingsProtocolPycnometerWeightInfo}",
                                MethodProtocolPartItem.PycnometerWeight),
                            GetLineIfAvailable(
                                adapter,
                                "{StripPrintoutMethodSettingsProtocolPycnometerContentWeightInfo}",
                                MethodProtocolPartItem.PycnometerContentWeight),
                            GetLineIfAvailable(
                                adapter,
                                "{StripPrintoutMethodSettingsProtocolLiquidDensityInfo}",
                                MethodProtocolPartItem.LiquidDensity),
                            GetLineIfAvailable(
                                adapter,
                                "{StripPrintoutMethodSettingsProtocolUsePackagingTareInfo}",
                                MethodProtocolPartItem.UsePackagingTare),
                            GetLineIfAvailable(
                                adapter,
                                "{StripPrintoutMethodSettingsProtocolPackagingTareInfo}",
                                MethodProtocolPartItem.PackagingTare),
                            GetLineIfAvailable(
                                adapter,
                                "{StripPrintoutMethodSettingsProtocolUseAverageAsNominalInfo}",
                                MethodProtocolPartItem.UseAverageAsNominal),
                            GetLine(
                                adapter,
                                "{StripPrintoutMethodSettingsProtocolGwpApprovedStateInfo}",
                                MethodProtocolPartItem.GwpApprovedMode),
                            GetLine(
                                adapter,
                                "{StripPrintoutMethodSettingsProtocolElectrostaticChargeInfo}",
                                MethodProtocolPartItem.StaticDetectionState),
                            GetLine(
                                adapter,
                                "{StripPrintoutMethodSettingsProtocolLevelingStateInfo}",
                                MethodProtocolPartItem.LevelingState),
                            GetLine(
                                adapter,
                                "{StripPrintoutMethodSettingsProtocolMinWeighStateInfo}",
                                MethodProtocolPartItem.MinWeighState),
                            GetLineIfAvailable(
                                adapter,
                                "{StripPrintoutMethodSettingsProtocolToleranceStateInfo}",
                                MethodProtocolPartItem.ToleranceState),
                            GetLineIfAvailable(
                                adapter,
                                "{StripPrintoutMethodSettingsProtocolTargetTolerancesInfo}",
                                MethodProtocolPartItem.TargetTolerances),
                            GetLineIfAvailable(
                                adapter,
                                "{StripPrintoutMethodSettingsProtocolFirstStepToleranceState}",
                                MethodProtocolPartItem.FirstStepToleranceState),
                            GetLineIfAvailable(
                                adapter,
                                "{StripPrintoutMethodSettingsProtocolFirstStepTargetTolerances}",
                                MethodProtocolPartItem.FirstStepTargetTolerances),
                            GetLineIfAvailable(
                                adapter,
                                "{StripPrintoutMethodSettingsProtocolSecondStepTargetWeight}",
                                MethodProtocolPartItem.SecondStepTargetWeight),
                            GetLineIfAvailable(
                                adapter,
                                "{StripPrintoutMethodSettingsProtocolReferenceNumberOfPiecesInfo}",
                                MethodProtocolPartItem.ReferenceNumberOfPieces),
                            GetLineIfAvailable(
                                adapter,
                                "{StripPrintoutMethodSettingsProtocolAverageWeightForOnePieceInfo}",
                                MethodProtocolPartItem.ReferenceAverageWeightForOnePiece),
                            GetLineIfAvailable(
                                adapter,
                                "{StripPrintoutMethodSettingsProtocolSamplePosition}",
                                MethodProtocolPartItem.SamplePosition),
                            GetLineIfAvailable(
                                adapter,
                                "{StripPrintoutMethodSettingsProtocolNominalAndTolerancesInfo}",
                                MethodProtocolPartItem.NominalAndTolerances),
                            GetLineIfAvailable(
                                adapter,
                                "{StripPrintoutMethodSettingsProtocolPlausibilityReferencesAndTolerancesInfo}",
                                MethodProtocolPartItem.PlausibilityReferencesAndTolerances),
                            GetLineIfAvailable(
                                adapter,
                                "{StripPrintoutMethodSettingsProtocolPlausibilityLimitsInfo}",
                                MethodProtocolPartItem.PlausibilityLimits),

                            // Result
                            GetTitle(
                                "{StripPrintoutMethodSettingsProtocolResult}"),
                            GetLine(
                                adapter,
                                "{StripPrintoutMethodSettingsProtocolWeightInfo}",
                                MethodProtocolPart.DisplayWeight),
                            GetLineIfAvailable(
                                adapter,
                                "{StripPrintoutMethodSettingsProtocolNetExcludingPackagingInfo}",
                                MethodProtocolPart.NetExcludingPackaging),
                            GetLine(
                                adapter,
                                "{StripPrintoutMethodSettingsProtocolTareWeightInfo}",
                                MethodProtocolPart.DisplayWeighTare),
                            GetLine(
                                adapter,
                                "{StripPrintoutMethodSettingsProtocolGrossWeightInfo}",
                                MethodProtocolPart.DisplayWeighGross),
                            GetLineIfAvailable(
                                adapter,
                                "{StripPrintoutMethodSettingsProtocolInfoWeightInfo}",
                                MethodProtocolPart.InfoWeight),
                            GetLine(
                                adapter,
                                "{StripPrintoutMethodSettingsProtocolResultCreationTimestampInfo}",
                                MethodProtocolPart.ResultCreationTimestamp),
                            GetLine(
                                adapter,
                                "{StripPrintoutMethodSettingsProtocolStabilityInfo}",
                                MethodProtocolPart.StabilityIndicator),
                            GetLineIfAvailable(
                                adapter,
                                "{StripPrintoutMethodSettingsProtocolDosingDuration}",
                                MethodProtocolPart.DosingDuration),
                            GetLineIfAvailable(
                                adapter,
                                "{StripPrintoutMethodSettingsProtocolMolMassInfo}",
                                MethodProtocolPart.MolarMass),
                            GetLineIfAvailable(
                                adapter,
                                "{StripPrintoutMethodSettingsProtocolPurityInfo}",
                                MethodProtocolPart.Purity),

                            // Result/Second Measurement
                            GetTitleIfAvailable(
                                adapter,
                                "{StripPrintoutMethodSettingsProtocolResultSecondStep}",
                                new List<MethodProtocolPart>
                                    {
                                        MethodProtocolPart.SecondStepDisplayWeight,
                                        MethodProtocolPart.SecondStepDisplayWeighTare,
                                        MethodProtocolPart.SecondStepDisplayWeighGross,
                                        MethodProtocolPart.SecondStepInfoWeight,
                                        MethodProtocolPart.SecondStepResultCreationTimestamp,
                                        MethodProtocolPart.SecondStepStabilityIndicator,
                                        MethodProtocolPart.SecondStepDosingDuration
                                    }),
                            GetLineIfAvailable(
                                adapter,
                                "{StripPrintoutMethodSettingsProtocolWeightInfo}",
                                MethodProtocolPart.SecondStepDisplayWeight),
                            GetLineIfAvailable(
                                adapter,
                                "{StripPrintoutMethodSettingsProtocolTareWeightInfo}",
                                MethodProtocolPart.SecondStepDisplayWeighTare),
                            GetLineIfAvailable(
                                adapter,
                                "{StripPrintoutMethodSettingsProtocolGrossWeightInfo}",
                                MethodProtocolPart.SecondStepDisplayWeighGross),
                            GetLineIfAvailable(
                                adapter,
                                "{StripPrintoutMethodSettingsProtocolInfoWeightInfo}",
                                MethodProtocolPart.SecondStepInfoWeight),
                            GetLineIfAvailable(
                                adapter,
                                "{StripPrintoutMethodSettingsProtocolResultCreationTimestampInfo}",
                                MethodProtocolPart.SecondStepResultCreationTimestamp),
                            GetLineIfAvailable(
                                adapter,
                                "{StripPrintoutMethodSettingsProtocolStabilityInfo}",
                                MethodProtocolPart.SecondStepStabilityIndicator),
                            GetLineIfAvailable(
                                adapter,
                                "{StripPrintoutMethodSettingsProtocolDosingDuration}",
                                MethodProtocolPart.SecondStepDosingDuration)
                        }
                       };
        }

        // report header
        private static IReportPart GetHeader(string label)
        {
            // Header2 is the outline level of this one line only. The line is built with a label
            // and no value, unlike rows, which use the three-argument ReportLine constructor. The
            // label string is passed through unchanged; this class does no lookup on the braced
            // keys.
            return new ReportLine(Outline.Header2, label);
        }

        // section title
        private static IReportPart GetTitle(string label)
        {
            // Body2 is shared by all section titles, both the unconditional ones built here and
            // those inside GetTitleIfAvailable. Changing the level here alone would make
            // always-shown and conditional titles look different.
            return new ReportLine(Outline.Body2, label);
        }

        // if a section is not available, the title label we have to be removed.
        private static IReportPart GetTitleIfAvailable(ProtocolConfigurationReportDataAdapter adapter,
                                                       string label,
                                                       IEnumerable<MethodProtocolPartTask> protocolSectionTasks)
        {
            // Any stops at the first part for which the adapter answers true, and it returns false
            // for an empty list. Example with the statistics list: if only Sum is available, the
            // adapter is asked about NumberOfItemsUsedForStatistics (false), then Sum (true), and
            // the other fourteen parts are never queried. The statistics list names the same
            // sixteen parts as the rows under it. The rows print Average before Minimum and
            // Maximum while the list puts it after them, which changes only how many queries run,
            // not the result. The method group binds to the adapter overload taking
            // MethodProtocolPartTask.
            return new Report(protocolSectionTasks.Any(adapter.IsConfigurationAvailable), new IReportPart[] { })
                       {
                           // The title line is always created and stored in the wrapper; only the
                           // computed flag differs between an available and an unavailable
                           // section. Any difference in output between the two cases therefore
                           // comes from how Report treats its first constructor argument.
                           ReportParts = new[]
                        {
                            new ReportLine(Outline.Body2, label)
                        }
                       };
        }

        // if a section is not available, the title label we have to be removed.
        private static IReportPart GetTitleIfAvailable(ProtocolConfigurationReportDataAdapter adapter,
                                                       string label,
                                                       IEnumerable<MethodProtocolPartItem> protocolSectionItems)
        {
            // Same pattern for item parts, used by both dosing-head steps. Each list holds twelve
            // parts, matching the twelve conditional rows that follow it in GetReportBody. If a
            // row is added under one of those titles without adding its part to the list, the
            // title's flag stays false even when the new row is the only one available.
            return new Report(protocolSectionItems.Any(adapter.IsConfigurationAvailable), new IReportPart[] { })
            {
                // As in the task overload, the single child is a Body2 title line with no value,
                // so the title reads nothing from the adapter beyond the availability checks.
                ReportParts = new[]
                        {
                            new ReportLine(Outline.Body2, label)
                        }
            };
        }

        /// <summary>
        /// Overload for general protocol parts, used only for the second-measurement section of the
        /// result. Its list of seven parts matches the seven conditional rows after it. Those rows
        /// reuse the first measurement's labels, so the weight, tare, gross, info weight,
        /// timestamp, stability and dosing-duration labels can each print twice, told apart only by
        /// the section title.
        /// </summary>
        private static IReportPart GetTitleIfAvailable(ProtocolConfigurationReportDataAdapter adapter,
                                                       string label,
                                                       IEnumerable<MethodProtocolPart> protocolSection)
        {
            // Because Any short-circuits, a section whose first listed part is available costs one
            // adapter query. A section whose parts are all unavailable costs one query per part,
            // seven here.
            return new Report(protocolSection.Any(adapter.IsConfigurationAvailable), new IReportPart[] { })
            {
                // Same single Body2 line as the other two overloads; the three differ only in the
                // enum type of the parts they check.
                ReportParts = new[]
                        {
                            new ReportLine(Outline.Body2, label)
                        }
            };
        }

        // row
        private static IReportPart GetLine(ProtocolConfigurationReportDataAdapter adapter,
                                           string label,
                                           MethodProtocolPart protocolPart)
        {
            // Unconditional row: the value is read from the adapter at build time and stored with
            // the label at outline level Body4. Used for general parts such as header, footer,
            // balance fields and the always-shown result fields. Whatever GetConfiguration returns
            // for a part, including one that is not configured, is what the row carries.
            return new ReportLine(Outline.Body4, label, adapter.GetConfiguration(protocolPart));
        }

        // row
        private static IReportPart GetLine(ProtocolConfigurationReportDataAdapter adapter,
                                           string label,
                                           MethodProtocolPartTask protocolPartTask)
        {
            // Task-part row. The compiler picks this overload for MethodProtocolPartTask
            // arguments, such as method name, method comment and task identifiers, and it calls
            // the matching GetConfiguration overload.
            return new ReportLine(Outline.Body4, label, adapter.GetConfiguration(protocolPartTask));
        }

        // row
        private static IReportPart GetLine(ProtocolConfigurationReportDataAdapter adapter,
                                           string label,
                                           MethodProtocolPartItem protocolPartItem)
        {
            // Item-part row, used for the Item section rows that appear regardless of
            // availability: excluded items, quick state, result identifiers, and the GWP, static
            // detection, leveling and min-weigh rows.
            return new ReportLine(Outline.Body4, label, adapter.GetConfiguration(protocolPartItem));
        }

        // row
        private static IReportPart GetLineIfAvailable(ProtocolConfigurationReportDataAdapter adapter,
                                              string label,
                                              MethodProtocolPart protocolPart)
        {
            // Conditional row. The availability answer becomes the wrapper's first constructor
            // argument, and the row itself is built the same way as in GetLine. GetConfiguration
            // is called even when IsConfigurationAvailable returns false, because the initializer
            // always builds the child line. So GetConfiguration must handle unavailable parts
            // without throwing, or the whole report build fails. Each conditional row costs two
            // adapter calls, with availability asked first, since constructor arguments are
            // evaluated before the object initializer runs.
            return new Report(adapter.IsConfigurationAvailable(protocolPart),
                              new IReportPart[] { })
            {
                // ReportParts holds exactly one Body4 line. This keeps conditional rows the same
                // shape as conditional titles: a Report wrapped around a single ReportLine.
                ReportParts = new[]
                        {
                            new ReportLine(Outline.Body4, label, adapter.GetConfiguration(protocolPart))
                        }
            };
        }

        // row
        private static IReportPart GetLineIfAvailable(ProtocolConfigurationReportDataAdapter adapter,
                                             string label,
                                             MethodProtocolPartTask protocolPartTask)
        {
            // Task-part version, used for the unit, flask volume, reference weight, date, density
            // and tolerance-chart rows, and for all sixteen statistics rows. The expiry-date and
            // production-date labels each appear on two of these rows, one for the plain part and
            // one for the solution part. If both parts are available, the Task section prints two
            // rows with the same label.
            return new Report(adapter.IsConfigurationAvailable(protocolPartTask),
                              new IReportPart[] { })
            {
                // Same single Body4 child as the other overloads; the value comes from the task
                // overload of GetConfiguration.
                ReportParts = new[]
                        {
                            new ReportLine(Outline.Body4, label, adapter.GetConfiguration(protocolPartTask))
                        }
            };
        }

        // row
        private static IReportPart GetLineIfAvailable(ProtocolConfigurationReportDataAdapter adapter,
                                          string label,
                                          MethodProtocolPartItem protocolPartItem)
        {
            // Item-part version, the most used of the three: both dosing-head steps and most of
            // the Item section go through it. The second-step dosing-head rows reuse the first
            // step's label keys, so the two steps can print identical labels, told apart only by
            // their section titles.
            return new Report(adapter.IsConfigurationAvailable(protocolPartItem),
                              new IReportPart[] { })
            {
                // One Body4 line fetched through the item overload of GetConfiguration. Like the
                // other conditional rows, it is built and stored even when the flag is false.
                ReportParts = new[]
                        {
                            new ReportLine(Outline.Body4, label, adapter.GetConfiguration(protocolPartItem))
                        }
            };
        }

    }
}
