/*
 * Supplies label values and captions for a weighing task: method name and three task IDs. The
 * instance is built without parent data. Fields handled neither here nor by LabelData's attribute
 * checks therefore end in an ArgumentOutOfRangeException. LabelConfiguration takes the task label
 * layout from the task's method.
 */
using PRIRONOR.DaVinci.Base.Helpers;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals;
using PRIRONOR.DaVinci.BusinessLogic.Printing.Label;
using PRIRONOR.DaVinci.BusinessLogic.Settings;
using PRIRONOR.DaVinci.BusinessLogic.WeighingAccessories.ISignet400;
using PRIRONOR.Spectra.BaseFramework;
using System;

namespace PRIRONOR.DaVinci.BusinessLogic.Methods
{
    public class WeighingTaskLabelData : LabelData<LabelFieldId>, ILabelDataAdapter<LabelFieldId>
    {
        #region Constructors/Destructor

        public WeighingTaskLabelData(IWeighingTask task)
        {
            _task = task.ThrowIfNull("task");
        }

        #endregion

        #region Fields

        private readonly IWeighingTask _task;

        #endregion

        #region Methods

        public override string GetFieldValue(LabelFieldId textFieldId, LabelPrintVariables printVariables)
        {
            // The date format is resolved on every call, even for fields that do not use it. Asian
            // balance formats are replaced by their western equivalent before the task ID values
            // are formatted.
            string displayDateFormat = String.Empty;
            if (!SystemSettings.Balance.IsDateFormatAsian())
            {
                displayDateFormat = SystemSettings.Balance.DateFormat;
            }
            else
            {
                displayDateFormat = SystemSettings.Balance.GetWesternDateFormat();                
            }

            switch (textFieldId)
            {
                case LabelFieldId.MethodName:
                    return _task.Method.MethodName;
                case LabelFieldId.TaskId1:
                    // Emptiness is tested on the raw value. Only a non-empty value is passed to
                    // GetTaskIdValue1 for date-aware formatting.
                    if (String.IsNullOrEmpty(_task.TaskIdValue1)) return NoValueAvailable;
                    return _task.GetTaskIdValue1(displayDateFormat);
                case LabelFieldId.TaskId2:
                    if (String.IsNullOrEmpty(_task.TaskIdValue2)) return NoValueAvailable;
                    return _task.GetTaskIdValue2(displayDateFormat);
                case LabelFieldId.TaskId3:
                    if (String.IsNullOrEmpty(_task.TaskIdValue3)) return NoValueAvailable;
                    return _task.GetTaskIdValue3(displayDateFormat);
                default:
                    return base.GetFieldValue(textFieldId, printVariables);
            }
        }

        public override string GetFieldLabel(LabelFieldId textFieldId)
        {
            switch (textFieldId)
            {
                case LabelFieldId.MethodName:
                    return textFieldId.TranslateLabelPrintoutEnum();
                case LabelFieldId.TaskId1:
                    // The caption is the method's configured name for the ID.
                    return _task.Method.TaskIdName1;
                case LabelFieldId.TaskId2:
                    return _task.Method.TaskIdName2;
                case LabelFieldId.TaskId3:
                    return _task.Method.TaskIdName3;
                default:
                    return base.GetFieldLabel(textFieldId);
            }
        }

        #endregion

        /// <summary>
        /// Resolves the layout for task labels. It throws NotSupportedException when the task's
        /// method does not implement ITaskLabelProvider.
        /// </summary>
        public ILabelConfiguration<LabelFieldId> LabelConfiguration
        {
            get
            {
                var taskLabelProvider = _task.Method as ITaskLabelProvider;
                if (taskLabelProvider == null)
                {
                    throw new NotSupportedException("Method of weighing task needs to implement IItemLabelProvider");
                }

                return taskLabelProvider.TaskLabel;
            }
        }
    }
}
