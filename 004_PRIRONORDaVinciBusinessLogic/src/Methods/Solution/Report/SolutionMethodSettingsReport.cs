/*
 * Lays out the method-settings section of a solution method printout as a tree of report parts.
 * The single method takes a SolutionMethodSettingsReportDataAdapter, which supplies every value as
 * text or a flag, and nests ReportLine items inside Report groups. Each group is built with a
 * boolean from the adapter, so lines such as the safe position, the unit fields and the expiry
 * period are tied to a settings condition. The keys in braces have the same form as the key the
 * adapter passes to ILocalization.Translate.
 */
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals;
using PRIRONOR.DaVinci.BusinessLogic.Printing.ReportEngine;
using PRIRONOR.Spectra.BaseFramework;

namespace PRIRONOR.DaVinci.BusinessLogic.Methods.Solution.Report
{
    /// <summary>
    /// Holds no state; the report body is built again from the adapter on every call.
    /// </summary>
    public static class SolutionMethodSettingsReport
    {
        /// <summary>
        /// All adapter properties are read while the object initializers run, so the returned tree
        /// holds the values of that moment; a later change to the method shows up only if this is
        /// called again.
        /// </summary>
        public static IReportPart GetReportBody(SolutionMethodSettingsReportDataAdapter adapter)
        {
            // The adapter is checked before the dosing-position sub-adapter or any other property
            // is read from it.
            adapter.ThrowIfNull("adapter");

            // Headings use Header2 for the section and Body2 for the solute and solution
            // sub-headings, with the values at Body4. The safe-position group gets the negation of
            // IsVialDetectEnabled and the fine-adjustment group gets IsVialDetectEnabled, so
            // exactly one of those two lines is tied to a true flag. Two groups depend on
            // SolutionType.Solution (concentration unit and volumetric unit) and one on
            // DilutedStockSolution, while the stock solution concentration line has no condition.
            // The expiry period line follows IsExpiryDateModeDays.
            return new BusinessLogic.Printing.ReportEngine.Report{ReportParts = new IReportPart[]{
                                new ReportLine(Outline.Header2, "{StripPrintoutMethodSettingsSolutionHeader}"),
                                new BusinessLogic.Printing.ReportEngine.Report(adapter.DosingPositionConfigurationReportDataAdapter.IsDosingPositionConfigurable){ReportParts=new IReportPart[]{
                                    new ReportLine(Outline.Body4, "{StripPrintoutMethodSettingsVialDetectLabel}", adapter.DosingPositionConfigurationReportDataAdapter.IsVialDetectEnabledValue),
                                    new BusinessLogic.Printing.ReportEngine.Report(!adapter.DosingPositionConfigurationReportDataAdapter.IsVialDetectEnabled){ ReportParts = new[]{
                                        new ReportLine(Outline.Body4, "{StripPrintoutMethodSettingsSafePositionLabel}", adapter.DosingPositionConfigurationReportDataAdapter.IsSafePositionEnabled),
                                    }},
                                    new BusinessLogic.Printing.ReportEngine.Report(adapter.DosingPositionConfigurationReportDataAdapter.IsVialDetectEnabled){ ReportParts = new[]{
                                        new ReportLine(Outline.Body4, "{StripPrintoutMethodSettingsVialDetectFineAdjustmentLabel}", adapter.DosingPositionConfigurationReportDataAdapter.IsVialDetectFineAdjustmentEnabledValue),
                                    }},
                                }},
                                new BusinessLogic.Printing.ReportEngine.Report(adapter.IsNumberOfSamplesDefinable){ReportParts = new[]{
                                    new ReportLine(Outline.Body2, "{StripPrintoutMethodSettingsNumberOfSamplesLabel}", adapter.NumberOfSamples),
                                }},

                                new ReportLine(Outline.Body2, "{StripPrintoutMethodSettingsSoluteHeader}"),
                                new ReportLine(Outline.Body4, "{StripPrintoutMethodSettingsSoluteWeighingType}", adapter.SoluteWeightSource),

                                new ReportLine(Outline.Body2, "{StripPrintoutMethodSettingsSolutionHeader}"),
                                new ReportLine(Outline.Body4, "{StripPrintoutMethodSettingsSolutionType}", adapter.SolutionType),
                                new BusinessLogic.Printing.ReportEngine.Report(adapter.IsSolutionType(SolutionType.Solution)){ ReportParts=new[]{
                                    new ReportLine(Outline.Body4, "{StripPrintoutMethodSettingsSolutionConcentrationUnit}", adapter.SolutionConcentrationUnit),
                                }},
                                new BusinessLogic.Printing.ReportEngine.Report(adapter.IsSolutionType(SolutionType.DilutedStockSolution)){ ReportParts=new[]{
                                    new ReportLine(Outline.Body4, "{StripPrintoutMethodSettingsSolutionDilutedStockSolutionConcentrationUnit}", adapter.DilutedStockSolutionConcentrationUnit),
                                }},
                                new ReportLine(Outline.Body4, "{StripPrintoutMethodSettingsSolutionStockSolutionConcentration}", adapter.StockSolutionConcentration),
                                new BusinessLogic.Printing.ReportEngine.Report(adapter.IsSolutionType(SolutionType.Solution)){ ReportParts=new[]{
                                    new ReportLine(Outline.Body4, "{StripPrintoutMethodSettingsSolutionVolumetricConcentrationUnit}", adapter.VolumetricConcentrationUnit),
                                }},
                                new BusinessLogic.Printing.ReportEngine.Report(adapter.IsTargetConcentrationUnitTypeDefinable){ ReportParts=new[]{
                                    new ReportLine(Outline.Body4, "{StripPrintoutMethodSettingsSolutionTargetConcentrationUnitType}", adapter.TargetConcentrationUnitType),
                                }},
                                new BusinessLogic.Printing.ReportEngine.Report(adapter.IsUseDensityFromDosingHeadDefinable){ ReportParts=new[]{
                                    new ReportLine(Outline.Body4, "{StripPrintoutMethodSettingsSolutionUseDensityFromDosingHead}", adapter.UseDensityFromDosingHead),
                                }},
                                new ReportLine(Outline.Body4, "{StripPrintoutMethodSettingsSolutionCheckOverflow}", adapter.CheckSpillover),
                                new ReportLine(Outline.Body4, "{StripPrintoutMethodSettingsSolutionProductionDateMode}", adapter.ProductionDateMode),
                                new ReportLine(Outline.Body4, "{StripPrintoutMethodSettingsSolutionExpiryDateMode}", adapter.ExpiryDateMode),
                                new BusinessLogic.Printing.ReportEngine.Report(adapter.IsExpiryDateModeDays){ReportParts=new[]{
                                    new ReportLine(Outline.Body4, "{StripPrintoutMethodSettingsSolutionExpiryPeriod}", adapter.ExpiryDays),
                                }},
            }};
        }
    }
}
