/*
 * Builds the printed-report sections for a solution item. The item's weighing has two dosing
 * steps, a solute step and a solvent step. GetItemSpecificBody is the entry point: it turns item
 * and method values into display strings and wraps each line in a Report whose condition combines
 * the protocol configuration's active parts with method flags. It then appends the per-step
 * blocks, which the private GetResultSpecificBody overloads build from FirstResult and
 * SecondResult. Every member reads the base class's Item and Method, and the injected load-cell
 * settings, alibi service and localization. Blocks are joined with FinalizeBodyWithSeparatingLine,
 * and absent values print as ValueNotDefined.
 */
namespace PRIRONOR.DaVinci.BusinessLogic.Methods.Solution.Report
{
    using System.Collections.Generic;

    using PRIRONOR.DaVinci.BusinessLogic.AlibiMemory;
    using PRIRONOR.DaVinci.BusinessLogic.Methods.AutomatedDosing.Report;
    using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals;
    using PRIRONOR.DaVinci.BusinessLogic.Methods.Printing.Task;
    using PRIRONOR.DaVinci.BusinessLogic.Printing.ReportEngine;
    using PRIRONOR.DaVinci.BusinessLogic.ReportConfiguration;
    using PRIRONOR.DaVinci.BusinessLogic.Weighing;
    using PRIRONOR.DaVinci.Devices.Loadcell;
    using PRIRONOR.DaVinci.Devices.Utilities;
    using PRIRONOR.Spectra.BaseFramework;
    using PRIRONOR.DaVinci.Base.Localization;
    using PRIRONOR.DaVinci.Base.Helpers;

    using Report = PRIRONOR.DaVinci.BusinessLogic.Printing.ReportEngine.Report;

    /// <summary>
    /// Item is typed as ISolutionItem but is also cast to IWeighingResultItemWithSecondStep and
    /// IWeighingItem in several members, so the item given to the constructor must implement all
    /// three. Otherwise those casts throw InvalidCastException when the report is built, not at
    /// construction.
    /// </summary>
    public class SolutionItemReportDataAdapter : WeighingResultItemReportDataAdapter
    {
        /// <summary>
        /// Only handed on to each step's GetWeightReportParts, which builds that step's weight
        /// lines.
        /// </summary>
        private readonly ILoadcellSettings _loadcellSettings;
        /// <summary>
        /// Optional dependency: it is not null-checked at construction, and the alibi ID line is
        /// printed only when it is non-null and IsEnabled.
        /// </summary>
        private readonly IAlibiMemoryService _alibiMemoryService;
        /// <summary>
        /// Translates the result titles, unit labels and item header, and is passed into every
        /// DosingResultReportDataAdapter that this class creates.
        /// </summary>
        private readonly ILocalization _localization;

        public SolutionItemReportDataAdapter(ISolutionItem item, ILoadcellSettings loadcellSettings, IAlibiMemoryService alibiMemoryService, ILocalization localization) : base(item)
        {
            // Both load-cell settings and localization go through ThrowIfNull, unlike the alibi
            // service stored on the next line, which is allowed to be null.
            this._loadcellSettings = loadcellSettings.ThrowIfNull<ILoadcellSettings>("loadcellSettings");
            this._alibiMemoryService = alibiMemoryService;
            this._localization = localization.ThrowIfNull<ILocalization>("localization");
        }

        // There are 2 results in solution item.
        public override WeighingResultReportDataAdapter FirstResult 
        {
            get
            {
                // A new adapter is created on every read, so nothing is cached between calls. The
                // first step's result is paired with the solute head key.
                return new DosingResultReportDataAdapter(Item.Result, Method, "{StripPrintoutTaskDosingHeadInformationSolute}", this._localization);
            }
        }

        /// <summary>
        /// Result of the solvent step; GetResultSpecificBody casts it back to
        /// DosingResultReportDataAdapter, which always holds because the getter constructs that
        /// type.
        /// </summary>
        public WeighingResultReportDataAdapter SecondResult
        {
            get
            {
                // Reads the second-step result through IWeighingResultItemWithSecondStep and pairs
                // it with the solvent head key. A new adapter is built on each access.
                return new DosingResultReportDataAdapter(((IWeighingResultItemWithSecondStep)Item).ResultOfSecondWeighingStep, Method, "{StripPrintoutTaskDosingHeadInformationSolvent}", this._localization);
            }
        }

