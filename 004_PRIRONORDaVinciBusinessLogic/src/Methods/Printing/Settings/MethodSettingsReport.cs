/*
 * Builds a printable summary of one method's settings as a tree of report parts. The constructor
 * stores the data adapter and assembles the top-level list: a header with balance info, two title
 * lines, the body and a footer. The body is a nested Report whose sections come from private
 * getter properties, and each getter builds a fresh subtree from the adapter every time it is
 * read. Lines are ReportLine entries with an outline level and a braced text key, sometimes paired
 * with an adapter value. Optional blocks are Reports built with an activation flag and an empty
 * part array, whose ReportParts an object initializer then replaces. GetMethodSpecificPart picks
 * the method-type section from the adapter's type flags, and HasPredefinedItems decides whether
 * weighing items are listed as plain items or as templates; both listings share GetTemplateItems
 * for per-item detail.
 */
using PRIRONOR.DaVinci.BusinessLogic.Methods.AutomatedDosing.Report;
using PRIRONOR.DaVinci.BusinessLogic.Methods.IntervalWeighing.Report;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Printing.Settings;
using PRIRONOR.DaVinci.BusinessLogic.Methods.SimpleFormulation.Report;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Solution.Report;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Titration.Report;
using PRIRONOR.DaVinci.BusinessLogic.Printing.Label;
using PRIRONOR.DaVinci.BusinessLogic.Printing.ReportEngine;

namespace PRIRONOR.DaVinci.BusinessLogic.Methods.Printing.Settings
{
    /// <summary>
    /// Derives from Report and fills its inherited ReportParts in the constructor, so the finished
    /// object is itself the root of the part tree. The same Report type also serves as the
    /// container for every section and every optional block below it, which is why the tree can
    /// nest Reports inside Reports to any depth.
    /// </summary>
    public class MethodSettingsReport : Report
    {
        /// <summary>
        /// In the shown code this is assigned only in the constructor, and every instance section
        /// getter reads from it. The static helpers GetTemplateItems,
        /// CreateSolutionItemTemplateReportPart and GetLabelExportReportPart never touch it. They
        /// see only the adapter passed to them, which is why they can be static.
        /// </summary>
        private MethodSettingsReportDataAdapter Adapter { get; set; }

        /// <summary>
        /// Builds the whole tree eagerly inside the constructor, so a finished instance holds fixed
        /// parts and later changes to the adapter are not picked up. A null adapter cannot work: at
        /// the latest, reading Adapter.MethodName for the second title line throws a
        /// NullReferenceException.
        /// </summary>
        public MethodSettingsReport(MethodSettingsReportDataAdapter adapter)
        {
            // This must stay before the ReportParts assignment. Every element of the array below,
            // including the ReportBody getter and all the section getters it calls, dereferences
            // Adapter. If the order were swapped, they would read a null property and throw.
            Adapter = adapter;
            // Array initializer elements are evaluated left to right, so the header and title
            // lines are built before ReportBody runs its section getters. Every adapter member
            // read by those getters is read here, at construction time, even inside blocks whose
            // activation flag is false. C# evaluates every initializer expression regardless of
            // the flag value. The only branches skipped are the early returns in
            // WeighingItemReportPart and TemplateReportPart, the untaken type branches in
            // GetMethodSpecificPart, and the null label adapters in GetLabelExportReportPart. Note
            // that the method name is used here directly as the text of a Header1 line, not as a
            // value beside a key.
            ReportParts = new IReportPart[]
                          {
					              ReportTemplate.GetReportHeaderWithBalanceInfo("{StripPrintoutMethodSettings}", Adapter),
                              new ReportLine(Outline.Header1, "{StripPrintoutMethodSettingsMethodHeader}"),
                              new ReportLine(Outline.Header1, Adapter.MethodName),
                              ReportBody,
                              ReportTemplate.GetReportFooter()
                          };
        }

        /// <summary>
        /// Groups the eight settings sections into one Report, in the order they are printed:
        /// general, method-specific, ID format, weighing configuration, weighing items, templates,
        /// automation, and print/export. Weighing items and templates are listed back to back, but
        /// at most one of them is built with content, because each returns an inactive empty Report
        /// when the other applies.
        /// </summary>
        private IReportPart ReportBody
        {
            get
            {
                // A new Report is created on every read, because none of the section getters
                // caches its result. In the shown code the constructor reads this property once,
                // but any further read would rebuild every section and reread every adapter member
                // it uses.
                return new Report
                       {
                           ReportParts = new IReportPart[]
                                         {
                                             GeneralReportPart,
                                             GetMethodSpecificPart(),
                                             IdFormatReportPart,
                                             WeighingConfigurationReportPart,
                                             WeighingItemReportPart,
                                             TemplateReportPart,
                                             AutomationReportPart,
                                             PrintExportReportPart
                                         }
                       };
            }
        }

        /// <summary>
        /// Returns the section for the method's type by testing the adapter's type flags in a fixed
        /// order and returning on the first one that is true. Each branch hands its own sub-adapter
        /// to the matching report class's static GetReportBody. Only the chosen branch's
        /// sub-adapter is read.
        /// </summary>
        private IReportPart GetMethodSpecificPart()
        {
            // Because the checks return on the first match, their order decides the result when
            // more than one flag is true. For example, with IsSimpleFormulation and IsTitration
            // both true, only the simple formulation body is returned, and the titration adapter
            // is never read.
            if (Adapter.IsSimpleFormulation)
            {
                // Simple formulation is the only branch that also receives HasPredefinedItems.
                // That is the same flag that, further down, chooses between WeighingItemReportPart
                // and TemplateReportPart.
                return SimpleFormulationMethodSettingsReport.GetReportBody(Adapter.SimpleFormulationMethodSettingsReportDataAdapter, Adapter.HasPredefinedItems);
            }

            if (Adapter.IsIntervalWeighing)
            {
                return IntervalWeighingMethodSettingsReport.GetReportBody(Adapter.IntervalWeighingMethodSettingsReportDataAdapter);
            }

            if (Adapter.IsTitration)
            {
                return TitrationMethodSettingsReport.GetReportBody(Adapter.TitrationMethodSettingsReportDataAdapter);
            }

            if (Adapter.IsAutomatedDosing)
            {
                return AutomatedDosingMethodSettingsReport.GetReportBody(Adapter.AutomatedDosingMethodSettingsReportDataAdapter);
            }
            
            // This is the last of the type-specific checks. Any method type not matched by one of
            // the five flags above falls through to the generic handling below.
            if(Adapter.IsSolution)
            {
                return SolutionMethodSettingsReport.GetReportBody(Adapter.SolutionMethodSettingsReportDataAdapter);
            }

            // For other method types, a non-null MethodSpecificSettingsReportDataAdapter supplies
            // its MethodSpecificParts as-is. When that adapter is null, an inactive Report with an
            // empty part array fills the slot instead, so the parent body array never holds null
            // because of a missing adapter.
            IReportPart methodSpecificSettingsReport = Adapter.MethodSpecificSettingsReportDataAdapter != null ?
                            Adapter.MethodSpecificSettingsReportDataAdapter.MethodSpecificParts : 
                            new Report(isReportActiveFlag: false, reportParts: new IReportPart[0]);

            return methodSpecificSettingsReport;
        }

