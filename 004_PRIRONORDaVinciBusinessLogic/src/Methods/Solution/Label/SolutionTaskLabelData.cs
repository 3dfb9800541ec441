/*
 * Supplies label field values and captions for a solution task, printing its expiry and production
 * dates in the balance's date format and passing every other field to the weighing-task base
 * class.
 */
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals;
using PRIRONOR.DaVinci.BusinessLogic.Printing;
using PRIRONOR.DaVinci.BusinessLogic.Printing.Label;
using PRIRONOR.DaVinci.BusinessLogic.Settings;
using PRIRONOR.Spectra.BaseFramework;

namespace PRIRONOR.DaVinci.BusinessLogic.Methods.Solution.Label
{
    public class SolutionTaskLabelData : WeighingTaskLabelData
    {
        private readonly ISolutionTask _task;
        private readonly IBalanceSettings _balanceSettings;

        /// <summary>
        /// Both arguments must be non-null; the task also goes to the base constructor, which runs
        /// before these null checks.
        /// </summary>
        public SolutionTaskLabelData(ISolutionTask task, IBalanceSettings balanceSettings)
            : base(task)
        {
            _task = ParameterHelper.ThrowIfNull(task, "task");
            _balanceSettings = ParameterHelper.ThrowIfNull(balanceSettings, "balanceSettings");
        }

        public override string GetFieldValue(LabelFieldId textFieldId, LabelPrintVariables printVariables)
        {
            switch (textFieldId)
            {
                case LabelFieldId.SolutionExpiryDate:
                    // Both solution dates are formatted with the balance's configured date format,
                    // converted to its western form.
                    return PrintHelper.FormatDate(_task.ExpiryDate, _balanceSettings.GetDateFormatAsWesternDateFormat());
                case LabelFieldId.SolutionProductionDate:
                    return PrintHelper.FormatDate(_task.ProductionDate, _balanceSettings.GetDateFormatAsWesternDateFormat());
                default:
                    // Every other field id, including ones this class does not know, is resolved
                    // by the base implementation.
                    return base.GetFieldValue(textFieldId, printVariables);
            }
        }

        public override string GetFieldLabel(LabelFieldId textFieldId)
        {
            switch (textFieldId)
            {
                case LabelFieldId.SolutionExpiryDate:
                    // The solution-specific date fields reuse the captions of the generic
                    // ExpiryDate and ProductionDate fields, so they print with the same caption
                    // text.
                    return MethodsValueTranslator.TranslateLabelPrintoutEnum(LabelFieldId.ExpiryDate);
                case LabelFieldId.SolutionProductionDate:
                    return MethodsValueTranslator.TranslateLabelPrintoutEnum(LabelFieldId.ProductionDate);
                default:
                    return base.GetFieldLabel(textFieldId);
            }
        }
    }
}