        /// <summary>
        /// Produces a single sample-position line, gated by the SamplePosition part of the item
        /// section configuration passed in.
        /// </summary>
        public IReportPart GetSamplePositionBody(IProtocolSectionConfiguration<MethodProtocolSection, MethodProtocolPartItem> itemSectionConfiguration)
        {
            ISolutionItem solutionItem = (ISolutionItem)Item;

            // Falls back to ValueNotDefined when NumberHelper.ToString yields null for the sample
            // position.
            string samplePosition = NumberHelper.ToString(solutionItem.SamplePosition) ?? ValueNotDefined;

            return new Report(itemSectionConfiguration.IsPartActive(MethodProtocolPartItem.SamplePosition))
            {
                ReportParts = new[]
                                  {
                                      new ReportLine(Outline.Body1, "{StripPrintoutTaskItemSamplePosition}", samplePosition)
                                  }
            };
        }

        /// <summary>
        /// Output order is fixed: first the concentration block with its separator, then the solute
        /// and solvent step blocks from GetResultSpecificBody.
        /// </summary>
        public override IReportPart GetItemSpecificBody(IEnumerable<IProtocolSectionConfiguration<MethodProtocolSection>> configurations)
        {
            // Item-section configuration; it gates the concentration lines here and is reused for
            // the item-level lines inside each step block.
            var itemConfiguration = GetConfiguration<MethodProtocolPartItem>(configurations, MethodProtocolSection.Item);

            // Both the task and its method are reached through IWeighingItem.Task, so the task
            // must implement ISolutionTask and its method must implement ISolutionMethod.
            ISolutionTask solutionTask = (ISolutionTask)(((IWeighingItem)Item).Task);
            var solutionMethod = (ISolutionMethod)((IWeighingItem)Item).Task.Method;

            // Unit to display in actual concentration
            bool isSolution = solutionMethod.SolutionType == SolutionType.Solution;
            // For SolutionType.Solution the unit is the method's ConcentrationUnit, run through
            // MethodsValueTranslator. For any other type the task's StockSolutionConcentrationUnit
            // string is used as given, without translation.
            string concentrationUnit = isSolution ? MethodsValueTranslator.Translate(solutionMethod.ConcentrationUnit) : solutionTask.StockSolutionConcentrationUnit;
            // The volumetric unit always comes from the method, whatever the solution type.
            string solutionConcentrationUnit = MethodsValueTranslator.Translate(solutionMethod.VolumetricConcentrationUnit);

            var solutionItem = (ISolutionItem)Item;

            // Format takes the placeholder and a unit, so an unset concentration prints
            // ValueNotDefined instead of a number.
            string actualConcentration = solutionItem.ActualConcentration.Format(ValueNotDefined, concentrationUnit);
            string actualVolumetricConcentration = solutionItem.ActualVolumetricConcentration.Format(ValueNotDefined, solutionConcentrationUnit);
            // Uses the private Format below, which maps a missing state to ValueNotDefined and
            // otherwise translates it.
            string concentrationToleranceState = Format(solutionItem.ConcentrationState);
            // The unit follows TargetConcentrationUnitType. With Gravimetric the target prints
            // with concentrationUnit (the same unit as the actual concentration); any other type
            // prints it with the volumetric unit.
            string targetConcentration = solutionMethod.TargetConcentrationUnitType == ConcentrationUnitType.Gravimetric ? solutionItem.TargetConcentration.Format(ValueNotDefined, concentrationUnit) : solutionItem.TargetConcentration.Format(ValueNotDefined, solutionConcentrationUnit);
            string dilutionFactor = NumberHelper.ToString(solutionItem.DilutionFactor) ?? ValueNotDefined;
            // The tolerance is printed as a percentage with a literal "%" unit.
            string concentrationTolerance = solutionItem.ConcentrationTolerance.Format(ValueNotDefined, "%");
            // The actual solution weight is formatted without a unit argument, whereas the target
            // weight on the next line carries the item's TargetWeightSolutionUnit.
            string actualWeightSolution = solutionItem.ActualWeightSolution.Format(ValueNotDefined);
            string targetWeightSolution = solutionItem.TargetWeightSolution.Format(ValueNotDefined, solutionItem.TargetWeightSolutionUnit);
            // Density always prints with a fixed "g/ml" unit.
            string densityOfSolution = solutionItem.DensityOfSolution.Format(ValueNotDefined, "g/ml");

            // These method flags are combined with the configuration below, so a line can be
            // hidden even when its protocol part is active.
            bool isTargetConcentrationDefinable = solutionMethod.IsTargetConcentrationDefinable;
            bool isDilutionFactorDefinable = solutionMethod.IsDilutionFactorDefinable;
            bool isDensityOfSolutionDefinable = solutionMethod.IsDensityOfSolutionDefinable;
            bool isSolutionSolutionType = solutionMethod.SolutionType == SolutionType.Solution;

            // Each line is wrapped in its own conditional Report, and the lines keep this order.
            // Volumetric concentration also needs SolutionType.Solution; target concentration,
            // dilution factor and density also need their Is…Definable flags. Actual
            // concentration, tolerance state, tolerance, actual weight and target weight depend
            // only on the configuration.
            var concentrationReport = new Report
            {
                ReportParts = new IReportPart[]
                {
                    new Report(itemConfiguration.IsPartActive(MethodProtocolPartItem.SolutionActualConcentration))
                    {
                        ReportParts = new []
                        {
                            new ReportLineAlignedWeight(Outline.Body1, "{StripPrintoutTaskItemActualConcentration}", actualConcentration)
                        }
                    },
                    new Report(itemConfiguration.IsPartActive(MethodProtocolPartItem.SolutionVolumetricConcentration) && isSolutionSolutionType)
                    {
                        ReportParts = new []
                        {
                            new ReportLineAlignedWeight(Outline.Body1, "{StripPrintoutTaskItemActualVolumetricConcentration}", actualVolumetricConcentration)
                        }
                    },
                    new Report(itemConfiguration.IsPartActive(MethodProtocolPartItem.SolutionConcentrationToleranceState))
                    {
                        ReportParts = new []
                        {
                            new ReportLineAlignedWeight(Outline.Body1, "{StripPrintoutTaskItemConcentrationToleranceState}", concentrationToleranceState)
                        }
                    },
                    new Report(itemConfiguration.IsPartActive(MethodProtocolPartItem.SolutionTargetConcentration) && isTargetConcentrationDefinable)
                    {
                        ReportParts = new []
                        {
                            new ReportLineAlignedWeight(Outline.Body1, "{StripPrintoutTaskItemTargetConcentration}", targetConcentration)
                        }
                    },
                    new Report(itemConfiguration.IsPartActive(MethodProtocolPartItem.SolutionDilutionFactor) && isDilutionFactorDefinable)
                    {
                        ReportParts = new []
                        {
                            new ReportLineAlignedWeight(Outline.Body1, "{StripPrintoutTaskItemDilutionFactor}", dilutionFactor)
                        }
                    },
                    new Report(itemConfiguration.IsPartActive(MethodProtocolPartItem.SolutionConcentrationTolerance))
                    {
                        ReportParts = new []
                        {
                            new ReportLineAlignedWeight(Outline.Body1, "{StripPrintoutTaskItemConcentrationTolerance}", concentrationTolerance)
                        }
                    },
                    new Report(itemConfiguration.IsPartActive(MethodProtocolPartItem.SolutionActualWeight))
                    {
                        ReportParts = new []
                        {
                            new ReportLineAlignedWeight(Outline.Body1, "{StripPrintoutTaskItemActualWeightSolution}", actualWeightSolution)
                        }
                    },
                    new Report(itemConfiguration.IsPartActive(MethodProtocolPartItem.SolutionTargetWeight))
                    {
                        ReportParts = new []
                        {
                            new ReportLineAlignedWeight(Outline.Body1, "{StripPrintoutTaskItemTargetWeightSolution}", targetWeightSolution)
                        }
                    },
                    new Report(itemConfiguration.IsPartActive(MethodProtocolPartItem.SolutionDensity) && isDensityOfSolutionDefinable)
                    {
                        ReportParts = new []
                        {
                            new ReportLineAlignedWeight(Outline.Body1, "{StripPrintoutTaskItemSolutionDensity}", densityOfSolution)
                        }
                    }
                }
            };

            // Adds the separating line after the concentration block before the step blocks are
            // appended.
            IReport concentrationReportWithSeparator = Report.FinalizeBodyWithSeparatingLine(concentrationReport);

            // Solute and solvent blocks are built after the concentration block and placed after
            // it in the returned report.
            IReportPart dosingReport = this.GetResultSpecificBody(configurations, itemConfiguration);

            return new Report
            {
                ReportParts = new[]
                {
                    concentrationReportWithSeparator,
                    dosingReport
                }
            };
        }