        /// <summary>
        /// Builds the general section: a Header2 title followed by four Body2 key/value lines for
        /// method type, name, comment and locked state. The method name printed here as a value is
        /// the same Adapter.MethodName the constructor already used as a Header1 title line.
        /// </summary>
        private IReportPart GeneralReportPart
        {
            get
            {
                return new Report
                       {
                           ReportParts = new IReportPart[]
                                         {
                                             new ReportLine(Outline.Header2, "{StripPrintoutMethodSettingsGeneralHeader}"),
                                             new ReportLine(Outline.Body2, "{StripPrintoutMethodSettingsMethodTypeName}", Adapter.MethodTypeName),
                                             new ReportLine(Outline.Body2, "{StripPrintoutMethodSettingsMethodName}", Adapter.MethodName),
                                             new ReportLine(Outline.Body2, "{StripPrintoutMethodSettingsMethodComment}", Adapter.Comment),
                                             new ReportLine(Outline.Body2, "{StripPrintoutMethodSettingsMethodLocked}", Adapter.Locked)
                                         }
                       };
            }
        }

        /// <summary>
        /// Builds the ID format section with up to three task ID blocks and, optionally, up to
        /// three result ID blocks. Each block prints a mode, a description and a default value. The
        /// description lines all share one key. The default line instead takes its label text from
        /// the adapter (TaskIdDefaultLabelN or ResultIdDefaultLabelN), so that label changes with
        /// the adapter rather than being a fixed key.
        /// </summary>
        private IReportPart IdFormatReportPart
        {
            get
            {
                // TaskIdCount and ResultIdCount are printed as plain values. Each numbered block
                // is gated separately by its own HasTaskIdN or HasResultIdN flag, and nothing here
                // derives those flags from the counts. The whole result ID group, including its
                // count line, is nested inside a block gated by AreResultIdsDefinable. The task ID
                // group has no such outer gate.
                return new Report()
                       {
                           ReportParts = new IReportPart[]
                                         {
                                             new ReportLine(Outline.Header2, "{StripPrintoutMethodSettingsIdFormatHeader}"),
                                             new ReportLine(Outline.Body2, "{StripPrintoutMethodSettingsTaskIds}"),
                                             new ReportLine(Outline.Body4, "{StripPrintoutMethodSettingsNumberOfTaskIds}", Adapter.TaskIdCount),
                                             new Report(isReportActiveFlag: Adapter.HasTaskId1, reportParts: new IReportPart[0])
                                             {
                                                 ReportParts = new IReportPart[]
                                                               {
                                                                   new ReportLine(Outline.Body4, "{StripPrintoutMethodSettingsTaskIdLabel1}", Adapter.TaskIdMode1),
                                                                   new ReportLine(Outline.Body4, "{StripPrintoutMethodSettingsIddescriptionLabel}", Adapter.TaskIdName1),
                                                                   new ReportLine(Outline.Body4, Adapter.TaskIdDefaultLabel1, Adapter.TaskIdDefault1)
                                                               }
                                             },
                                             new Report(isReportActiveFlag: Adapter.HasTaskId2, reportParts: new IReportPart[0])
                                             {
                                                 ReportParts = new IReportPart[]
                                                               {
                                                                   new ReportLine(Outline.Body4, "{StripPrintoutMethodSettingsTaskIdLabel2}", Adapter.TaskIdMode2),
                                                                   new ReportLine(Outline.Body4, "{StripPrintoutMethodSettingsIddescriptionLabel}", Adapter.TaskIdName2),
                                                                   new ReportLine(Outline.Body4, Adapter.TaskIdDefaultLabel2, Adapter.TaskIdDefault2)
                                                               }
                                             },
                                             new Report(isReportActiveFlag: Adapter.HasTaskId3, reportParts: new IReportPart[0])
                                             {
                                                 ReportParts = new IReportPart[]
                                                               {
                                                                   new ReportLine(Outline.Body4, "{StripPrintoutMethodSettingsTaskIdLabel3}", Adapter.TaskIdMode3),
                                                                   new ReportLine(Outline.Body4, "{StripPrintoutMethodSettingsIddescriptionLabel}", Adapter.TaskIdName3),
                                                                   new ReportLine(Outline.Body4, Adapter.TaskIdDefaultLabel3, Adapter.TaskIdDefault3)
                                                               }
                                             },
                                             new Report(isReportActiveFlag: Adapter.AreResultIdsDefinable, reportParts: new IReportPart[0])
                                             {
                                                 ReportParts = new IReportPart[]
                                                               {
                                                                   new ReportLine(Outline.Body2, "{StripPrintoutMethodSettingsResultIds}"),
                                                                   new ReportLine(Outline.Body4, "{StripPrintoutMethodSettingsNumberOfResultIds}", Adapter.ResultIdCount),
                                                                   new Report(isReportActiveFlag: Adapter.HasResultId1, reportParts: new IReportPart[0])
                                                                   {
                                                                       ReportParts = new IReportPart[]
                                                                                     {
                                                                                         new ReportLine(Outline.Body4, "{StripPrintoutMethodSettingsResultIdLabel1}", Adapter.ResultIdMode1),
                                                                                         new ReportLine(Outline.Body4, "{StripPrintoutMethodSettingsIddescriptionLabel}", Adapter.ResultIdName1),
                                                                                         new ReportLine(Outline.Body4, Adapter.ResultIdDefaultLabel1, Adapter.ResultIdDefault1)
                                                                                     }
                                                                   },
                                                                   new Report(isReportActiveFlag: Adapter.HasResultId2, reportParts: new IReportPart[0])
                                                                   {
                                                                       ReportParts = new IReportPart[]
                                                                                     {
                                                                                         new ReportLine(Outline.Body4, "{StripPrintoutMethodSettingsResultIdLabel2}", Adapter.ResultIdMode2),
                                                                                         new ReportLine(Outline.Body4, "{StripPrintoutMethodSettingsIddescriptionLabel}", Adapter.ResultIdName2),
                                                                                         new ReportLine(Outline.Body4, Adapter.ResultIdDefaultLabel2, Adapter.ResultIdDefault2)
                                                                                     }
                                                                   },
                                                                   new Report(isReportActiveFlag: Adapter.HasResultId3, reportParts: new IReportPart[0])
                                                                   {
                                                                       ReportParts = new IReportPart[]
                                                                                     {
                                                                                         new ReportLine(Outline.Body4, "{StripPrintoutMethodSettingsResultIdLabel3}", Adapter.ResultIdMode3),
                                                                                         new ReportLine(Outline.Body4, "{StripPrintoutMethodSettingsIddescriptionLabel}", Adapter.ResultIdName3),
                                                                                         new ReportLine(Outline.Body4, Adapter.ResultIdDefaultLabel3, Adapter.ResultIdDefault3)
                                                                                     }
                                                                   },
                                                               }
                                             }
                                         }
                       };
            }
        }

