/*
 * Supplies label text for a piece counting task. It adds the counts of items below the lower
 * tolerance and above the upper tolerance to the statistics fields of
 * WeighingTaskWithStatisticsLabelData. Any other field id goes to the base class for both its
 * value and its label.
 */
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals.Statistics;
using PRIRONOR.DaVinci.BusinessLogic.Printing.Label;
using PRIRONOR.Spectra.BaseFramework;

namespace PRIRONOR.DaVinci.BusinessLogic.Methods.PieceCounting.Label
{
	public class PieceCountingTaskLabelData : WeighingTaskWithStatisticsLabelData
	{
		private readonly IPieceCountingTask _task;

		public PieceCountingTaskLabelData(IPieceCountingTask task, ITaskStatisticsProvider taskStatisticsProvider) : base(task, taskStatisticsProvider)
		{
			_task = ParameterHelper.ThrowIfNull(task, "task");
		}

		public override string GetFieldValue(LabelFieldId textFieldId, LabelPrintVariables printVariables)
		{
			switch (textFieldId)
			{
				case LabelFieldId.NumberOfItemsBelowLowerTolerance:
					// A null summary prints ---; otherwise StringHelper formats the count with a
					// plain {0} pattern, and the upper count below is handled the same way.
					return _task.TaskStatistics.NumberOfItemsBelowLowerToleranceSummary == null ? "---" : StringHelper.Format("{0}", _task.TaskStatistics.NumberOfItemsBelowLowerToleranceSummary);
				case LabelFieldId.NumberOfItemsAboveUpperTolerance:
					return _task.TaskStatistics.NumberOfItemsAboveUpperToleranceSummary == null ? "---" : StringHelper.Format("{0}", _task.TaskStatistics.NumberOfItemsAboveUpperToleranceSummary);
				default:
					return base.GetFieldValue(textFieldId, printVariables);
			}
		}

		public override string GetFieldLabel(LabelFieldId textFieldId)
		{
			switch (textFieldId)
			{
				case LabelFieldId.NumberOfItemsBelowLowerTolerance:
				case LabelFieldId.NumberOfItemsAboveUpperTolerance:
					// The labels for the two counts are their translated enum names.
					return textFieldId.TranslateLabelPrintoutEnum();
				default:
					return base.GetFieldLabel(textFieldId);
			}
		}
	}
}