        /// <summary>
        /// Looks up the header/footer, first-step and second-step configurations once, then builds
        /// the solute block followed by the solvent block.
        /// </summary>
        private IReportPart GetResultSpecificBody(IEnumerable<IProtocolSectionConfiguration<MethodProtocolSection>> configurations, IProtocolSectionConfiguration<MethodProtocolSection, MethodProtocolPartItem> itemConfiguration)
        {
            var headerFooterConfiguration = GetConfiguration<MethodProtocolPart>(configurations, MethodProtocolSection.HeaderFooter);
            var firstResultConfiguration = GetConfiguration<MethodProtocolPart>(configurations, MethodProtocolSection.ResultFirstStep);
            var secondResultConfiguration = GetConfiguration<MethodProtocolPart>(configurations, MethodProtocolSection.ResultSecondStep);

            // The casts to DosingResultReportDataAdapter hold because FirstResult and SecondResult
            // both construct that type. The header keys passed here become each block's group
            // title.
            return new Report
            {
                ReportParts = new[]
                {
                    this.GetResultSpecificBody(headerFooterConfiguration, itemConfiguration, firstResultConfiguration, (DosingResultReportDataAdapter)this.FirstResult, "{StripPrintoutTaskResultHeaderSolute}"),
                    this.GetResultSpecificBody(headerFooterConfiguration, itemConfiguration, secondResultConfiguration, (DosingResultReportDataAdapter)this.SecondResult, "{StripPrintoutTaskResultHeaderSolvent}")
                }
            };
        }