        /// <summary>
        /// Lists the weighing items when the method does not use predefined items. Each entry
        /// optionally shows a default-configuration line and then the per-item detail from
        /// GetTemplateItems.
        /// </summary>
        private IReportPart WeighingItemReportPart
        {
            get
            {
                // Returning here means that, for methods with predefined items, neither
                // WeighingItemTemplateReportDataAdapters nor ReportList.Create is touched by this
                // getter; TemplateReportPart builds the listing instead. The returned inactive
                // empty Report keeps this getter's slot in the body array non-null.
                if (Adapter.HasPredefinedItems)
                {
                    return new Report(isReportActiveFlag: false, reportParts: new IReportPart[0]);
                }

                // ReportList.Create receives the item adapters and a lambda that builds one Report
                // per item. Inside the lambda, lowercase adapter is the current
                // WeighingItemTemplateReportDataAdapter and capitalised Adapter is still the
                // method-level adapter property. Mixing the two up changes whether a value is per
                // item or per method.
                return new Report()
                       {
                           ReportParts = new IReportPart[]
                                         {
                                             new ReportLine(Outline.Header2, "{StripPrintoutMethodSettingsWeighingItemHeader}"),
                                             ReportList.Create(Adapter.WeighingItemTemplateReportDataAdapters, adapter => new Report()
                                                                                                                          {
                                                                                                                              ReportParts = new IReportPart[]
                                                                                                                                            {
                                                                                                                                                new Report(!Adapter.IsSqc, new IReportPart[0])
                                                                                                                                                {
                                                                                                                                                    // The gate uses the method-level Adapter.IsSqc,
                                                                                                                                                    // whereas GetTemplateItems tests the item-level
                                                                                                                                                    // adapter.IsSqc. The array here is implicitly typed,
                                                                                                                                                    // so its element type is inferred as ReportLine, not
                                                                                                                                                    // IReportPart as in the other blocks.
                                                                                                                                                    ReportParts = new []{new ReportLine(Outline.Body2, "{StripPrintoutMethodSettingsDefaultConfiguration}")}
                                                                                                                                                },
                                                                                                                                                GetTemplateItems(adapter)
                                                                                                                                            }
                                                                                                                          }
                             )
                                         }
                       };
            }
        }

        /// <summary>
        /// Lists the predefined templates when the method uses them. This is the counterpart of
        /// WeighingItemReportPart: for each item it prints the result ID heading, then its result
        /// ID values, then the same per-item detail from GetTemplateItems.
        /// </summary>
        private IReportPart TemplateReportPart
        {
            get
            {
                // This is the exact inverse of the condition in WeighingItemReportPart. With
                // HasPredefinedItems true, this getter builds the template list and the weighing
                // item getter returns an inactive empty Report. With it false, the roles swap.
                // Either way, only one of the two builds a listing.
                if (!Adapter.HasPredefinedItems)
                {
                    return new Report(isReportActiveFlag: false, reportParts: new IReportPart[0]);
                }

                // In each template entry, the description label comes from the method-level
                // Adapter.ResultIdNameN and the value comes from the item's
                // adapter.ResultIdValueN. The blocks are gated by the method-level HasResultIdN
                // flags. Unlike in IdFormatReportPart, these blocks are not wrapped in an
                // AreResultIdsDefinable block.
                return new Report()
                       {
                           ReportParts = new IReportPart[]
                                         {
                                             new ReportLine(Outline.Header2, "{StripPrintoutMethodSettingsTemplatesHeader}"),
                                             ReportList.Create(Adapter.WeighingItemTemplateReportDataAdapters, adapter => new Report()
                                                                                                                          {
                                                                                                                              ReportParts = new IReportPart[]
                                                                                                                                            {
                                                                                                                                                new ReportLine(Outline.Body2, adapter.ResultId),
                                                                                                                                                new Report(isReportActiveFlag: Adapter.HasResultId1, reportParts: new IReportPart[0])
                                                                                                                                                {
                                                                                                                                                    ReportParts = new IReportPart[]
                                                                                                                                                                  {
                                                                                                                                                                      new ReportLine(Outline.Body4, Adapter.ResultIdName1, adapter.ResultIdValue1)
                                                                                                                                                                  }
                                                                                                                                                },
                                                                                                                                                new Report(isReportActiveFlag: Adapter.HasResultId2, reportParts: new IReportPart[0])
                                                                                                                                                {
                                                                                                                                                    ReportParts = new IReportPart[]
                                                                                                                                                                  {
                                                                                                                                                                      new ReportLine(Outline.Body4, Adapter.ResultIdName2, adapter.ResultIdValue2)
                                                                                                                                                                  }
                                                                                                                                                },
                                                                                                                                                new Report(isReportActiveFlag: Adapter.HasResultId3, reportParts: new IReportPart[0])
                                                                                                                                                {
                                                                                                                                                    ReportParts = new IReportPart[]
                                                                                                                                                                  {
                                                                                                                                                                      new ReportLine(Outline.Body4, Adapter.ResultIdName3, adapter.ResultIdValue3)
                                                                                                                                                                  }
                                                                                                                                                },
                                                                                                                                                GetTemplateItems(adapter)
                                                                                                                                            }
                                                                                                                          }
                             )
                                         }
                       };
            }
        }

