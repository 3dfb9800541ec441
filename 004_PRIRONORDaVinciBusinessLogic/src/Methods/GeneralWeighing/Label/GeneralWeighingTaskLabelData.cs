/*
 * Label data for a general weighing task, built entirely on the statistics-aware label data it
 * inherits.
 */
namespace PRIRONOR.DaVinci.BusinessLogic.Methods.GeneralWeighing.Label
{
	using PRIRONOR.DaVinci.BusinessLogic.Tasks.GeneralWeighing.Label;
	using PRIRONOR.DaVinci.BusinessLogic.Fundamentals.PrintingNT;
	using PRIRONOR.DaVinci.BusinessLogic.Singletons;
	using PRIRONOR.Spectra.OperatingSystemInterface;
	using PRIRONOR.DaVinci.BusinessLogic.Tasks.GeneralWeighing.WeighingTaskWithStatistics;
	using PRIRONOR.DaVinci.BusinessLogic.Tasks.GeneralWeighing;
	using PRIRONOR.DaVinci.BusinessLogic.Printing.Label.ZebraStandard;
	using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals.Statistics;
	
	/// <summary>
	/// Declares no members, so every behaviour comes from WeighingTaskWithStatisticsLabelData.
	/// </summary>
	public class GeneralWeighingTaskLabelData : WeighingTaskWithStatisticsLabelData
	{
		/// <summary>
		/// Takes only an IGeneralWeighingTask and hands it, with the statistics provider, straight
		/// to the base constructor, without checks or extra state.
		/// </summary>
		public GeneralWeighingTaskLabelData(IGeneralWeighingTask task, ITaskStatisticsProvider taskStatisticsProvider) : base(task, taskStatisticsProvider) { }
	}
}