        /// <summary>
        /// Serves both steps. Which step-only lines appear is decided by the Section of
        /// resultConfiguration, not by which result adapter is passed.
        /// </summary>
        private IReportPart GetResultSpecificBody(
            IProtocolSectionConfiguration<MethodProtocolSection, MethodProtocolPart> headerFooterConfiguration,
            IProtocolSectionConfiguration<MethodProtocolSection, MethodProtocolPartItem> itemConfiguration,
            IProtocolSectionConfiguration<MethodProtocolSection, MethodProtocolPart> resultConfiguration,
            DosingResultReportDataAdapter resultDataAdapter,
            string resultTitleKey)
        {
            ISolutionItem solutionItem = (ISolutionItem)Item;
            // Uses the base Method, cast to ISolutionMethod, to decide whether purity and molar
            // mass apply.
            ISolutionMethod solutionMethod = (ISolutionMethod)Method;
            
            // Molar mass and purity units are translated localization keys, unlike the
            // concentration units above, which come from the method or task.
            string molarMass = solutionItem.MolarMass.Format(ValueNotDefined, this._localization.Translate("{StripPrintoutTaskUnitGramPerMol}"));
            string purity = solutionItem.Purity.Format(ValueNotDefined, this._localization.Translate("{StripPrintoutTaskUnitPercent}"));
            // Solute and solvent target weights are formatted without a unit argument.
            string targetWeightSolute = solutionItem.TargetWeightSolute.Format(ValueNotDefined);
            string targetWeightSolvent = solutionItem.TargetWeightSolvent.Format(ValueNotDefined);

            // The first-step and second-step flags are both false if the configuration carries
            // some other section, and then every step-specific line below is suppressed.
            bool isFirstSecondStepConfiguration = resultConfiguration.Section == MethodProtocolSection.ResultFirstStep;
            bool isSecondSecondStepConfiguration = resultConfiguration.Section == MethodProtocolSection.ResultSecondStep;
            // Purity is shown only in the first step and never for DilutedStockSolution.
            bool isPurityDefined = isFirstSecondStepConfiguration && solutionMethod.SolutionType != SolutionType.DilutedStockSolution;
            // Molar mass is shown only in the first step, and only when the method's volumetric
            // concentration unit is molar.
            bool isMolarMassDefined = isFirstSecondStepConfiguration && solutionMethod.IsVolumetricConcentrationUnitMolar;

            // Weight lines, alibi ID, molar mass, purity and dosing duration. Duration is shown if
            // either the DosingDuration or the SecondStepDosingDuration part is active, so either
            // part enables it for both steps.
            var firstReport = new Report
            {
                ReportParts = new IReportPart[]
                {
                    resultDataAdapter.GetWeightReportParts(resultConfiguration, this._loadcellSettings, this.IsPreTared),
                    new Report(this._alibiMemoryService != null && this._alibiMemoryService.IsEnabled)
                    {
                        ReportParts = new []
                        {
                            new ReportLine(Outline.Body1, "{StripPrintoutTaskResultAlibiId}", resultDataAdapter.AlibiId),
                        }
                    },
                    new Report(resultConfiguration.IsPartActive(MethodProtocolPart.MolarMass) && isMolarMassDefined)
                    {
                        ReportParts = new []
                        {
                            new ReportLine(Outline.Body1, "{StripPrintoutTaskSolutionMolarMass}", molarMass)
                        }
                    },
                    new Report(resultConfiguration.IsPartActive(MethodProtocolPart.Purity) && isPurityDefined)
                    {
                        ReportParts = new []
                        {
                            new ReportLine(Outline.Body1, "{StripPrintoutTaskSolutionPurity}", purity)
                        }
                    },
                    new Report(resultConfiguration.IsPartActive(MethodProtocolPart.DosingDuration) || resultConfiguration.IsPartActive(MethodProtocolPart.SecondStepDosingDuration))
                    {
                        ReportParts = new []
                        {
                            new ReportLine(Outline.Body1, "{StripPrintoutTaskDosingDuration}", resultDataAdapter.DosingDurationInS),
                        }
                    }
                }
            };

            // Item-level state lines (GWP approval, stability, static detection, leveling, min
            // weigh), then step-specific lines. Tolerance state and target tolerances go only with
            // the first step, and the solvent target weight only with the second step.
            var secondReport = new Report
            {
                ReportParts = new IReportPart[]
                {
                    new Report(itemConfiguration.IsPartActive(MethodProtocolPartItem.GwpApprovedMode))
                    {
                        ReportParts = new []
                        {
                            new ReportLine(Outline.Body1, "{StripPrintoutTaskItemGwpApprovedState}", resultDataAdapter.GwpApproved)
                        }
                    },
                    new Report(resultConfiguration.IsPartActive(MethodProtocolPart.StabilityIndicator) || resultConfiguration.IsPartActive(MethodProtocolPart.SecondStepStabilityIndicator))
                    {
                        ReportParts = new[]
                        {
                            new ReportLine(Outline.Body1, "{StripPrintoutTaskResultStability}", resultDataAdapter.Stability)
                        }
                    },
                    new Report(itemConfiguration.IsPartActive(MethodProtocolPartItem.StaticDetectionState))
                    {
                        ReportParts = new[]
                        {
                            new ReportLine(Outline.Body1, "{StripPrintoutTaskItemStaticDetectionState}", resultDataAdapter.StaticDetectionState)
                        }
                    },
                    new Report(itemConfiguration.IsPartActive(MethodProtocolPartItem.LevelingState))
                    {
                        ReportParts = new[]
                        {
                            new ReportLine(Outline.Body1, "{StripPrintoutTaskItemLevelingState}", resultDataAdapter.LevelingState)
                        }
                    },
                    new Report(itemConfiguration.IsPartActive(MethodProtocolPartItem.MinWeighState))
                    {
                        ReportParts = new[]
                        {
                            new ReportLine(Outline.Body1, "{StripPrintoutTaskItemMinWeighState}", resultDataAdapter.MinWeigh)
                        }
                    },
                    new Report(itemConfiguration.IsPartActive(MethodProtocolPartItem.FirstStepToleranceState) && (this.IsLowerToleranceSet || this.IsUpperToleranceSet) && isFirstSecondStepConfiguration)
                    {
                        ReportParts = new []
                        {
                            new ReportLine(Outline.Body1, "{StripPrintoutTaskItemToleranceState}", ToleranceState)
                        }
                    },
                    new Report(itemConfiguration.IsPartActive(MethodProtocolPartItem.FirstStepTargetTolerances) && isFirstSecondStepConfiguration)
                    {
                        ReportParts = new[]
                        {
                            new Report
                            {
                                // The solute target weight has no condition of its own: it prints
                                // whenever the enclosing part is active for the first step. The
                                // upper and lower tolerance lines below each need their own
                                // tolerance to be set.
                                ReportParts = new []
                                {
                                    new ReportLineAlignedWeight(Outline.Body1, "{StripPrintoutTaskItemTargetWeight}", targetWeightSolute)
                                }
                            },
                            new Report(this.IsUpperToleranceSet)
                            {
                                ReportParts = new []
                                {
                                    new ReportLine(Outline.Body1, "{StripPrintoutTaskItemUpperTolerance}", this.UpperTolerance)
                                }
                            },
                            new Report(this.IsLowerToleranceSet)
                            {
                                ReportParts = new []
                                {
                                    new ReportLine(Outline.Body1, "{StripPrintoutTaskItemLowerTolerance}", this.LowerTolerance)
                                }
                            }
                        }
                    },
                    new Report(itemConfiguration.IsPartActive(MethodProtocolPartItem.SecondStepTargetWeight) && isSecondSecondStepConfiguration)
                    {
                        ReportParts = new[]
                        {
                            new ReportLineAlignedWeight(Outline.Body1, "{StripPrintoutTaskItemTargetWeightSolvent}", targetWeightSolvent)
                        }
                    }
                }
            };

            // Each body gets its own separator, and its IsActive is then read to decide whether
            // the group title is worth printing.
            IReport firstReportWithSeparator = Report.FinalizeBodyWithSeparatingLine(firstReport);
            IReport secondReportWithSeparator = Report.FinalizeBodyWithSeparatingLine(secondReport);
            // Either timestamp part enables the timestamp, in whichever step block is being built.
            bool isResultCreationTimestampUsed = resultConfiguration.IsPartActive(MethodProtocolPart.ResultCreationTimestamp) || resultConfiguration.IsPartActive(MethodProtocolPart.SecondStepResultCreationTimestamp);

            // The group title appears only if the block has content. Example: with GroupTitles
            // active but every first- and second-report line inactive and both timestamp parts
            // off, isResultUsed is false and the title is omitted.
            bool isResultUsed = firstReportWithSeparator.IsActive || secondReportWithSeparator.IsActive || isResultCreationTimestampUsed;

            // Header block containing the translated group title and then the result timestamp
            // line.
            var resultReport = new Report
            {
                ReportParts = new IReportPart[]
                {
                    new Report(headerFooterConfiguration.IsPartActive(MethodProtocolPart.GroupTitles) && isResultUsed)
                    {
                        // The title key comes from the caller,
                        // "{StripPrintoutTaskResultHeaderSolute}" or
                        // "{StripPrintoutTaskResultHeaderSolvent}", and is translated when the
                        // block is built.
                        ReportParts = new []
                        {
                            new ReportLine(Outline.ReportHeader1, this._localization.Translate(resultTitleKey))
                        }
                    },
                    new Report(isResultCreationTimestampUsed)
                    {
                        ReportParts = new []
                        {
                            new ReportLine(Outline.Body1, resultDataAdapter.ResultTimestamp)
                        }
                    }
                }
            };

            // The header block also gets its own separator, which sets it apart from the step body
            // that follows.
            IReport resultReportWithSeparator = Report.FinalizeBodyWithSeparatingLine(resultReport);

            // Final order: title and timestamp block first, then weights and measured values, then
            // state and target lines.
            var report = new Report
            {
                ReportParts = new IReportPart[]
                {
                    resultReportWithSeparator,
                    firstReportWithSeparator,
                    secondReportWithSeparator,
                }
            };

            return report;
        }

        /// <summary>
        /// Translated item header, a single space, then ResultIdDefault. Example: if the header
        /// translates to "Solution" and ResultIdDefault is "3", the title is "Solution 3".
        /// </summary>
        public string DosingItemSpecificTitle
        {
            get
            {
                var result = this._localization.Translate("{StripPrintoutTaskItemSolutionHeader}") + " " + this.ResultIdDefault;
                return result;
            }
        }

        /// <summary>
        /// A null state returns ValueNotDefined; otherwise the enum value is passed through
        /// MethodsValueTranslator for display.
        /// </summary>
        private static string Format(ConcentrationState? concentrationState)
        {
            if (!concentrationState.HasValue)
            {
                return ValueNotDefined;
            }

            return MethodsValueTranslator.Translate(concentrationState.Value);
        }
    }
}