        /// <summary>
        /// Builds the detail lines for one weighing item or template from that item's adapter
        /// alone, with each group gated by an item-level flag. Display unit and the target weight
        /// block are skipped for solution items, because CreateSolutionItemTemplateReportPart
        /// prints solution-specific equivalents. The item's MethodSpecificTemplateParts are
        /// appended last, exactly as supplied.
        /// </summary>
        private static IReportPart GetTemplateItems(WeighingItemTemplateReportDataAdapter adapter)
        {
            return new Report()
                   {
                       ReportParts = new IReportPart[]
                                     {
                                         new Report(adapter.IsMolarMassMandatory, new IReportPart[0])
                                         {
                                             // This object initializer runs after the constructor,
                                             // so it replaces the empty array passed as the
                                             // constructor's second argument. The constructor call
                                             // still sets the activation flag. Every optional
                                             // block in this class follows the same two-step
                                             // pattern.
                                             ReportParts = new IReportPart[]
                                                           {
                                                               new ReportLine(Outline.Body4, "{StripPrintoutMethodSettingsMolarMassLabel}", adapter.MolarMass)
                                                           }
                                         },
                                         new Report(adapter.IsPurityMandatory, new IReportPart[0])
                                         {
                                             ReportParts = new IReportPart[]
                                                           {
                                                               new ReportLine(Outline.Body4, "{StripPrintoutMethodSettingsPurityLabel}", adapter.Purity)
                                                           }
                                         },
                                         new Report(adapter.IsAutomatedDosing, new IReportPart[0])
                                         {
                                             ReportParts = new IReportPart[]
                                                           {
                                                               new ReportLine(Outline.Body4, "{StripPrintoutMethodSettingsSubstanceLabel}", adapter.SubstanceName)
                                                           }
                                         },
                                         new Report(adapter.IsPieceCounting, new IReportPart[0])
                                         {
                                             ReportParts = new IReportPart[]
                                                           {
                                                               new ReportLine(Outline.Body4, "{StripPrintoutMethodSettingsReferenceNumberOfPiecesLabel}", adapter.ReferenceNumberOfPieces),
                                                               new ReportLine(Outline.Body4, "{StripPrintoutMethodSettingsAverageWeightForOnePieceLabel}", adapter.AverageWeightForOnePiece)
                                                           }
                                         },
                                         CreateSolutionItemTemplateReportPart(adapter),
                                         new Report(isReportActiveFlag: !adapter.IsPieceCounting && !adapter.IsSqc && !adapter.IsSolution, reportParts: new IReportPart[0])
                                         {
                                             ReportParts = new IReportPart[]
                                                           {
                                                               new ReportLine(Outline.Body4, "{StripPrintoutMethodSettingsDisplayUnit}", adapter.DisplayUnit)
                                                           }
                                         },
                                         new Report(isReportActiveFlag: adapter.RequiresTargetWeightAndTolerancesDefinition && !adapter.IsSolution, reportParts: new IReportPart[0])
                                         {
                                             ReportParts = new IReportPart[]
                                                           {
                                                               new ReportLine(Outline.Body4, "{StripPrintoutMethodSettingsTargetWeightLabel}", adapter.TargetWeight),
                                                               new Report(adapter.IsTargetConcentrationMandatory, new IReportPart[0])
                                                               {
                                                                   ReportParts = new IReportPart[]
                                                                                 {
                                                                                     new ReportLine(Outline.Body4, "{StripPrintoutMethodSettingsTargetConcentrationLabel}", adapter.TargetConcentration)
                                                                                 }
                                                               },
                                                               new Report(adapter.HasTargetWeightSet, new IReportPart[0])
                                                               {
                                                                   ReportParts = new IReportPart[]
                                                                                 {
                                                                                     new ReportLine(Outline.Body4, "{StripPrintoutMethodSettingsToleranceMinLabel}", adapter.LowerTolerance),
                                                                                     new ReportLine(Outline.Body4, "{StripPrintoutMethodSettingsToleranceMaxLabel}", adapter.UpperTolerance)
                                                                                 }
                                                               }
                                                           }
                                         },
                                         adapter.MethodSpecificTemplateParts,
                                     }
                   };
        }

