/*
 * Computes the automated-dosing part of task statistics. The base calculator calls
 * PopulateSpecificStatisticsPart with the weighing result items. Their results are treated as
 * dosing results and averaged by dosing duration, and the mean is stored on the statistics data
 * with precision 0.
 */
namespace PRIRONOR.DaVinci.BusinessLogic.Methods.AutomatedDosing.Statistics
{
	using System.Collections.Generic;
	using System.Linq;

	using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals;
	using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals.Dosing;
	using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals.Statistics;
	using PRIRONOR.DaVinci.Devices.Loadcell;
	using PRIRONOR.DaVinci.Devices.Utilities;

	/// <summary>
	///     Statistic calculator for automated dosing tasks
	/// </summary>
	internal class TaskStatisticsCalculatorForAutomatedDosing : StatisticsCalculator, ITaskStatisticsCalculatorForAutomatedDosing
	{
		/// <summary>
		/// Protected, so instances are made through the static factory method below.
		/// </summary>
		protected TaskStatisticsCalculatorForAutomatedDosing(IStatisticsDataFactory statisticsDataFactory, ILoadcellSettings loadcellSettings)
			: base(statisticsDataFactory, null, loadcellSettings)
		{
		}

		public static ITaskStatisticsCalculatorForAutomatedDosing CreateTaskStatisticsCalculatorForAutomatedDosing(
			IStatisticsDataFactory statisticsDataFactory, ILoadcellSettings loadcellSetting)
		{
			return new TaskStatisticsCalculatorForAutomatedDosing(statisticsDataFactory, loadcellSetting);
		}

		protected override void PopulateSpecificStatisticsPart(ICollection<IWeighingResultItem> weighingResultItems,
			IInternalStatisticsData statisticsData, InterimStatisticResult existingInterimStatisticResult)
		{
			// The cast throws InvalidCastException if any item's Result is not an
			// IDosingWeighingResult.
			var results = weighingResultItems.Select(item => (IDosingWeighingResult)item.Result);
			var averageDosingTimeInS = CalculatedAverageDosingTime(results.ToList());
			var averageDosingTimeWithPrecision = ValueWithPrecision.Create(averageDosingTimeInS, 0);
			statisticsData.AverageDosingTime = averageDosingTimeWithPrecision;
		}

		private static decimal? CalculatedAverageDosingTime(IList<IDosingWeighingResult> automatedDosingWeighingResults)
		{
			decimal? averageDosingTime = null;

			// An empty list leaves the average null instead of dividing by zero. For example,
			// durations 3, 4 and 8 give 15 / 3 = 5.
			if (automatedDosingWeighingResults.Any())
			{
				var sum = automatedDosingWeighingResults.Sum(item => item.DosingDurationInS);
				// Casting the count to decimal keeps the division fractional.
				averageDosingTime = sum / (decimal)automatedDosingWeighingResults.Count;
			}

			return averageDosingTime;
		}
	}
}
