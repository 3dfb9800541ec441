/*
 * Supplies label-print field values and captions for an automated dosing task. It adds one field,
 * the average dosing time, on top of the weighing statistics fields that the base class handles.
 * Both lookup methods switch on the field ID and hand every other ID to the base, so the base's
 * fields and their formatting stay unchanged.
 */
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals.Statistics;
using PRIRONOR.DaVinci.BusinessLogic.Printing.Label;
using PRIRONOR.DaVinci.Base.Localization;
using PRIRONOR.DaVinci.Devices.Utilities;
using PRIRONOR.Spectra.BaseFramework;

namespace PRIRONOR.DaVinci.BusinessLogic.Methods.AutomatedDosing.Label
{
    /// <summary>
    /// Represents the AutomatedDosingTask Label printout dummy data.
    /// </summary>
    public class AutomatedDosingTaskLabelData : WeighingTaskWithStatisticsLabelData
    {
        private readonly ILocalization _localization;

        /// <summary>
        /// Initializes a new instance of the <see cref="AutomatedDosingTaskLabelData"/> class.
        /// </summary>
        public AutomatedDosingTaskLabelData(IAutomatedDosingTask task, ITaskStatisticsProvider taskStatisticsProvider,
            ILocalization localization)
            : base(task, taskStatisticsProvider)
        {
            // Localization is required up front because the dosing-time value needs a translated
            // seconds unit.
            _localization = ParameterHelper.ThrowIfNull(localization, "localization");
        }

        public override string GetFieldValue(LabelFieldId textFieldId, LabelPrintVariables printVariables)
        {
            switch (textFieldId)
            {
                case LabelFieldId.AverageDosingTime:
                    // Reads the average dosing time from the statistics captured by the base
                    // constructor, passing "---" as the fallback text to the Format call.
                    return TaskStatistics.AverageDosingTime.Format("---", _localization.Translate("{StripPrintoutTaskItemUnitSecond}"));
                default:
                    return base.GetFieldValue(textFieldId, printVariables);
            }
        }

        public override string GetFieldLabel(LabelFieldId textFieldId)
        {
            switch (textFieldId)
            {
                case LabelFieldId.AverageDosingTime:
                    return MethodsValueTranslator.TranslateLabelPrintoutEnum(textFieldId);
                default:
                    return base.GetFieldLabel(textFieldId);
            }
        }
    }
}
