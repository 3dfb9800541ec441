/*
 * Builds label-print field values and captions for a weighing task's statistics. It extends the
 * task label data with count, sum, minimum, maximum, average, range, standard deviation and
 * relative standard deviation. The constructor takes the statistics object from the provider once,
 * and both lookup methods read it; any field ID not listed is passed to the base class.
 */
using System;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals.Statistics;
using PRIRONOR.DaVinci.BusinessLogic.Printing.Label;
using PRIRONOR.DaVinci.Devices.Utilities;
using PRIRONOR.Spectra.BaseFramework;

namespace PRIRONOR.DaVinci.BusinessLogic.Methods
{
    /// <summary>
    /// Represents the weighing task label printout dummy data.
    /// </summary>
    public class WeighingTaskWithStatisticsLabelData : WeighingTaskLabelData
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="WeighingTaskWithStatisticsLabelData"/> class.
        /// </summary>
        public WeighingTaskWithStatisticsLabelData(IWeighingTask task, ITaskStatisticsProvider taskStatisticsProvider)
            : base(task)
        {
            ParameterHelper.ThrowIfNull(taskStatisticsProvider, "taskStatisticsProvider");
            // Only the statistics reference present at construction is kept; later calls read this
            // stored object, not the provider.
            TaskStatistics = taskStatisticsProvider.TaskStatistics;
        }

        /// <summary>
        /// The task statistics.
        /// </summary>
        protected StatisticsData TaskStatistics { get; private set; }

        /// <summary>
        /// Gets the text field value.
        /// </summary>
        public override string GetFieldValue(LabelFieldId textFieldId, LabelPrintVariables printVariables)
        {
            switch (textFieldId)
            {
                case LabelFieldId.NumberOfItemsUsedForStatistics:
                    // The item count is printed as a plain number, with no unit or fallback text.
                    return StringHelper.Format("{0}", TaskStatistics.NumberOfItemsUsedForStatistics);
                case LabelFieldId.Sum:
                    // Weight statistics pass "---" as the fallback text and the shared
                    // StatisticsUnit as the unit; the relative standard deviation below uses "%"
                    // instead.
                    return TaskStatistics.Sum.Format("---", StatisticsUnit);
                case LabelFieldId.Minimum:
                    return TaskStatistics.Minimum.Format("---", StatisticsUnit);
                case LabelFieldId.Maximum:
                    return TaskStatistics.Maximum.Format("---", StatisticsUnit);
                case LabelFieldId.Average:
                    return TaskStatistics.Average.Format("---", StatisticsUnit);
                case LabelFieldId.Range:
                    return TaskStatistics.Range.Format("---", StatisticsUnit);
                case LabelFieldId.StandardDeviation:
                    return TaskStatistics.StandardDeviation.Format("---", StatisticsUnit);
                case LabelFieldId.RelativeStandardDeviation:
                    return TaskStatistics.RelativeStandardDeviation.Format("---", "%");
                default:
                    return base.GetFieldValue(textFieldId, printVariables);
            }
        }

        /// <summary>
        /// Gets the text field label.
        /// </summary>
        public override string GetFieldLabel(LabelFieldId textFieldId)
        {
            switch (textFieldId)
            {
                case LabelFieldId.NumberOfItemsUsedForStatistics:
                case LabelFieldId.Sum:
                case LabelFieldId.Minimum:
                case LabelFieldId.Maximum:
                case LabelFieldId.Average:
                case LabelFieldId.StandardDeviation:
                case LabelFieldId.RelativeStandardDeviation:
                case LabelFieldId.Range:
                    // All eight statistics IDs share one translated caption taken from the label
                    // printout enum.
                    return MethodsValueTranslator.TranslateLabelPrintoutEnum(textFieldId);
                default:
                    return base.GetFieldLabel(textFieldId);
            }
        }

        private string StatisticsUnit
        {
            get
            {
                // With no statistics there is no unit, so an empty string is returned instead of
                // calling the unit mapper.
                if (TaskStatistics == null)
                {
                    return string.Empty;
                }

                // The unit text is mapped from the statistics' own unit together with its custom
                // unit definition.
                return WeightUnitStringMapper.GetStringValue(TaskStatistics.Unit, TaskStatistics.CustomUnitDefinition);
            }
        }
    }
}