        /// <summary>
        /// Builds the solution section for one item. It has three parts: solution-level settings, a
        /// solvent subsection with only the substance name, and a solute subsection with purity,
        /// molar mass, target weight and tolerances. Several lines inside, such as concentration
        /// tolerance, solution target and solute target weight, have no flag of their own and
        /// depend only on the outer IsSolution gate.
        /// </summary>
        private static Report CreateSolutionItemTemplateReportPart(WeighingItemTemplateReportDataAdapter adapter)
        {
            // The gate uses the item's IsSolution. For a solution item, GetTemplateItems turns off
            // both its display unit block and its target weight block, so this section's
            // SolutionDisplayUnit and solution or solute target lines take their place. For
            // example, if IsSolution and RequiresTargetWeightAndTolerancesDefinition are both
            // true, only the solution-specific target lines are built with an active flag.
            return new Report(isReportActiveFlag: adapter.IsSolution, reportParts: new IReportPart[0])
            {
                ReportParts = new IReportPart[]
                              {
                                  new ReportLine(Outline.Body2, "{StripPrintoutMethodSettingsSolutionHeader}"),
                                  new Report(isReportActiveFlag: adapter.IsSolutionTargetConcentrationDefinable, reportParts: new IReportPart[0])
                                  {
                                      ReportParts = new IReportPart[]
                                                    {
                                                        new ReportLine(Outline.Body4, "{StripPrintoutMethodSettingsSolutionTargetConcentration}", adapter.SolutionTargetConcentration)
                                                    }
                                  },
                                  new Report(isReportActiveFlag: adapter.IsDilutionFactorDefinable, reportParts: new IReportPart[0])
                                  {
                                      ReportParts = new IReportPart[]
                                                    {
                                                        new ReportLine(Outline.Body4, "{StripPrintoutMethodSettingsDilutionFactor}", adapter.DilutionFactor)
                                                    }
                                  },
                                  new ReportLine(Outline.Body4, "{StripPrintoutMethodSettingsSolutionConcentrationTolerance}", adapter.SolutionConcentrationTolerance),
                                  new ReportLine(Outline.Body4, "{StripPrintoutMethodSettingsSolutionTarget}", adapter.SolutionTargetWeight),
                                  new Report(isReportActiveFlag: adapter.IsSolutionDensityDefinable, reportParts: new IReportPart[0])
                                  {
                                      ReportParts = new IReportPart[]
                                                    {
                                                        new ReportLine(Outline.Body4, "{StripPrintoutMethodSettingsSolutionDensity}", adapter.SolutionDensity)
                                                    }
                                  },
                                  new ReportLine(Outline.Body4, "{StripPrintoutMethodSettingsSolutionDisplayUnit}", adapter.SolutionDisplayUnit),
                                  new ReportLine(Outline.Body2, "{StripPrintoutMethodSettingsSolventHeader}"),
                                  new ReportLine(Outline.Body4, "{StripPrintoutMethodSettingsSubstanceName}", adapter.SubstanceNameSolvent),
                                  new ReportLine(Outline.Body2, "{StripPrintoutMethodSettingsSoluteHeader}"),
                                  new ReportLine(Outline.Body4, "{StripPrintoutMethodSettingsSubstanceName}", adapter.SubstanceNameSolute),
                                  new Report(isReportActiveFlag: adapter.IsSolutionPurityMandatory, reportParts: new IReportPart[0])
                                  {
                                      ReportParts = new IReportPart[]
                                                    {
                                                        new ReportLine(Outline.Body4, "{StripPrintoutMethodSettingsSolutePurity}", adapter.SolutionPurity)
                                                    }
                                  },
                                  new Report(isReportActiveFlag: adapter.IsSolutionMolarMassDefinable, reportParts: new IReportPart[0])
                                  {
                                      ReportParts = new IReportPart[]
                                                    {
                                                        new ReportLine(Outline.Body4, "{StripPrintoutMethodSettingsSoluteMolarMass}", adapter.SolutionMolarMass)
                                                    }
                                  },
                                  new ReportLine(Outline.Body4, "{StripPrintoutMethodSettingsSoluteTargetWeight}", adapter.SoluteTargetWeight),
                                  new ReportLine(Outline.Body4, "{StripPrintoutMethodSettingsSoluteLowerTolerance}", adapter.SoluteLowerTolerance),
                                  new ReportLine(Outline.Body4, "{StripPrintoutMethodSettingsSoluteUpperTolerance}", adapter.SoluteUpperTolerance)
                              }
            };
        }

