/*
 * Builds the task-level part of a general weighing protocol printout. It creates one item adapter
 * per item to be printed and passes along the task adapter's DateTimeNow. It also composes a task
 * body with custom-unit details, the automatic-result setting and statistics, each wrapped in a
 * Report whose flag comes from the task section configuration. Statistics lines additionally
 * depend on whether task statistics are enabled in the statistics configuration.
 */
using System.Collections.Generic;
using System.Linq;
using PRIRONOR.DaVinci.BusinessLogic.AlibiMemory;
using PRIRONOR.DaVinci.BusinessLogic.Methods.AutomatedDosing.Report;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals.Statistics;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Printing.Task;
using PRIRONOR.DaVinci.BusinessLogic.Printing.ReportEngine;
using PRIRONOR.DaVinci.BusinessLogic.ReportConfiguration;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.DaVinci.Devices.Loadcell.Generated;

namespace PRIRONOR.DaVinci.BusinessLogic.Methods.GeneralWeighing.Report
{
	public class GeneralWeighingTaskReportDataAdapter : WeighingTaskWithStatisticsReportDataAdapter
	{

		/// <summary>
		/// Kept here because IsStatisticalEvaluationEnabled reads it, even though the same object
		/// is passed to the base constructor.
		/// </summary>
		private readonly TaskStatisticsConfiguration _statisticsConfiguration;

		public GeneralWeighingTaskReportDataAdapter(IGeneralWeighingTask task, IStatisticsData statisticsData,
			TaskStatisticsConfiguration statisticsConfiguration) : base(task, statisticsData, statisticsConfiguration)
		{
			_statisticsConfiguration = statisticsConfiguration.ThrowIfNull(nameof(statisticsConfiguration));
		}

		/// <summary>
		/// All items are listed when the method uses predefined items; otherwise only items with a
		/// result are listed. For example, three items of which two have results give two adapters.
		/// </summary>
		public override IEnumerable<WeighingResultItemReportDataAdapter> WeighingResultItemReportDataAdapters =>
			Task.Items.Cast<IGeneralWeighingItem>()
				.Where(item => item.Task.Method.PredefinedItems || item.HasResult)
				.Select(item => new GeneralWeighingItemReportDataAdapter(item)
				{
					DateTimeNow = DateTimeNow
				}).Cast<WeighingResultItemReportDataAdapter>();

		public override IReportPart GetTaskSpecificBody(IProtocolSectionConfiguration<MethodProtocolSection, MethodProtocolPartTask> configuration)
		{
			// Direct cast, so a Method that is not an IGeneralWeighingMethod throws
			// InvalidCastException here.
			var method = (IGeneralWeighingMethod)Method;
			var customUnitName = method.CustomUnit != null ? method.CustomUnit.Name : ValueNotDefined;
			var customUnitFormula = GetCustomUnitFormula(method);
			var customUnitFactor = method.CustomUnit != null && method.CustomUnit.Factor != null ? method.CustomUnit.Factor : ValueNotDefined;
			// True only when a custom unit exists and its formula is not UnitDeactivated. Both the
			// outer flag and the custom-unit section use it.
			var isCustomUnitFormulaSet = (method.CustomUnit != null && method.CustomUnit.Formula != CustomUnitFormula.UnitDeactivated);
			var automaticResultTriggerConfigurationReportDataAdapter = new AutomaticResultTriggerConfigurationReportDataAdapter(method);
			var isAnyStatisticalEvaluationActive = IsAnyStatisticalEvaluationActive(configuration);

			// The outer flag is the OR of the three section conditions. The statistics section
			// also requires IsStatisticalEvaluationEnabled, so the outer flag can be true while
			// that section's flag is false.
			return new BusinessLogic.Printing.ReportEngine.Report( configuration.IsPartActive(MethodProtocolPartTask.CustomUnitConfiguration) && isCustomUnitFormulaSet
				|| configuration.IsPartActive(MethodProtocolPartTask.AutomaticResultCreation) || isAnyStatisticalEvaluationActive)
			{
				ReportParts = new IReportPart[]
				{
					new BusinessLogic.Printing.ReportEngine.Report(configuration.IsPartActive(MethodProtocolPartTask.CustomUnitConfiguration) && isCustomUnitFormulaSet)
					{
						ReportParts = new IReportPart[]
						{
							new ReportLine(Outline.Header3, "{StripPrintoutTaskCustomUnitHeader}"),
							new ReportLine(Outline.Body3, "{StripPrintoutTaskCustomUnitName}", customUnitName),
							new ReportLine(Outline.Body3, "{StripPrintoutTaskCustomUnitFormula}", customUnitFormula),
							new ReportLine(Outline.Body3, "{StripPrintoutTaskCustomUnitFactor}", customUnitFactor),
						}
					},
					new BusinessLogic.Printing.ReportEngine.Report(configuration.IsPartActive(MethodProtocolPartTask.AutomaticResultCreation))
					{
						ReportParts = new IReportPart[]
						{
							new ReportLine(Outline.Body1, "{StripPrintoutTaskAutomaticResult}", automaticResultTriggerConfigurationReportDataAdapter.AutomaticResult)
						}
					},
					new BusinessLogic.Printing.ReportEngine.Report( isAnyStatisticalEvaluationActive && IsStatisticalEvaluationEnabled)
					{
						ReportParts = new IReportPart[]
						{
							new ReportLine(Outline.Body1, "{StripPrintoutTaskStatisticalEvaluationHeader}"),
							GetWeighingTaskWithStatisticsBody(configuration)
						}
					}
				}
			};
		}

		protected override bool IsStatisticalEvaluationEnabled => _statisticsConfiguration.IsTaskStatisticEnabled;

		/// <summary>
		/// Maps the custom unit's formula to display text: no unit or a deactivated unit gives
		/// ValueNotAvailable, and the two active formulas give translated labels.
		/// </summary>
		private static string GetCustomUnitFormula(IGeneralWeighingMethod generalWeighingMethod)
		{
			if (generalWeighingMethod.CustomUnit != null)
			{
				switch (generalWeighingMethod.CustomUnit.Formula)
				{
					case CustomUnitFormula.UnitDeactivated:
						return ValueNotAvailable;

					case CustomUnitFormula.Multiplicative:
						return Base.Localization.LocalizationHelper.Translate("{StripPrintoutTaskCustomUnitFormulaMultiplicative}");

					case CustomUnitFormula.Divisive:
						return Base.Localization.LocalizationHelper.Translate("{StripPrintoutTaskCustomUnitFormulaDivisive}");

					default:
						// Any formula value not handled above throws, so a new enum member must
						// get its own case before it can be printed.
						throw new System.InvalidOperationException("Unknown custom unit formula: " + generalWeighingMethod.CustomUnit.Formula);
				}
			}
			else
			{
				return ValueNotAvailable;
			}
		}
	}
}