        /// <summary>
        /// Builds the weighing section: SmartTrac, info unit, custom unit, tolerance profiles,
        /// capture mode, task and batch statistics, and antistatic settings. Most groups pair an
        /// outer "definable" or "available" flag with an inner "enabled" flag that gates the detail
        /// lines.
        /// </summary>
        private IReportPart WeighingConfigurationReportPart
        {
            get
            {
                // The tolerance profile header and method profile line are the only entries in
                // this section with no flag. Where a line prints an enabled state and a nested
                // block shows its details, the printed value and the gate are separate adapter
                // members. Examples are InfoUnitEnabled and IsInfoUnitEnabled, and
                // IsBatch1StatisticEnabledStringValue and IsBatch1StatisticEnabled. Changing how
                // one is computed does not change the other.
                return new Report()
                {
                    ReportParts = new IReportPart[]
                    {
                        new ReportLine(Outline.Header2, "{StripPrintoutMethodSettingsWeighingHeader}"),
                        new Report(isReportActiveFlag: Adapter.IsSmartTracDefinable, reportParts: new IReportPart[0])
                        {
                            ReportParts = new IReportPart[]
                            {
                              new ReportLine(Outline.Body2, "{StripPrintoutMethodSettingsSmartTrac}", Adapter.SmartTracEnabled),
                            },
                        },
                        new Report(isReportActiveFlag: Adapter.IsInfoUnitDefinable, reportParts: new IReportPart[0])
                        {
                            ReportParts = new IReportPart[]
                            {
                                new ReportLine(Outline.Body2, "{StripPrintoutMethodSettingsShowInfoWeight}", Adapter.InfoUnitEnabled),
                                new Report(isReportActiveFlag: Adapter.IsInfoUnitEnabled, reportParts: new IReportPart[0])
                                {
                                    ReportParts = new IReportPart[]
                                    {
                                      new ReportLine(Outline.Body4, "{StripPrintoutMethodSettingsInfoUnit}", Adapter.InfoUnit),
                                    },
                                },
                            },
                        },
                        new Report(isReportActiveFlag: Adapter.IsCustomUnitDefinable, reportParts: new IReportPart[0])
                        {
                            ReportParts = new IReportPart[]
                            {
                                new ReportLine(Outline.Body2, "{StripPrintoutMethodSettingsCustomUnit}"),
                                new ReportLine(Outline.Body4, "{StripPrintoutMethodSettingsDefineCustomUnit}", Adapter.CustomUnitEnabled),
                                new Report(isReportActiveFlag: Adapter.IsCustomUnitEnabled, reportParts: new IReportPart[0])
                                {
                                    ReportParts = new IReportPart[]
                                    {
                                      new ReportLine(Outline.Body4, "{StripPrintoutMethodSettingsCustomUnitName}", Adapter.CustomUnitName),
                                      new ReportLine(Outline.Body4, "{StripPrintoutMethodSettingsCustomUnitFormula}", Adapter.CustomUnitFormulaName),
                                      new ReportLine(Outline.Body4, "{StripPrintoutMethodSettingsCustomUnitFactor}", Adapter.CustomUnitFactor),
                                      new ReportLine(Outline.Body4, "{StripPrintoutMethodSettingsCustomUnitReadability}", Adapter.CustomUnitReadability),
                                    },
                                },
                            },
                        },
                        new ReportLine(Outline.Body2, "{StripPrintoutMethodSettingsToleranceProfile}"),
                        new ReportLine(Outline.Body4, "{StripPrintoutMethodSettingsMethodProfileUsage}", Adapter.ToleranceProfileName),
                        new Report(isReportActiveFlag: Adapter.IsLiquidDosingToleranceProfileConfigurable, reportParts: new IReportPart[0])
                        {
                            ReportParts = new IReportPart[]
                            {
                              new ReportLine(Outline.Body4, "{StripPrintoutMethodSettingsLiquidDosingProfile}", Adapter.LiquidDosingToleranceProfileName),
                            },
                        },
                        new Report(isReportActiveFlag: Adapter.IsWeighingCaptureModeDefinable, reportParts: new IReportPart[0])
                        {
                            ReportParts = new IReportPart[]
                            {
                                new ReportLine(Outline.Body4, "{StripPrintoutMethodSettingsWeightCaptureMode}", Adapter.CaptureModeName),
                                new Report(isReportActiveFlag: Adapter.IsCaptureDelayMandatory, reportParts: new IReportPart[0])
                                {
                                    ReportParts = new IReportPart[]
                                    {
                                      new ReportLine(Outline.Body4, "{StripPrintoutMethodSettingsWeightCaptureDelay}", Adapter.CaptureDelay),
                                    },
                                },
                                new Report(isReportActiveFlag: Adapter.IsCaptureDurationMandatory, reportParts: new IReportPart[0])
                                {
                                    ReportParts = new IReportPart[]
                                    {
                                      new ReportLine(Outline.Body4, "{StripPrintoutMethodSettingsWeightCaptureDuration}", Adapter.CaptureDuration),
                                    },
                                },
                            },
                        },
                        new Report(isReportActiveFlag: Adapter.IsTaskStatisticsAvailable, reportParts: new IReportPart[0])
                        {
                            ReportParts = new IReportPart[]
                            {
                                new ReportLine(Outline.Body2, "{StripPrintoutMethodSettingsTaskStatisticsLabel}", Adapter.IsTaskStatisticEnabled),
                            },
                        },
                        new Report(isReportActiveFlag: Adapter.IsBatchStatisticsAvailable, reportParts: new IReportPart[0])
                        {
                            ReportParts = new IReportPart[]
                            {
                               new ReportLine(Outline.Body2, "{StripPrintoutMethodSettingsBatch1StatisticsLabel}", Adapter.IsBatch1StatisticEnabledStringValue),
                                new Report(isReportActiveFlag: Adapter.IsBatch1StatisticEnabled, reportParts: new IReportPart[0])
                                {
                                    ReportParts = new IReportPart[]
                                    {
                                      new ReportLine(Outline.Body4, "{StripPrintoutMethodSettingsBatchStatisticsNameLabel}", Adapter.Batch1StatisticName),
                                    },
                                },
                                new ReportLine(Outline.Body2, "{StripPrintoutMethodSettingsBatch2StatisticsLabel}", Adapter.IsBatch2StatisticEnabledStringValue),
                                new Report(isReportActiveFlag: Adapter.IsBatch2StatisticEnabled, reportParts: new IReportPart[0])
                                {
                                    ReportParts = new IReportPart[]
                                    {
                                      new ReportLine(Outline.Body4, "{StripPrintoutMethodSettingsBatchStatisticsNameLabel}", Adapter.Batch2StatisticName),
                                    },
                                },
                            },
                        },
                        new Report(isReportActiveFlag: Adapter.HasAntistaticConfiguration, reportParts: new IReportPart[0])
                        {
                            ReportParts = new IReportPart[]
                            {
                               new ReportLine(Outline.Body2, "{StripPrintoutMethodSettingsAntistaticConfiguration}"),
                               new ReportLine(Outline.Body4, "{StripPrintoutMethodSettingsAntistaticIonizerState}", Adapter.AntistaticConfigurationIonizerState),
                               new Report(isReportActiveFlag: Adapter.IsAntistaticConfigurationIonizerStateEnabled, reportParts: new IReportPart[0])
                                {
                                    ReportParts = new IReportPart[]
                                    {
                                      new ReportLine(Outline.Body4, "{StripPrintoutMethodSettingsAntistaticIonizerDuration}", Adapter.AntistaticConfigurationIonizerDuration),
                                    },
                                },
                               new Report(isReportActiveFlag: Adapter.IsAntistaticConfigurationStaticDetectAvailable, reportParts: new IReportPart[0])
                                {
                                    ReportParts = new IReportPart[]
                                    {
                                      new ReportLine(Outline.Body4, "{StripPrintoutMethodSettingsAntistaticStaticDetectMode}", Adapter.AntistaticConfigurationStaticDetectMode),
                                      new Report(isReportActiveFlag: Adapter.IsAntistaticConfigurationStaticDetectModeEnabled, reportParts: new IReportPart[0])
                                      {
                                          ReportParts = new IReportPart[]
                                                        {
                                                            new ReportLine(Outline.Body4, "{StripPrintoutMethodSettingsAntistaticStaticDetectDetectionThreshold}", Adapter.AntistaticConfigurationStaticDetectDetectionThreshold),
                                                            new ReportLine(Outline.Body4, "{StripPrintoutMethodSettingsAntistaticConfigurationStaticDetectDisplayApproximateWeighingError}", Adapter.AntistaticConfigurationStaticDetectDisplayApproximateWeighingError)
                                                        }
                                      }
                                    },
                                },
                            },
                        },
                    },
                };
            }
        }

        /// <summary>
        /// Builds the automation section. The barcode scanner destination is always built active.
        /// Feeder, manual feed count and weighing automation are each gated by their own flag.
        /// Weighing automation holds five independently gated groups: automatic result, automatic
        /// zero, tare mode, tare after result, and automatic task completion.
        /// </summary>
        private IReportPart AutomationReportPart
        {
            get
            {
                // The feeder group nests three levels: IsAutomaticFeederDefinable, then
                // IsAutomaticFeederSupport, then AutomaticFeederIsPlausibilityDefinable. Discharge
                // and feed rate sit at the middle level, so they share the support gate but not
                // the plausibility gate. Under tare mode, IsAutomaticTare and IsPreTare are
                // separate sibling flags, so both the threshold line and the pre-tare weight line
                // are active when both flags are true.
                return new Report()
                       {
                           ReportParts = new IReportPart[]
                                         {
                                             new ReportLine(Outline.Header2, "{StripPrintoutMethodSettingsAutomationHeader}"),
                                             new ReportLine(Outline.Body2, "{StripPrintoutMethodSettingsBarcodeScannerDataDestination}", Adapter.BarcodeScannerDataDestinationName),
                                             new Report(isReportActiveFlag: Adapter.IsAutomaticFeederDefinable, reportParts: new IReportPart[0])
                                             {
                                                 ReportParts = new IReportPart[]
                                                               {
                                                                   new ReportLine(Outline.Body2, "{StripPrintoutMethodSettingsFeederSupport}", Adapter.AutomaticFeederSupport),
                                                                   new Report(isReportActiveFlag: Adapter.IsAutomaticFeederSupport, reportParts: new IReportPart[0])
                                                                   {
                                                                       ReportParts = new IReportPart[]
                                                                                     {
                                                                                         new ReportLine(Outline.Body4, "{StripPrintoutMethodSettingsFeederNumberOfItemsToFeed}", Adapter.AutomaticFeederNumberOfItemsToFeed),
                                                                                         new Report(isReportActiveFlag: Adapter.AutomaticFeederIsPlausibilityDefinable, reportParts: new IReportPart[0])
                                                                                         {
                                                                                             ReportParts = new IReportPart[]
                                                                                                           {
                                                                                                               new ReportLine(Outline.Body4, "{StripPrintoutMethodSettingsFeederPlausibilityLimits}", Adapter.AutomaticFeederPlausibilityLimits)
                                                                                                           }
                                                                                         },
                                                                                         new ReportLine(Outline.Body4, "{StripPrintoutMethodSettingsFeederDischarge}", Adapter.AutomaticFeederDischarge),
                                                                                         new ReportLine(Outline.Body4, "{StripPrintoutMethodSettingsFeederFeedRate}", Adapter.AutomaticFeederFeedRate)
                                                                                     }
                                                                   }
                                                               }
                                             },
                                             new Report(isReportActiveFlag: Adapter.IsSampleSeriesConfigurable, reportParts: new IReportPart[0])
                                             {
                                                 ReportParts = new IReportPart[]
                                                               {
                                                                   new ReportLine(Outline.Body2, "{StripPrintoutMethodSettingsNumberOfItemsToFeedManually}", Adapter.NumberOfItemsToFeedManually),
                                                               }
                                             },
                                             new Report(isReportActiveFlag: Adapter.IsWeighingAutomationDefinable, reportParts: new IReportPart[0])
                                             {
                                                 ReportParts = new IReportPart[]
                                                               {
                                                                   new Report(isReportActiveFlag: Adapter.IsAutomaticResultDefinable, reportParts: new IReportPart[0])
                                                                   {
                                                                       // The automatic result line prints the trigger name
                                                                       // rather than a boolean value. The threshold and
                                                                       // weight trigger lines are siblings with their own
                                                                       // flags, IsAutomaticResultEnabled and
                                                                       // IsWeightTriggerMandatory, and neither depends on
                                                                       // the other being set.
                                                                       ReportParts = new IReportPart[]
                                                                                     {
                                                                                         new ReportLine(Outline.Body2, "{StripPrintoutMethodSettingsAutomaticResult}", Adapter.AutomaticResultTriggerName),
                                                                                         new Report(isReportActiveFlag: Adapter.IsAutomaticResultEnabled, reportParts: new IReportPart[0])
                                                                                         {
                                                                                             ReportParts = new IReportPart[]
                                                                                                           {
                                                                                                               new ReportLine(Outline.Body4, "{StripPrintoutMethodSettingsAutomaticResultThreshold}", Adapter.AutomaticResultThreshold)
                                                                                                           }
                                                                                         },
                                                                                         new Report(isReportActiveFlag: Adapter.IsWeightTriggerMandatory, reportParts: new IReportPart[0])
                                                                                         {
                                                                                             ReportParts = new IReportPart[]
                                                                                                           {
                                                                                                               new ReportLine(Outline.Body4, "{StripPrintoutMethodSettingsAutomaticResultTrigger}", Adapter.WeightTriggerName),

                                                                                                           }
                                                                                         }
                                                                                     }
                                                                   },
                                                                   new Report(isReportActiveFlag: Adapter.IsAutomaticZeroDefinable, reportParts: new IReportPart[0])
                                                                   {
                                                                       ReportParts = new IReportPart[]
                                                                                     {
                                                                                         new ReportLine(Outline.Body2, "{StripPrintoutMethodSettingsAutomaticZero}", Adapter.AutomaticZero),
                                                                                         new Report(isReportActiveFlag: Adapter.IsAutomaticZero, reportParts: new IReportPart[0])
                                                                                         {
                                                                                             ReportParts = new IReportPart[]
                                                                                                           {
                                                                                                               new ReportLine(Outline.Body4, "{StripPrintoutMethodSettingsAutomaticZeroThreshold}", Adapter.AutomaticZeroThreshold)
                                                                                                           }
                                                                                         }
                                                                                     }
                                                                   },
                                                                   new Report(isReportActiveFlag: Adapter.IsTareDefinable, reportParts: new IReportPart[0])
                                                                   {
                                                                       ReportParts = new IReportPart[]
                                                                                     {
                                                                                         new ReportLine(Outline.Body2, "{StripPrintoutMethodSettingsAutomaticTareMode}", Adapter.TareModeName),
                                                                                         new Report(isReportActiveFlag: Adapter.IsAutomaticTare, reportParts: new IReportPart[0])
                                                                                         {
                                                                                             ReportParts = new IReportPart[]
                                                                                                           {
                                                                                                               new ReportLine(Outline.Body4, "{StripPrintoutMethodSettingsAutomaticTareThreshold}", Adapter.AutomaticTareThreshold)
                                                                                                           }
                                                                                         },
                                                                                         new Report(isReportActiveFlag: Adapter.IsPreTare, reportParts: new IReportPart[0])
                                                                                         {
                                                                                             ReportParts = new IReportPart[]
                                                                                                           {
                                                                                                               new ReportLine(Outline.Body4, "{StripPrintoutMethodSettingsAutomaticPreTareValue_FixedText_LFT}", Adapter.PreTareWeight)
                                                                                                           }
                                                                                         },
                                                                                     }
                                                                   },
                                                                   new Report(isReportActiveFlag: Adapter.IsAutomaticTareAfterResultDefinable, reportParts: new IReportPart[0])
                                                                   {
                                                                       ReportParts = new IReportPart[]
                                                                                     {
                                                                                         new ReportLine(Outline.Body2, "{StripPrintoutMethodSettingsAutomaticTareAfterResult}", Adapter.AutomaticTareAfterResult)
                                                                                     }
                                                                   },
                                                                   new Report(isReportActiveFlag: Adapter.IsAutomaticTaskCompletionConfigurable, reportParts: new IReportPart[0])
                                                                   {
                                                                       ReportParts = new IReportPart[]
                                                                                     {
                                                                                         new ReportLine(Outline.Body2, "{StripPrintoutMethodSettingsAutomaticTaskCompletion}", Adapter.AutomaticTaskCompletionEnabled)
                                                                                     }
                                                                   },
                                                               }
                                             },
                                         }
                       };
            }
        }

        /// <summary>
        /// Builds the print and export section: automatic output options, the protocol
        /// configuration body, the task and item label settings, and label cutting. The label
        /// cutting block opens with its own Header2 line even though it sits inside this section.
        /// </summary>
        private IReportPart PrintExportReportPart
        {
            get
            {
                // IsProtocolPrintingAvailable is used for two things. It gates both the automatic
                // strip protocol line and the protocol configuration block, and it is also passed
                // as an argument to ProtocolConfigurationReport.GetReportBody.
                // ProtocolConfigurationReportDataAdapter is read, and GetReportBody is called,
                // regardless of this flag's value.
                return new Report()
                       {
                           ReportParts = new IReportPart[]
                                         {
                                             new ReportLine(Outline.Header2, "{StripPrintoutMethodSettingsPrintExportHeader}"),
                                             new ReportLine(Outline.Body2, "{StripPrintoutMethodSettingsPrintExportAutomaticOutputCategory}"),
                                             new Report(isReportActiveFlag: Adapter.IsProtocolPrintingAvailable, reportParts: new IReportPart[0])
                                             {
                                                 ReportParts = new IReportPart[]
                                                               {
                                                                   new ReportLine(Outline.Body4, "{StripPrintoutMethodSettingsPrintExportAutomaticStripProtocol}", Adapter.AutomaticStripProtocol)
                                                               }
                                             },
                                             new Report(isReportActiveFlag: Adapter.IsProtocolExportAvailable, reportParts: new IReportPart[0])
                                             {
                                                 ReportParts = new IReportPart[]
                                                               {
                                                                   new ReportLine(Outline.Body4, "{StripPrintoutMethodSettingsPrintExportAutomaticExport}", Adapter.AutomaticExport)
                                                               }
                                             },
                                             new Report(isReportActiveFlag: Adapter.IsWeightTransferAvailable, reportParts: new IReportPart[0])
                                             {
                                                 ReportParts = new IReportPart[]
                                                               {
                                                                   new ReportLine(Outline.Body4, "{StripPrintoutMethodSettingsPrintExportAutomaticWeightTransfer}", Adapter.AutomaticWeightTransfer)
                                                               }
                                             },
                                             new Report(isReportActiveFlag: Adapter.IsProtocolPrintingAvailable, reportParts: new IReportPart[0])
                                             {
                                                 ReportParts = new IReportPart[]
                                                               {
                                                                   ProtocolConfigurationReport.GetReportBody(Adapter.ProtocolConfigurationReportDataAdapter, Adapter.IsProtocolPrintingAvailable)
                                                               }
                                             },
                                             GetLabelExportReportPart(Adapter.TaskLabelReportDataAdapter, "{StripPrintoutMethodSettingsLabelTaskHeader}"),
                                             GetLabelExportReportPart(Adapter.ItemLabelReportDataAdapter, "{StripPrintoutMethodSettingsLabelItemHeader}"),
                                             new Report(isReportActiveFlag: Adapter.IsLabelCuttingAvailable, reportParts: new IReportPart[0])
                                             {
                                                 ReportParts = new IReportPart[]
                                                               {
                                                                   new ReportLine(Outline.Header2, "{StripPrintoutMethodSettingsLabelCuttingHeader}"),
                                                                   new ReportLine(Outline.Body2, "{StripPrintoutMethodSettingsLabelCutting}", Adapter.LabelCutting),
                                                               }
                                             },
                                         }
                       };
            }
        }

        /// <summary>
        /// Builds the label settings part for one label adapter, which is either the task label or
        /// the item label, under the given header key. Both uses pass
        /// Methods.Fundamentals.LabelFieldId as the type argument.
        /// </summary>
        private static IReportPart GetLabelExportReportPart(PrintLabelSettingsReportDataAdapter<Methods.Fundamentals.LabelFieldId> adapter, string headerLabel)
        {
            // A null adapter yields an inactive Report with an empty part array, so
            // PrintLabelSettingsReport is never called with null. When an adapter is present, the
            // header key is forwarded as given, together with a constant true third argument.
            return adapter != null ?
                PrintLabelSettingsReport<Methods.Fundamentals.LabelFieldId>.GetReportBody(adapter, headerLabel, true) :
                new Report(false, new IReportPart[0]);
        }
    }
}
